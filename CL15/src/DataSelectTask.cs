/*
 * Runs the save/load screen as a task with two main functions. Wait_0 does nothing, so the task
 * idles until MoveToSaveLoad sets FuncNumber to 1 and Main_1 takes over. Main_1 fades the FadeTex
 * overlay from 255 down to 0, then takes slot and back-button clicks, then fades back up to 255
 * and calls MoveToNext. MoveToNext either loads the chosen slot and jumps to its scene or returns
 * to the caller. In save mode a click saves at once and the screen stays open; in load mode a
 * click on a used slot starts the fade-out.
 */
using GARVALIX;
using Microsoft.Xna.Framework;

namespace CL15
{
    /// <summary>
    /// セーブ・ロード画面。20個のスロットを SaveDataController で読み書きし、
    /// 終わったら呼び出し元 (-1:タイトル 0:戦略画面 1:コーヒーブレイク) かロードした場面へ移る。
    /// </summary>
    public class DataSelectTask : Task
    {
        public enum Mode { FADEIN, MAIN, FADEOUT }
        Mode CurMode = Mode.FADEIN;

        SaveDataController SaveCont = null;
        bool IsLoad = false;
        /// <summary>
        /// MoveToNext only handles -1, 0 and 1; with any other value it starts no screen.
        /// </summary>
        int From = -1;
        //ロードするスロット (-1は戻るだけ)
        int LoadNum = -1;
        /// <summary>
        /// Alpha of the overlay drawn last each frame: 255 draws it opaque and 0 leaves the screen
        /// visible.
        /// </summary>
        int FadeAlpha = 255;

        Tex2D BackTex = null;
        Tex2D FadeTex = null;
        CobjButton[] SlotButton = null;
        CobjButton BackButton = null;
        CobjOrgTextDraw Text = null;

        public DataSelectTask()
        {
            MainFunc = new taskMainFunc[2];
            MainFunc[0] = Wait_0;
            MainFunc[1] = Main_1;

            SaveCont = new SaveDataController("data/save");

            BackTex = new Tex2D(1, 1, 0, 0, 1024, 660);
            BackTex.SetTexUV(0, 0, 0, 1024, 660);
            FadeTex = new Tex2D(16, 1, 0, 0, 1024, 1024);
            FadeTex.SetTexUV(0, 0, 0, 1024, 1024);

            // スロットは2列10行
            SlotButton = new CobjButton[SaveCont.SInfo.Length];
            for (int i = 0; i < SlotButton.Length; i++)
            {
                // Slot i goes to column i/10 and row i%10. For example, slot 13 has x = 40 + 492*1
                // = 532 and y = 70 + 52*3 = 226.
                SlotButton[i] = new CobjButton(1, 40 + 492 * (i / 10), 70 + 52 * (i % 10), 452, 48, 452, 48);
                SlotButton[i].SetTexUV(CobjButton.ButtonStatus.NORMAL, 0, 672);
                SlotButton[i].SetTexUV(CobjButton.ButtonStatus.CURSOL, 0, 720);
                SlotButton[i].SetTexUV(CobjButton.ButtonStatus.PRESSED, 0, 768);
            }
            BackButton = new CobjButton(1, 856, 600, 128, 40, 128, 40);
            BackButton.SetTexUV(CobjButton.ButtonStatus.NORMAL, 512, 672);
            BackButton.SetTexUV(CobjButton.ButtonStatus.CURSOL, 512, 712);
            BackButton.SetTexUV(CobjButton.ButtonStatus.PRESSED, 512, 752);

            Text = new CobjOrgTextDraw(CL15G.FontData, 0, 0, Color.Black, 60);
        }

        public void Wait_0()
        {
        }

