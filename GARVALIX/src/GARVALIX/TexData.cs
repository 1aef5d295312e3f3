/*
 * Loads an image file into a Texture2D and draws one cut region of it through the main
 * SpriteBatch, stretched to the draw area and rotated about a point given in draw-area pixels.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GARVALIX
{
    /// <summary>
    /// PNGから読み込んだテクスチャ。Tex2D の DrawParam に沿って CobjMain の SpriteBatch で描画する。
    /// </summary>
    public class TexData : IDisposable
    {
        public Texture2D Texture = null;

        public TexData(string path, int size_a, int size_b)
        {
            Texture = Texture2D.FromFile(GV.G_Main.GraphicsDevice, path);
        }

        /// <summary>
        /// 切り取り範囲 BaseTexCutArea[UseVertNum] を DrawArea の大きさ×DrawSize で DrawStartPosi に描く。
        /// </summary>
        public void Draw(Tex2D tex, Tex2D.DrawParam param)
        {
            Rectangle cut = tex.BaseTexCutArea[param.UseVertNum];
            // A cut with zero width or height draws nothing, which also keeps the scale below from
            // dividing by zero.
            if (cut.Width == 0 || cut.Height == 0) return;
            // Alpha 0 to 255 becomes 0 to 1 and scales the color, so 128 gives about 0.5.
            float alpha = MathHelper.Clamp(param.Alpha, 0, 255) / 255f;
            // A 16x16 cut drawn into a 32x32 area at DrawSize 1 gets a scale of 2.
            Vector2 scale = new Vector2(param.DrawArea.Width * param.DrawSize.X / cut.Width, param.DrawArea.Height * param.DrawSize.Y / cut.Height);
            //回転の中心(スプライト内の座標)をテクスチャ上の原点に直す
            Vector2 origin = Vector2.Zero;
            // SpriteBatch takes the origin in texture pixels, so RoteCenter is divided by scale.
            // Adding origin*scale back to the position keeps the unrotated top-left at
            // DrawStartPosi. For example, RoteCenter (8,8) at scale 2 gives origin (4,4) and a
            // position shift of (8,8).
            if (param.Rote != 0f) origin = param.RoteCenter * param.DrawSize / scale;
            GV.G_Main.SpriteBatch.Draw(Texture, param.DrawStartPosi + origin * scale, cut, param.TexColor * alpha,
                param.Rote, origin, scale, SpriteEffects.None, 0f);
        }

        public void Dispose()
        {
            if (Texture != null) Texture.Dispose();
            Texture = null;
        }

        public void End()
        {
            Dispose();
        }
    }
}
