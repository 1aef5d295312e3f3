/*
 * Every game call goes through one thread fed by a blocking queue. Run posts an action, blocks the
 * caller until it finishes, and rethrows any exception it raised. The constructor loads data and
 * textures, adds the input driver as a system task, and steps frames until the title reaches its
 * main mode, recording the modes it passed and the music it started with. Frame, FrameUntil,
 * MoveTo and Click are all built on Run. Dispose ends the game and lets the thread finish its
 * queue. GameCollection makes xUnit create the fixture once for all "Game" test classes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GARVALIX;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace CL15.Tests
{
    /// <summary>
    /// Program.Main と同じ手順でゲームを1つ作り、専用のスレッドで持つ。テストは Run で処理を
    /// そのスレッドに渡し、Frame で1フレームずつ進める。InputDriver がタスクより先に動き、
    /// テストが決めたマウスボタンの状態を入れる。
    /// </summary>
    public class GameFixture : IDisposable
    {
        /// <summary>
        /// Set by the constructor's first Run, so it is null until startup has finished.
        /// </summary>
        public CobjMain Game = null;
        /// <summary>
        /// Actions run on GameThread one at a time, in the order they were added.
        /// </summary>
        readonly BlockingCollection<Action> Work = new BlockingCollection<Action>();
        readonly Thread GameThread;
        public InputDriver Driver = null;
        //起動からタイトルまでに TitleTask が通ったモード
        public List<TitleTask.Mode> StartModes = new List<TitleTask.Mode>();
        public bool InitTaskRemoved = false;
        /// <summary>
        /// The music file that was playing when the title first reached its main mode.
        /// </summary>
        public string StartMusic = "";

        public GameFixture()
        {
            // Relative paths such as "data/cbd" resolve against the test output folder.
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            // The loop ends only after CompleteAdding in Dispose has drained the queue.
            GameThread = new Thread(() => { foreach (Action a in Work.GetConsumingEnumerable()) a(); });
            GameThread.Start();
            Run(() =>
            {
                List<string> texname = new List<string> { "cr0_opening.png", "cr1_saveload.png", "cr2_MainInterface.png", "cr3_Coffee.png",
                    "cr4_Event.png", "cr5_Chara.png", "cr6_Font0.png", "cr7_Font1.png", "cr8_Interface.png", "cr9_EventMessage.png",
                    "cr10_Status.png", "cr11_PFont0.png", "cr12_PFont1.png", "cr13_LastInfo.png", "cr14_LastInfo2.png", "cr15_SLG.png",
                    "cr16_White.png", "cr17_SLG_InfoWindow.png", "cr18_PFont_Small.png", "cr19_Font_Small.png" };
                List<int> texsize = new List<int>();
                // The first 18 textures are 1024 in size and the last two (indices 18 and 19) are
                // 256.
                for (int i = 0; i < texname.Count; i++) texsize.Add(i < 18 ? 1024 : 256);
                CL15G.Init(CL15G.GMODE.WINDOW);
                CL15D.Init("data/cbd", false);
                Debug.Init();
                Game = new CobjMain(new InitTask(), CL15G.WindowWidth, CL15G.WindowHeight, texname, texsize, Color.White, CobjMain.STATUS_PROGRAM.NORMAL);
                G_Data.MainData = Game;
                Driver = new InputDriver();
                TaskManager.Add(Driver, TaskType.SYSTEM, 0);
                // One frame runs before the loop, then up to 1000 more until the title reports
                // function 1 in MAINTITLE.
                Game.RunOneFrame();
                for (int i = 0; i < 1000 && !(CL15G.Title_Ref.FuncNumber == 1 && CL15G.Title_Ref.CurMode == TitleTask.Mode.MAINTITLE); i++)
                {
                    // A mode is recorded only when it differs from the last one recorded. A run of
                    // A, A, B, then MAINTITLE gives A, B, MAINTITLE.
                    if (StartModes.Count == 0 || StartModes[StartModes.Count - 1] != CL15G.Title_Ref.CurMode) StartModes.Add(CL15G.Title_Ref.CurMode);
                    Game.RunOneFrame();
                }
                // The mode at the end is always appended, so when the 1000-frame cap stops the
                // loop, the list shows where startup stopped.
                StartModes.Add(CL15G.Title_Ref.CurMode);
                StartMusic = GV.P_Music.CurFilePath;
            });
        }

        /// <summary>
        /// 全部の画面を待機させてからタイトルを出す。
        /// </summary>
        public void ToTitle()
        {
            Run(() =>
            {
                Task[] tasks = { CL15G.Opening_Ref, CL15G.SLG_Main_Ref, CL15G.Coffee_Ref, CL15G.StatusMode_Ref, CL15G.DataSelect_Ref };
                // FuncNumber 0 parks each of the five screens before MoveToTitle, so only the
                // title runs afterwards.
                foreach (Task t in tasks) t.FuncNumber = 0;
                CL15G.Title_Ref.MoveToTitle();
            });
            // The result is not checked. Callers find a title that never arrived through their own
            // waits.
            FrameUntil(() => CL15G.Title_Ref.CurMode == TitleTask.Mode.MAINTITLE);
        }

        public void Run(Action a)
        {
            Exception err = null;
            // Calling Run from inside an action would block the game thread on its own queue.
            // Actions must therefore not call Run, Get or Frame themselves.
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                // done is set whether or not the action throws, so the caller never waits forever.
                // The exception is kept and rethrown on the caller's thread.
                Work.Add(() => { try { a(); } catch (Exception e) { err = e; } done.Set(); });
                done.Wait();
            }
            // Failed asserts inside an action therefore fail the test, wrapped as "game thread".
            if (err != null) throw new Exception("game thread", err);
        }

        public T Get<T>(Func<T> f)
        {
            T ret = default(T);
            // The result is assigned on the game thread and returned only after Run has waited for
            // it.
            Run(() => ret = f());
            return ret;
        }

        /// <summary>
        /// n フレーム進める。
        /// </summary>
        public void Frame(int n = 1)
        {
            Run(() => { for (int i = 0; i < n; i++) Game.RunOneFrame(); });
        }

        /// <summary>
        /// until が true になるまで進める (最大 max フレーム)。
        /// </summary>
        public bool FrameUntil(Func<bool> until, int max = 2000)
        {
            bool ok = false;
            Run(() =>
            {
                // The condition is tested before each frame, so zero frames run if it already
                // holds. After max frames ok stays false.
                for (int i = 0; i < max && !(ok = until()); i++) Game.RunOneFrame();
            });
            return ok;
        }

        /// <summary>
        /// カーソルを (x,y) に置き、左ボタンを押して離す (押している間 ON、離したフレーム LEFT)。
        /// </summary>
        public void Click(int x, int y, BUTTONDATA button = BUTTONDATA.MOUSELEFT)
        {
            // A full click takes six frames: two for the move, two with the button ON, one with
            // LEFT and one with OFF.
            MoveTo(x, y);
            Driver.Set(button, BUTTONSTATUS.ON);
            Frame(2);
            Driver.Set(button, BUTTONSTATUS.LEFT);
            Frame(1);
            Driver.Set(button, BUTTONSTATUS.OFF);
            Frame(1);
        }

        public void MoveTo(int x, int y)
        {
            Run(() => Mouse.SetPosition(x, y));
            // Two frames let the game read the new cursor position before any button changes.
            Frame(2);
        }

        public void Dispose()
        {
            Run(() => Game.End());
            // The queue already holds Game.End, so the thread runs it, then leaves its loop, and
            // Join returns.
            Work.CompleteAdding();
            GameThread.Join();
        }
    }

    /// <summary>
    /// 毎フレーム CheckInput の後、ゲームのタスクの前に、テストが決めたボタンの状態を入れる。
    /// </summary>
    public class InputDriver : Task
    {
        /// <summary>
        /// Slot 0 is applied to the left button and slot 1 to the right. Set indexes this array by
        /// the button's enum value.
        /// </summary>
        BUTTONSTATUS[] Status = { BUTTONSTATUS.OFF, BUTTONSTATUS.OFF };

        public InputDriver()
        {
            MainFunc = new taskMainFunc[] { Apply };
        }

        public void Set(BUTTONDATA b, BUTTONSTATUS s)
        {
            Status[(int)b] = s;
        }

        void Apply()
        {
            // Written every frame, so a state set by a test lasts until the test changes it.
            GV.P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, Status[0]);
            GV.P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, Status[1]);
        }
    }

    /// <summary>
    /// Ties the name "Game" to GameFixture, so every class with [Collection("Game")] receives the
    /// same instance.
    /// </summary>
    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
