/*
 * Starts the game. Main builds two lists that pair texture files with sizes by position,
 * initialises the CL15G, CL15D and Debug helpers, then hands an InitTask and those lists to a
 * CobjMain that runs the loop. The game object is stored in G_Data.MainData before Run so that
 * tasks can reach it, and the helpers are shut down once Run returns. TestTask is a task whose
 * single frame function does nothing.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CL15
{
    public static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {

            // プログラムの状態 debugかそうでないか
            GARVALIX.CobjMain.STATUS_PROGRAM Pstatus = GARVALIX.CobjMain.STATUS_PROGRAM.NORMAL;


            // メインタスクの作成
            InitTask I_Task = new InitTask();

            // プログラムで使うテクスチャ
            List<string> m_texturename = new List<string>();
            // Each file here is matched by position to an entry in m_texturesize, so a new texture
            // needs an entry at the same index in both lists.
            m_texturename.Add("cr0_opening.png");
            m_texturename.Add("cr1_saveload.png");
            m_texturename.Add("cr2_MainInterface.png");
            m_texturename.Add("cr3_Coffee.png");
            m_texturename.Add("cr4_Event.png");
            m_texturename.Add("cr5_Chara.png");
            m_texturename.Add("cr6_Font0.png");
            m_texturename.Add("cr7_Font1.png");
            m_texturename.Add("cr8_Interface.png");
            m_texturename.Add("cr9_EventMessage.png");
            m_texturename.Add("cr10_Status.png");
            m_texturename.Add("cr11_PFont0.png");
            m_texturename.Add("cr12_PFont1.png");
            m_texturename.Add("cr13_LastInfo.png");
            m_texturename.Add("cr14_LastInfo2.png");


            // These five entries bring the list to 20 names, indices 0 to 19.
            m_texturename.Add("cr15_SLG.png");
            m_texturename.Add("cr16_White.png");
            m_texturename.Add("cr17_SLG_InfoWindow.png");
            m_texturename.Add("cr18_PFont_Small.png");
            m_texturename.Add("cr19_Font_Small.png");


            // テクスチャの最大数
            List<int> m_texturesize = new List<int>();
            // There are also 20 sizes. Indices 18 and 19, the two small font textures, use 256 and
            // all others use 1024.
            m_texturesize.Add(1024);
            m_texturesize.Add(1024);
            m_texturesize.Add(1024);
            m_texturesize.Add(1024);
            m_texturesize.Add(1024);
            m_texturesize.Add(1024);
            m_texturesize.Add(1024);
            m_texturesize.Add(1024);
            m_texturesize.Add(1024);
            m_texturesize.Add(1024);
            m_texturesize.Add(1024);
            m_texturesize.Add(1024);
            m_texturesize.Add(1024);
            m_texturesize.Add(1024);
            m_texturesize.Add(1024);

            m_texturesize.Add(1024);
            m_texturesize.Add(1024);
            m_texturesize.Add(1024);
            m_texturesize.Add(256);
            m_texturesize.Add(256);

            // Programの起動いろいろ
            CL15G.Init(CL15G.GMODE.WINDOW);
            // Debug data is enabled only when Pstatus is DEBUG.
            CL15D.Init("data/cbd", Pstatus == GARVALIX.CobjMain.STATUS_PROGRAM.DEBUG);
            Debug.Init();

            // The using block disposes the game object after the explicit End calls below have
            // run.
            using (var game = new GARVALIX.CobjMain(I_Task, CL15G.WindowWidth, CL15G.WindowHeight, m_texturename, m_texturesize, Microsoft.Xna.Framework.Color.White, Pstatus))
            {

                // The global reference is set before Run so that tasks can reach the game object
                // during the loop.
                GARVALIX.G_Data.MainData = game;
                game.Run();

                // Cleanup runs after Run returns, which happens when the game loop ends, for
                // example after the quit button sets IsEnd.
                Debug.End();
                // GameG_CL15.End is called here, but it had no matching Init call in Main.
                CL15G.End();
                GameG_CL15.End();
                game.End();
            }
        }

    }

    public class TestTask : GARVALIX.Task
    {


        public TestTask()
        {

            // One slot means only FuncNumber 0 is valid for this task.
            MainFunc = new GARVALIX.taskMainFunc[1];
            MainFunc[0] = Main_0;

        }


        public void Main_0()
        {


        }
    }
}
