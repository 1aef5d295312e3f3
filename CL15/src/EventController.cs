/*
 * Runs the event screen. Init stores the event and scene numbers, up to two speaker slots and the
 * choice list. Each frame, Draw paints the background and then either an item panel or up to two
 * speakers, each with a portrait, a name and a speech bubble filled from event data. After that it
 * draws three EventChoise rows. When a row reports a selection, Draw deducts that choice's cost
 * from the shared resources and opens the info window with the result text. Init must run before
 * Draw, and the choice list must hold at least three entries.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GARVALIX;

namespace CL15
{
    public class EventController
    {
        /// <summary>
        /// The event and scene numbers used as keys for every event data lookup in Draw. Both stay
        /// -1 until Init.
        /// </summary>
        int CurCoffeeNum = -1;
        int EveSNum = -1;
        public float EveAlpha = 0;
        Tex2D[] BackTex = null;
        Tex2D[] CharaTex = null;
        Tex2D CharaNameTex = null;
        Tex2D FukidashiTex = null;
        Tex2D KottouhinTex = null;
        EventChoise[] EChoise = null;
        CobjOrgTextDraw TOrigDraw = null;
        /// <summary>
        /// Two speaker slots, where -1 means empty. Values index CharaTex and CharaNameTex, so they
        /// must lie in 0 to 9.
        /// </summary>
        public int[] MaNum = null;
        List<EventParam> Target_EParam = null;

        public EventController()
        {
            //背景
            Tex2D cp;
            BackTex = new Tex2D[2];
            // The main background is 512 px wide at x 185. The strip at 697 (185+512) extends it
            // to the right.
            cp = BackTex[0] = new Tex2D(4, 1, 185, 100, 512, 512);
            cp.SetTexUV(0, 0, 0, 512, 512);     //背景


            cp = BackTex[1] = new Tex2D(4, 1, 697, 100, 128, 512);
            cp.SetTexUV(0, 512, 0, 128, 512);     //さらにもう少し横にのびたキャラ用の背景

            FukidashiTex = new Tex2D(4, 1, 0, 0, 512, 128);
            FukidashiTex.SetTexUV(0, 0, 512, 512, 128);

            KottouhinTex = new Tex2D(4, 1, 0, 0, 512, 128);
            KottouhinTex.SetTexUV(0, 0, 640, 512, 128);

            TOrigDraw = new CobjOrgTextDraw(CL15G.FontData, 0, 0, Microsoft.Xna.Framework.Color.Black, 25);

            MaNum = new int[2];
            MaNum[0] = -1;
            MaNum[1] = -1;

            //キャラ表示用
            CharaTex = new Tex2D[10];
            // Each speaker has its own sheet row of portrait frames, between one and five of them.
            // Draw picks the frame from event data.
            for (int i = 0; i < CharaTex.Length; i++)
            {
                switch (i)
                {
                    case 0:
                        cp = CharaTex[i] = new Tex2D(5, 3, 0, 0, 128, 128);
                        for (int a = 0; a < 3; a++)
                        {
                            CharaTex[i].SetTexUV(a, 128 * a, 0 * 128, 128, 128);
                        }
                        break;
                    case 1:
                        cp = CharaTex[i] = new Tex2D(5, 3, 0, 0, 128, 128);
                        for (int a = 0; a < 3; a++)
                        {
                            CharaTex[i].SetTexUV(a, 128 * a, 128, 128, 128);
                        }
                        break;
                    case 2:
                        cp = CharaTex[i] = new Tex2D(5, 3, 0, 0, 128, 128);
                        for (int a = 0; a < 3; a++)
                        {
                            CharaTex[i].SetTexUV(a, 128 * a, 512, 128, 128);
                        }
                        break;
                    case 3:
                        cp = CharaTex[i] = new Tex2D(5, 4, 0, 0, 128, 128);
                        for (int a = 0; a < 4; a++)
                        {
                            CharaTex[i].SetTexUV(a, 128 * a, 640, 128, 128);
                        }
                        break;
                    case 4:
                        cp = CharaTex[i] = new Tex2D(5, 5, 0, 0, 128, 128);
                        for (int a = 0; a < 5; a++)
                        {
                            CharaTex[i].SetTexUV(a, 128 * a, 384, 128, 128);
                        }
                        break;
                    case 5:
                        cp = CharaTex[i] = new Tex2D(5, 3, 0, 0, 128, 128);
                        for (int a = 0; a < 3; a++)
                        {
                            CharaTex[i].SetTexUV(a, 128 * a, 256, 128, 128);
                        }
                        break;
                    case 6:
                        cp = CharaTex[i] = new Tex2D(5, 2, 0, 0, 128, 128);
                        for (int a = 0; a < 2; a++)
                        {
                            CharaTex[i].SetTexUV(a, 128 * a, 768, 128, 128);
                        }
                        break;
                    case 7:
                        cp = CharaTex[i] = new Tex2D(5, 2, 0, 0, 128, 128);
                        for (int a = 0; a < 2; a++)
                        {
                            CharaTex[i].SetTexUV(a, 128 * a, 896, 128, 128);
                        }
                        break;
                    case 8:
                        cp = CharaTex[i] = new Tex2D(5, 1, 0, 0, 128, 128);
                        for (int a = 0; a < 1; a++)
                        {
                            CharaTex[i].SetTexUV(a, 128 * a + 512, 768, 128, 128);
                        }
                        break;
                    case 9:
                        cp = CharaTex[i] = new Tex2D(5, 1, 0, 0, 128, 128);
                        for (int a = 0; a < 1; a++)
                        {
                            CharaTex[i].SetTexUV(a, 128 * a + 384, 768, 128, 128);
                        }
                        break;
                }
            }

            //キャラ名称表示用
            CharaNameTex = new Tex2D(4, 10, 0, 0, 128, 32);
            // Name frames sit in a three-column grid. For example, i=4 gives tx=640+128=768 and
            // ty=32.
            for (int i = 0; i < 10; i++)
            {
                int tx = 640 + 128 * (i % 3);
                int ty = 32 * (i / 3);
                CharaNameTex.SetTexUV(i, tx, ty, 128, 32);
            }

            EChoise = new EventChoise[3];
            // The three choice rows sit at y 308, 378 and 448.
            for (int i = 0; i < EChoise.Length; i++) EChoise[i] = new EventChoise(257, 308 + 70 * i);
        }
        public void Init(int coffee_num, int snum, int ma_num0, int ma_num1, List<EventParam> eparam)
        {
            CurCoffeeNum = coffee_num;
            EveSNum = snum;
            MaNum[0] = ma_num0;
            MaNum[1] = ma_num1;
            Target_EParam = eparam;
        }
        public void Draw(int alpha)
        {
            int slide_cnt = -1;

            for (int i = 0; i < BackTex.Length; i++) BackTex[i].Draw(alpha);

            // The item panel appears only when slot 0 is empty. Slot 1 alone does not trigger it.
            if (MaNum[0] == -1)
            {
                KottouhinTex.Draw(265, 170, alpha);
            }
            for (int i = 0; i < 2; i++)
            {
                if (MaNum[i] == -1) continue;

                // slide_cnt counts only the speakers actually drawn, so a lone speaker in slot 1
                // still takes the first position.
                slide_cnt++;

                int fpoint = 0;
                // The second slot reads event data fields three past the first slot's fields, for
                // both the portrait frame and the comment.
                if (i == 1) fpoint += 3;

                int posi_up = 0;
                // The shift depends only on slot 1. With two speakers both blocks move up 30 px;
                // with one, the block moves down 22 px.
                if (MaNum[1] != -1) posi_up = -30;
                else posi_up = 22;

                CharaTex[MaNum[i]].ChangeUseVertexNum(CL15D.GetInt(CL15D.FORMAT.EVENT, CurCoffeeNum, DEVENT.SAY_MA1_GRA + fpoint, EveSNum));
                CharaTex[MaNum[i]].Draw(200, 98 + 95 * slide_cnt + posi_up, alpha);
                CharaNameTex.ChangeUseVertexNum(MaNum[i]);
                CharaNameTex.Draw(200, 215 + 95 * slide_cnt + posi_up, alpha);

                FukidashiTex.Draw(280, 145 + 95 * slide_cnt + posi_up, alpha);
                string mes = CL15D.GetString(CL15D.FORMAT.EVENT, CurCoffeeNum, DEVENT.SAY_MA1_COMMENT + fpoint, EveSNum);
                string[] stmp = mes.Split('\n');
                int yofset = 0;
                // The bubble text is centred by line count: 27 px for one line, 15 for two and 7
                // for three. Four or more lines get no offset.
                switch (stmp.Length)
                {
                    case 1:
                        yofset = 27;
                        break;
                    case 2:
                        yofset = 15;
                        break;
                    case 3:
                        yofset = 7;
                        break;
                }
                TOrigDraw.Draw(mes, 340, 150 + 95 * slide_cnt + posi_up + yofset, alpha);
            }
            int ret = -1;
            // Every row is drawn each frame. If several rows report a selection in one frame, the
            // highest index wins.
            for (int i = 0; i < EChoise.Length; i++)
            {
                if (EChoise[i].Draw(Target_EParam[i], alpha) != 0) ret = i;
            }
            // Maryoku is charged when it is positive and affordable, otherwise Seishin under the
            // same test. This matches IsCanSelect, so a selected row pays with one resource. The
            // sound plays only when a cost is deducted, while the result message is shown in
            // either case.
            if (ret != -1)
            {
                //消費リソース、あんの方が大きいやつだけ
                if (Target_EParam[ret].Cost_Maryoku > 0 && Target_EParam[ret].Cost_Maryoku <= GameG_CL15.CurMaryoku)
                {
                    GameG_CL15.CurMaryoku -= Target_EParam[ret].Cost_Maryoku;
                    CL15G.Sound.Play_CofeeSound(CL15SoundControler.COFFEE_SOUND.SELECT_CHOISE);
                }
                else if (Target_EParam[ret].Cost_Seishin > 0 && Target_EParam[ret].Cost_Seishin <= GameG_CL15.Seishin)
                {
                    GameG_CL15.Seishin -= Target_EParam[ret].Cost_Seishin;
                    CL15G.Sound.Play_CofeeSound(CL15SoundControler.COFFEE_SOUND.SELECT_CHOISE);
                }
                //変化をリザルト表示
                CL15G.MI.SetInfoWakuMessage(Target_EParam[ret].GetResultMessage(), false);
            }
        }
        public void End()
        {
            // Releases all textures and the text drawer, then ends each choice row.
            JalvirixFunc.End(BackTex);
            JalvirixFunc.End(CharaTex);
            JalvirixFunc.End(CharaNameTex);
            JalvirixFunc.End(FukidashiTex);
            JalvirixFunc.End(KottouhinTex);
            JalvirixFunc.End(TOrigDraw);
            for (int i = 0; i < EChoise.Length; i++) EChoise[i].End();
        }
    }

}
