/*
 * Plays a logo intro and then runs the main title menu as a mode machine held in CurMode, which
 * Title_0 and DrawMainTitle both read and advance. Title_0 waits, fades the logo in and out over a
 * white sheet, and then fades the sheet away. It then sets FuncNumber to 1, the MainFunc index of
 * MainTitle_1. A click stores the button's index in NextMode, flashes that button, and fades the
 * screen to white. ModeMove then gets that index, starts the chosen scene and parks the task on
 * the empty Wait_2. MoveToTitle brings the task back with the sheet opaque, so FADEIN_TITLE fades
 * it out again.
 */
using System.Threading.Tasks;

namespace CL15
{
    public class TitleTask : GARVALIX.Task
    {

        /// <summary>
        /// The first five values belong to the intro in Title_0 and the rest to DrawMainTitle; only
        /// ModeMove sets FADEIN_TITLE, since the intro ends straight in MAINTITLE.
        /// </summary>
        public enum Mode
        {

            INITWAIT,
            INITFADEIN_LOGO,
            LOGO,
            FADEOUT_LOGO,
            FADEOUT_WHITE,
            FADEIN_TITLE,
            MAINTITLE,
            MAINTITLE_BUTTONCLICK,
            MAINTITLE_FADEOUT,
        }
        public Mode CurMode = Mode.INITWAIT;

        GARVALIX.Tex2D LogoBackWhiteTex = null;
        GARVALIX.Tex2D LogoTex = null;

        GARVALIX.Tex2D[] MainTitleTex = null;
        GARVALIX.CobjButton[] SelectButton = null;

        int Posi_X = 358; int Posi_Y = 300;
        /// <summary>
        /// Logo alpha in 0..255 rises in INITFADEIN_LOGO and falls in FADEOUT_LOGO despite its
        /// name; the white sheet starts opaque at 255 and is only ever lowered.
        /// </summary>
        int FadeOutAlpha_Logo = 0;
        int FadeOutAlpha_WhiteBack = 255;

        /// <summary>
        /// Shared by INITWAIT and LOGO and reset to 0 on leaving each, so both waits last just over
        /// one second.
        /// </summary>
        float LogoTimer = 0f;
        /// <summary>
        /// Index of the clicked button, and so of the ModeMove case to run; -1 while nothing is
        /// selected.
        /// </summary>
        int NextMode = -1;

        /// <summary>
        /// Alpha of the white sheet drawn last by DrawMainTitle: 0 leaves the title visible, 255
        /// hides it.
        /// </summary>
        int TitleFadeOutAlpha = 0;

