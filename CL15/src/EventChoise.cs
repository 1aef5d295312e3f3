/*
 * Draws one selectable choice row of an event: a button, a cost label, the target's mark and name
 * image, the amount raised, and a cost in one of two resources. EventController builds three of
 * these rows at fixed heights and passes each one an EventParam every frame. Draw keeps the button
 * status in step with IsCanSelect. When the button finishes a press at full opacity and no info
 * window is open, Draw marks the choice as taken in the shared table, applies its result and
 * returns 1. End releases every texture and the button.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using GARVALIX;

namespace CL15
{
    public class EventChoise : IDisposable
    {
        /// <summary>
        /// Top of the row. All parts except the button and cost label are placed from it at fixed x
        /// positions, so the constructor's x moves only those two.
        /// </summary>
        int Posi_Y = 0;
        CobjButton Button = null;
        Tex2D CostMojiTex = null;
        Tex2D MaryokutiTex = null;
        Tex2D TargetUnitMesTex = null;
        Tex2D TargetSyahonMesTex = null;
        Tex2D TargetItemMesTex = null;
        Tex2D SuujiMesTex = null;

        public EventChoise(int x, int y)
        {
            Posi_Y = y;

            // The cost label sits 375 px right of the row origin and 6 px above it.
            CostMojiTex = new Tex2D(4, 1, x + 375, y - 6, 64, 32);
            CostMojiTex.SetTexUV(0, 640, 128, 64, 32);   //消費

            // The button is drawn at 460x62 from a 512x64 sheet region, and each status below uses
            // a region 64 px further down the sheet.
            Button = new CobjButton(4, x, y - 2, 512, 64, 460, 62, null);
            Button.SetTexUV(CobjButton.ButtonStatus.NORMAL, 512, 512);         //通常時のUV値
            Button.SetTexUV(CobjButton.ButtonStatus.ON_CALC, 512, 576);     //計算中時のUV値
            Button.SetTexUV(CobjButton.ButtonStatus.OFF_CALC, 512, 640);     //決定時のUV値
            Button.SetTexUV(CobjButton.ButtonStatus.NG, 512, 704);     //押せない時のUV値

            // Holds one frame per unit index from 0 through UNIT_MAKOUSYOU_END, each 32 px below
            // the last, so a Target value selects its name frame directly.
            TargetUnitMesTex = new Tex2D(9, (CL15C.UNIT_MAKOUSYOU_END) + 1, 0, 0, 256, 32);
            for (int i = 0; i < (CL15C.UNIT_MAKOUSYOU_END) + 1; i++) TargetUnitMesTex.SetTexUV(i, 0, 32 * i, 256, 32);

            // Holds ten digit frames, 32 px apart in one row. The frame index equals the digit,
            // which DrawSuuji and the raise amount rely on.
            SuujiMesTex = new Tex2D(4, 10, 0, 0, 32, 32);
            for (int i = 0; i < 10; i++) SuujiMesTex.SetTexUV(i, 704 + 32 * i, 128, 32, 32);

            // Frame 0 is shown beside Cost_Maryoku and frame 1 beside Cost_Seishin.
            MaryokutiTex = new Tex2D(4, 2, 0, 0, 128, 32);
            for (int i = 0; i < 2; i++) MaryokutiTex.SetTexUV(i, 640 + 128 * i, 160, 128, 32);  //魔力用

            // Holds five frames, chosen by Target[0] when UpParam[0] is 1.
            TargetSyahonMesTex = new Tex2D(9, 5, 0, 0, 256, 32);
            for (int i = 0; i < 5; i++) TargetSyahonMesTex.SetTexUV(i, 0, 704 + 32 * i, 256, 32);  //社奉用

            // Holds one frame per item, chosen by Target[0] when UpParam[0] is 2.
            TargetItemMesTex = new Tex2D(9, CL15C.ITEM_NUM, 0, 0, 256, 32);
            for (int i = 0; i < CL15C.ITEM_NUM; i++) TargetItemMesTex.SetTexUV(i, 756, 64 + 32 * i, 256, 32);  //アイテム用
        }
        public int Draw(EventParam e_param, float alpha)
        {
            int ret = 0;

            // Availability is checked again every frame. The button goes to NG when the choice
            // can't be selected and back to NORMAL once it can. Other statuses are left to the
            // button.
            if (e_param.IsCanSelect(GameG_CL15.CurMaryoku, GameG_CL15.Seishin) == false) Button.SetButtonStatus(CobjButton.ButtonStatus.NG);
            else if (Button.GetButtonStatus() == CobjButton.ButtonStatus.NG) Button.SetButtonStatus(CobjButton.ButtonStatus.NORMAL);
            CobjButton.ButtonStatus sel = Button.GetButtonStatusAndDraw(alpha);

            // Only a finished press (OFF_CALC) counts, and only at alpha 255 with info status -1.
            // Setting the taken flag makes IsCanSelect return false from then on, so the row turns
            // NG on the next frame.
            if (sel == CobjButton.ButtonStatus.OFF_CALC && alpha == 255 && CL15G.MI.GetInfoWakuStatus() == -1)
            {
                GameG_CL15.IsAreadyChoise_Event[e_param.ListNum_Upper][e_param.ListNum_Under] = 1;
                e_param.ResultSet();
                ret = 1;
            }

            CostMojiTex.Draw((int)alpha);

            // Costs of 100 or more draw three digits, so the cost frame and number move 7 px left.
            // This shift is applied only in the unit-level layouts.
            int hosei = 0;
            if (e_param.Cost_Maryoku >= 100) hosei = -7;

            // The layout depends on the target count. One target is drawn according to UpParam[0].
            // Two targets are drawn as two stacked unit lines sharing one Maryoku cost. Any other
            // count draws only the button and the cost label.
            switch (e_param.Target.Count)
            {
                case 1:
                    switch (e_param.UpParam[0])
                    {
                        // The raise is drawn as a single digit frame just after the name image.
                        // For example, target 1 puts it at 393+134-6=521. UpRate must therefore
                        // stay within 0 to 9.
                        case 0:
                            CL15G.UMark.Draw(e_param.Target[0], UnitMark.WAKU_TYPE.ONE_BLACK, 287, Posi_Y + 1, alpha);
                            TargetUnitMesTex.ChangeUseVertexNum(e_param.Target[0]);
                            TargetUnitMesTex.Draw(393, Posi_Y + 16, (int)alpha);
                            SuujiMesTex.ChangeUseVertexNum(e_param.UpRate[0]);
                            SuujiMesTex.Draw(393 + GetUnitMojiSize(e_param.Target[0]) - 6, Posi_Y + 16, (int)alpha);
                            MaryokutiTex.ChangeUseVertexNum(0);
                            MaryokutiTex.Draw(605 + hosei, Posi_Y + 16, (int)alpha);
                            DrawSuuji(e_param.Cost_Maryoku, 670 + hosei, Posi_Y + 16, alpha);
                            break;
                        // Cases 1 and 2 draw an item mark and the frame-1 cost with Cost_Seishin,
                        // with no 7 px shift.
                        case 1:
                            CL15G.UMark.DrawItemMark(0, UnitMark.WAKU_TYPE.ONE_BLACK, 287, Posi_Y + 1, alpha);
                            TargetSyahonMesTex.ChangeUseVertexNum(e_param.Target[0]);
                            TargetSyahonMesTex.Draw(363, Posi_Y + 16, (int)alpha);
                            MaryokutiTex.ChangeUseVertexNum(1);
                            MaryokutiTex.Draw(605, Posi_Y + 16, (int)alpha);
                            DrawSuuji(e_param.Cost_Seishin, 670, Posi_Y + 16, alpha);
                            break;
                        case 2:
                            CL15G.UMark.DrawItemMark(1, UnitMark.WAKU_TYPE.ONE_BLACK, 287, Posi_Y + 1, alpha);
                            TargetItemMesTex.ChangeUseVertexNum(e_param.Target[0]);
                            TargetItemMesTex.Draw(349, Posi_Y + 16, (int)alpha);
                            MaryokutiTex.ChangeUseVertexNum(1);
                            MaryokutiTex.Draw(605, Posi_Y + 16, (int)alpha);
                            DrawSuuji(e_param.Cost_Seishin, 670, Posi_Y + 16, alpha);
                            break;
                    }
                    break;
                case 2:
                    // The two unit lines sit 24 px apart starting 5 px below the row top, and
                    // their marks sit 38 px apart starting at x 267.
                    for (int i = 0; i < 2; i++)
                    {
                        CL15G.UMark.Draw(e_param.Target[i], UnitMark.WAKU_TYPE.ONE_BLACK, 267 + 38 * i, Posi_Y + 1, alpha);
                        TargetUnitMesTex.ChangeUseVertexNum(e_param.Target[i]);
                        TargetUnitMesTex.Draw(393, Posi_Y + 5 + i * 24, (int)alpha);
                        SuujiMesTex.ChangeUseVertexNum(e_param.UpRate[i]);
                        SuujiMesTex.Draw(393 + GetUnitMojiSize(e_param.Target[i]) - 6, Posi_Y + 5 + i * 24, (int)alpha);
                    }
                    MaryokutiTex.ChangeUseVertexNum(0);
                    MaryokutiTex.Draw(605 + hosei, Posi_Y + 16, (int)alpha);
                    DrawSuuji(e_param.Cost_Maryoku, 670 + hosei, Posi_Y + 16, alpha);
                    break;
            }

            return ret;
        }
        /// <summary>
        /// Draws a number right-aligned in 13 px digit steps and expects 0 to 999. For 105: s1=1,
        /// s2=0, s3=5, so 5 is drawn at x+26, 0 at x+13 and 1 at x. For 7, only the 7 is drawn, at
        /// x+13.
        /// </summary>
        public void DrawSuuji(int num, int x, int y, float alpha)
        {
            int s1 = num / 100;
            int s2 = (num - 100 * s1) / 10;
            int s3 = num % 10;
            int hosei = 0;
            if (num < 100)
            {
                // A final digit of 0 is nudged 1 px right.
                if (s3 == 0) hosei = 1;
                SuujiMesTex.ChangeUseVertexNum(s3);
                SuujiMesTex.Draw(x + 13 + hosei, y, (int)alpha);
                if (s2 > 0)
                {
                    SuujiMesTex.ChangeUseVertexNum(s2);
                    SuujiMesTex.Draw(x, y, (int)alpha);
                }
            }
            else
            {
                if (s3 == 0) hosei = 1;
                SuujiMesTex.ChangeUseVertexNum(s3);
                SuujiMesTex.Draw(x + 26 + hosei, y, (int)alpha);
                if (s2 == 0) hosei = 0;
                else hosei = 0;
                // In the three-digit case the tens digit is always drawn, so 105 keeps its middle
                // zero.
                SuujiMesTex.ChangeUseVertexNum(s2);
                SuujiMesTex.Draw(x + 13 + hosei, y, (int)alpha);
                if (s1 > 0)
                {
                    SuujiMesTex.ChangeUseVertexNum(s1);
                    SuujiMesTex.Draw(x, y, (int)alpha);
                }
            }
        }

        /// <summary>
        /// Returns the pixel width of each unit's name image for indices 0 to 22, which places the
        /// raise digit right after the name. Any other index returns 0, which puts the digit at
        /// 387.
        /// </summary>
        public int GetUnitMojiSize(int unit)
        {
            int ret = 0;
            switch (unit)
            {
                case 0: ret = 118; break;
                case 1: ret = 134; break;
                case 2: ret = 135; break;
                case 3: ret = 135; break;
                case 4: ret = 117; break;
                case 5: ret = 117; break;
                case 6: ret = 135; break;
                case 7: ret = 117; break;
                case 8: ret = 135; break;
                case 9: ret = 117; break;
                case 10: ret = 135; break;
                case 11: ret = 135; break;
                case 12: ret = 117; break;
                case 13: ret = 139; break;
                case 14: ret = 143; break;
                case 15: ret = 131; break;
                case 16: ret = 131; break;
                case 17: ret = 140; break;
                case 18: ret = 137; break;
                case 19: ret = 129; break;
                case 20: ret = 125; break;
                case 21: ret = 130; break;
                case 22: ret = 139; break;
            }
            return ret;
        }
        public void Dispose()
        {
        }
        public void End()
        {
            // Releases every texture and the button. Dispose holds no work.
            JalvirixFunc.End(MaryokutiTex);
            JalvirixFunc.End(SuujiMesTex);
            JalvirixFunc.End(TargetUnitMesTex);
            JalvirixFunc.End(TargetSyahonMesTex);
            JalvirixFunc.End(TargetItemMesTex);
            JalvirixFunc.End(CostMojiTex);
            JalvirixFunc.End(Button);
            Dispose();
        }
    }
}
