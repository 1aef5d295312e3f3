/*
 * Runs a status screen as a Task. MoveToStatusMode records which screen to return to, resets to a
 * full fade and sets FuncNumber to 1, the index of Main_1 in MainFunc. Each frame, Main_1 advances
 * a fade-in, wait-for-right-click and fade-out sequence. It also finds a hover comment for the
 * item row or unit cell under the pointer, then draws the background, counters, item levels,
 * per-unit numbers, the comment text and the fade overlay. When the fade-out finishes, FuncNumber
 * drops back to the empty Wait_0 and control passes to the coffee or SLG task chosen by PrevGMode.
 */
using System.Text;

using Microsoft.Xna.Framework;

using GARVALIX;
using CL15;

namespace CL15
{
    public class StatusMode : Task
    {
        Tex2D[] BackTex = null;
        Tex2D RankTex = null;
        Tex2D FadeTex = null;

        Tex2D SuujiTex = null;
        Tex2D SuujiSmallTex = null;
        
        public Mode CurMode = Mode.FADEIN;
        /// <summary>
        /// Set only by MoveToStatusMode and read only when the fade-out finishes, to pick the
        /// return target.
        /// </summary>
        PrevGameMode PrevGMode = PrevGameMode.COFFEE_BREAK;

        /// <summary>
        /// 255 on entry and on exit, and 0 throughout MAIN; it is a float, but every step added or
        /// removed is truncated to a whole number first.
        /// </summary>
        float FadeAlpha = 255;

        CobjOrgTextDraw TDraw = null;

        public StatusMode()
        {
            BackTex = new Tex2D[2];
            BackTex[0] = new Tex2D(10 , 1 , 0 , 0 , 1024 , 512);
            BackTex[0].SetTexUV(0 , 0 , 0 , 1024 , 512);

            BackTex[1] = new Tex2D(10 , 1 , 0 , 512 , 1024 , 256);
            BackTex[1].SetTexUV(0 , 0 , 512 , 1024 , 256);

            RankTex = new Tex2D(10 , 7 , 0 , 0 , 256 , 64);
            // Seven rank cells are laid out four per row starting at v=800; for example, i=5 gives
            // u=256, v=864.
            for (int i = 0; i < 7; i++) RankTex.SetTexUV(i , i % 4 * 256 , 800 + i / 4 * 64 , 256 , 64);

            SuujiTex = new Tex2D(10 , 11 , 0 , 0 , 32 , 32);
            // Cell i sits at u=32*i on row v=768; DrawSuuji and DrawSuujiForStatus select the cell
            // equal to each decimal digit.
            for (int i = 0; i < 11; i++) SuujiTex.SetTexUV(i , 32 * i , 768 , 32 , 32);

            SuujiSmallTex = new Tex2D(10 , 10 , 0 , 0 , 16 , 16);
            // Small digits share row v=768 but start at u=512, with a 16-pixel pitch.
            for (int i = 0; i < 10; i++) SuujiSmallTex.SetTexUV(i , 512 + 16 * i , 768 , 16 , 16);

            FadeTex = new Tex2D(16 , 1 , 0 , 0 , 1024 , 1024);
            FadeTex.SetTexUV(0 , 0 , 0 , 1024 , 1024);

            TDraw = new CobjOrgTextDraw(CL15G.FontData , 35 , 550 , new Color(50 , 20 , 20) , 50);

            // Index 0 is the idle Wait_0 and index 1 is Main_1; FuncNumber chooses between them.
            MainFunc = new taskMainFunc[2];
            MainFunc[0] = new taskMainFunc(Wait_0);
            MainFunc[1] = new taskMainFunc(Main_1);
        }

        public enum Mode { FADEIN = 0 , MAIN = 1 , FADEOUT = 2 }

        public enum PrevGameMode { COFFEE_BREAK , SELECT_SEIRYOKU , SLG }

        public void Wait_0()
        {

        }