        // ボタンはクリック後、フェードアウトするまで0.6秒空ける ので
        float TitleSelTimer = 0f;
        /// <summary>
        /// Counts 0.1 second ticks of TitleSelTimer; reaching 6 gives the 0.6 second pause, and the
        /// clicked button shows only on odd counts.
        /// </summary>
        int TitleSelFlickCount = 0;
        public TitleTask()
        {
            // The indices matter: FuncNumber is set to 1 to reach MainTitle_1 and to 2 to park on
            // Wait_2.
            MainFunc = new GARVALIX.taskMainFunc[3];
            MainFunc[0] = Title_0;
            MainFunc[1] = MainTitle_1;
            MainFunc[2] = Wait_2;
            LogoTex = new GARVALIX.Tex2D(0, 1, 0, 0, 512, 64);
            LogoTex.SetTexUV(0, 0, 0, 512, 64);

            LogoBackWhiteTex = new GARVALIX.Tex2D(16, 1, 0, 0, 1024, 1024);
            LogoBackWhiteTex.SetTexUV(0, 0, 0, 1024, 1024);

            // メインタイトルのテクスチャ
            MainTitleTex = new GARVALIX.Tex2D[3];
            // metal sunset
            MainTitleTex[0] = new GARVALIX.Tex2D(0, 1, 0, 0, 1024, 512);
            // The source rows follow one another (64+512=576, 576+128=704), and the fourth
            // constructor arguments step by the same heights (0, 512, 640).
            MainTitleTex[0].SetTexUV(0, 0, 64, 1024, 512);

            // crystal ranger
            MainTitleTex[1] = new GARVALIX.Tex2D(0, 1, 0, 512, 1024, 128);
            MainTitleTex[1].SetTexUV(0, 0, 576, 1024, 128);

            // save load / go to the world
            MainTitleTex[2] = new GARVALIX.Tex2D(0, 1, 0, 640, 1024, 64);
            MainTitleTex[2].SetTexUV(0, 0, 704, 1024, 64);

            // メインタイトルのボタン
            SelectButton = new GARVALIX.CobjButton[3];
            // The buttons sit 45 apart (390, 435, 480); the first two take their normal look from
            // column 512 and every other state from 768, with rows 0 and 32 telling them apart.
            SelectButton[0] = new GARVALIX.CobjButton(0, 420, 390, 128, 32, 128, 32);
            SelectButton[0].SetTexUV(GARVALIX.CobjButton.ButtonStatus.NORMAL, 512, 0);
            SelectButton[0].SetTexUV(GARVALIX.CobjButton.ButtonStatus.ON, 768, 0);
            SelectButton[0].SetTexUV(GARVALIX.CobjButton.ButtonStatus.CLICK, 768, 0);
            SelectButton[0].SetTexUV(GARVALIX.CobjButton.ButtonStatus.BUTTONEFFECT, 768, 0);

            SelectButton[1] = new GARVALIX.CobjButton(0, 420, 435, 128, 32, 128, 32);
            SelectButton[1].SetTexUV(GARVALIX.CobjButton.ButtonStatus.NORMAL, 512, 32);
            SelectButton[1].SetTexUV(GARVALIX.CobjButton.ButtonStatus.ON, 768, 32);
            SelectButton[1].SetTexUV(GARVALIX.CobjButton.ButtonStatus.CLICK, 768, 32);
            SelectButton[1].SetTexUV(GARVALIX.CobjButton.ButtonStatus.BUTTONEFFECT, 768, 32);

            SelectButton[2] = new GARVALIX.CobjButton(0, 420, 480, 128, 32, 128, 32);
            // The third button uses column 640 instead, with row 0 for normal and row 32 for every
            // other state.
            SelectButton[2].SetTexUV(GARVALIX.CobjButton.ButtonStatus.NORMAL, 640, 0);
            SelectButton[2].SetTexUV(GARVALIX.CobjButton.ButtonStatus.ON, 640, 32);
            SelectButton[2].SetTexUV(GARVALIX.CobjButton.ButtonStatus.CLICK, 640, 32);
            SelectButton[2].SetTexUV(GARVALIX.CobjButton.ButtonStatus.BUTTONEFFECT, 640, 32);
            
        }


        /// <summary>
        /// Advances the intro by one step and then draws back to front: the title first (buttons
        /// inert, since istitle is false), then the white sheet, then the logo.
        /// </summary>
        public void Title_0()
        {
            switch (CurMode)
            {

                case Mode.INITWAIT:

                    LogoTimer+= GARVALIX.GV.P_Timer.GetDeltaTime();
                    if (LogoTimer > 1f)
                    {

                        LogoTimer = 0f;
                        CurMode = Mode.INITFADEIN_LOGO;
                    }
                    break;

                case Mode.INITFADEIN_LOGO:

                    // At 500 alpha per second, a 1/60 second frame adds (int)8.33 = 8, so the logo
                    // is fully in after 32 frames (8*32=256, clamped to 255).
                    FadeOutAlpha_Logo += (int)(GARVALIX.GV.P_Timer.GetDeltaTime() * 500);
                    if (FadeOutAlpha_Logo >= 255)
                    {

                        FadeOutAlpha_Logo = 255;
                        CurMode = Mode.LOGO;
                    }

                    break;

                case Mode.LOGO:

                    LogoTimer += GARVALIX.GV.P_Timer.GetDeltaTime();
                    if (LogoTimer > 1f)
                    {

                        LogoTimer = 0f;
                        CurMode = Mode.FADEOUT_LOGO;
                    }
                    break;

                case Mode.FADEOUT_LOGO:

                    // The alpha goes below zero before it is clamped; from 255 at 8 per frame that
                    // takes 32 frames (255-256=-1).
                    FadeOutAlpha_Logo -= (int)(GARVALIX.GV.P_Timer.GetDeltaTime() * 500);
                    if (FadeOutAlpha_Logo < 0)
                    {

                        FadeOutAlpha_Logo = 0;
                        CurMode = Mode.FADEOUT_WHITE;
                    }


                    break;

                case Mode.FADEOUT_WHITE:

                    FadeOutAlpha_WhiteBack -= (int)(GARVALIX.GV.P_Timer.GetDeltaTime() * 500);
                    if (FadeOutAlpha_WhiteBack < 0)
                    {

                        FadeOutAlpha_WhiteBack = 0;
                        // TitleFadeOutAlpha is still 0 here, so the title already shows beneath
                        // the fading sheet and needs no FADEIN_TITLE pass.
                        CurMode = Mode.MAINTITLE;
                        // 1 is the index of MainTitle_1 in MainFunc.
                        FuncNumber = 1;
                    }

                    break;
            }


            // draw
            DrawMainTitle(false);
            // Drawn after the title, so the sheet covers it until its alpha reaches 0.
            LogoBackWhiteTex.Draw(FadeOutAlpha_WhiteBack);
            LogoTex.Draw(Posi_X, Posi_Y, FadeOutAlpha_Logo);
        }


