/*
 * Loads a rectangular grid of square tile textures from numbered PNG files, draws them as a tiled
 * map shifted by a pixel offset, and turns cursor movement into changes to that offset. Tiles
 * whose file is missing stay null, so the grid keeps its shape and such cells are skipped when
 * drawing. MapMoveCalc updates an offset that the caller owns, through ref parameters, and clamps
 * it once SetCursolMoveLimit has been called. End ends every loaded tile and empties TexList.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace TELLAREN
{
    /// <summary>
    /// Tile map loaded from PNG files named prefix, x, middle, y, and stored as TexList[x][y].
    /// </summary>
    public class CoSMap : IDisposable
    {
        public string Path = "";
        public List<List<GARVALIX.Tex2D>> TexList = null;
        /// <summary>
        /// Serves both as the size of each tile and as the pixel pitch between grid cells in Draw.
        /// </summary>
        private int TexSize = 0;

        /// <summary>
        /// Becomes true only through SetCursolMoveLimit; until then MapMoveCalc applies cursor
        /// movement without clamping.
        /// </summary>
        private bool IsSetMoveLimit = false;
        /// <summary>
        /// Limits are stored as positive values and applied negated, because the offset becomes
        /// more negative as the map scrolls further.
        /// </summary>
        public Microsoft.Xna.Framework.Point MoveLimit_Min = Microsoft.Xna.Framework.Point.Zero;
        public Microsoft.Xna.Framework.Point MoveLimit_Max = Microsoft.Xna.Framework.Point.Zero;

        //マップタイル　フォルダ　ファイル名ルール前半部分　ファイル名ルール後半部分　マップチップのサイズ（縦横の値が入る　正方形のみ対応)　タイルが置かれるxの数　タイルが置かれるyの数
        public CoSMap(string folder, string namerule_before_x, string namerule_before_y, int texsize,int texnum_x,int texnum_y)
        {
            Path = folder;
            TexSize = texsize;

            TexList = new List<List<GARVALIX.Tex2D>>();
            // A missing tile file adds null, so every column keeps texnum_y entries and [x][y]
            // indexing stays valid.
            for(int x=0;x<texnum_x;x++)
            {
                TexList.Add(new List<GARVALIX.Tex2D>());
                for (int y=0;y<texnum_y;y++)
                {
                    //textファイルがあるか探す
                    //なければnullを加える
                    //名前の決まり方は x y　の順、x=0,y=0のときは、「00」となる
                    string filepath = Path + "/" + namerule_before_x + x.ToString() + namerule_before_y + y.ToString() + ".png";
                    if (File.Exists(filepath) )
                    {
                        // Single-vertex sprite whose draw size equals texsize.
                        TexList[x].Add(new GARVALIX.Tex2D(1, filepath, texsize, texsize, 0, 0, texsize, texsize));
                        TexList[x][y].SetTexUV(0, 0,0, texsize, texsize);
                    }
                    else
                        TexList[x].Add(null);
                }
            }
        }
        //カーソルの移動で動くマップの移動の制限を書けてくれる値
        //MinとMax両方指定
        public void SetCursolMoveLimit(int min_x, int min_y, int max_x, int max_y)
        {
            IsSetMoveLimit = true;
            MoveLimit_Min.X = min_x;
            MoveLimit_Min.Y = min_y;
            MoveLimit_Max.X = max_x;
            MoveLimit_Max.Y = max_y;
        }

        //マップを描画する
        public void Draw(int hosei_x,int hosei_y)
        {
            // Tile [x][y] is drawn at (TexSize*x + hosei_x, TexSize*y + hosei_y). With TexSize 64,
            // x=2, y=1 and an offset of (-10,5), it lands at (118,69).
            for(int x =0;x<TexList.Count;x++)
            {
                for(int y=0;y<TexList[x].Count;y++)
                {
                    if (TexList[x][y] == null)
                    { }
                    else
                        TexList[x][y].Draw(TexSize * x + hosei_x, TexSize * y + hosei_y);
                }
            }
        }

        //マップの動きの計算を行う ＸＹはマップチップの現在地の
        //現在地の値
        public void MapMoveCalc(ref int x, ref int y,bool ismoveok)
        {
            // When movement is not allowed, x and y are returned unchanged.
            if (ismoveok==false)
                return;

            GARVALIX.INPUTSYSTEM input = GARVALIX.GV.P_Input;
            Microsoft.Xna.Framework.Point befor = input.GetBeforeCurPoint();
            Microsoft.Xna.Framework.Point now = input.GetCurPoint();
            // The difference between the previous and current cursor points, so the map offset
            // follows the cursor's movement since the last update.
            Microsoft.Xna.Framework.Point move_data = now - befor;

            // With limits set, each axis stays within [-MoveLimit_Max, -MoveLimit_Min]. For
            // example, with Min.X=0, Max.X=320 and x=-300, a move of +50 gives -250, which is
            // kept; -40 gives -340, which clamps to -320; and +310 gives 10, which clamps to 0.
            int x_plus = x + move_data.X;
            int y_plus = y + move_data.Y;

            //移動値に制限がある場合＝
            if (IsSetMoveLimit == true)
            {
                //minの制限
                if (x_plus > -MoveLimit_Min.X)
                    x = -MoveLimit_Min.X;
                //maxの制限
                else if (x_plus < -MoveLimit_Max.X)
                    x = -MoveLimit_Max.X;
                else
                    x = x_plus;

                //minの制限
                if (y_plus > -MoveLimit_Min.Y)
                    y = -MoveLimit_Min.Y;
                //maxの制限
                else if (y_plus < -MoveLimit_Max.Y)
                    y = -MoveLimit_Max.Y;
                else
                    y = y_plus;
            }
            //移動値に制限がない場合上を足すだけ
            else
            {
                x = x_plus;
                y = y_plus;
            }
        }

        public void Dispose()
        {
           
        }

        /// <summary>
        /// Each non-null tile is ended through JalvirixFunc.End, then every column and the outer
        /// list are cleared. TexList is left empty but not null, so a later Draw draws nothing.
        /// </summary>
        public void End()
        {
            for (int lo = 0; lo < TexList.Count; lo++)
            {
                for (int lo2 = 0; lo2 < TexList[lo].Count; lo2++)
                {
                    if (TexList[lo][lo2] != null)
                        GARVALIX.JalvirixFunc.End(TexList[lo][lo2]);
                }
                TexList[lo].Clear();
            }
            TexList.Clear();

            Dispose();
        }



    }
}
