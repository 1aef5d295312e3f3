/*
 * Plays a frame-based sprite effect described by the files in one folder. DataLoad reads param.txt
 * for the frame count and the cell grid of 0.png, then reads Draw lines into DrawObject entries
 * until an End line. Draw takes the current frame; each entry works out its frame since its own
 * start, picks the cell with that number, fades its alpha and draws at its offset plus the given
 * position. End clears the entries and passes the texture to JalvirixFunc.End.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Windows.Forms;

using GARVALIX;

namespace TELLAREN
{
    public class CoSEffectGra : IDisposable
    {
        /// <summary>
        /// Folder holding param.txt and 0.png; it is set once, by the constructor.
        /// </summary>
        string DataPath = "";
        Tex2D Tex = null;
                
        /// <summary>
        /// One entry per Draw line, kept in file order, which is also the order they are drawn in.
        /// </summary>
        List<DrawObject> DrawObj = null;
        public int MaxFrame = 0;
        public int CurFrame = 0;


        public enum D_TYPE : int
        {
            NORMAL = 0,
            LOOP,
            RESET_TIME,
        }


        public CoSEffectGra(String folder)
        {
            DataPath = folder;

            DrawObj = new List<DrawObject>();
            DataLoad();
        }

        public void DataLoad()
        {
            JalvirixSR reader = new JalvirixSR(DataPath + "/param.txt", false, true);
            string[] w = null;
            w = reader.ReadStringSet(1);
            // The second field of the first record is the effect length; Draw reports the effect
            // as finished once the frame reaches it.
            MaxFrame = int.Parse(w[1]);
            w = reader.ReadStringSet(1);
            int total_x = int.Parse(w[1]);
            w = reader.ReadStringSet(1);
            int picture_x = int.Parse(w[1]);
            // Cells are cut from a square sheet of side total_x. With total_x 256 and 64 by 32
            // cells, this gives 4 columns and 8 rows, 32 cells in all.
            int cut_num_x = total_x / picture_x;
            int picture_y = int.Parse(w[2]);
            int cut_num_y = total_x / picture_y;

            Tex = new Tex2D(cut_num_x * cut_num_y, DataPath + "/0.png", total_x, total_x, 0, 0, picture_x, picture_y);
            for (int i = 0; i < cut_num_y; i++)
            {
                for (int j = 0; j < cut_num_x; j++)
                {
                    // Cells are numbered row by row: with 4 columns and 64 by 32 cells, row 1
                    // column 2 is index 6 at pixel (128, 32).
                    Tex.SetTexUV(i * cut_num_x + j, j * picture_x, i * picture_y, picture_x, picture_y);
                }
            }


            // A missing DrawStart line only shows a message, and reading goes on with the next
            // line.
            if (reader.ReadString(1) != "DrawStart") MsgBox.Show("描画開始の命令がありません");
            while (true)
            {
                // Text after the first slash is dropped before the line is split on commas; lines
                // with any other command are skipped.
                w = reader.ReadString(1).Split('/');
                w = w[0].Split(',');
                // Field 0 is the command; fields 1 to 6 are start, end, fade-in end, fade-out
                // start, x, y and fields 7 to 9 are the tint.
                if (w[0] == "Draw")
                {
                    Color col = new Microsoft.Xna.Framework.Color(int.Parse(w[7]), int.Parse(w[8]), int.Parse(w[9]));
                    DrawObj.Add(new DrawObject(
                        int.Parse(w[1]),
                        int.Parse(w[2]),
                        int.Parse(w[3]),
                        int.Parse(w[4]),
                        int.Parse(w[5]),
                        int.Parse(w[6]),
                        col,
                        this
                        ));
                }
                else if (w[0] == "End")
                {
                    break;
                }
            }
            reader.End();
        }

        public bool Draw(int x,int y,int frame)
        {
            // Once frame reaches MaxFrame this returns true and draws nothing; otherwise it draws
            // every entry and returns false.
            if (MaxFrame <= frame) return true;
            for (int i = 0; i < DrawObj.Count; i++) DrawObj[i].Draw(frame, x, y);
            return false;
        }
        public void Dispose()
        {
        }
        public void End()
        {
            for (int i = 0; i < DrawObj.Count; i++)
            {
                DrawObj.Clear();
            }

            JalvirixFunc.End(Tex);
            Dispose();
        }

        /// <summary>
        /// Every frame field except StartFrame counts from StartFrame, because Draw compares them
        /// with the local frame.
        /// </summary>
        public class DrawObject
        {
            public int StartFrame = 0;
            public int Posi_X = 0;
            public int Posi_Y = 0;
            public Color Col = Color.White;
            public int Fadein_End_Frame = 0;
            public int Fadeout_Start_Frame = 0;
            public int EndFrame = 0;
            CoSEffectGra BaseGra = null;

            public DrawObject(int start_frame,int end_frame, int fadein_end_frame, int fadeout_start_frame, int p_x, int p_y, Color col,CoSEffectGra base_effect)
            {
                BaseGra = base_effect;
                StartFrame = start_frame;
                EndFrame = end_frame;
                Fadein_End_Frame = fadein_end_frame;
                Fadeout_Start_Frame = fadeout_start_frame;
                Posi_X = p_x;
                Posi_Y = p_y;
                Col = col;
            }

            public void Draw(int cur_frame, int x, int y)
            {
                int loop_frame = -1;
                // Before StartFrame the entry draws nothing; from then on the local frame starts
                // at 0, and drawing continues up to and including EndFrame.
                if (cur_frame >= StartFrame) loop_frame = cur_frame - StartFrame;
                if (loop_frame == -1) return;
                if (loop_frame > EndFrame) return;

                int alpha = 255;
                
                // A fade-in and a fade-out can both be set; each applies within its own frames.
                if (Fadein_End_Frame != 0)
                {
                    // A value of zero turns fade-in off. Alpha ramps as (local+1)/(end+1): with
                    // Fadein_End_Frame 4, local frame 0 gives 255*1/5 = 51 and frame 3 gives 204.
                    if (loop_frame < Fadein_End_Frame)
                    {
                        float df = ((float)loop_frame + 1f) / ((float)Fadein_End_Frame + 1f);
                        alpha = (int)((float)alpha * df);
                    }
                }
                // Setting Fadeout_Start_Frame equal to EndFrame turns fade-out off. With EndFrame
                // 10 and start 6, local frame 8 gives 255*3/5 = 153 and frame 10 gives 51, so the
                // last frame drawn is not fully transparent.
                if (Fadeout_Start_Frame != EndFrame)
                {
                    if (loop_frame > Fadeout_Start_Frame)
                    {
                        float df = ((float)EndFrame - (float)loop_frame + 1f) / ((float)EndFrame - (float)Fadeout_Start_Frame + 1f);
                        alpha = (int)((float)alpha * df);
                    }
                }


                // Every entry shares this one Tex, so each sets its tint and cell right before
                // drawing. The cell index is the local frame, so an entry plays consecutive cells
                // starting from 0.
                BaseGra.Tex.SetTexColor((int)Col.R, (int)Col.G, (int)Col.B);
                BaseGra.Tex.ChangeUseVertexNum(loop_frame);
                BaseGra.Tex.Draw(Posi_X + x, Posi_Y+y, alpha);
            }
        }

    }
}
