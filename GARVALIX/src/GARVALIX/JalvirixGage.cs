/*
 * Owns one gauge texture, which End passes to JalvirixFunc.End; Dispose itself does nothing.
 */
using System;

namespace GARVALIX
{
    /// <summary>
    /// ゲージ表示。ゲージのテクスチャを持ち、End で終了する。
    /// </summary>
    public class JalvirixGage : IDisposable
    {
        public Tex2D GageTex = null;

        public void Dispose()
        {
        }

        public void End()
        {
            JalvirixFunc.End(GageTex);
            Dispose();
        }
    }
}
