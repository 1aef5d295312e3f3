/*
 * Tests of engine pieces through the shared game: task scheduling and removal, button states,
 * sprite culling and rotation, a keyed value played once, number and tile drawing, script parsing,
 * text glyph layout, and sound output. Checks either run code directly on the game thread through
 * Get, or add a small task and step frames. Draw results are read from the entries each check
 * appended to DrawCallList_2D. The audio test needs the sound output written to a wave file, and
 * it looks for non-zero bytes there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GARVALIX;
using Microsoft.Xna.Framework;
using Xunit;

namespace CL15.Tests
{
    [Collection("Game")]
    public class EngineTests
    {
        readonly GameFixture G;
        public EngineTests(GameFixture g) { G = g; }

        class CountTask : Task
        {
            /// <summary>
            /// Counts how often Main ran.
            /// </summary>
            public int Count = 0;
            /// <summary>
            /// Sums frame delta times, so it stays 0 if the timer never advances.
            /// </summary>
            public float Time = 0f;
            /// <summary>
            /// Counts only the draw entries this task's own Draw call appended, using the list
            /// length just before and after the call.
            /// </summary>
            public int DrawListAdded = 0;
            Tex2D Tex = new Tex2D(16, 1, 10, 20, 64, 32);
            public CountTask() { MainFunc = new taskMainFunc[] { Main }; }
            void Main()
            {
                Count++;
                Time += GV.P_Timer.GetDeltaTime();
                int before = GV.G_Main.DrawCallList_2D.Count;
                Tex.Draw(30, 40, 128);
                DrawListAdded += GV.G_Main.DrawCallList_2D.Count - before;
            }
        }

        [Fact]
        public void TaskRunsOncePerFrameDrawsAndIsKilled()
        {
            CountTask t = new CountTask();
            // Added through Run so the task list is only changed on the game thread.
            G.Run(() => TaskManager.Add(t, TaskType.GAMEPARTS, 99));
            G.Frame(5);
            // Five frames give exactly five runs and five draw entries, one per frame.
            Assert.Equal(5, t.Count);
            Assert.Equal(5, t.DrawListAdded);
            Assert.True(t.Time > 0f);

            G.Run(() => TaskManager.TargetKill(t));
            G.Frame(3);
            // After TargetKill three more frames leave the count at 5, so a killed task stops
            // running without a further frame.
            Assert.Equal(5, t.Count);
        }

        [Fact]
        public void ButtonReportsClickOnce()
        {
            // The button is created through Get so its construction happens on the game thread.
            CobjButton b = G.Get(() => new CobjButton(0, 100, 100, 128, 32, 128, 32));
            List<CobjButton.ButtonStatus> seen = new List<CobjButton.ButtonStatus>();
            ClickTask t = new ClickTask(b, seen);
            G.Run(() => TaskManager.Add(t, TaskType.GAMEPARTS, 99));
            G.Click(120, 110);
            // Two frames after the release show that PRESSED is not reported again.
            G.Frame(2);
            G.Run(() => TaskManager.TargetKill(t));
            // Click holds the button ON for two frames, releases it for one and clears it for one.
            // PRESSED must appear exactly once, while CURSOL shows the cursor was over the button.
            Assert.Equal(1, seen.FindAll(s => s == CobjButton.ButtonStatus.PRESSED).Count);
            Assert.Contains(CobjButton.ButtonStatus.CURSOL, seen);

            // 押せない状態は判定しない
            seen.Clear();
            // The new ClickTask is stored back in t so the kill on the next lines removes this
            // task and not the old one.
            G.Run(() => { b.SetButtonStatus(CobjButton.ButtonStatus.NG); TaskManager.Add(t = new ClickTask(b, seen), TaskType.GAMEPARTS, 99); });
            G.Click(120, 110);
            G.Run(() => TaskManager.TargetKill(t));
            Assert.DoesNotContain(CobjButton.ButtonStatus.PRESSED, seen);

            // 最初の入力チェックで右ボタンが離されていれば OFF のまま (離した扱いにしない)
            Assert.Equal(BUTTONSTATUS.OFF, G.Get(() =>
            {
                // The shared input is swapped for a fresh INPUTSYSTEM and put back before
                // returning, so the fixture's driver keeps writing to its own object.
                INPUTSYSTEM keep = GV.P_Input;
                GV.P_Input = new INPUTSYSTEM();
                GV.P_Input.CheckInput();
                BUTTONSTATUS right = GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT);
                GV.P_Input = keep;
                return right;
            }));
        }

        [Fact]
        public void SpriteCullsAtItsDrawPositionAndRotatesAboutItsMiddle()
        {
            List<Tex2D.DrawParam> draws = G.Get(() =>
            {
                int before = GV.G_Main.DrawCallList_2D.Count;
                new Tex2D(16, 1, -200, -200, 64, 32).Draw(30, 40);
                new Tex2D(16, 1, 10, 20, 64, 32).Draw(-300, 40);
                Tex2D rote = new Tex2D(16, 1, 100, 100, 64, 32);
                rote.ChangeRoteAngle(1.0f);
                rote.Draw(200, 200);
                List<Tex2D.DrawParam> ret = new List<Tex2D.DrawParam>();
                for (int i = before; i < GV.G_Main.DrawCallList_2D.Count; i++) ret.Add(GV.G_Main.DrawCallList_2D[i].Params);
                return ret;
            });
            // The sprite drawn at (-300, 40) is dropped and the one drawn at (30, 40) is kept, so
            // culling follows the draw position.
            Assert.Equal(2, draws.Count);
            Assert.Equal(new Vector2(30, 40), draws[0].DrawStartPosi);
            // The rotated sprite is 64 by 32, and it turns about (32, 16), its middle.
            Assert.Equal(new Vector2(32, 16), draws[1].RoteCenter);
        }

        [Fact]
        public void KeyedValueScriptDigitsAndTilesReachTheirEnds()
        {
            // 1回だけ再生: 最後の区間の終わりで止まり、その後の Calc も投げない
            float value = G.Get(() =>
            {
                JalvirixFloat f = new JalvirixFloat();
                f.SetData(new float[] { 0.001f, 0.001f }, new float[] { 3f, 10f });
                // With 0 repeats the data plays through once.
                f.SetRepeatNum(0);
                // Five Calc calls run past the end of the data. The value holds at 3 and no call
                // throws.
                for (int i = 0; i < 5; i++) f.Calc();
                return f.GetValue();
            });
            Assert.Equal(3f, value);

            // 負の数は数字だけを描く
            Assert.Equal(2, G.Get(() =>
            {
                int before = GV.G_Main.DrawCallList_2D.Count;
                // -42 gives two draws, the digits 4 and 2, and no glyph for the sign.
                new TELLAREN.CosSuuji(new Tex2D(16, 10, 0, 0, 12, 16), 12).Draw(100, 100, -42, 255, 0);
                return GV.G_Main.DrawCallList_2D.Count - before;
            }));

            // タイルはタイルの大きさごとに並ぶ
            List<Vector2> tiles = G.Get(() =>
            {
                int before = GV.G_Main.DrawCallList_2D.Count;
                // A 2 by 2 grid of 256-pixel tiles.
                TELLAREN.CoSMap map = new TELLAREN.CoSMap("data/syahon/0", "map_x", "_y", 256, 2, 2);
                map.Draw(10, 0);
                List<Vector2> ret = new List<Vector2>();
                for (int i = before; i < GV.G_Main.DrawCallList_2D.Count; i++) ret.Add(GV.G_Main.DrawCallList_2D[i].Params.DrawStartPosi);
                // The test's tile draws are removed again, so the frame's list keeps only the
                // game's own entries.
                GV.G_Main.DrawCallList_2D.RemoveRange(before, ret.Count);
                // End releases the map's resources once its draws have been read.
                map.End();
                return ret;
            });
            // Tiles are laid column by column: x 10 takes y 0 and then 256 before x 266 (10 + 256)
            // does.
            Assert.Equal(new[] { new Vector2(10, 0), new Vector2(10, 256), new Vector2(266, 0), new Vector2(266, 256) }, tiles);

            // DRAW--- の無いスクリプトも読み終わり、テクスチャの名前は値の名前と混ざらない
            G.Run(() =>
            {
                TELLAREN.CosScript script = new TELLAREN.CosScript();
                // The script has a GLOBAL--- section and no DRAW--- section, and Load must still
                // finish.
                script.Load("GLOBAL---\nTex2D back = 4 4 255 255 255 255\nint speed = 3");
                Type type = typeof(TELLAREN.CosScript);
                // ValueName and TexDataName are private instance lists, read by reflection.
                Func<string, object> field = name => type.GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(script);
                // Only the int is listed as a value, and only the Tex2D is listed as a texture.
                Assert.Equal(new[] { "speed" }, (List<string>)field("ValueName"));
                Assert.Equal(new[] { "back" }, (List<string>)field("TexDataName"));
                script.Dispose();
            });
        }

        class ClickTask : Task
        {
            public ClickTask(CobjButton b, List<CobjButton.ButtonStatus> seen)
            {
                // Each frame records the button's status and draws it, so seen holds one entry per
                // frame the task ran.
                MainFunc = new taskMainFunc[] { () => seen.Add(b.GetButtonStatusAndDraw()) };
            }
        }

        [Fact]
        public void TextDrawsOneGlyphPerCharacterOnTwoLines()
        {
            List<Tex2D.DrawParam> draws = G.Get(() =>
            {
                CobjOrgTextDraw td = new CobjOrgTextDraw(CL15G.FontData, 0, 0, Color.Red, 100);
                int before = GV.G_Main.DrawCallList_2D.Count;
                td.Draw("A写\nb", 100, 50, 200);
                List<Tex2D.DrawParam> ret = new List<Tex2D.DrawParam>();
                for (int i = before; i < GV.G_Main.DrawCallList_2D.Count; i++) ret.Add(GV.G_Main.DrawCallList_2D[i].Params);
                return ret;
            });
            // Three characters give three draws. The newline itself draws nothing.
            Assert.Equal(3, draws.Count);
            // 'A' は半角: 2枚目のシートの 7936+0x41、'写' は区点 28-44 で 1枚目の (27*94+43)
            Assert.Equal((7936 + 0x41) % 4096, draws[0].UseVertNum);
            Assert.Equal(27 * 94 + 43, draws[1].UseVertNum);
            Assert.Equal(new Vector2(100, 50), draws[0].DrawStartPosi);
            // The second glyph starts 8 pixels right of the first, and the line after the newline
            // starts 20 pixels lower at the original x.
            Assert.Equal(new Vector2(108, 50), draws[1].DrawStartPosi);
            Assert.Equal(new Vector2(100, 70), draws[2].DrawStartPosi);
            // The alpha and color given to the drawer are carried into each draw.
            Assert.Equal(200, draws[2].Alpha);
            Assert.Equal(Color.Red, draws[2].TexColor);
        }

        [Fact]
        public void SoundAndMusicReachTheAudioOutput()
        {
            string outfile = "/tmp/cl15-tests-sound.wav";
            // The tests need the sound output configured to write into this wave file.
            Assert.True(File.Exists(outfile), "run the tests with ALSOFT_CONF=tests/alsoft.conf");
            // Only bytes written after this length are checked, so sound from earlier tests does
            // not count.
            long start = new FileInfo(outfile).Length;

            G.Run(() => new Sound("tone/tone.wav", 1.0f).Play());
            Assert.True(NonSilentAfter(outfile, start));

            start = new FileInfo(outfile).Length;
            G.Run(() => GV.P_Music.SetDataAndPlay("tone/tone.mp3", true));
            // Thirty frames let the music play before its output is checked.
            G.Frame(30);
            Assert.Equal("tone/tone.mp3", G.Get(() => GV.P_Music.CurFilePath));
            Assert.True(NonSilentAfter(outfile, start));
            // Puts the title track back so later tests do not start with the test tone.
            G.Run(() => GV.P_Music.SetDataAndPlay("data/bgm/tw077.mp3", false));
        }

        /// <summary>
        /// Polls up to 40 times, 50 ms apart (about 2 seconds), for any non-zero byte written after
        /// start. Silence shows up as zero bytes.
        /// </summary>
        static bool NonSilentAfter(string path, long start)
        {
            for (int t = 0; t < 40; t++)
            {
                Thread.Sleep(50);
                // The file is opened with FileShare.ReadWrite because the audio output still has
                // it open for writing.
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    fs.Seek(start, SeekOrigin.Begin);
                    // The buffer covers only what was written since start. If nothing new was
                    // written, the read is empty and the loop tries again.
                    byte[] buf = new byte[fs.Length - start];
                    int n = fs.Read(buf, 0, buf.Length);
                    for (int i = 0; i < n; i++) if (buf[i] != 0) return true;
                }
            }
            return false;
        }
    }
}
