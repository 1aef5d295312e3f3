/*
 * Holds one 2D sprite's draw state and queues it for rendering. The sprite draws from a shared
 * texture in GV.G_Main.SystemTexture chosen by GlobalTexNum, or from its own TexData when
 * GlobalTexNum is -1. BaseTexCutArea holds one source rectangle per vertex index, and UseVertNum,
 * checked against its length, holds the index in use. The setters and Draw overloads change
 * Params. Draw then adds a DrawCall for this sprite to GV.G_Main.DrawCallList_2D if it lies on
 * screen, and Render later hands that call's Params to the chosen texture.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GARVALIX
{
    public class Tex2D : IDisposable
    {

        //テクスチャが定義されたテクスチャを使用しているときは（テクスチャ番号ー1）が入る
        private int GlobalTexNum = -1;
        /// <summary>
        /// Base size for ChangeSize: the sprite size for a shared texture, but the full texture
        /// size in the second constructor.
        /// </summary>
        private Vector2 DrawSize_Base = Vector2.Zero;
        public Rectangle[] BaseTexCutArea = null;
        public DrawParam Params = null;

        //外部からテクスチャを入れる場合は、TexDataを有効化して使用する
        private bool IsUseEditTex = false;
        public TexData OrigTexture = null;

        /// <summary>
        /// Starts with every cut area covering (0,0,width,height) and the sprite placed at
        /// (p_x,p_y).
        /// </summary>
        public Tex2D(int g_texnum , int numvert , int p_x, int p_y, int width, int height )
        {
            GlobalTexNum = g_texnum;
            Params = new DrawParam();
            Params.DrawArea.X = p_x;
            Params.DrawArea.Y = p_y;
            Params.DrawArea.Width = width;
            Params.DrawArea.Height = height;

            Params.DrawStartPosi.X = p_x;
            Params.DrawStartPosi.Y = p_y;

            DrawSize_Base.X = width;
            DrawSize_Base.Y = height;

            BaseTexCutArea = new Rectangle[numvert];
            for (int lo = 0; lo < BaseTexCutArea.Length; lo++)
                BaseTexCutArea[lo] = new Rectangle(0, 0, width, height);

            Params.TexColor = Microsoft.Xna.Framework.Color.White;
        }

        /// <summary>
        /// Loads its own texture, so GlobalTexNum is -1; the cut areas use s_x by s_y, while the
        /// scale base uses the texture's size.
        /// </summary>
        public Tex2D(int numvert,string texpath, int origtex_width,int origtex_height,int p_x, int p_y, int s_x, int s_y)
        {
            OrigTexture = new TexData(texpath, origtex_height, origtex_width);

            GlobalTexNum = -1;
            Params = new DrawParam();
            Params.DrawArea.X = p_x;
            Params.DrawArea.Y = p_y;
            Params.DrawArea.Width = s_x;
            Params.DrawArea.Height = s_y;

            Params.DrawStartPosi.X = p_x;
            Params.DrawStartPosi.Y = p_y;

            DrawSize_Base.X = origtex_width;
            DrawSize_Base.Y = origtex_height;

            BaseTexCutArea = new Rectangle[numvert];
            for (int lo = 0; lo < BaseTexCutArea.Length; lo++)
                BaseTexCutArea[lo] = new Rectangle(0, 0, s_x, s_y);

            Params.TexColor = Color.White;

        }

        //バーテックス指定
        //バーテックス番号とＵＶの左上と横幅・縦幅を指定してDrawのときに適用されるようにする
        public void SetTexUV(int vertnum,int te_su,int te_sv,int wid,int hei)
        {
            // The check only shows a message; the writes below still run with the given index.
            if(vertnum>=BaseTexCutArea.Length||vertnum<0)
                MsgBox.Show("SetTexUVにおけるバーテックス番号が不正です");

            if(GlobalTexNum != -1)
            {
                BaseTexCutArea[vertnum].X = te_su;
                BaseTexCutArea[vertnum].Y = te_sv;
                BaseTexCutArea[vertnum].Width = wid;
                BaseTexCutArea[vertnum].Height = hei;
            }
            else
            {
                BaseTexCutArea[vertnum].X = te_su;
                BaseTexCutArea[vertnum].Y = te_sv;
                BaseTexCutArea[vertnum].Width = wid;
                BaseTexCutArea[vertnum].Height = hei;
            }
            
        }

        public void SetTexColor(int red, int green, int blue)
        {
            Params.TexColor = new Color(red, green, blue);
        }

        public void SetTexColor(Color color)
        {
            Params.TexColor = color;
        }

        /// <summary>
        /// Moves only DrawStartPosi; DrawArea keeps the position given at construction.
        /// </summary>
        public void ChangePosition(int x,int y)
        {
            Params.DrawStartPosi.X = x;
            Params.DrawStartPosi.Y = y;
        }

        public void ChangePositionPlus(int dx, int dy)
        {
            Params.DrawStartPosi.X += dx;
            Params.DrawStartPosi.Y += dy;
        }

        public void ChangeRoteAngle(float angle)
        {
            Params.Rote = angle;
            // The centre is local to the sprite: half its width and height.
            Params.RoteCenter.X = Params.DrawArea.Width / 2;
            Params.RoteCenter.Y = Params.DrawArea.Height / 2;
        }

        public void ChangeRoteAnglePlus(float dangle)
        {
            Params.Rote += dangle;
            Params.RoteCenter.X = Params.DrawArea.Width / 2;
            Params.RoteCenter.Y = Params.DrawArea.Height / 2;
        }

        public void SetDest(bool isdest)
        {
            Params.IsDest_One = isdest;
        }

        public float GetAngle()
        {
            return Params.Rote;
        }

        public void ChangeUseVertexNum(int num)
        {
            // As in SetTexUV, an out-of-range num is reported but still stored.
            if (BaseTexCutArea.Length <= num || num < 0)
                MsgBox.Show("使用するバーテックスの数字が異常です");
            Params.UseVertNum = num;
        }

        /// <summary>
        /// -1 leaves that axis unchanged; otherwise the size becomes a scale over DrawSize_Base, so
        /// 128 over a base of 64 gives 2.
        /// </summary>
        public void ChangeSize(int x,int y)
        {
            if(x!=-1)
                Params.DrawSize.X = (float)x / DrawSize_Base.X;
            if(y!=-1)
                Params.DrawSize.Y = (float)y / DrawSize_Base.Y;
        }

        /// <summary>
        /// Alpha stays in Params, so later draws keep it until it is set again.
        /// </summary>
        public void Draw(int alpha)
        {
            Params.Alpha = alpha;
            Draw();
        }
        public void Draw(int x, int y)
        {
            ChangePosition(x, y);
            Draw();
        }
        /// <summary>
        /// The cast truncates toward zero, so 10.7 draws at 10 and -0.5 at 0.
        /// </summary>
        public void Draw(float x, float y)
        {
            ChangePosition((int)x, (int)y);
            Draw();
        }
        public void Draw(int x, int y, int alpha)
        {
            ChangePosition(x, y);
            Params.Alpha = alpha;
            Draw();
        }
        public void Draw(float x, float y, int alpha)
        {
            ChangePosition((int)x, (int)y);
            Params.Alpha = alpha;
            Draw();
        }
        /// <summary>
        /// Queues nothing when off screen: in an 800-pixel-wide window, a 32-wide sprite at X -40
        /// ends at -8 and is skipped; DrawSize and Rote play no part in the test.
        /// </summary>
        public void Draw()
        {
            // Culling tests the current position DrawStartPosi with the DrawArea size.
            if (Params.DrawStartPosi.X < GV.G_Main.Window_Width && Params.DrawStartPosi.Y < GV.G_Main.Window_Height &&
               Params.DrawStartPosi.X+Params.DrawArea.Width > 0 && Params.DrawStartPosi.Y + Params.DrawArea.Height > 0)
            {
                GV.G_Main.DrawCallList_2D.Add(new CobjMain.DrawCall(this));
            }
        }

        /// <summary>
        /// Draws with the Params carried by call rather than this.Params.
        /// </summary>
        public void Render(CobjMain.DrawCall call)
        {
            if(GlobalTexNum != -1)
                GV.G_Main.SystemTexture[GlobalTexNum].Draw(this, call.Params);
            else
            {
                OrigTexture.Draw(this, call.Params); 
             }
        }

        public void Dispose()
        {
            if (OrigTexture != null)
                OrigTexture.Dispose();
        }

        /// <summary>
        /// End releases OrigTexture and Params.
        /// </summary>
        public void End()
        {
            if(OrigTexture!=null)
                OrigTexture.Dispose();

            if (Params != null)
                Params.End();

            Dispose();
        }

        /// <summary>
        /// Per-draw state; DrawSize is a scale factor, so the constructor starts it at 1 on both
        /// axes.
        /// </summary>
        public class DrawParam : IDisposable
        {
            public bool IsDest_One = false;//１プリミティブとして扱うか
            public int UseVertNum = 0;
            public int Alpha = 255;//デフォ：255
            public Color TexColor = Color.White;//デフォ：Color.White
            public Vector2 DrawStartPosi = Vector2.Zero;
            public Rectangle DrawArea = Rectangle.Empty;
            public float Rote = 0.00f;//デフォ：0.00f
            public Vector2 RoteCenter = Vector2.Zero;
            public Vector2 DrawSize = Vector2.Zero;

            public DrawParam()
            {
                DrawSize.X = 1.00f;
                DrawSize.Y = 1.00f;
            }

            //シャローコピー
            public DrawParam(DrawParam baseparam)
            {
                // Every field is a value type, so this copy shares no state with baseparam.
                IsDest_One = baseparam.IsDest_One;
                UseVertNum = baseparam.UseVertNum;
                Alpha = baseparam.Alpha;
                TexColor = baseparam.TexColor;
                DrawStartPosi = baseparam.DrawStartPosi;
                DrawArea = baseparam.DrawArea;
                Rote = baseparam.Rote;
                RoteCenter = baseparam.RoteCenter;
                DrawSize = baseparam.DrawSize;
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