        public void Main_1()
        {

            Point po = GV.P_Input.GetCurPoint();

            switch (CurMode)
            {
                case Mode.FADEIN:
                    // Fade speed is 500 alpha per time unit. With deltaTime 0.016 each step is
                    // (int)8.0 = 8, so the fade takes about 32 frames.
                    FadeAlpha -= (int)(GV.P_Timer.GetDeltaTime() * 500);

                    if(FadeAlpha < 0)
                    {
                        FadeAlpha = 0;
                        CurMode = Mode.MAIN;
                    }
                    break;
                case Mode.MAIN:
                    // ON also fires while the button is held, but the switch to FADEOUT means
                    // it only acts once.
                    if(GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.ON)
                    {
                        CurMode = Mode.FADEOUT;
                        CL15G.Sound.Play_SystemSound(CL15SoundControler.SYSTEM_SOUND.CANCEL);
                    }
                    break;
                case Mode.FADEOUT:

                    FadeAlpha += (int)(GV.P_Timer.GetDeltaTime() * 500);

                    if(FadeAlpha > 255)
                    {
                        FadeAlpha = 255;
                        // FuncNumber 0 parks this task on Wait_0 before control is handed over, so
                        // Main_1 is no longer selected.
                        FuncNumber = 0;

                        switch (PrevGMode)
                        {
                            case PrevGameMode.COFFEE_BREAK:
                                CL15G.Coffee_Ref.MoveToCoffee(false);
                                break;
                            case PrevGameMode.SELECT_SEIRYOKU:
                                CL15G.SLG_Main_Ref.MoveToSLG(SLG_MainTask.MODE_MOVE_TO_SLG.SELECT_SEIRYOKU , -1 , false , false);
                                break;
                            case PrevGameMode.SLG:
                                CL15G.SLG_Main_Ref.MoveToSLG(SLG_MainTask.MODE_MOVE_TO_SLG.MAIN_SLG , -1 , false , false);
                                break;
                        }
                    }
                    break;
            }

            //コメント表示
            string itemmes = "";
            // Item rows are 20 pixels high, start below y=243 and span x 610 to 951. For example,
            // pointer y=270 matches row 1, because 263 < 270 <= 283.
            if ( 609 < po.X && po.X < 952)
            {
                for(int i = 0 ; i < CL15C.ITEM_NUM ; i ++)
                {
                    int list_y = 243 + i * 20;
                    if( list_y < po.Y && po.Y <= list_y + 20)
                    {
                        itemmes = CL15D.GetString(CL15D.FORMAT.ITEM , 0 , DITEM.COMMENT , GameG_CL15.ItemList[i].DataSNum);
                        break;
                    }
                }
            }

            // Unit cells are checked only when no item row matched. The loop uses i directly as
            // the unit data number, from 0 to CL15C.UNIT_MAKOUSYOU_END. Cells are 127x64 on a
            // 4-column grid spaced 133 by 70, so pointer (180, 160) hits i=5, which spans x 169 to
            // 296 and y 154 to 218.
            if(itemmes == "")
            {
                for(int i = 0 ; i < CL15C.UNIT_MAKOUSYOU_END + 1 ; i++)
                {
                    int list_x = 36 + i % 4 * 133;
                    int list_y = 84 + i / 4 * 70;

                    if(list_x <= po.X && po.X <= list_x + 127 && list_y <= po.Y && po.Y <= list_y + 64)
                    {
                        itemmes = "ユニットタイプ：" + CL15D.GetString(CL15D.FORMAT.UNIT , 0 , DUNIT.BATTLE_TYPE , i) + "\n攻撃力：" + CL15D.GetString(CL15D.FORMAT.UNIT , 0 , DUNIT.ATTACK , i)
                            + "、反撃力：" + CL15D.GetString(CL15D.FORMAT.UNIT , 0 , DUNIT.COUNTER , i) + "、防御力：" + CL15D.GetString(CL15D.FORMAT.UNIT , 0 , DUNIT.DIFFENCE , i);

                        itemmes += "\n" + CL15D.GetString(CL15D.FORMAT.UNIT , 0 , DUNIT.COMMENT , i);

                        break;
                    }
                }
            }

            // The background is drawn first and the fade overlay last, so the overlay covers the
            // numbers and text drawn in between.
            for (int i = 0; i < BackTex.Length; i++) BackTex[i].Draw();

            DrawSuujiForStatus(GameG_CL15.CurLap , 784 , 87);
            DrawSuujiForStatus(GameG_CL15.CurTotalTurn , 784 , 107);
            DrawSuujiForStatus(GameG_CL15.Gekiha_Unit_All , 784 , 127);
            DrawSuujiForStatus(GameG_CL15.Gekiha_Kuroikiri_All , 784 , 147);

            DrawSuujiForStatus(GameG_CL15.CurMaryoku , 960 , 87);
            DrawSuujiForStatus(GameG_CL15.Seishin , 960 , 107);
            DrawSuujiForStatus(GameG_CL15.Gekiha_Seiryoku_All , 960 , 127);

            //アイテムレベル
            for (int i = 0; i < GameG_CL15.ItemList.Length; i++)
            {
                // Item levels are left-aligned at x=912, one row per item, at the same 20-pixel
                // pitch the hover test uses.
                DrawSuuji(GameG_CL15.ItemList[i].Level , -1 , 912 , 244 + 20 * i);
            }

            //ユニットレベル、経験値、成長値
            
            for(int i = 0 ; i < GameG_CL15.UnitList.Length ; i++)
            {
                int buf_x = i % 4;
                int buf_y = i / 4;

                // Uses the same 4-column, 133 by 70 layout as the hover cells, so each unit's
                // level, Exp and HP_Up land inside its own cell.
                DrawSmallSuuji(GameG_CL15.UnitList[i].Lv , 130 + buf_x * 133 , 103 + buf_y * 70);
                DrawSmallSuuji(GameG_CL15.UnitList[i].Exp , 130 + buf_x * 133 , 104 + buf_y * 70 + 13);
                DrawSmallSuuji(GameG_CL15.UnitList[i].HP_Up , 130 + buf_x * 133 , 104 + buf_y * 70 + 26);
            }

            
            TDraw.SetMessage(itemmes);
            TDraw.Draw();

            // Drawn every frame with the current FadeAlpha, including during MAIN, when it is 0.
            FadeTex.Draw((int)FadeAlpha);

            Debug.SetMessage("Ｍｏｖｅ＝Ｘ：" + po.X.ToString() + "Ｙ：" + po.Y.ToString() + "ＣｕｒＸ：ＣｕｒＹ：");
            Debug.DrawDebugMessage();
        }