        /// <summary>
        /// Passes istitle as true; this is the only path on which the buttons are polled for
        /// clicks.
        /// </summary>
        public void MainTitle_1()
        {

            DrawMainTitle(true);
        }

        /// <summary>
        /// Left empty: ModeMove parks the task here while another scene runs, until MoveToTitle
        /// sets FuncNumber back to 1.
        /// </summary>
        public void Wait_2()
        {

        }


        // メインタイトル描画や操作系の処理
        public void DrawMainTitle(bool istitle)
        {
            switch (CurMode)
            {

                case Mode.FADEIN_TITLE:

                    // Clears the white sheet at 400 alpha per second; from 255 at 1/60 second
                    // ((int)6.67 = 6 per frame), it takes 43 frames to drop below zero.
                    TitleFadeOutAlpha -= (int)(GARVALIX.GV.P_Timer.GetDeltaTime() * 400);

                    if (TitleFadeOutAlpha < 0)
                    {

                        CurMode = Mode.MAINTITLE;
                        TitleFadeOutAlpha = 0;
                    }

                    break;

                case Mode.MAINTITLE:

                    break;

                case Mode.MAINTITLE_BUTTONCLICK:

                    // クリックしたら、フラッシュする
                    TitleSelTimer += GARVALIX.GV.P_Timer.GetDeltaTime();

                    // The timer resets on each tick, so every tick lasts at least 0.1 seconds and
                    // lands on a frame boundary.
                    if (TitleSelTimer > 0.1f)
                    {

                        TitleSelFlickCount++;
                        TitleSelTimer = 0;
                    }

                    // Six ticks make about 0.6 seconds, and then the white fade-out begins; the
                    // count is cleared for the next click.
                    if (TitleSelFlickCount >= 6)
                    {

                        TitleSelFlickCount = 0;
                        CurMode = Mode.MAINTITLE_FADEOUT;
                    }

                    break;


                case Mode.MAINTITLE_FADEOUT:

                    TitleFadeOutAlpha += (int)(GARVALIX.GV.P_Timer.GetDeltaTime() * 400);

                    // ModeMove switches scenes only once the sheet is fully opaque, so the change
                    // happens behind white.
                    if (TitleFadeOutAlpha > 255)
                    {

                        TitleFadeOutAlpha = 255;
                        ModeMove(NextMode);
                    }
                    break;
            }

            // 描画
            for (int i = 0; i < MainTitleTex.Length; i++)
            {

                MainTitleTex[i].Draw();
            }


            // ボタンの描画
            for (int i = 0; i < SelectButton.Length; i++)
            {

                // Buttons are drawn without input during the intro and the fade-in; only MAINTITLE
                // polls them.
                if (!istitle || CurMode == Mode.FADEIN_TITLE) SelectButton[i].OnlyDraw();
                else if (CurMode == Mode.MAINTITLE)
                {

                    // After one button reports CLICK, CurMode changes, so the later buttons in
                    // this same loop fall to the BUTTONCLICK branch and are only drawn.
                    if (SelectButton[i].GetButtonStatusAndDraw() == GARVALIX.CobjButton.ButtonStatus.CLICK)
                    {

                        NextMode = i;
                        CurMode = Mode.MAINTITLE_BUTTONCLICK;
                        CL15G.Sound.Play_SystemSound(CL15SoundControler.SYSTEM_SOUND.SYSTEM_CLICK);
                    }
                }
                else if (CurMode == Mode.MAINTITLE_BUTTONCLICK)
                {

                    if (i == NextMode)
                    {

                        // The chosen button is drawn only on odd counts 1, 3 and 5 and skipped on
                        // even ones, which makes it flash; its status goes back to NORMAL right
                        // after drawing.
                        if (TitleSelFlickCount % 2 == 1)
                        {
                            SelectButton[i].SetButtonStatus(GARVALIX.CobjButton.ButtonStatus.BUTTONEFFECT);
                            SelectButton[i].OnlyDraw();
                            SelectButton[i].SetButtonStatus(GARVALIX.CobjButton.ButtonStatus.NORMAL);
                        }
                    }
                    else SelectButton[i].OnlyDraw();
                }
                else if (CurMode == Mode.MAINTITLE_FADEOUT)
                {

                    if (i == NextMode)
                    {

                        // During the fade-out, the chosen button stays lit in its effect look on
                        // every frame.
                        SelectButton[i].SetButtonStatus(GARVALIX.CobjButton.ButtonStatus.BUTTONEFFECT);
                        SelectButton[i].OnlyDraw();
                        SelectButton[i].SetButtonStatus(GARVALIX.CobjButton.ButtonStatus.NORMAL);
                    }
                    else SelectButton[i].OnlyDraw();
                }

            }

            // Drawn last, so it covers both the title and the buttons by TitleFadeOutAlpha.
            LogoBackWhiteTex.Draw(TitleFadeOutAlpha);


        }


