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
            public int Count = 0;
            public float Time = 0f;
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
            G.Run(() => TaskManager.Add(t, TaskType.GAMEPARTS, 99));
            G.Frame(5);
            Assert.Equal(5, t.Count);
            Assert.Equal(5, t.DrawListAdded);
            Assert.True(t.Time > 0f);

            G.Run(() => TaskManager.TargetKill(t));
            G.Frame(3);
            Assert.Equal(5, t.Count);
        }

        [Fact]
        public void ButtonReportsClickOnce()
        {
            CobjButton b = G.Get(() => new CobjButton(0, 100, 100, 128, 32, 128, 32));
            List<CobjButton.ButtonStatus> seen = new List<CobjButton.ButtonStatus>();
            ClickTask t = new ClickTask(b, seen);
            G.Run(() => TaskManager.Add(t, TaskType.GAMEPARTS, 99));
            G.Click(120, 110);
            G.Frame(2);
            G.Run(() => TaskManager.TargetKill(t));
            Assert.Equal(1, seen.FindAll(s => s == CobjButton.ButtonStatus.PRESSED).Count);
            Assert.Contains(CobjButton.ButtonStatus.CURSOL, seen);

            // 押せない状態は判定しない
            seen.Clear();
            G.Run(() => { b.SetButtonStatus(CobjButton.ButtonStatus.NG); TaskManager.Add(t = new ClickTask(b, seen), TaskType.GAMEPARTS, 99); });
            G.Click(120, 110);
            G.Run(() => TaskManager.TargetKill(t));
            Assert.DoesNotContain(CobjButton.ButtonStatus.PRESSED, seen);
        }

        class ClickTask : Task
        {
            public ClickTask(CobjButton b, List<CobjButton.ButtonStatus> seen)
            {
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
            Assert.Equal(3, draws.Count);
            // 'A' は半角: 2枚目のシートの 7936+0x41、'写' は区点 28-44 で 1枚目の (27*94+43)
            Assert.Equal((7936 + 0x41) % 4096, draws[0].UseVertNum);
            Assert.Equal(27 * 94 + 43, draws[1].UseVertNum);
            Assert.Equal(new Vector2(100, 50), draws[0].DrawStartPosi);
            Assert.Equal(new Vector2(108, 50), draws[1].DrawStartPosi);
            Assert.Equal(new Vector2(100, 70), draws[2].DrawStartPosi);
            Assert.Equal(200, draws[2].Alpha);
            Assert.Equal(Color.Red, draws[2].TexColor);
        }

        [Fact]
        public void SoundAndMusicReachTheAudioOutput()
        {
            string outfile = "/tmp/cl15-tests-sound.wav";
            Assert.True(File.Exists(outfile), "run the tests with ALSOFT_CONF=tests/alsoft.conf");
            long start = new FileInfo(outfile).Length;

            G.Run(() => new Sound("tone/tone.wav", 1.0f).Play());
            Assert.True(NonSilentAfter(outfile, start));

            start = new FileInfo(outfile).Length;
            G.Run(() => GV.P_Music.SetDataAndPlay("tone/tone.mp3", true));
            G.Frame(30);
            Assert.Equal("tone/tone.mp3", G.Get(() => GV.P_Music.CurFilePath));
            Assert.True(NonSilentAfter(outfile, start));
            G.Run(() => GV.P_Music.SetDataAndPlay("data/bgm/tw077.mp3", false));
        }

        static bool NonSilentAfter(string path, long start)
        {
            for (int t = 0; t < 40; t++)
            {
                Thread.Sleep(50);
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    fs.Seek(start, SeekOrigin.Begin);
                    byte[] buf = new byte[fs.Length - start];
                    int n = fs.Read(buf, 0, buf.Length);
                    for (int i = 0; i < n; i++) if (buf[i] != 0) return true;
                }
            }
            return false;
        }
    }
}
