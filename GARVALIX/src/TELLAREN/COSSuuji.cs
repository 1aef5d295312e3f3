/*
 * Draws an integer with a digit sprite sheet: each decimal digit n selects cut area n of the
 * shared Tex2D. Digits are laid out left to right with a per-digit width, which the constructor
 * sets equal for all ten.
 */
using System;
using System.Collections.Generic;

namespace TELLAREN
{
    public class CosSuuji : IDisposable
    {
        private GARVALIX.Tex2D SuujiTex = null;
        private int[] Haba = null;

        //数字テクスチャ　幅
        public CosSuuji(GARVALIX.Tex2D suuji_tex, int haba)
        {
            SuujiTex = suuji_tex;
            Haba = new int[10];
            for (int lo = 0; lo < Haba.Length; lo++)
                Haba[lo] = haba;
        }

        //ｘｙ　表示したい値　透明度　表示の仕方　最後に書いてある位置も位置にしてますよ
        public void Draw(int x, int y , int num , int alpha , int locate)
        {
            //数字を１桁ずつに分解
            List<int> nums = new List<int>();
            // テクスチャにマイナス記号はないので、負の数は数字だけを描く
            string numberchar = num.ToString();
            for (int lo = 0; lo < numberchar.Length; lo++)
                if (numberchar[lo] != '-') nums.Add(int.Parse(numberchar[lo].ToString()));

            int sumhaba = 0;
            for (int lo = 0; lo < nums.Count; lo++)
                sumhaba += Haba[lo];

            int start_x = x;
            // locate 1 centres on x, 2 right-aligns on x, and any other value starts at x.
            // Example: 305 with width 20 and x 100 gives 60 in total, so centred digits go at 70,
            // 90 and 110.
            switch (locate)
            {
                //中央合わせ
                case 1:
                    start_x -= sumhaba / 2;
                    break;
                    //右寄せ
                case 2:
                    start_x -= sumhaba;
                    break;
            }
            

            for (int lo = 0; lo < nums.Count; lo++)
            {
                // The texture needs at least ten cut areas for this index.
                SuujiTex.ChangeUseVertexNum(nums[lo]);
                SuujiTex.Draw(start_x, y, alpha);
                start_x += Haba[nums[lo]];
            }

            nums.Clear();
            
            
        }

        public void End()
        {
            GARVALIX.JalvirixFunc.End(SuujiTex);
            Dispose();
        }

        public void Dispose()
        {
            
        }
    }
}