        public void Main_1()
        {
            switch (CurMode)
            {
                case Mode.FADEIN:
                    // The fade moves 800 alpha units per second, so it takes about 255/800 = 0.32
                    // s. A 1/60 s frame subtracts (int)13.3 = 13.
                    FadeAlpha -= (int)(GV.P_Timer.GetDeltaTime() * 800f);
                    if (FadeAlpha < 0)
                    {
                        FadeAlpha = 0;
                        CurMode = Mode.MAIN;
                    }
                    break;
                case Mode.FADEOUT:
                    FadeAlpha += (int)(GV.P_Timer.GetDeltaTime() * 800f);
                    if (FadeAlpha > 255)
                    {
                        FadeAlpha = 255;
                        // FuncNumber returns to 0 before MoveToNext, so this task goes idle from
                        // the next frame. The return skips the rest of the drawing for this frame.
                        FuncNumber = 0;
                        MoveToNext();
                        return;
                    }
                    break;
            }

            BackTex.Draw();
            if (IsLoad) Text.Draw("ロード", 40, 30);
            else Text.Draw("セーブ", 40, 30);

            for (int i = 0; i < SlotButton.Length; i++)
            {
                // Outside MAIN the buttons only draw. Clicks during either fade are never read, so
                // a slot cannot be picked again while the screen fades out.
                if (CurMode != Mode.MAIN) SlotButton[i].OnlyDraw();
                else if (SlotButton[i].GetButtonStatusAndDraw() == CobjButton.ButtonStatus.PRESSED) SelectSlot(i);

                SaveDataController.SaveInfo info = SaveCont.SInfo[i];
                string str = "No." + (i + 1).ToString() + "  ";
                if (info.IsNew) str += "New";
                else str += info.GetDateString() + " " + info.GetTimeString() + "  " + info.Lap.ToString() + "周 " + info.Turn.ToString() + "ターン 写本" + info.SyahonNum.ToString();
                // The text sits 12 px right of and 16 px below its button's top-left corner (52 vs
                // 40, 86 vs 70).
                Text.Draw(str, 52 + 492 * (i / 10), 86 + 52 * (i % 10));
            }

            if (CurMode != Mode.MAIN) BackButton.OnlyDraw();
            else if (BackButton.GetButtonStatusAndDraw() == CobjButton.ButtonStatus.PRESSED)
            {
                CL15G.Sound.Play_SystemSound(CL15SoundControler.SYSTEM_SOUND.CANCEL);
                LoadNum = -1;
                CurMode = Mode.FADEOUT;
            }
            Text.Draw("戻る", 888, 612);

            // The overlay is drawn last so it covers everything drawn before it this frame.
            FadeTex.Draw(FadeAlpha);
        }

        //スロットを選んだ時の処理
        void SelectSlot(int num)
        {
            // Saving writes the slot at once and leaves the mode at MAIN, so the player can keep
            // saving. Picking an empty (IsNew) slot while loading only plays the cancel sound.
            if (!IsLoad)
            {
                SaveCont.Save(num);
                CL15G.Sound.Play_SystemSound(CL15SoundControler.SYSTEM_SOUND.SYSTEM_CLICK);
            }
            else if (SaveCont.SInfo[num].IsNew)
                CL15G.Sound.Play_SystemSound(CL15SoundControler.SYSTEM_SOUND.CANCEL);
            else
            {
                CL15G.Sound.Play_SystemSound(CL15SoundControler.SYSTEM_SOUND.SYSTEM_CLICK);
                LoadNum = num;
                CurMode = Mode.FADEOUT;
            }
        }

        //ロードした場面か呼び出し元へ移る
        void MoveToNext()
        {
            // A loaded game ignores From. It goes to the coffee break when the loaded
            // GameG_CL15.CurSyahon equals CL15C.COFFEE_BREAK_SYAHONNUM, and to the main strategy
            // screen otherwise.
            if (LoadNum != -1)
            {
                SaveCont.Load(LoadNum);
                if (GameG_CL15.CurSyahon == CL15C.COFFEE_BREAK_SYAHONNUM) CL15G.Coffee_Ref.MoveToCoffee(false);
                else CL15G.SLG_Main_Ref.MoveToSLG(SLG_MainTask.MODE_MOVE_TO_SLG.MAIN_SLG, -1, false, true);
                return;
            }
            switch (From)
            {
                case -1: CL15G.Title_Ref.MoveToTitle(); break;
                case 0: CL15G.SLG_Main_Ref.MoveToSLG(SLG_MainTask.MODE_MOVE_TO_SLG.MAIN_SLG, -1, false, false); break;
                case 1: CL15G.Coffee_Ref.MoveToCoffee(false); break;
            }
        }

        /// <summary>
        /// isload: ロード画面にするか from: 呼び出し元 (-1:タイトル 0:戦略画面 1:コーヒーブレイク)
        /// </summary>
        public void MoveToSaveLoad(bool isload, int from)
        {
            IsLoad = isload;
            From = from;
            LoadNum = -1;
            // Resetting alpha and mode makes each visit start covered and fade in again.
            // FuncNumber 1 switches the task from Wait_0 to Main_1 the next time it runs.
            FadeAlpha = 255;
            CurMode = Mode.FADEIN;
            FuncNumber = 1;
        }

        public override void End()
        {
            JalvirixFunc.End(BackTex);
            JalvirixFunc.End(FadeTex);
            JalvirixFunc.End(SlotButton);
            JalvirixFunc.End(BackButton);
            JalvirixFunc.End(Text);
            base.End();
        }
    }
}
