/*
 * Tests of the strategy map through the shared game: chapter select, faction select, recruiting,
 * moving and attacking by drag, battle results, treasure, the enemy turn, the last-turn report,
 * and the enemy's choices made in direct calls. The helpers reach each screen by writing game
 * state on the game thread and calling MoveToSLG, then wait for the task's private mode, which is
 * read by reflection. ToMapGame's setup callback runs after the chapter is built and before the
 * screen is requested, so the state it writes is what the turn starts with.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using GARVALIX;
using Xunit;

namespace CL15.Tests
{
    [Collection("Game")]
    public class MapGameTests
    {
        readonly GameFixture G;
        public MapGameTests(GameFixture g) { G = g; }

        static object Field(object o, string name)
        {
            // Unlike CoffeeTests.Field, this one searches only instance fields.
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        }

        static SLG_MainTask.MODE Mode() { return (SLG_MainTask.MODE)Field(CL15G.SLG_Main_Ref, "CurMode"); }

        // タイトルを止めて新しいゲームの写本選択を出す
        void ToChapterSelect()
        {
            G.ToTitle();
            G.Run(() =>
            {
                CL15G.Title_Ref.FuncNumber = 2;
                GameG_CL15.Init();
                CL15G.SLG_Main_Ref.MoveToSLG(SLG_MainTask.MODE_MOVE_TO_SLG.SELECT_SYAHON, 0, true, false);
            });
            Assert.True(G.FrameUntil(() => Mode() == SLG_MainTask.MODE.SELECT_SYAHON));
        }

        static void SetField(object o, string name, object v)
        {
            o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, v);
        }

        static SLG_InfoWindow InfoWin() { return (SLG_InfoWindow)Field(CL15G.SLG_Main_Ref, "InfoWindowCont"); }

        /// <summary>
        /// Casting to ICollection works for any list field, whatever its element type.
        /// </summary>
        static int Count(object o, string list) { return ((System.Collections.ICollection)Field(o, list)).Count; }

        // syahon 章を勢力1で始めた地図の画面 (setup は始める前に呼ぶ)。前のテストの窓や運びかけは消す
        void ToMapGame(int syahon, Action setup)
        {
            G.ToTitle();
            G.Run(() =>
            {
                CL15G.Title_Ref.FuncNumber = 2;
                // Private interface fields, the cursor-unit controller, the battle controller and
                // the info window are put back before each map test.
                SetField(CL15G.MI, "UnitWindowMove", 85);
                SetField(CL15G.MI, "InfoMoveStatus", -1);
                SetField(CL15G.MI, "InfoMove", 0);
                ((CursolUnitController)Field(CL15G.SLG_Main_Ref, "CurUnitCont")).Init();
                ((SLG_MainTask.BattleController)Field(CL15G.SLG_Main_Ref, "B_Cont")).Init();
                InfoWin().Reset();
                // Init and SetSyahon run first, so setup can change units and points without its
                // changes being rebuilt away.
                GameG_CL15.Init();
                GameG_CL15.SetSyahon(syahon, true);
                GameG_CL15.PlayerSeiryoku = 0;
                GameG_CL15.CurSeiryoku = 0;
                // The setup callback is optional.
                if (setup != null) setup();
                CL15G.SLG_Main_Ref.MoveToSLG(SLG_MainTask.MODE_MOVE_TO_SLG.MAIN_SLG, 0, false, true);
            });
            Assert.True(G.FrameUntil(() => Mode() == SLG_MainTask.MODE.SLG_MAIN && CL15G.MI.CurMode == MainInterface.Mode.NORMAL));
        }

        // 押したまま運んで離す
        void Drag(int x0, int y0, int x1, int y1)
        {
            // Unlike Click, the cursor moves while the left button is held, and the release is
            // reported at the destination.
            G.MoveTo(x0, y0);
            G.Driver.Set(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.ON);
            G.Frame(2);
            G.MoveTo(x1, y1);
            G.Driver.Set(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.LEFT);
            G.Frame(1);
            G.Driver.Set(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.OFF);
            // Two OFF frames let the drop finish before the test reads the result.
            G.Frame(2);
        }

        static UnitParam Unit(int po, int part) { return GameG_CL15.MapPoList[po].Unit[part]; }

        [Fact]
        public void ChapterSelectPreviewsUnlockedChapterScrollsAndGoesOn()
        {
            ToChapterSelect();
            // Unlocking chapter 1 makes its entry clickable.
            G.Run(() => GameG_CL15.CanSelectSyahon[1] = 1);
            G.Click(367, 208);
            Assert.True(G.FrameUntil(() => GameG_CL15.CurSyahon == 1 && Mode() == SLG_MainTask.MODE.SELECT_SYAHON));
            // Selecting chapter 1 rebuilds MapPoList for it. Point 1 then sits at x 450.
            Assert.Equal(450, G.Get(() => GameG_CL15.MapPoList[1].Posi_X));

            // 鍵のかかった写本は押せない
            G.Click(367, 241);
            // After 30 frames CurSyahon is still 1, so the locked entry was ignored.
            G.Frame(30);
            Assert.Equal(1, G.Get(() => GameG_CL15.CurSyahon));

            // 右ドラッグで地図が動く
            G.MoveTo(500, 400);
            G.Driver.Set(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.ON);
            G.Frame(2);
            G.MoveTo(480, 300);
            G.Driver.Set(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.OFF);
            G.Frame(1);
            // A right drag from (500, 400) to (480, 300) moves the map by (-20, -100), the same as
            // the cursor moved.
            Assert.Equal(new Microsoft.Xna.Framework.Point(-20, -100), G.Get(() => GameG_CL15.MapMove));

            G.Click(555, 486);
            Assert.True(G.FrameUntil(() => CL15G.SLG_Main_Ref.FuncNumber == 2 && Mode() == SLG_MainTask.MODE.SELECT_SEIRYOKU && CL15G.MI.IsCanInput()));
        }

        [Fact]
        public void FactionSelectOpensWindowCancelsStatusBackAndStarts()
        {
            ToChapterSelect();
            G.Click(555, 486);
            Assert.True(G.FrameUntil(() => Mode() == SLG_MainTask.MODE.SELECT_SEIRYOKU));

            // 勢力1 のポイントを押すと勢力の窓、キャンセルで戻る
            G.Click(160, 110);
            Assert.True(G.FrameUntil(() => Mode() == SLG_MainTask.MODE.CHECK));
            // PlayerSeiryoku holds 0 while the faction window is open and returns to -1 after the
            // cancel.
            Assert.Equal(0, G.Get(() => GameG_CL15.PlayerSeiryoku));
            G.Click(620, 500);
            Assert.True(G.FrameUntil(() => Mode() == SLG_MainTask.MODE.SELECT_SEIRYOKU && CL15G.MI.IsCanInput()));
            Assert.Equal(-1, G.Get(() => GameG_CL15.PlayerSeiryoku));

            // ステータスへ行き、右クリックで戻る
            G.Click(920, 644);
            Assert.True(G.FrameUntil(() => CL15G.StatusMode_Ref.FuncNumber == 1 && CL15G.StatusMode_Ref.CurMode == StatusMode.Mode.MAIN));
            G.Click(500, 300, BUTTONDATA.MOUSERIGHT);
            Assert.True(G.FrameUntil(() => CL15G.SLG_Main_Ref.FuncNumber == 2 && Mode() == SLG_MainTask.MODE.SELECT_SEIRYOKU && CL15G.MI.IsCanInput()));

            // 戻るボタンで写本選択
            G.Click(790, 644);
            Assert.True(G.FrameUntil(() => CL15G.SLG_Main_Ref.FuncNumber == 1 && Mode() == SLG_MainTask.MODE.SELECT_SYAHON));
            G.Click(555, 486);
            Assert.True(G.FrameUntil(() => Mode() == SLG_MainTask.MODE.SELECT_SEIRYOKU));

            // 勢力3 を選んで開始
            G.Click(170, 620);
            Assert.True(G.FrameUntil(() => Mode() == SLG_MainTask.MODE.CHECK));
            G.Click(440, 500);
            Assert.True(G.FrameUntil(() => CL15G.SLG_Main_Ref.FuncNumber == 4 && Mode() == SLG_MainTask.MODE.SLG_MAIN));
            // The point clicked at (170, 620) makes PlayerSeiryoku 2, and the map starts in
            // function 4.
            Assert.Equal(2, G.Get(() => GameG_CL15.PlayerSeiryoku));
            Assert.Equal("data/bgm/harunoizanai.mp3", G.Get(() => GV.P_Music.CurFilePath));
        }

        [Fact]
        public void AreasGetTheirOwnFactionsAndFactionSelectDrawsEveryPoint()
        {
            ToChapterSelect();
            // 地域 0,1,0 が交互に並び、地域の無い空きポイント (5) は追加の勢力へ
            int[] got = G.Get(() =>
            {
                // These rows belong to the shared data table. They are changed only inside try,
                // and the finally block restores them and rebuilds the map, so later tests see the
                // shipped data.
                List<string[]> rows = G_Data.DataSet.Tables[(int)CL15D.FORMAT.MAP][0];
                string[] keep = { rows[5][(int)DMAP.SEIRYOKU_INIT], rows[7][(int)DMAP.AREA] };
                try
                {
                    rows[5][(int)DMAP.SEIRYOKU_INIT] = "-1";
                    rows[7][(int)DMAP.AREA] = "0";
                    GameG_CL15.SetSyahon(0, false);
                    return new[] { GameG_CL15.MapPoList[1].CurSeiryoku, GameG_CL15.MapPoList[4].CurSeiryoku, GameG_CL15.MapPoList[5].CurSeiryoku, GameG_CL15.MapPoList[7].CurSeiryoku, GameG_CL15.SeiryokuList.Count };
                }
                finally
                {
                    rows[5][(int)DMAP.SEIRYOKU_INIT] = keep[0];
                    rows[7][(int)DMAP.AREA] = keep[1];
                    GameG_CL15.SetSyahon(0, false);
                }
            });
            // Points 1 and 7, both in area 0, share faction 48. Point 4 gets 49, and point 5, with
            // no starting faction, gets 50. The list then holds 51 factions.
            Assert.Equal(new[] { 48, 49, 50, 48, 51 }, got);

            // 勢力の無いポイントも、選べる表より後ろの主勢力も、勢力選択の描画を止めない
            G.Click(555, 486);
            Assert.True(G.FrameUntil(() => Mode() == SLG_MainTask.MODE.SELECT_SEIRYOKU));
            G.Run(() =>
            {
                GameG_CL15.MapPoList[1].CurSeiryoku = -1;
                // Only the first two entries of the selectable-faction list are kept.
                GameG_CL15.CanSelectSeiryoku.RemoveRange(2, GameG_CL15.CanSelectSeiryoku.Count - 2);
            });
            // Three frames must pass without an exception. Run rethrows anything the drawing code
            // raises.
            G.Frame(3);
            // Init clears the changes so later tests start from fresh data.
            G.Run(() => GameG_CL15.Init());
        }

        [Fact]
        public void PlayerTurnRecruitsMovesAndAttacks()
        {
            ToMapGame(0, () =>
            {
                for (int u = 13; u <= 14; u++)
                {
                    GameG_CL15.UnitList[u].Lv = 1;
                    // Both units are set to level 1 and their hire HP is recomputed, so the shade
                    // hired below starts at a known HP.
                    GameG_CL15.CalcKoyouHP_Base(u);
                }
                GameG_CL15.Seishin = 5;
                GameG_CL15.Makousyou_AreadySet = 0;
                GameG_CL15.MapPoList[0].SetUnit(0, 0, 30, false);
            });
            G.Click(790, 644);
            Assert.True(G.FrameUntil(() => CL15G.MI.CurMode == MainInterface.Mode.UNITWINDOW));

            // 描画だけのとき (窓が動いている間) は押しても選ばない
            G.MoveTo(100, 600);
            Assert.Equal(-1, G.Get(() =>
            {
                // The button is set ON directly only for this one call and cleared right after, so
                // the next frame sees the driver's state again.
                GV.P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.ON);
                // With the draw-only flag set, the window returns -1 even while the button is held
                // over a unit.
                int r = CL15G.MI.DrawUnitWindow(0, true, -1, 9999, GameG_CL15.SeiryokuList[0]);
                GV.P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.OFF);
                return r;
            }));

            // 窓の空いたところは何も運ばない。剣士をお金で、シェードを精神で雇う
            Drag(300, 600, 180, 360);
            // A drag from an empty part of the window leaves point 3 empty.
            Assert.Equal(-1, G.Get(() => Unit(3, 0).BaseUnitNum));
            Drag(100, 600, 180, 360);
            Assert.Equal(0, G.Get(() => Unit(3, 0).BaseUnitNum));
            // Hiring the swordsman is paid in money, leaving 170.
            Assert.Equal(170, G.Get(() => GameG_CL15.SeiryokuList[0].Money));
            Drag(560, 600, 183, 110);
            Assert.Equal(13, G.Get(() => Unit(0, 1).BaseUnitNum));
            Assert.Equal(20, G.Get(() => Unit(0, 1).CurHP));
            // Hiring the shade costs one Seishin (5 to 4), and the shade starts at 20 HP.
            Assert.Equal(4, G.Get(() => GameG_CL15.Seishin));

            // 自分のユニットを隣の自分のポイントへ、そこから隣の敵のポイントへ
            Drag(142, 110, 221, 360);
            Assert.Equal(0, G.Get(() => Unit(3, 1).BaseUnitNum));
            Assert.Equal(-1, G.Get(() => Unit(0, 0).BaseUnitNum));
            Drag(221, 360, 523, 370);
            // The attack drag switches straight to SLG_BATTLE. When the battle ends, point 4
            // belongs to faction 0.
            Assert.Equal(SLG_MainTask.MODE.SLG_BATTLE, G.Get(() => Mode()));
            Assert.True(G.FrameUntil(() => Mode() == SLG_MainTask.MODE.SLG_MAIN));
            Assert.Equal(0, G.Get(() => GameG_CL15.MapPoList[4].CurSeiryoku));

            // 魔光章は1ターンに1体
            Drag(603, 600, 142, 110);
            // The second drag from the window to point 0 leaves it empty.
            Assert.Equal(-1, G.Get(() => Unit(0, 0).BaseUnitNum));

            // 右クリックで雇う窓を閉じる
            G.Click(500, 300, BUTTONDATA.MOUSERIGHT);
            Assert.True(G.FrameUntil(() => CL15G.MI.CurMode == MainInterface.Mode.NORMAL && !CL15G.MI.IsDrawUnitWindow()));
        }

        [Fact]
        public void BattlePlaysEffectsDamagesCountersAndLevelsUp()
        {
            ToMapGame(0, () =>
            {
                GameG_CL15.MapPoList[0].SetUnit(0, 0, 30, false);
                GameG_CL15.MapPoList[1].SetUnit(0, 0, 20, false);
                GameG_CL15.MapPoList[1].Unit[0].Status = UnitParam.UNIT_STATUS.TEPPEKI;
                GameG_CL15.UnitList[0].Exp = 99;
            });
            Drag(142, 110, 490, 130);
            Assert.Equal(SLG_MainTask.MODE.SLG_BATTLE, G.Get(() => Mode()));
            bool effect = false, number = false;
            // The flags are OR-ed frame by frame because the effect and number lists can empty
            // again before the battle ends.
            Assert.True(G.FrameUntil(() =>
            {
                effect |= Count(CL15G.UMark, "BattleEffectList") > 0;
                number |= Count(CL15G.UMark, "DamageSuujiList") > 0;
                return Mode() == SLG_MainTask.MODE.SLG_MAIN;
            }));
            Assert.True(effect && number);
            // 剣士 HP30 の攻撃 45*0.04*(5+3) = 14.4 は鉄壁で 1/4 の 3、HP20 の反撃 35*0.04*(5+2) = 9.8 は倍の 19。鉄壁は解ける
            Assert.Equal(17, G.Get(() => Unit(1, 0).CurHP));
            Assert.Equal(11, G.Get(() => Unit(0, 0).CurHP));
            Assert.Equal(UnitParam.UNIT_STATUS.NORMAL, G.Get(() => Unit(1, 0).Status));
            Assert.Equal(2, G.Get(() => Unit(1, 0).TurnEnd));
            // The battle experience takes Exp from 99 to a level-up, giving Lv 2.
            Assert.Equal(2, G.Get(() => GameG_CL15.UnitList[0].Lv));
            Assert.NotEqual(-1, G.Get(() => CL15G.MI.GetInfoWakuStatus()));
        }

        [Fact]
        public void TreasureOnOwnPointOpensAndRaisesItsItem()
        {
            ToMapGame(0, null);
            // Two clicks in a row, then two frames before the check.
            G.Click(656, 370);
            G.Click(276, 110);
            G.Frame(2);
            // Item 0 rises to level 1 while item 3 stays at 0, and treasure 0 is marked opened.
            Assert.Equal(1, G.Get(() => GameG_CL15.ItemList[0].Level));
            Assert.Equal(0, G.Get(() => GameG_CL15.ItemList[3].Level));
            Assert.Equal(TreasureBoxController.STATUS_TREASURE_BOX.OPENED, G.Get(() => CL15G.TreasureCont.Items[0].Status));
        }

        [Fact]
        public void TurnEndRunsEnemiesPansToTheirAttackReportsAndGivesTurnBack()
        {
            ToMapGame(0, () => GameG_CL15.MapPoList[1].SetUnit(0, 0, 20, false));
            G.Click(920, 644);
            bool panned = false;
            Assert.True(G.FrameUntil(() =>
            {
                // panned is OR-ed across frames because the pan mode is only passed through on the
                // way to the report window.
                panned |= Mode() == SLG_MainTask.MODE.ENEMY_ATTACK_MOVING;
                return Mode() == SLG_MainTask.MODE.ENEMY_TURNEND_WINDOW && InfoWin().IsWindowDraw() == 1;
            }));
            Assert.True(panned);
            // After the enemy turn the map has panned to (32, 40). Point 0 belongs to faction 48,
            // point 2 has a unit, the turn is 2 and faction 0 holds 244 money.
            Assert.Equal(new Microsoft.Xna.Framework.Point(32, 40), G.Get(() => GameG_CL15.MapMove));
            Assert.Equal(48, G.Get(() => GameG_CL15.MapPoList[0].CurSeiryoku));
            Assert.NotEqual(-1, G.Get(() => Unit(2, 0).BaseUnitNum));
            Assert.Equal(2, G.Get(() => GameG_CL15.CurTurn));
            Assert.Equal(244, G.Get(() => GameG_CL15.SeiryokuList[0].Money));

            G.Click(500, 300);
            Assert.True(G.FrameUntil(() => CL15G.SLG_Main_Ref.FuncNumber == 4 && Mode() == SLG_MainTask.MODE.SLG_MAIN));
            // Closing the report gives the turn back to faction 0 on the main map.
            Assert.Equal(0, G.Get(() => GameG_CL15.CurSeiryoku));
        }

        [Fact]
        public void LastTurnReportRevealsThreeBlocksThenCoffeeBreak()
        {
            int fog = -1;
            ToMapGame(2, () =>
            {
                GameG_CL15.CurTurn = GameG_CL15.MaxTurn - 1;
                // 黒い霧を一つ倒しておく
                fog = GameG_CL15.KuroikiriList_ForSaveLoad.FindIndex(k => k.SyahonNum == 2 && k.PointNum == 1);
                GameG_CL15.MapPoList[1].Unit[0].SetNoUnit();
            });
            G.Click(920, 644);
            Assert.True(G.FrameUntil(() => Mode() == SLG_MainTask.MODE.ENEMY_SYAHONLAST_WINDOW && InfoWin().IsWindowDraw() == 1));
            // Clicks 1, 2, 3 and 4 give message counts 1, 2, 3 and 3. The fourth click ends the
            // report and the coffee break follows.
            for (int k = 1; k <= 4; k++)
            {
                // Each click waits until the window's alpha reaches 1.
                Assert.True(G.FrameUntil(() => (float)Field(InfoWin(), "CurLastWindowAlpha") == 1f));
                G.Click(500, 300);
                Assert.Equal(Math.Min(k, 3), G.Get(() => (int)Field(InfoWin(), "CurLastWindowMesNum")));
            }
            Assert.True(G.FrameUntil(() => CL15G.Coffee_Ref.FuncNumber == 1));
            Assert.Equal(0, G.Get(() => CL15G.SLG_Main_Ref.FuncNumber));
            // The removed fog unit is recorded as gone (-1) in the save list.
            Assert.Equal(-1, G.Get(() => GameG_CL15.KuroikiriList_ForSaveLoad[fog].BaseUnitNum));
        }

        // 勢力4(プレイヤー)から離れた所で、地方勢力48 (ポイント1,2,4) のHP20 の剣士が勢力1 のポイント0 と向き合う
        void ToLocalFacingFaction1(Action more)
        {
            ToMapGame(0, () =>
            {
                GameG_CL15.PlayerSeiryoku = 3;
                GameG_CL15.MapPoList[2].CurSeiryoku = 48;
                GameG_CL15.MapPoList[4].CurSeiryoku = 48;
                GameG_CL15.MapPoList[1].SetUnit(0, 0, 20, false);
                // more runs inside ToMapGame's setup, after these changes.
                more();
            });
        }

        int LocalAttacks(int reckonings)
        {
            return G.Get(() =>
            {
                // The reckoning and the attack call run directly on the game thread for faction
                // 48, outside the turn's own flow.
                GameG_CL15.CurSeiryoku = 48;
                // Repeating the reckoning lets a test check that doing it more often does not
                // change the decision.
                for (int i = 0; i < reckonings; i++) CL15G.SLG_Main_Ref.EnemyFunc_CalcCurrentData(48, true);
                // Callers compare the return: -1 when no attack is made, 0 in the test below.
                return CL15G.SLG_Main_Ref.EnemyFunc_Attack(0, 48, 0, 0, GameG_CL15.MapPoList, GameG_CL15.SeiryokuList, false);
            });
        }

        class ZeroRandom : Random
        {
            /// <summary>
            /// Always returns the lowest value allowed, which makes the random branch fixed.
            /// </summary>
            public override int Next(int min, int max) { return min; }
        }

        [Fact]
        public void EnemyReckoningCountsOnlyEnemyNeighboursAndEmptyPointsAsWeakest()
        {
            // 勢力49 はポイント4,7 (どちらも空)。7 の隣の 6 (勢力3) に HP20 の剣士
            ToMapGame(0, () => GameG_CL15.MapPoList[6].SetUnit(0, 0, 20, false));
            G.Run(() => CL15G.SLG_Main_Ref.EnemyFunc_CalcCurrentData(49, false));
            // Point 7's neighbour value and unit-placement importance read float.MinValue, while
            // the empty point 4 reads 0 importance.
            Assert.Equal(float.MinValue, G.Get(() => GameG_CL15.MapPoList[7].Enemy_PowerRatio_Surrond[1]));
            Assert.Equal(float.MinValue, G.Get(() => GameG_CL15.MapPoList[7].Enemy_ImportanceForUnitSet));
            Assert.Equal(0f, G.Get(() => GameG_CL15.MapPoList[4].Enemy_ImportanceForUnitSet));

            // 周りが全部自分のポイント: 偏りの枝でも自分のポイントを攻め先にしない
            FieldInfo rand = typeof(JalvirixFunc).GetField("Rand", BindingFlags.NonPublic | BindingFlags.Static);
            Assert.Equal(-1, G.Get(() =>
            {
                foreach (int p in new[] { 6, 8, 9 }) GameG_CL15.MapPoList[p].CurSeiryoku = 49;
                // The static Rand field is swapped only for this reckoning and cleared again right
                // after.
                rand.SetValue(null, new ZeroRandom());
                CL15G.SLG_Main_Ref.EnemyFunc_CalcCurrentData(49, true);
                rand.SetValue(null, null);
                // With every neighbour of point 7 belonging to faction 49, no target is chosen
                // (-1).
                return GameG_CL15.MapPoList[7].Enemy_AttackTargetPoint;
            }));
        }

        [Fact]
        public void EnemyDoesNotAttackAPointItIsTooWeakForHoweverOftenItReckons()
        {
            // (20 - 18) / 20 = 0.1 は 0.2 に届かない。勢力の力が水増しされると 1.2 倍されて攻める
            ToLocalFacingFaction1(() => GameG_CL15.MapPoList[0].SetUnit(0, 0, 18, false));
            // Three reckonings still give no attack, and the defender keeps 18 HP.
            Assert.Equal(-1, LocalAttacks(3));
            Assert.Equal(18, G.Get(() => Unit(0, 0).CurHP));
        }

        [Fact]
        public void EnemyAttackerKilledByCountersDoesNotTakeThePoint()
        {
            ToLocalFacingFaction1(() =>
            {
                // An attacker with 5 HP is set against two 30 HP units on point 3.
                GameG_CL15.MapPoList[1].Unit[0].CurHP = 5;
                GameG_CL15.MapPoList[3].SetUnit(0, 0, 30, false);
                GameG_CL15.MapPoList[3].SetUnit(1, 0, 30, false);
            });
            // The attack is made (0), but the attacker is killed. Point 0 stays with faction 0,
            // and slot 1 there stays empty.
            Assert.Equal(0, LocalAttacks(1));
            Assert.Equal(-1, G.Get(() => Unit(1, 0).BaseUnitNum));
            Assert.Equal(0, G.Get(() => GameG_CL15.MapPoList[0].CurSeiryoku));
            Assert.Equal(-1, G.Get(() => Unit(0, 1).BaseUnitNum));
        }
    }
}
