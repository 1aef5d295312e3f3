/*
 * Maps characters to cells on two 64x64 grids of 16x16 glyphs, 4096 cells per sheet, and gives
 * each sheet's Tex2D one UV cut per cell in row-major order. GetCellNum encodes the character as
 * Shift-JIS and turns a two-byte code into ku/ten to get a cell index. CobjOrgTextDraw then uses
 * sheet cell/4096 and vertex cell%4096.
 */
using System;
using System.Text;

namespace GARVALIX
{
    /// <summary>
    /// ゲーム独自のフォント。2枚のシステムテクスチャに16x16ドットの文字を並べたもの。
    /// 全角文字はShift-JISの区点 ((区-1)*94+(点-1)) の順に1枚目から2枚目へ続き、
    /// 半角文字(1バイト)は2枚目の最後の256マス (7936+文字コード) に置く。
    /// </summary>
    public class CobjOrgFont : IDisposable
    {
        public const int CellSize = 16;
        public const int CellNum_Line = 64;
        public const int CellNum_Sheet = CellNum_Line * CellNum_Line;
        public const int HankakuStart = CellNum_Sheet * 2 - 256;

        public Tex2D[] Sheet = null;
        private Encoding SJIS = null;

        public CobjOrgFont(int texnum0, int texnum1)
        {
            // On .NET Core and later, GetEncoding("shift_jis") only works after the code-pages
            // provider is registered.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            SJIS = Encoding.GetEncoding("shift_jis");

            int[] texnum = { texnum0, texnum1 };
            Sheet = new Tex2D[2];
            for (int s = 0; s < 2; s++)
            {
                Sheet[s] = new Tex2D(texnum[s], CellNum_Sheet, 0, 0, CellSize, CellSize);
                for (int i = 0; i < CellNum_Sheet; i++)
                    Sheet[s].SetTexUV(i, (i % CellNum_Line) * CellSize, (i / CellNum_Line) * CellSize, CellSize, CellSize);
            }
        }

        /// <summary>
        /// 文字のマス番号 (2枚通し)。フォントにない文字は -1。iszenkaku に全角かどうかを返す。
        /// </summary>
        public int GetCellNum(char c, out bool iszenkaku)
        {
            byte[] code = SJIS.GetBytes(c.ToString());
            iszenkaku = code.Length == 2;
            if (code.Length == 1) return HankakuStart + code[0];

            int s1 = code[0];
            int s2 = code[1];
            // Lead bytes from 0xE0 up are shifted down by 0x40 so they continue straight after
            // 0x9F.
            if (s1 >= 0xE0) s1 -= 0x40;
            int ku = (s1 - 0x81) * 2 + 1;
            int ten;
            if (s2 >= 0x9F)
            {
                ku++;
                ten = s2 - 0x9F + 1;
            }
            else ten = s2 - 0x40 + 1 - (s2 >= 0x80 ? 1 : 0);

            int num = (ku - 1) * 94 + (ten - 1);
            // Cells from 7936 up are reserved for single-byte characters, so any two-byte code
            // landing there, or below 0, gives -1.
            if (num < 0 || num >= HankakuStart) return -1;
            return num;
        }

        public void Dispose()
        {
        }

        public void End()
        {
            JalvirixFunc.End(Sheet);
            Dispose();
        }
    }
}