        // メインタイトルの切り替え
        public void ModeMove(int modenum)
        {

            // modenum matches the button index stored in NextMode; any other value only resets the
            // state below.
            switch (modenum)
            {

                case 0:     // オープニングする
                    CL15G.Opening_Ref.MoveToOpening(true, false);
                    break;
                case 1:     // ロードに行く
                    CL15G.DataSelect_Ref.MoveToSaveLoad(true, -1);
                    break;
                case 2:
                    GARVALIX.GV.G_Main.IsEnd = true;
                    if (CL15D.Editor != null) CL15D.Editor.Dispose();
                    break;
                    
            }

            // Leaves no selection and FADEIN_TITLE ready for a later MoveToTitle, and parks the
            // task on the empty Wait_2.
            NextMode = -1;
            CurMode = Mode.FADEIN_TITLE;
            FuncNumber = 2;
        }

        // メインタイトルに戻ってくる
        public void MoveToTitle()
        {
            // Returns to MainTitle_1 with the sheet fully opaque, so FADEIN_TITLE fades the title
            // in from white; button states are cleared so none stays lit from the last click.
            FuncNumber = 1;
            TitleFadeOutAlpha = 255;
            for (int i = 0; i < SelectButton.Length; i++) SelectButton[i].SetButtonStatus(GARVALIX.CobjButton.ButtonStatus.NORMAL);

            CL15G.Music.Play(CL15MusicContoroler.MUSIC_TYPE.TITLE, true);
        }

        public override void End()
        {

            // Each texture and the button array that the constructor built are handed to
            // JalvirixFunc.End before base.End runs.
            GARVALIX.JalvirixFunc.End(LogoBackWhiteTex);
            GARVALIX.JalvirixFunc.End(LogoTex);
            GARVALIX.JalvirixFunc.End(MainTitleTex);
            GARVALIX.JalvirixFunc.End(SelectButton);

            base.End();
        }
    }
}
