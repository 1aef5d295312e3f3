/*
 * Collects Tex2D objects so that one End call ends them all and clears the list.
 */
using System;
using System.Collections.Generic;

namespace GARVALIX
{
    /// <summary>
    /// Tex2D をまとめて持ち、まとめて終了するリスト
    /// </summary>
    public class Tex2DList : IDisposable
    {
        public List<Tex2D> TexList = new List<Tex2D>();

        public void Dispose()
        {
        }

        public void End()
        {
            JalvirixFunc.End(TexList);
            TexList.Clear();
            Dispose();
        }
    }
}
