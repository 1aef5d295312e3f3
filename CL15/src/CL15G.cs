/*
 * Holds the game-wide shared state: window size, two fonts, the controllers and one instance of
 * each screen task. Init only resets the size and builds the fonts. InitTask builds the
 * controllers, creates the six screen tasks, registers them with TaskManager as GAMEPARTS, and
 * starts the title music. End ends each controller that is not null, then both fonts.
 */
using GARVALIX;

namespace CL15
{
    /// <summary>
    /// ゲーム全体で共有する画面サイズ、フォント、各画面のタスクとコントローラー。
    /// Init は CobjMain を作る前、InitTask は最初のフレームに1回呼ぶ。
    /// </summary>
    public static class CL15G
    {
        public enum GMODE { WINDOW }

        public static int WindowWidth = 1024;
        public static int WindowHeight = 660;

        //フォント
        public static CobjOrgFont FontData = null;
        public static CobjOrgFont PFontData = null;

        //コントローラー
        public static CL15SoundControler Sound = null;
        public static CL15MusicContoroler Music = null;
        public static MainInterface MI = null;
        public static UnitMark UMark = null;
        public static MapPointContoroller MapPoCont = null;
        public static MapMoveController MapMoveCont = null;
        public static TreasureBoxController TreasureCont = null;
        public static EventController Eve_Cont = null;
        public static FirstSelectWindow FirstWindow = null;
        public static SecondSelectWindow SecondWindow = null;

        //タスク
        public static TitleTask Title_Ref = null;
        public static OpeningTask Opening_Ref = null;
        public static SLG_MainTask SLG_Main_Ref = null;
        public static CoffeeBreakTask Coffee_Ref = null;
        public static StatusMode StatusMode_Ref = null;
        public static DataSelectTask DataSelect_Ref = null;

        public static void Init(GMODE mode)
        {
            WindowWidth = 1024;
            WindowHeight = 660;
            // Each font takes two system texture numbers, one for each of its 64x64-cell glyph
            // sheets (see CobjOrgFont).
            FontData = new CobjOrgFont(6, 7);
            PFontData = new CobjOrgFont(11, 12);
        }

        public static void InitTask()
        {
            Sound = new CL15SoundControler();
            Music = new CL15MusicContoroler();
            MI = new MainInterface();
            UMark = new UnitMark();
            UMark.InitBattleEffectGra();
            MapPoCont = new MapPointContoroller();
            MapMoveCont = new MapMoveController();
            TreasureCont = new TreasureBoxController();
            // GameG_CL15.Init runs after the map and treasure controllers are built and before
            // EventController is built, so moving it changes which objects exist when each side is
            // constructed.
            GameG_CL15.Init();
            Eve_Cont = new EventController();
            FirstWindow = new FirstSelectWindow();
            SecondWindow = new SecondSelectWindow();

            Title_Ref = new TitleTask();
            Opening_Ref = new OpeningTask();
            SLG_Main_Ref = new SLG_MainTask();
            Coffee_Ref = new CoffeeBreakTask();
            StatusMode_Ref = new StatusMode();
            DataSelect_Ref = new DataSelectTask();

            // TaskManager.Add keeps the list sorted by type and then priority, so priorities 0 to
            // 5 make Title run first and DataSelect run last within GAMEPARTS each frame.
            TaskManager.Add(Title_Ref, TaskType.GAMEPARTS, 0);
            TaskManager.Add(Opening_Ref, TaskType.GAMEPARTS, 1);
            TaskManager.Add(SLG_Main_Ref, TaskType.GAMEPARTS, 2);
            TaskManager.Add(Coffee_Ref, TaskType.GAMEPARTS, 3);
            TaskManager.Add(StatusMode_Ref, TaskType.GAMEPARTS, 4);
            TaskManager.Add(DataSelect_Ref, TaskType.GAMEPARTS, 5);

            Music.Play(CL15MusicContoroler.MUSIC_TYPE.TITLE, true);
        }

        public static void End()
        {
            if (Sound != null) Sound.End();
            if (Music != null) Music.End();
            if (MI != null) MI.End();
            if (UMark != null) UMark.End();
            if (MapPoCont != null) MapPoCont.End();
            if (TreasureCont != null) TreasureCont.End();
            if (Eve_Cont != null) Eve_Cont.End();
            if (FirstWindow != null) FirstWindow.End();
            if (SecondWindow != null) SecondWindow.End();
            // The fonts are ended without a null check, so End expects Init to have run before it.
            FontData.End();
            PFontData.End();
        }
    }
}
