/*
 * RenderParam draws BaseModel with its World matrix and with the view and projection matrices read
 * from GV.G_Main at draw time. It skips drawing when no model is set. Its End and Dispose release
 * nothing, so the Model stays with whoever loaded it.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GARVALIX
{
    /// <summary>
    /// 3Dモデルの描画単位。RenderParam を CobjMain.DrawCall に渡すと3D描画リストで描かれる。
    /// </summary>
    public class ModelInstance
    {
        public class RenderParam : IDisposable
        {
            public Model BaseModel = null;
            public Matrix World = Matrix.Identity;

            public void Render()
            {
                if (BaseModel != null) BaseModel.Draw(World, GV.G_Main.MatView, GV.G_Main.MatProj);
            }

            public void Dispose()
            {
            }

            public void End()
            {
                Dispose();
            }
        }
    }
}