        /// <summary>
        /// Draws each decimal character left to right from x with a 14-pixel advance; int.Parse
        /// turns the character '7' into cell 7.
        /// </summary>
        public void DrawSuuji(int num , int num2 , int x , int y)
        {
            string numstr = num.ToString();

            for (int i = 0; i < numstr.Length; i++)
            {
                SuujiTex.ChangeUseVertexNum(int.Parse(numstr[i].ToString()));
                SuujiTex.Draw(x + i * 14 , y);
            }
        }

        public void DrawSuujiForStatus(int num , int x , int y)
        {
            string numstr = num.ToString();

            int matrixsize = numstr.Length;
            int[] matrix = new int[matrixsize];

            for (int i = 0; i < matrixsize; i++) matrix[i] = int.Parse(numstr[i].ToString());

            // Right-aligns the number so it ends one digit-width before x. For 345 at x=784,
            // drawing starts at 784 - 4*11 = 740, and the digits sit at 740, 751 and 762.
            int dst_x = x - (matrix.Length + 1) * 11;

            for (int i = 0; i < matrix.Length; i++)
            {
                SuujiTex.ChangeUseVertexNum(matrix[i]);
                SuujiTex.Draw(dst_x + i * 11 , y);
            }
        }

        public void DrawSmallSuuji(int num , int x , int y)
        {
            char[] suuji = num.ToString().ToCharArray();

            for(int i = 0; i < suuji.Length ; i ++)
            {
                SuujiSmallTex.ChangeUseVertexNum(int.Parse(suuji[i].ToString()));
                // Right-aligns with a 7-pixel advance so the last digit's left edge is at x+14.
                // For example, a 2-digit number at x=130 draws at 137 and 144.
                SuujiSmallTex.Draw(x + 7 * i - suuji.Length * 7 + 21 , y);
            }
        }

        public void MoveToStatusMode(PrevGameMode mode)
        {
            PrevGMode = mode;
            CurMode = Mode.FADEIN;
            FadeAlpha = 255;
            // Setting FuncNumber to 1 activates Main_1, and FADEIN with FadeAlpha 255 makes every
            // visit start from a full fade.
            FuncNumber = 1;
        }

        public override void End()
        {
            JalvirixFunc.End(SuujiTex);
            JalvirixFunc.End(SuujiSmallTex);
            JalvirixFunc.End(RankTex);
            JalvirixFunc.End(BackTex);
            JalvirixFunc.End(FadeTex);
            JalvirixFunc.End(TDraw);
            base.End();
        }
    }
}
