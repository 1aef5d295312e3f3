/*
 * Keeps the loaded effects in a list. End ends each one and empties the list, and does nothing if
 * the list was never set.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace GARVALIX
{
    /// <summary>
    /// CobjMain.LoadShader で読み込んだシェーダー (0:NormalMesh 1:SkinMesh)
    /// </summary>
    public class CobjShader
    {
        public List<Effect> EffectData = null;

        public void End()
        {
            if (EffectData == null) return;
            for (int i = 0; i < EffectData.Count; i++) JalvirixFunc.End(EffectData[i]);
            EffectData.Clear();
        }
    }
}
