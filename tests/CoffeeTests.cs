/*
 * Tests for the coffee-break screen and the screens it leads to, all run on the one shared game.
 * Each test first forces its own starting screen from the title. ToCoffee and ToMapGame do this by
 * writing task modes and game data directly on the game thread and then requesting the target
 * screen. The tests then click fixed screen coordinates and step frames until the task modes
 * report the screen they expect. FrameDraws captures one frame of 2D draw calls by putting a probe
 * task in for a single frame.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using GARVALIX;
using Xunit;

namespace CL15.Tests
{
    /// <summary>
    /// Joining the "Game" collection gives this class the one GameFixture that the other test
    /// classes share. xUnit does not run classes in the same collection in parallel, so two tests
    /// never drive the game thread at once.
    /// </summary>
    [Collection("Game")]
    public class CoffeeTests
    {
        readonly GameFixture G;
        public CoffeeTests(GameFixture g) { G = g; }

        /// <summary>
        /// Finds public or non-public, instance or static fields, so private state such as CurMode,
        /// IsLoad or TDraw can be read. GetField searches only the runtime type of o.
        /// </summary>
        public static object Field(object o, string name)
        {
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).GetValue(o);
        }

        // タイトルを止め、新しいゲームの状態でコーヒーブレイクを出す (前のテストの下のバーは入り直させる)
        public static void ToCoffee(GameFixture g)
        {
            // ToTitle parks every other screen first, so the requests below start with only the
            // title active.
            g.ToTitle();
            g.Run(() =>
            {
                // The title task's function index and mode are written directly rather than
                // reached through input, which moves the title out of MAINTITLE before the coffee
                // break is requested.
                CL15G.Title_Ref.FuncNumber = 2;
                CL15G.Title_Ref.CurMode = TitleTask.Mode.FADEIN_TITLE;
                // Resetting the interface to NO/IN makes the wait below cover the bar's entry from
                // the start, wherever a previous test left it.
                CL15G.MI.B_Order = MainInterface.BUTTON_ORDER.NO;
                CL15G.MI.CurMode = MainInterface.Mode.IN;
                // Init runs before MoveToCoffee, so values read later (Seishin, item levels,
                // chosen-event records) start from what Init sets and not from a previous test.
                GameG_CL15.Init();
                CL15G.Coffee_Ref.MoveToCoffee(true);
            });
            // FrameUntil gives up after 2000 frames and returns false, so a screen that never
            // settles fails this assert instead of hanging the run.
            Assert.True(g.FrameUntil(() => CL15G.Coffee_Ref.CurMode == CoffeeBreakTask.Mode.COFFEE_MAIN && CL15G.MI.IsCanInput()));
        }

        // タイトルを止め、新しいゲームの章0・勢力0で戦略画面を出す
        public static void ToMapGame(GameFixture g)
        {
            g.ToTitle();
            g.Run(() =>
            {
                CL15G.Title_Ref.FuncNumber = 2;
                CL15G.Title_Ref.CurMode = TitleTask.Mode.FADEIN_TITLE;
                GameG_CL15.Init();
                // SetSyahon builds chapter 0's map points. The player and the current faction are
                // then both set to 0 before the strategy screen is requested.
                GameG_CL15.SetSyahon(0, true);
                GameG_CL15.PlayerSeiryoku = GameG_CL15.CurSeiryoku = 0;
                CL15G.SLG_Main_Ref.MoveToSLG(SLG_MainTask.MODE_MOVE_TO_SLG.MAIN_SLG, 0, false, true);
            });
            // CurMode is private to the strategy task, so it is read by reflection and compared by
            // its enum name.
            Assert.True(g.FrameUntil(() => Field(CL15G.SLG_Main_Ref, "CurMode").ToString() == "SLG_MAIN" && CL15G.MI.CurMode == MainInterface.Mode.NORMAL));
        }

        // 1フレーム進め、ゲームのタスクが描いたものを返す
        class DrawProbe : Task
        {
            /// <summary>
            /// Filled with every DrawParam already in the frame's 2D draw list at the moment the
            /// probe runs.
            /// </summary>
            public List<Tex2D.DrawParam> Draws = new List<Tex2D.DrawParam>();
            /// <summary>
            /// The task's only step copies the list. It sees the draws that were queued before its
            /// own turn in that frame.
            /// </summary>
            public DrawProbe() { MainFunc = new taskMainFunc[] { () => { foreach (var d in GV.G_Main.DrawCallList_2D) Draws.Add(d.Params); } }; }
        }

        public static List<Tex2D.DrawParam> FrameDraws(GameFixture g)
        {
            // A fresh probe is used for each call, so Draws never mixes frames from earlier calls.
            DrawProbe p = new DrawProbe();
            g.Run(() => TaskManager.Add(p, TaskType.GAMEPARTS, 99));
            // Exactly one frame passes with the probe registered, so the returned list holds a
            // single frame's draw calls.
            g.Frame(1);
            // After TargetKill the probe stops running, as EngineTests checks, so the frame on the
            // next line adds nothing to Draws.
            g.Run(() => TaskManager.TargetKill(p));
            g.Frame(1);
            return p.Draws;
        }

        // 場所 row のイベントを開く
        void OpenEvent(int row)
        {
            // Looks up the location row whose NAME equals the LOCATION column of event row `row`
            // in the event table chosen by TargetCoffeeNum. The result is the index whose screen
            // position gets clicked. A name with no match gives -1.
            int loc = G.Get(() => CL15D.SearchData(CL15D.FORMAT.LOCATION, 0, DLOCATION.NAME,
                CL15D.GetString(CL15D.FORMAT.EVENT, CL15G.Coffee_Ref.TargetCoffeeNum, DEVENT.LOCATION, row)));
            // Clicks 10 pixels right of and below the location's stored POSI_X/POSI_Y.
            G.Click(G.Get(() => CL15D.GetInt(CL15D.FORMAT.LOCATION, 0, DLOCATION.POSI_X, loc)) + 10, G.Get(() => CL15D.GetInt(CL15D.FORMAT.LOCATION, 0, DLOCATION.POSI_Y, loc)) + 10);
            // Waits for the event page: function 2, mode EVENT and an info-window status of -1,
            // the same status Choose waits for after a message is dismissed.
            Assert.True(G.FrameUntil(() => CL15G.Coffee_Ref.FuncNumber == 2 && CL15G.Coffee_Ref.CurMode == CoffeeBreakTask.Mode.EVENT && CL15G.MI.GetInfoWakuStatus() == -1));
        }

        void Choose(int k)
        {
            // Choices are stacked 70 pixels apart from y 330, so k = 0 clicks at y 330 and k = 1
            // at y 400.
            G.Click(400, 330 + 70 * k);
            // The result is not asserted here. If the status never leaves 0, the wait for -1 on
            // the last line catches it.
            G.FrameUntil(() => CL15G.MI.GetInfoWakuStatus() != 0);
            // A status of 1 after the click is closed with a right click. Any other non-zero
            // status is left to settle by itself.
            if (G.Get(() => CL15G.MI.GetInfoWakuStatus()) == 1) G.Click(700, 200, BUTTONDATA.MOUSERIGHT);
            Assert.True(G.FrameUntil(() => CL15G.MI.GetInfoWakuStatus() == -1));
        }

        [Fact]
        public void LocationOpensConversationChoicesPayOrRefuseAndBarHandsOver()
        {
            ToCoffee(G);
            // 0行目は店: 写本1の解放(精神2)と品物(精神20)
            OpenEvent(0);
            // The shop row fills neither MaNum slot. Row 1 below expects slot 0 to be filled.
            Assert.Equal(new[] { -1, -1 }, G.Get(() => CL15G.Eve_Cont.MaNum));
            // With Seishin 1 the first choice is refused, so CanSelectSyahon[1] stays 0.
            G.Run(() => GameG_CL15.Seishin = 1);
            Choose(0);
            Assert.Equal(0, G.Get(() => GameG_CL15.CanSelectSyahon[1]));
            G.Run(() => GameG_CL15.Seishin = 22);
            Choose(0);
            Assert.Equal(1, G.Get(() => GameG_CL15.CanSelectSyahon[1]));
            // The item index comes from the target of row 0's second choice. It is read before
            // choosing so its level can be checked afterwards.
            int item = G.Get(() => CL15G.Coffee_Ref.EveParamList[0][1].Target[0]);
            Choose(1);
            Assert.Equal(0, G.Get(() => GameG_CL15.Seishin));
            Assert.Equal(1, G.Get(() => GameG_CL15.ItemList[item].Level));
            // A right click leaves the event page. The coffee-break main screen reports function
            // 1.
            G.Click(700, 200, BUTTONDATA.MOUSERIGHT);
            Assert.True(G.FrameUntil(() => CL15G.Coffee_Ref.FuncNumber == 1 && CL15G.Coffee_Ref.CurMode == CoffeeBreakTask.Mode.COFFEE_MAIN && CL15G.MI.IsCanInput()));

            // 1行目は魔光章: 魔力で上がるレベル
            OpenEvent(1);
            // Row 1 fills MaNum[0], unlike the shop row.
            Assert.NotEqual(-1, G.Get(() => CL15G.Eve_Cont.MaNum[0]));
            EventParam e = G.Get(() => CL15G.Coffee_Ref.EveParamList[1][0]);
            // Spirit one short of Cost_Maryoku is refused and the amount held stays unchanged.
            G.Run(() => GameG_CL15.CurMaryoku = e.Cost_Maryoku - 1);
            Choose(0);
            Assert.Equal(e.Cost_Maryoku - 1, G.Get(() => GameG_CL15.CurMaryoku));
            int lv = G.Get(() => GameG_CL15.UnitList[e.Target[0]].Lv);
            // Holding exactly Cost_Maryoku pays it: the amount goes to 0 and the target's level
            // rises by UpRate[0].
            G.Run(() => GameG_CL15.CurMaryoku = e.Cost_Maryoku);
            Choose(0);
            Assert.Equal(0, G.Get(() => GameG_CL15.CurMaryoku));
            Assert.Equal(lv + e.UpRate[0], G.Get(() => GameG_CL15.UnitList[e.Target[0]].Lv));
            // 上がったレベルは99で止まる
            G.Run(() => { GameG_CL15.UnitList[e.Target[0]].Lv = 100 - e.UpRate[0]; e.ResultSet(); });
            Assert.Equal(99, G.Get(() => GameG_CL15.UnitList[e.Target[0]].Lv));
            G.Click(700, 200, BUTTONDATA.MOUSERIGHT);
            Assert.True(G.FrameUntil(() => CL15G.Coffee_Ref.FuncNumber == 1 && CL15G.Coffee_Ref.CurMode == CoffeeBreakTask.Mode.COFFEE_MAIN && CL15G.MI.IsCanInput()));

            // SAVE と LOAD はセーブ画面へ、戻ると同じコーヒーブレイク
            foreach (int x in new[] { 632, 696 })
            {
                G.Click(x, 647);
                // While the data-select screen is active, the coffee-break task reports function
                // 0.
                Assert.True(G.FrameUntil(() => CL15G.DataSelect_Ref.FuncNumber == 1 && CL15G.Coffee_Ref.FuncNumber == 0));
                Assert.Equal(x == 696, G.Get(() => (bool)Field(CL15G.DataSelect_Ref, "IsLoad")));
                // The condition is never true, so this is a plain 60-frame wait. Its result is
                // ignored.
                G.FrameUntil(() => false, 60);
                // Clicking at (900, 620) leaves the save/load screen.
                G.Click(900, 620);
                Assert.True(G.FrameUntil(() => CL15G.Coffee_Ref.CurMode == CoffeeBreakTask.Mode.COFFEE_MAIN && CL15G.MI.IsCanInput()));
                // The chosen-event record [1][0] still reads 1 after each round trip, so coming
                // back kept the coffee-break progress.
                Assert.Equal(1, G.Get(() => GameG_CL15.IsAreadyChoise_Event[1][0]));
            }
            // マップへ: 写本選択
            G.Click(923, 644);
            Assert.True(G.FrameUntil(() => CL15G.SLG_Main_Ref.FuncNumber == 1 && CL15G.Coffee_Ref.FuncNumber == 0));
        }

        [Fact]
        public void StatusShowsNumbersAndCommentsAndRightClickReturns()
        {
            ToCoffee(G);
            // The values have distinct digits, so each digit drawn can be told apart: 345, item 2
            // at level 5, unit 0 at Lv 12.
            G.Run(() => { GameG_CL15.CurMaryoku = 345; GameG_CL15.ItemList[2].Level = 5; GameG_CL15.UnitList[0].Lv = 12; });
            G.Click(796, 644);
            Assert.True(G.FrameUntil(() => CL15G.StatusMode_Ref.FuncNumber == 1 && CL15G.StatusMode_Ref.CurMode == StatusMode.Mode.MAIN));
            List<Tex2D.DrawParam> d = FrameDraws(G);
            // Matches a draw by exact start position and by vertex number, which for these digits
            // equals the digit's value.
            Func<int, int, int, bool> has = (x, y, v) => d.Exists(p => p.DrawStartPosi.X == x && p.DrawStartPosi.Y == y && p.UseVertNum == v);
            // 345 is drawn as three glyphs 11 pixels apart at x 916, 927 and 938. Item level 5 is
            // at (912, 284), and Lv 12 is drawn as 1 and 2 at x 137 and 144.
            Assert.True(has(916, 87, 3) && has(927, 87, 4) && has(938, 87, 5));
            Assert.True(has(912, 284, 5));
            Assert.True(has(137, 103, 1) && has(144, 103, 2));

            // TDraw is the screen's private text drawer. Its Message holds the comment for
            // whatever the cursor is over.
            CobjOrgTextDraw t = (CobjOrgTextDraw)Field(CL15G.StatusMode_Ref, "TDraw");
            G.MoveTo(700, 290);
            // Hovering (700, 290) gives item 2's comment exactly.
            Assert.Equal(G.Get(() => CL15D.GetString(CL15D.FORMAT.ITEM, 0, DITEM.COMMENT, 2)), G.Get(() => t.Message));
            G.MoveTo(100, 100);
            // Hovering (100, 100) gives unit 0's comment as the end of the message. EndsWith is
            // used because other text comes before it.
            Assert.EndsWith(G.Get(() => CL15D.GetString(CL15D.FORMAT.UNIT, 0, DUNIT.COMMENT, 0)), G.Get(() => t.Message));

            G.Click(500, 300, BUTTONDATA.MOUSERIGHT);
            // The right click closes the status screen and returns the coffee break to its main
            // mode.
            Assert.True(G.FrameUntil(() => CL15G.StatusMode_Ref.FuncNumber == 0 && CL15G.Coffee_Ref.FuncNumber == 1 && CL15G.Coffee_Ref.CurMode == CoffeeBreakTask.Mode.COFFEE_MAIN));
        }

        [Fact]
        public void TitleFromMapGameAndCoffeeBreakBringsWorkingTitleBack()
        {
            // The map-game path runs first, then the coffee-break path, each from a freshly forced
            // screen.
            foreach (bool coffee in new[] { false, true })
            {
                if (coffee) ToCoffee(G);
                else
                {
                    ToMapGame(G);
                }
                // The title button sits at x 438 on the map screen's bar and at x 568 on the
                // coffee bar, both at y 647.
                G.Click(coffee ? 568 : 438, 647);
                Assert.True(G.FrameUntil(() => CL15G.Title_Ref.FuncNumber == 1 && CL15G.Title_Ref.CurMode == TitleTask.Mode.MAINTITLE));
                // The screen that was left must be parked at function 0.
                Assert.Equal(0, G.Get(() => coffee ? CL15G.Coffee_Ref.FuncNumber : CL15G.SLG_Main_Ref.FuncNumber));
                Assert.Equal("data/bgm/tw077.mp3", G.Get(() => GV.P_Music.CurFilePath));
                // Clicking (484, 406) on the restored title has to start the opening within 300
                // frames, which shows the title accepts input again.
                G.Click(484, 406);
                Assert.True(G.FrameUntil(() => CL15G.Opening_Ref.FuncNumber == 1, 300));
            }
        }

        // 精神がちょうど値段と同じなら払える (魔力と同じ)
        [Fact]
        public void CostEqualToWhatIsHeldCanBePaidAndLessIsRefused()
        {
            G.Run(() =>
            {
                // The test runs entirely inside one Run call on the game thread, with the
                // chosen-event table replaced after Init.
                GameG_CL15.Init();
                GameG_CL15.IsAreadyChoise_Event = new List<List<int>> { new List<int> { 0, 1 } };
                EventParam e = new EventParam(0, 0) { Target = new List<int> { 3 }, UpParam = new List<int> { 2 }, UpRate = new List<int> { 1 }, Cost_Seishin = 20 };
                // The first argument is the spirit held and the second is Seishin. A cost of 20
                // Seishin passes with exactly 20 and fails with 19.
                Assert.True(e.IsCanSelect(0, 20));
                Assert.False(e.IsCanSelect(0, 19));
                e.Cost_Seishin = 0; e.Cost_Maryoku = 20;
                Assert.True(e.IsCanSelect(20, 0));
                // Holding 19 spirit fails against a cost of 20 even with 100 Seishin, so one
                // resource does not make up for the other.
                Assert.False(e.IsCanSelect(19, 100));
                Assert.False(new EventParam(0, 1) { Target = e.Target, Cost_Maryoku = 1 }.IsCanSelect(100, 100));
            });
        }

        // 魔光章が2人いる場所では、2人ともレベルが上がる選択肢 (case 4) も出る
        [Fact]
        public void TwoCharacterLocationCanOfferBothCharacters()
        {
            // SetChoiseParam chooses at random, so up to 200 fresh EventParams are tried.
            // Returning true from inside the lambda stops the loop at the first hit.
            bool both = G.Get(() =>
            {
                GameG_CL15.Init();
                for (int i = 0; i < 200; i++)
                {
                    EventParam e = new EventParam(0, 0) { LocationNum = 0 };
                    e.Makousyou.AddRange(new[] { 4, 9 });
                    e.SetChoiseParam();
                    // Target ids are UNIT_MAKOUSYOU_START plus the index given to Makousyou, in
                    // the order 4 then 9.
                    if (e.Target.Count == 2 && e.Target[0] == CL15C.UNIT_MAKOUSYOU_START + 4 && e.Target[1] == CL15C.UNIT_MAKOUSYOU_START + 9) return true;
                }
                return false;
            });
            Assert.True(both);
        }
    }
}
