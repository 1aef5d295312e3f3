/*
 * Draws a string one glyph at a time, taking the sheet and cell from CobjOrgFont.GetCellNum. It
 * moves 16 px right for two-byte glyphs and 8 px for single-byte ones, and a wrap returns to x and
 * moves down 20 px. Message, X and Y are used only by the no-argument Draw.
 */
using System;
using Microsoft.Xna.Framework;

namespace GARVALIX
{
    /// <summary>
    /// CobjOrgFont の文字を1文字ずつ描く文字列描画。'\n' と1行の最大文字数で改行する。
    /// </summary>
    public class CobjOrgTextDraw : IDisposable
    {
        public const int HankakuWidth = 8;
        public const int LineHeight = 20;

        public string Message = "";
        public int X = 0;
        public int Y = 0;
        private CobjOrgFont Font = null;
        private Color TextColor = Color.White;
        //1行の最大文字数
        private int LineMax = 0;

        public CobjOrgTextDraw(CobjOrgFont font, int x, int y, Color color, int linemax)
        {
            Font = font;
            X = x;
            Y = y;
            TextColor = color;
            LineMax = linemax;
        }

        public void SetMessage(string mes)
        {
            Message = mes;
        }

        public void Draw()
        {
            Draw(Message, X, Y, 255);
        }

        public void Draw(string mes, int x, int y)
        {
            Draw(mes, x, y, 255);
        }

        public void Draw(string mes, int x, int y, float alpha)
        {
            Draw(mes, x, y, (int)alpha);
        }

        public void Draw(string mes, int x, int y, int alpha)
        {
            int px = x;
            int py = y;
            int count = 0;
            for (int i = 0; i < mes.Length; i++)
            {
                // Wrapping counts characters, not pixels. With LineMax 60, the 61st character
                // starts a new line whether the line was full-width (960 px) or half-width (480
                // px). A '\n' that arrives exactly when the line is full wraps only once.
                if (mes[i] == '\n' || count >= LineMax)
                {
                    px = x;
                    py += LineHeight;
                    count = 0;
                    if (mes[i] == '\n') continue;
                }
                bool iszenkaku;
                int cell = Font.GetCellNum(mes[i], out iszenkaku);
                // A character missing from the font draws nothing but still takes its width and
                // counts toward LineMax.
                if (cell != -1)
                {
                    Tex2D sheet = Font.Sheet[cell / CobjOrgFont.CellNum_Sheet];
                    // Color and cell are set on the shared sheet right before each glyph, because
                    // every text drawer using this font draws through the same Tex2D.
                    sheet.SetTexColor(TextColor);
                    sheet.ChangeUseVertexNum(cell % CobjOrgFont.CellNum_Sheet);
                    sheet.Draw(px, py, alpha);
                }
                px += iszenkaku ? CobjOrgFont.CellSize : HankakuWidth;
                count++;
            }
        }

        public void Dispose()
        {
        }

        public void End()
        {
            // End leaves Font alone; the font stays with whoever created it (CL15G ends its own
            // fonts).
            Dispose();
        }
    }
}
