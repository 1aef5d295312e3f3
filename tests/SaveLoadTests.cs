/*
 * Exercises the save and load screens end to end. StartMapGame drives a new game to the map's
 * player turn, and the tests then click slot cells, read the written slot files from data/save,
 * and check which task FuncNumbers and modes follow. All classes in the "Game" collection share
 * one GameFixture, so each test first resets through StartMapGame or G.ToTitle. The last test
 * skips the UI and chains SaveDataController calls directly.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GARVALIX;
using Xunit;

namespace CL15.Tests
{
    [Collection("Game")]
    public class SaveLoadTests
    {
        readonly GameFixture G;
        public SaveLoadTests(GameFixture g) { G = g; }

        /// <summary>
        /// Reads the private CurMode field by reflection and compares its enum name as a string, so
        /// the waits below match names such as "SLG_MAIN".
        /// </summary>
        static string SlgMode() =>
            typeof(SLG_MainTask).GetField("CurMode", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(CL15G.SLG_Main_Ref).ToString();

        /// <summary>
        /// Slots form two columns of ten, 492 apart in X and 52 apart in Y: slot 3 gives (200,
        /// 246), slot 19 gives (692, 558).
        /// </summary>
        static int SlotX(int n) => 200 + 492 * (n / 10);
        static int SlotY(int n) => 90 + 52 * (n % 10);

        /// <summary>
        /// 新しいゲームを章0・勢力0で始め、戦略画面のプレイヤーターンまで画面を操作して進める。
        /// </summary>
        internal static void StartMapGame(GameFixture G)
        {
            G.ToTitle();
            G.Run(() =>
            {
                // Same FuncNumber 2 that the title's new-game path leaves, as TitleTests asserts.
                CL15G.Title_Ref.FuncNumber = 2;
                GameG_CL15.Init();
                CL15G.SLG_Main_Ref.MoveToSLG(SLG_MainTask.MODE_MOVE_TO_SLG.SELECT_SYAHON, 0, true, false);
            });
            // Each click is made only after the previous mode is reached, because a click during a
            // transition would be lost.
            Assert.True(G.FrameUntil(() => SlgMode() == "SELECT_SYAHON"));
            G.Click(555, 486);
            Assert.True(G.FrameUntil(() => SlgMode() == "SELECT_SEIRYOKU"));
            G.Click(160, 110);
            Assert.True(G.FrameUntil(() => SlgMode() == "CHECK"));
            G.Click(400, 500);
            Assert.True(G.FrameUntil(() => SlgMode() == "SLG_MAIN" && CL15G.MI.IsCanInput()));
        }

        /// <summary>
        /// Slot n is the text file data/save/n.dat under the working directory, one value per line.
        /// </summary>
        string[] Slot(int n) => File.ReadAllLines("data/save/" + n + ".dat");

        [Fact]
        public void SaveFromMapGameWritesTheSlotAndBackReturns()
        {
            StartMapGame(G);
            // The map game stops (FuncNumber 0) while the slot screen runs (FuncNumber 1), as the
            // next two asserts check.
            G.Click(490, 645);
            Assert.True(G.FrameUntil(() => CL15G.DataSelect_Ref.FuncNumber == 1));
            Assert.Equal(0, G.Get(() => CL15G.SLG_Main_Ref.FuncNumber));
            // Frames pass before the slot click so the screen is ready to take input.
            G.Frame(30);
            G.Click(SlotX(3), SlotY(3));
            string[] slot = Slot(3);
            // The click writes the file at once, so it is read straight after without waiting
            // frames.
            Assert.Equal("Data Start", slot[0]);
            Assert.Equal(GameG_CL15.CurSyahon.ToString(), slot[10]);

            // Back must give control back to the map in SLG_MAIN mode, with FuncNumber 4 rather
            // than 1, and close the slot screen.
            G.Click(900, 615);
            Assert.True(G.FrameUntil(() => CL15G.SLG_Main_Ref.FuncNumber == 4 && SlgMode() == "SLG_MAIN"));
            Assert.Equal(0, G.Get(() => CL15G.DataSelect_Ref.FuncNumber));
        }

        [Fact]
        public void LoadFromTitleResumesMapGameAndCoffeeBreakButNotAnUnusedSlot()
        {
            StartMapGame(G);
            int player = GameG_CL15.PlayerSeiryoku;
            // Get returns the new total, so money is the value the save in slot 4 should carry.
            int money = G.Get(() => GameG_CL15.SeiryokuList[player].Money += 37);
            // Zeroing a FuncNumber is how the test takes a screen out of play before opening the
            // next one directly; the second argument differs by caller: 0 here, 1 from the coffee
            // break, -1 for the title case below.
            G.Run(() => { CL15G.SLG_Main_Ref.FuncNumber = 0; CL15G.DataSelect_Ref.MoveToSaveLoad(false, 0); });
            G.Frame(30);
            G.Click(SlotX(4), SlotY(4));

            // コーヒーブレイクでのセーブ
            G.Run(() => { CL15G.SLG_Main_Ref.FuncNumber = 0; CL15G.DataSelect_Ref.FuncNumber = 0; CL15G.Coffee_Ref.MoveToCoffee(true); });
            G.Frame(30);
            G.Run(() => { CL15G.Coffee_Ref.FuncNumber = 0; CL15G.DataSelect_Ref.MoveToSaveLoad(false, 1); });
            G.Frame(30);
            G.Click(SlotX(5), SlotY(5));
            // Closing the slot screen by hand keeps it from still running when the title opens it
            // again.
            G.Run(() => CL15G.DataSelect_Ref.FuncNumber = 0);

            // タイトルからロード: 未使用のスロットは読まない
            G.ToTitle();
            G.Run(() => GameG_CL15.Init());
            G.Click(484, 451);
            Assert.True(G.FrameUntil(() => CL15G.DataSelect_Ref.FuncNumber == 1));
            G.Frame(30);
            // Slot 19 is never written by these tests, so it stays unused.
            G.Click(SlotX(19), SlotY(19));
            G.Frame(60);
            Assert.Equal(1, G.Get(() => CL15G.DataSelect_Ref.FuncNumber));

            // Slot 4 restores the map game with the chapter, player and changed money saved above.
            G.Click(SlotX(4), SlotY(4));
            Assert.True(G.FrameUntil(() => CL15G.SLG_Main_Ref.FuncNumber == 4 && SlgMode() == "SLG_MAIN" && CL15G.MI.IsCanInput()));
            Assert.Equal(0, GameG_CL15.CurSyahon);
            Assert.Equal(player, GameG_CL15.PlayerSeiryoku);
            Assert.Equal(money, GameG_CL15.SeiryokuList[player].Money);

            G.Run(() => { CL15G.SLG_Main_Ref.FuncNumber = 0; CL15G.DataSelect_Ref.MoveToSaveLoad(true, 0); });
            G.Frame(30);
            G.Click(SlotX(5), SlotY(5));
            Assert.True(G.FrameUntil(() => CL15G.Coffee_Ref.FuncNumber == 1));
            // Loading the coffee-break save in slot 5 sets CurSyahon to -1 and leaves the map task
            // stopped.
            Assert.Equal(-1, GameG_CL15.CurSyahon);
            Assert.Equal(0, G.Get(() => CL15G.SLG_Main_Ref.FuncNumber));

            // 戻るで呼び出し元 (タイトル) へ
            G.Run(() => { CL15G.Coffee_Ref.FuncNumber = 0; CL15G.DataSelect_Ref.MoveToSaveLoad(true, -1); });
            G.Frame(30);
            G.Click(900, 615);
            Assert.True(G.FrameUntil(() => CL15G.Title_Ref.FuncNumber == 1));
        }

        [Fact]
        public void SavedLoadedAndSavedAgainGivesTheSameSlotFile()
        {
            StartMapGame(G);
            G.Run(() =>
            {
                // Uses the same data/save directory that Slot reads, so slots 6 to 8 can be
                // compared as files.
                SaveDataController sc = new SaveDataController("data/save");
                sc.Save(6);
                sc.Load(6);
                sc.Save(7);
                sc.Load(7);
                sc.Save(8);
            });
            // 読み込んだ状態をもう一度保存すると日時 (2-8行目) 以外は同じ。
            // 空きユニット枠は最初の保存の後で SetNoUnit の値にそろう。
            Assert.Equal(Slot(6).Length, Slot(7).Length);
            // Slots 7 and 8 are compared, not 6 and 7, because only after one load does the output
            // settle.
            Assert.Equal(Slot(7).Skip(8), Slot(8).Skip(8));
        }
    }
}
