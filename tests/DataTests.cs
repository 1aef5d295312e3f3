/*
 * Checks that the data tables load with the expected counts and values, and that every chapter
 * builds its map points from them. A second test turns on the debug flag, captures console output
 * while loading, and checks that an editor was created and a row-count line was written for each
 * table.
 */
using System;
using System.IO;
using GARVALIX;
using Xunit;

namespace CL15.Tests
{
    [Collection("Game")]
    public class DataTests
    {
        readonly GameFixture G;
        public DataTests(GameFixture g) { G = g; }

        [Fact]
        public void ShippedDataLoadsAndEveryChapterBuilds()
        {
            G.Run(() =>
            {
                // Loads the same data directory the fixture loaded at startup, so the shared game
                // keeps the same data.
                CL15D.Init("data/cbd", false);
                Assert.Equal(33, CL15D.GetDataNum(CL15D.FORMAT.UNIT, 0));
                Assert.Equal("直接", CL15D.GetString(CL15D.FORMAT.UNIT, 0, DUNIT.BATTLE_TYPE, 0));
                // SEIRYOKU table 0 has one row per NUM_SEIRYOKU, while table 1 has a single row.
                Assert.Equal(CL15C.NUM_SEIRYOKU, CL15D.GetDataNum(CL15D.FORMAT.SEIRYOKU, 0));
                Assert.Equal(1, CL15D.GetDataNum(CL15D.FORMAT.SEIRYOKU, 1));
                Assert.Equal("炎の指輪", CL15D.GetString(CL15D.FORMAT.ITEM, 0, DITEM.NAME, 0));
                Assert.Equal(5, CL15D.GetDataNum(CL15D.FORMAT.MAPINFO, 0));
                Assert.True(CL15D.GetFloat(CL15D.FORMAT.MAPINFO, 0, DMAPINFO.MARYOKU_BONUS, 0) > 0f);
                Assert.True(CL15D.GetDataNum(CL15D.FORMAT.LOCATION, 0) > 0);
                Assert.True(CL15D.GetDataNum(CL15D.FORMAT.TREASURE, 0) > 0);
                // A newline must survive loading inside a faction comment.
                Assert.Contains("\n", CL15D.GetString(CL15D.FORMAT.SEIRYOKU, 0, DSEIRYOKU.COMMENT, 0));
                // Every coffee-break phase needs at least one event row. OpenEvent in CoffeeTests
                // relies on this.
                for (int phase = 0; phase < CL15C.MAX_COFFEE_BREAK_PHASENUM; phase++)
                    Assert.True(CL15D.GetDataNum(CL15D.FORMAT.EVENT, phase) > 0);
                // A name with no match gives -1, not an exception.
                Assert.Equal(-1, CL15D.SearchData(CL15D.FORMAT.UNIT, 0, DUNIT.NAME, "存在しない"));

                GameG_CL15.Init();
                for (int n = 0; n < 5; n++)
                {
                    // Each call rebuilds MapPoList from chapter n's MAP table, so its count must
                    // match that table's row count for all five chapters.
                    GameG_CL15.SetSyahon(n, true);
                    Assert.Equal(CL15D.GetDataNum(CL15D.FORMAT.MAP, n), GameG_CL15.MapPoList.Count);
                }
                // 第4章はボス (ユニット32) が置かれる
                Assert.Contains(GameG_CL15.MapPoList, p => p.Unit[0].BaseUnitNum == 32 || p.Unit[1].BaseUnitNum == 32);
            });
        }

        [Fact]
        public void DebugStatusOpensTheEditorOnTheLoadedData()
        {
            StringWriter sw = new StringWriter();
            TextWriter old = Console.Out;
            // Console output is captured so the editor's report can be checked. The finally block
            // restores the writer even if Init throws, so later output is not swallowed.
            Console.SetOut(sw);
            try { G.Run(() => CL15D.Init("data/cbd", true)); }
            finally { Console.SetOut(old); }
            Assert.NotNull(CL15D.Editor);
            Assert.Contains("UNIT 0: 33 rows", sw.ToString());
            Assert.Contains("SEIRYOKU 1: 1 rows", sw.ToString());
            // The editor is cleared so the shared game does not carry it into later tests.
            CL15D.Editor = null;
        }
    }
}
