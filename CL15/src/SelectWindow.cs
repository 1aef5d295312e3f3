/*
 * Draws two selection windows, one per frame: FirstSelectWindow lists five map rows plus an OK
 * button, and SecondSelectWindow shows one faction's units, texts and two buttons. Each Draw
 * method draws everything and reads the button states in the same pass, then returns a code to the
 * caller. Buttons take input only while alpha is exactly 255, so nothing can be clicked during a
 * fade. Call InitSet before showing a window to reset its button states, and call End to release
 * every texture, button and text object.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using GARVALIX;

namespace CL15
{
    // 最初のマップ選択画面
    public class FirstSelectWindow
	{
        private Tex2D SelectWidnowTex = null;
        private CobjButton OKSyahonButton = null;
        private Tex2D OKSyahonTextTex = null;

        /// <summary>
        /// One button per map row; the draw loop reads GameG_CL15.CanSelectSyahon[a] for each of
        /// these five indices, so that array must have at least five entries.
        /// </summary>
        private CobjButton[] SelectSyahonButton = null;
        private Tex2D CannotSelectBackTex = null;
        private Tex2D SelectSyahonMojiTex = null;
        /// <summary>
        /// BlackPopText draws each map's name, WhitePopText its level line, and BlackText the
        /// comment below the list.
        /// </summary>
        private CobjOrgTextDraw BlackPopText   = null;
        private CobjOrgTextDraw WhitePopText   = null;
        private CobjOrgTextDraw BlackText      = null;

        //
        // @構　築
        // 
		public FirstSelectWindow()
		{
            // 背景 512x512
            SelectWidnowTex = new Tex2D( 13, 1, 0, 0, 512, 512 );
            SelectWidnowTex.SetTexUV( 0, 0, 512, 512, 512 );

            // 写本選択ボタン
            SelectSyahonButton = new CobjButton[ 5 ];
            for ( int a = 0; a < 5; a++ )
            {
                SelectSyahonButton[ a ] = new CobjButton( 14, 0, 0, 512, 32, 427, 29 );
                // ON_PUSH and ON_LOCK share one UV, so the chosen (locked) row keeps its pressed
                // look; CANNOT reuses NONE's UV, so a disabled row looks normal rather than
                // greyed.
                SelectSyahonButton[ a ].SetTexUV( CobjButton.ButtonStatus.NONE,     0,  0 );
                SelectSyahonButton[ a ].SetTexUV( CobjButton.ButtonStatus.ON_MOUSE, 512,  0 );
                SelectSyahonButton[ a ].SetTexUV( CobjButton.ButtonStatus.ON_PUSH,  0, 32 );
                SelectSyahonButton[ a ].SetTexUV( CobjButton.ButtonStatus.ON_LOCK,  0, 32 );
                SelectSyahonButton[ a ].SetTexUV( CobjButton.ButtonStatus.CANNOT,   0,  0 );
            }

            // 写本選択不能背景
            CannotSelectBackTex = new Tex2D( 14, 1, 0, 0, 512, 32 );
            // This is the grey-tinted strip drawn in place of a button for a map that cannot be
            // chosen.
            CannotSelectBackTex.SetTexUV( 0, 0, 0, 512, 32 );
            CannotSelectBackTex.SetTexColor( 200, 200, 200 );

            // OKボタン
            OKSyahonButton = new CobjButton( 14, 0, 0, 256, 64, 177, 32 );
            // The same UV sharing as the rows applies here: locked looks pressed, and disabled
            // looks idle.
            OKSyahonButton.SetTexUV( CobjButton.ButtonStatus.NONE,     0, 64 );
            OKSyahonButton.SetTexUV( CobjButton.ButtonStatus.ON_MOUSE, 256, 64 );
            OKSyahonButton.SetTexUV( CobjButton.ButtonStatus.ON_PUSH,  512, 64 );
            OKSyahonButton.SetTexUV( CobjButton.ButtonStatus.ON_LOCK,  512, 64 );
            OKSyahonButton.SetTexUV( CobjButton.ButtonStatus.CANNOT,   0, 64 );

            // OKボタン文字
            OKSyahonTextTex = new Tex2D( 14, 1, 0, 0, 256, 32 );
            OKSyahonTextTex.SetTexUV( 0, 768, 64, 256, 32 );

            SelectSyahonMojiTex = new Tex2D( 14, 1, 0, 0, 512, 32 );
            SelectSyahonMojiTex.SetTexUV( 0, 512, 32, 512, 32 );

            BlackPopText      = new CobjOrgTextDraw( CL15G.PFontData, 0, 0, Color.Black, 40 );
            WhitePopText      = new CobjOrgTextDraw( CL15G.PFontData, 0, 0, Color.White, 40 );
            BlackText         = new CobjOrgTextDraw( CL15G.FontData, 0, 0, Color.Black, 40 );
		}



        //
        // @主にマップ選択画面オブジェクトの描画。
        // @return ( 0 ～ syahon_num-1 ) : 写本を選択 
        // @return ( -1 ) : 未選択 
        // @return ( -2 ) : 決定
        public int DrawSyahonSelectWindow( float alpha, int cur_syahon )
		{
			// ret stays -1 unless a row or OK is pressed this frame.
			int ret = -1;
            int posx=240;
            int posy=100;
            // The comment shows cur_syahon's text unless a row is hovered this frame.
            int select = cur_syahon;

            // 見えていないとき、ボタンを選択不能にしておく
            if ( alpha == 255 )
            {
                // マップ決定ボタン
                for ( int a = 0; a < SelectSyahonButton.Length; a++ )
                {
                    // At full opacity, buttons left in CANNOT by InitSet or a fade become NONE;
                    // locked and other states are left as they are.
                    if ( SelectSyahonButton[ a ].GetButtonStatus() == CobjButton.ButtonStatus.CANNOT ) SelectSyahonButton[ a ].SetButtonStatus( CobjButton.ButtonStatus.NONE );
                }
                if ( OKSyahonButton.GetButtonStatus() == CobjButton.ButtonStatus.CANNOT ) OKSyahonButton.SetButtonStatus( CobjButton.ButtonStatus.NONE );
            }
            else
            {
                for ( int a = 0; a < SelectSyahonButton.Length; a++ )
                {
                    // While fading, every button except the locked one is disabled, so the chosen
                    // row still shows as chosen and no click registers.
                    if ( SelectSyahonButton[ a ].GetButtonStatus() != CobjButton.ButtonStatus.ON_LOCK ) SelectSyahonButton[ a ].SetButtonStatus( CobjButton.ButtonStatus.CANNOT );
                }
                if ( OKSyahonButton.GetButtonStatus() != CobjButton.ButtonStatus.ON_LOCK ) OKSyahonButton.SetButtonStatus( CobjButton.ButtonStatus.CANNOT );
            }

            // 背景
			SelectWidnowTex.ChangeUseVertexNum( 0 );
			SelectWidnowTex.Draw( posx, posy, (int)alpha );

            // 選択ボタン
            for ( int a = 0; a < SelectSyahonButton.Length; a++ )
            {
                // A row whose flag is not 1 gets no button, so it cannot be hovered or clicked; it
                // shows only the grey strip at half alpha, for example 255 → (int)127.5 = 127.
                if ( GameG_CL15.CanSelectSyahon[ a ] == 1 )
                {
                    // Rows are 33 px apart, so row 2 sits at posy + 65 + 66 = posy + 231.
                    SelectSyahonButton[ a ].ChangePosition( posx + 27, posy + 65 + a * 33 );
                    CobjButton.ButtonStatus status = SelectSyahonButton[ a ].GetButtonStatusAndDraw( alpha );
    			
    			    if ( status == CobjButton.ButtonStatus.ON_MOUSE ) // ボタン上にマウスオーバーした
				    {
					    // Hover shows that map's comment below instead of cur_syahon's.
					    select = a;
				    }
				    else if ( status == CobjButton.ButtonStatus.ON_PUSH ) // ボタンをクリックした
				    {
					    // A click clears every row to NONE and then locks the clicked one, giving
					    // radio-button behaviour.
					    ret = a;
                        for ( int b = 0; b < SelectSyahonButton.Length; b++ ) SelectSyahonButton[ b ].SetButtonStatus( CobjButton.ButtonStatus.NONE );
                        SelectSyahonButton[ ret ].SetButtonStatus( CobjButton.ButtonStatus.ON_LOCK );
				    }
                    
                    // 各地図情報
                    // 1行目。　ネーム
				    string text = CL15D.GetString( CL15D.FORMAT.MAPINFO, 0, DMAPINFO.NAME, a );
					// The name sits 18 px right of and 5 px below the row's button origin.
					BlackPopText.Draw( text, posx + 45, posy + 70 + a * 33, alpha );

                    // 2行目。　主要と地方のレベル。
			        string text2 = "主要＋" + CL15D.GetString( CL15D.FORMAT.MAPINFO, 0, DMAPINFO.LV_MAIN, a )
                                 + "、地方＋" + CL15D.GetString( CL15D.FORMAT.MAPINFO, 0, DMAPINFO.LV_TIHOU, a );
				    WhitePopText.Draw( text2, posx + 250, posy + 70 + a * 33, alpha );
                }
                else
                {
                    CannotSelectBackTex.Draw( posx + 27, posy + 65 + a * 33, (int)( alpha * 0.5f ) );
                }
            }

            // 決定ボタン
            OKSyahonButton.ChangePosition( posx + 305, posy + 376 );
            // This runs after the row loop, so if OK is pressed in the same frame as a row, -2
            // overwrites the row index.
            if ( OKSyahonButton.GetButtonStatusAndDraw( alpha ) == CobjButton.ButtonStatus.ON_PUSH )
            {
                // Locking OK keeps it pressed so that it does not revert to NONE on later frames.
                OKSyahonButton.SetButtonStatus( CobjButton.ButtonStatus.ON_LOCK );
                ret = -2;
            }
			OKSyahonTextTex.Draw( posx + 325, posy + 377, (int)alpha );

            // タイトル
            SelectSyahonMojiTex.Draw( posx + 105, posy + 50, (int)alpha );

            // コメント
			BlackText.Draw( CL15D.GetString( CL15D.FORMAT.MAPINFO, 0, DMAPINFO.COMMENT, select ), posx + 22, posy + 261, alpha );

			return ret;
		}



        //
        // 共通処理
        //

        // @初期化処理
        public void InitSet( int sel_mapnum )
        {
            // Every row is disabled, then only sel_mapnum is locked; sel_mapnum must be 0–4 or the
            // indexing throws. The draw method turns the CANNOT rows back into NONE once alpha
            // reaches 255.
            for ( int a = 0; a < SelectSyahonButton.Length; a++ ) SelectSyahonButton[ a ].SetButtonStatus( CobjButton.ButtonStatus.CANNOT );
            SelectSyahonButton[ sel_mapnum ].SetButtonStatus( CobjButton.ButtonStatus.ON_LOCK );
            // OK also starts disabled and becomes clickable at full opacity.
            OKSyahonButton.SetButtonStatus( CobjButton.ButtonStatus.CANNOT );
        }

        // @終了処理
        public void End()
		{
            // This releases every object the constructor created; the window must not be drawn
            // afterwards.
            JalvirixFunc.End( CannotSelectBackTex );
			JalvirixFunc.End( OKSyahonTextTex );
            JalvirixFunc.End( OKSyahonButton );
			JalvirixFunc.End( SelectSyahonMojiTex );
			JalvirixFunc.End( SelectSyahonButton );
            JalvirixFunc.End( BlackPopText );
            JalvirixFunc.End( WhitePopText );
            JalvirixFunc.End( BlackText );
			JalvirixFunc.End( SelectWidnowTex );
		}

	}



    //
    // 2面目の勢力選択画面
    //
    public class SecondSelectWindow
    {
        private Tex2D SelectWidnowTex = null;
        private CobjOrgTextDraw BlackPopText = null;
        private Tex2D SeiryokuNameTex = null;
        private CobjButton[] SelectButton = null;
        private Tex2D ButtonFrontTex = null;
        private Tex2D UnitBackTex = null;

        private Tex2D UnitNameTex = null;
        private Tex2D HPSuujiTex = null;

        //
        // @構　築
        //
        public SecondSelectWindow()
        {
            // 背景 512x512
            SelectWidnowTex = new Tex2D( 13, 1, 0, 0, 512, 512 );
            SelectWidnowTex.SetTexUV( 0, 512, 512, 512, 512 );

            BlackPopText = new CobjOrgTextDraw( CL15G.PFontData, 0, 0, Color.Black, 20 );

            // 勢力名テクスチャ
            SeiryokuNameTex = new Tex2D( 9, CL15C.NUM_SEIRYOKU, 0, 0, 256, 32 );
            // The first 32 faction names form a column at u = 256; the rest form a second column
            // at u = 512, starting again at v = 0. For example, faction 35 maps to (512, 96).
            for ( int a = 0; a < 32; a++ ) SeiryokuNameTex.SetTexUV( a, 256, 32 * a, 256, 32 );
            for ( int a = 32; a < CL15C.NUM_SEIRYOKU; a++ ) SeiryokuNameTex.SetTexUV( a, 512, ( a - 32 ) * 32, 256, 32 );

            // ボタン２種
            SelectButton = new CobjButton[ 2 ];
            for ( int a = 0; a < 2; a++ )
            {
                SelectButton[ a ] = new CobjButton( 14, 0, 0, 256, 64, 177, 32 );
                SelectButton[ a ].SetTexUV( CobjButton.ButtonStatus.NONE, 0, 64 );
                SelectButton[ a ].SetTexUV( CobjButton.ButtonStatus.ON_MOUSE, 256, 64 );
                SelectButton[ a ].SetTexUV( CobjButton.ButtonStatus.ON_PUSH, 512, 64 );
                SelectButton[ a ].SetTexUV( CobjButton.ButtonStatus.ON_LOCK, 512, 64 );
            }

            // A single 512-wide strip of labels, drawn across both buttons at posx + 142.
            ButtonFrontTex = new Tex2D( 14, 1, 0, 0, 512, 32 );
            ButtonFrontTex.SetTexUV( 0, 0, 128, 512, 32 );

            // HP数字テクスチャ
            HPSuujiTex = new Tex2D( 8, 10, 0, 0, 16, 16 );
            // The digits 0–9 sit 16 px apart on the row at v = 400, so the vertex index equals the
            // digit.
            for (int a = 0; a < 10; a++) HPSuujiTex.SetTexUV(a, 16 * a, 400 , 16, 16);

            // ユニット名テクスチャ
            UnitNameTex = new Tex2D( 8, CL15C.UNIT_NORMAL_END + 1, 0, 0, 64, 16 );
            // Indexed by BaseUnitNum, with rows 16 px tall starting at v = 416; unit 3 maps to v =
            // 464.
            for ( int a = 0; a < CL15C.UNIT_NORMAL_END + 1; a++ ) UnitNameTex.SetTexUV( a, 0, 416 + 16 * a, 64, 16 );

            // ユニット背景テクスチャ
            UnitBackTex = new Tex2D( 8, 1, 0, 0, 128, 128 );
            UnitBackTex.SetTexUV( 0, 192, 384, 128, 128 );
        }



        //
        // @主に勢力選択画面オブジェクトの描画。
        // @return ( 0～ : 選択勢力ID )
        // @return ( -1 : キャンセル )
        public int DrawSeiryokuSelectWindow( int seiryoku, bool isonlydraw, float alpha )
        {
            // やり直し時
            bool notwork = isonlydraw;

            // 不正時のための対処
            if ( seiryoku == -1 )
            {
                // An invalid faction draws nothing and returns the same -1 as "no press".
                return -1;
            }

            // 透明時
            if ( alpha != 255 )
            {
                // notwork leaves the buttons drawn but ignores presses, both when only redrawing
                // and while fading.
                notwork = true;
            }

            int posx = 240, posy = 100;
            int ret = -1;

            // 勢力ユニットリスト読み込み
            List<UnitParam> unit_list_sv = GameG_CL15.SeiryokuList[ seiryoku ].UnitList;

            // 背景
            SelectWidnowTex.Draw( posx, posy, (int)alpha );

            // 勢力名
            SeiryokuNameTex.ChangeUseVertexNum( seiryoku );
            SeiryokuNameTex.Draw( posx + 8, posy + 15, (int)alpha );

            // 選択ボタン
            for ( int a = 0; a < 2; a++ )
            {
                SelectButton[ a ].ChangePosition( posx + 122 + a * 181, posy + 386 );

                // GetButtonStatusAndDraw is evaluated before !notwork, so each button is drawn
                // even when input is ignored.
                if ( SelectButton[ a ].GetButtonStatusAndDraw( alpha ) == CobjButton.ButtonStatus.ON_PUSH && !notwork )
                {
                    // The returned value is the button index, 0 or 1; the press also locks that
                    // button until InitSet.
                    ret = a;
                    SelectButton[ a ].SetButtonStatus( CobjButton.ButtonStatus.ON_LOCK );
                }
            }
            ButtonFrontTex.Draw( posx + 142, posy + 386, (int)alpha );


            // 各ユニット
            for ( int a = 0; a < unit_list_sv.Count; a++ )
            {
                // ユニット番号
                int unitnum = unit_list_sv[ a ].BaseUnitNum;

                // ユニット番号が指定以外のもの(空など)が出てきたら描画終了
                if ( unitnum == CL15C.NOUNIT )
                {
                    // The unit list is read only up to the first NOUNIT entry.
                    break;
                }

                // 描画位置計算
                int x = posx + 17 + ( a % 5 ) * 90;
                // Units are laid out five per row in 90×67 cells; a = 7 gives column 2, row 1, at
                // (posx + 197, posy + 232).
                int y = posy + 165 + ( a / 5 ) * 67;

                // ユニットバック
                UnitBackTex.Draw( x, y, (int)alpha );

                // ユニット画像
                CL15G.UMark.Draw( unitnum, UnitMark.WAKU_TYPE.ONE_BLACK, x + 4, y + 3, alpha );


                // ユニット名
                UnitNameTex.ChangeUseVertexNum( unitnum );
                UnitNameTex.Draw( x + 33, y + 7, (int)alpha );

                // 初期HP
                int base_hp_ue = unit_list_sv[a].Koyou_HP_Base / 10;
                // HP is shown as two digits, with the tens digit skipped when it is zero: 7 draws
                // only "7" at x + 70, while 23 draws "2" at x + 63 and "3" at x + 70.
                int base_hp_shita = unit_list_sv[a].Koyou_HP_Base % 10;
                if ( base_hp_ue > 0 )
                {
                    HPSuujiTex.ChangeUseVertexNum( base_hp_ue );
                    HPSuujiTex.Draw( x + 63, y + 33, (int)alpha );
                }
                HPSuujiTex.ChangeUseVertexNum( base_hp_shita );
                HPSuujiTex.Draw( x + 70, y + 33, (int)alpha );
            }


            // 勢力コメント表示
            string comment = CL15D.GetString( CL15D.FORMAT.SEIRYOKU, 0, DSEIRYOKU.COMMENT, GameG_CL15.PlayerSeiryoku );
			// The comment and both bonus lines read GameG_CL15.PlayerSeiryoku, not the seiryoku
			// parameter; only the re-select warning uses seiryoku.
			BlackPopText.Draw( comment, posx + 20, posy + 70, alpha );

            List<string> info_list = new List<string>();

            // 魔力ビッグボーナスコメント表示
			float big_bonus = CL15D.GetFloat( CL15D.FORMAT.SEIRYOKU, 0, DSEIRYOKU.MARYOKU_BONUS, GameG_CL15.PlayerSeiryoku );
            // Only multipliers above 1.0 are listed; for example, 1.5 produces "魔力入手量 1.5倍".
            if ( big_bonus > 1.0f )
            {
                info_list.Add( "魔力入手量 " + big_bonus.ToString() + "倍" );
            }

            // ユニットビッグボーナスコメント表示
			big_bonus = CL15D.GetFloat( CL15D.FORMAT.SEIRYOKU, 0, DSEIRYOKU.UNIT_BONUS, GameG_CL15.PlayerSeiryoku );
            if ( big_bonus > 1.0f )
            {
                info_list.Add( "ユニット経験値の入手量 " + big_bonus.ToString() + "倍" );
            }

            // ※一回しか勢力選べないコメント
            if ( CL15D.GetInt( CL15D.FORMAT.SEIRYOKU, 0, DSEIRYOKU.INIT_SELECTABLE, seiryoku ) == 0 )
            {
                info_list.Add( "※本勢力は、一旦選択すると再選択できなくなります" );
            }

            // The info lines are stacked 22 px apart from posy + 329, in the order they were
            // added.
            for ( int a = 0; a < info_list.Count; a++ )
            {
                BlackPopText.Draw( info_list[ a ], posx + 17, posy + 329 + a * 22, alpha );
            }

            return ret;
        }

        //
        // 初期化処理
        public void InitSet()
        {
            // Both buttons go back to NONE, which clears the lock left by an earlier press.
            for ( int a = 0; a < SelectButton.Length; a++ ) SelectButton[ a ].SetButtonStatus( CobjButton.ButtonStatus.NONE );
        }

        /// <summary>
        /// This releases every object the constructor created, in the same way as
        /// FirstSelectWindow.End.
        /// </summary>
        public void End()
        {
            JalvirixFunc.End( UnitBackTex );
            JalvirixFunc.End( UnitNameTex );
            JalvirixFunc.End( HPSuujiTex );
            JalvirixFunc.End( ButtonFrontTex );
            JalvirixFunc.End( SelectButton );
            JalvirixFunc.End( SeiryokuNameTex );
            JalvirixFunc.End( SelectWidnowTex );
            JalvirixFunc.End( BlackPopText );
        }
    }
}
