/*
 * Checks the title flow in the shared fixture, where startup modes and music are recorded, then a
 * new game through the opening. The quit test instead starts the built program as its own process
 * and clicks its window with xdotool.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using GARVALIX;
using Xunit;

namespace CL15.Tests
{
    [Collection("Game")]
    public class TitleTests
    {
        readonly GameFixture G;
        public TitleTests(GameFixture g) { G = g; }

        [Fact]
        public void StartRunsInitOnceThenLogoOverWhiteThenTitleWithMusic()
        {
            Assert.Equal(new[] { TitleTask.Mode.INITWAIT, TitleTask.Mode.INITFADEIN_LOGO, TitleTask.Mode.LOGO,
                TitleTask.Mode.FADEOUT_LOGO, TitleTask.Mode.FADEOUT_WHITE, TitleTask.Mode.MAINTITLE }, G.StartModes);
            Assert.Equal("data/bgm/tw077.mp3", G.StartMusic);
            Assert.NotNull(CL15G.DataSelect_Ref);
        }

        [Fact]
        public void NewGameFlashesFadesRunsOpeningThenChapterSelect()
        {
            G.ToTitle();
            // 前のゲームの魔力値は新しいゲームに残らない
            G.Run(() => GameG_CL15.CurMaryoku = GameG_CL15.MaxMaryoku = 57);
            G.Click(484, 406);
            // The mode changes during the click itself, before any frame runs.
            Assert.Equal(TitleTask.Mode.MAINTITLE_BUTTONCLICK, G.Get(() => CL15G.Title_Ref.CurMode));
            Assert.True(G.FrameUntil(() => CL15G.Opening_Ref.FuncNumber == 1, 300));
            Assert.Equal(2, G.Get(() => CL15G.Title_Ref.FuncNumber));
            Assert.Equal("data/bgm/c10.mp3", G.Get(() => GV.P_Music.CurFilePath));

            // 左ボタンを押している間は速く進む
            G.Driver.Set(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.ON);
            bool ok = G.FrameUntil(() => CL15G.SLG_Main_Ref.FuncNumber == 1, 1500);
            // Released before asserting so a failed wait cannot leave the button held for later
            // tests on the shared fixture.
            G.Driver.Set(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.OFF);
            Assert.True(ok);
            Assert.Equal(0, G.Get(() => CL15G.Opening_Ref.FuncNumber));
            Assert.Equal(0, G.Get(() => GameG_CL15.CurMaryoku));
            Assert.Equal(0, G.Get(() => GameG_CL15.MaxMaryoku));
        }

        [Fact]
        public void QuitButtonEndsTheProgramWithExitCodeZero()
        {
            ProcessStartInfo psi = new ProcessStartInfo("dotnet", "CL15.dll") { WorkingDirectory = AppContext.BaseDirectory };
            // Selects OpenAL Soft's null backend, so the process runs without an audio device.
            psi.Environment["ALSOFT_DRIVERS"] = "null";
            using (Process p = Process.Start(psi))
            {
                // Retries the click once a second for up to 60 tries, since the window may not yet
                // be visible or ready for input, and stops once the process exits.
                for (int i = 0; i < 60 && !p.HasExited; i++)
                {
                    Thread.Sleep(1000);
                    Xdotool("search --sync --onlyvisible --pid " + p.Id + " --name . windowraise %1 mousemove --window %1 484 496 mousedown 1 sleep 0.3 mouseup 1");
                }
                // Exit must come within ten more seconds and report code zero.
                Assert.True(p.WaitForExit(10000));
                Assert.Equal(0, p.ExitCode);
            }
        }

        static void Xdotool(string args)
        {
            // --sync blocks until a matching window exists, so the five-second wait bounds each
            // try; stderr is redirected so failed searches print nothing.
            using (Process x = Process.Start(new ProcessStartInfo("xdotool", args) { RedirectStandardError = true }))
                x.WaitForExit(5000);
        }
    }
}
