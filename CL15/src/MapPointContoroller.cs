/*
 * Draws the map points, their seiryoku labels and every point's two unit icons for three screens,
 * and turns the cursor position into a hovered or chosen point. Each draw method walks
 * GameG_CL15.MapPoList in separate passes: backgrounds, then labels, then unit icons, so labels
 * and icons are drawn after all backgrounds. Each method does its own hit testing against an 86 by
 * 75 box at each point after subtracting the map scroll offset. Texture frames are cut once in the
 * constructor and handed back in End, and the two blink fields carry a fade value from one
 * Draw_ForSLGMain call to the next. The remaining methods place units into slots through
 * MapPoint.SetUnit and look up where a given unit number sits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using GARVALIX;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace CL15
{
    public class MapPointContoroller
    {

        /// <summary>
        /// Five 128 by 128 background frames side by side at y 256. The draw methods use frame 0 as
        /// the default, 1 for the player's points, 2 for hovered points, and 4 for non-MAIN or
        /// excluded points.
        /// </summary>
        private Tex2D MapPointTex = null;

        /// <summary>
        /// Two 64 by 64 slot highlight frames: 0 over a player-owned point, 1 over any other point.
        /// </summary>
        private Tex2D MapPointPartTex = null;

        /// <summary>
        /// One 128 by 16 label per seiryoku index, stacked downwards, plus a last one at index
        /// NUM_SEIRYOKU that every non-MAIN seiryoku shares.
        /// </summary>
        private Tex2D SeiryokuNameTex = null;

        /// <summary>
        /// Ten 16 by 16 frames indexed by decimal digit: 0 to 7 on the row at y 784, and 8 and 9 at
        /// the start of the row at y 800.
        /// </summary>
        private Tex2D DokurituSNumTex = null;


        /// <summary>
        /// Direction of the fade: true while UnitBlink2 is rising.
        /// </summary>
        bool UnitBlink1 = true;

        /// <summary>
        /// Fade value bouncing between 0 and 255, passed to UMark.Draw for units with TurnEnd 1.
        /// </summary>
        float UnitBlink2 = 0.0f;


        /// <summary>
        /// The frames are fixed here; the draw methods only switch among them with
        /// ChangeUseVertexNum.
        /// </summary>
        public MapPointContoroller()
        {
            MapPointTex = new Tex2D(8, 5, 0, 0, 128, 128);
            for (int i = 0; i < 5; i++)
            {
                MapPointTex.SetTexUV(i, 128 * i, 256, 128, 128);
            }

            // One extra label slot follows the per-seiryoku labels for the shared non-MAIN label.
            int seiryoku_name_num = CL15C.NUM_SEIRYOKU + 1;
            SeiryokuNameTex = new Tex2D(15, seiryoku_name_num, 0, 0, 128, 16);
            for (int i = 0; i < seiryoku_name_num; i++)
            {
                SeiryokuNameTex.SetTexUV(i, 0, 16 * i, 128, 16);
            }

            MapPointPartTex = new Tex2D(8, 2, 0, 0, 64, 64);
            for (int i = 0; i < 2; i++)
            {
                MapPointPartTex.SetTexUV(i, 384 + i * 64, 192, 64, 64);
            }

            DokurituSNumTex = new Tex2D(15, 10, 0, 0, 16, 16);
            for (int i = 0; i < 8; i++)
            {
                DokurituSNumTex.SetTexUV(i, 16 * i, 784, 16, 16);
            }
            for (int i = 8; i < 10; i++)
            {
                DokurituSNumTex.SetTexUV(i, 16 * (i - 8), 800, 16, 16);
            }
        }


        /// <summary>
        /// マップ放浪モード用(poの非表示・表示をsyahon毎に変えていない状態で行う)
        /// </summary>
        public void Draw_ForSelectSyahon(int mapmove_x, int mapmove_y, float alpha)
        {
            // Every used point gets background frame 0 here, whoever holds it.
            List<MapPoint> mplist = GameG_CL15.MapPoList;

            for (int i = 0; i < mplist.Count; i++)
            {
                if (mplist[i].IsUse == false)
                    continue;
                MapPointTex.ChangeUseVertexNum(0);
                MapPointTex.Draw(mplist[i].Posi_X + mapmove_x,
                    mplist[i].Posi_Y + mapmove_y, (int)alpha);
            }
            // Labels sit at +5, +59 inside the point box; points with CurSeiryoku -1 get none.
            for (int i = 0; i < mplist.Count; i++)
            {
                if (mplist[i].IsUse == false)
                    continue;
                if (mplist[i].CurSeiryoku == -1)
                    continue;
                if (GameG_CL15.SeiryokuList[mplist[i].CurSeiryoku].SType == SeiryokuParam.SeiryokuType.MAIN)
                {
                    SeiryokuNameTex.ChangeUseVertexNum(
                        mplist[i].CurSeiryoku);
                    SeiryokuNameTex.Draw(mplist[i].Posi_X + mapmove_x + 5,
                        mplist[i].Posi_Y + mapmove_y + 59, (int)alpha);
                }
                else
                {
                    SeiryokuNameTex.ChangeUseVertexNum(
                        CL15C.NUM_SEIRYOKU);
                    SeiryokuNameTex.Draw(mplist[i].Posi_X + mapmove_x + 5,
                        mplist[i].Posi_Y + mapmove_y + 59, (int)alpha);
                }
            }

            for (int i = 0; i < mplist.Count; i++)
            {
                if (mplist[i].IsUse == false)
                    continue;
                // Both slots are drawn as empty icons (NOUNIT, HP -1, no point list) whatever they
                // hold, 41 pixels apart from an inset of 3.
                for (int j = 0; j < mplist[i].Unit.Length; j++)
                    CL15G.UMark.Draw(CL15C.NOUNIT,
                       mplist[i].Posi_X + mapmove_x + 3 + j * 41,
                        mplist[i].Posi_Y + mapmove_y + 3, -1, alpha, false, null, -1, -1, UnitMark.FRONT_TEX.NO
                        );
            }
        }

        /// <summary>
        /// マップ放浪モード用(poの非表示・表示を勢力ごとに変えて行う)
        /// </summary>
        /// <returns>決定された勢力のMapPointNum　-1なら無し</returns>
        public int Draw_ForSelectSeiryoku(int mapmove_x, int mapmove_y, float alpha, bool iscan_select)
        {
            // Holds a CurSeiryoku value, not a point index; it stays -1 unless a MAIN seiryoku's
            // point is clicked.
            int select_decision_seiryoku = -1;

            // Set for any selectable seiryoku under the cursor, MAIN or not. The background pass
            // then uses frame 2 for every MAIN, non-player point of that seiryoku, not only the
            // point under the cursor.
            int hover_seiryoku = -1;

            int texvertexnum = 0;

            List<MapPoint> mplist = GameG_CL15.MapPoList;

            Point mp = GV.P_Input.GetCurPoint();
            int y = mp.Y;//これは普通のマウスのY座標
            // The point is shifted into map coordinates for the box tests, while y keeps the
            // unshifted value for the bottom-edge check.
            mp.X -= mapmove_x; mp.Y -= mapmove_y;
            for (int i = 0; i < mplist.Count; i++)
            {
                // With iscan_select false, no hit testing happens, so nothing is hovered or
                // returned.
                if (iscan_select == false)
                    break;
                if (mplist[i].CurSeiryoku == -1)
                    continue;
                // Seiryoku indices past the end of CanSelectSeiryoku count as selectable; a
                // nonzero entry excludes the point.
                if (mplist[i].CurSeiryoku < GameG_CL15.CanSelectSeiryoku.Count)
                {
                    if (GameG_CL15.CanSelectSeiryoku[mplist[i].CurSeiryoku] != 0)
                        continue;
                }
                // The comparisons are strict, so a cursor exactly on Posi_X or Posi_X + 86 misses;
                // where boxes overlap, the last point in list order wins.
                if (mplist[i].Posi_X < mp.X && mp.X < mplist[i].Posi_X + 86)
                {
                    if (mplist[i].Posi_Y < mp.Y && mp.Y < mplist[i].Posi_Y + 75)
                    {
                        hover_seiryoku = mplist[i].CurSeiryoku;
                        if (GameG_CL15.SeiryokuList[mplist[i].CurSeiryoku].SType == SeiryokuParam.SeiryokuType.MAIN)
                        {
                            // Here ON (held) is tested rather than LEFT (the release frame),
                            // so the click counts on every frame the button is held.
                            if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) ==
                                BUTTONSTATUS.ON && y < CL15G.WindowHeight - 31)
                                select_decision_seiryoku = hover_seiryoku;
                        }
                    }
                }
            }
            for (int i = 0; i < mplist.Count; i++)
            {
                if (mplist[i].IsUse == false)
                    continue;
                if (mplist[i].CurSeiryoku == -1)
                    continue;
                // Frames are chosen in priority order: non-MAIN or excluded gets 4, the player's
                // own gets 1, hovered gets 2, and anything else gets 0; points with CurSeiryoku -1
                // get no background in this mode.
                if (GameG_CL15.SeiryokuList[mplist[i].CurSeiryoku].SType != SeiryokuParam.SeiryokuType.MAIN)
                {
                    texvertexnum = 4;
                }
                else if (mplist[i].CurSeiryoku < GameG_CL15.CanSelectSeiryoku.Count && GameG_CL15.CanSelectSeiryoku[mplist[i].CurSeiryoku] != 0)
                {
                    texvertexnum = 4;
                }
                else if (GameG_CL15.PlayerSeiryoku == mplist[i].CurSeiryoku)
                {
                    texvertexnum = 1;
                }
                else
                {
                    if (hover_seiryoku == mplist[i].CurSeiryoku)
                    {
                        texvertexnum = 2;
                    }
                    else
                    {
                        texvertexnum = 0;
                    }
                }
                MapPointTex.ChangeUseVertexNum(texvertexnum);
                MapPointTex.Draw(mplist[i].Posi_X + mapmove_x,
                    mplist[i].Posi_Y + mapmove_y, (int)alpha);
            }
            for (int i = 0; i < mplist.Count; i++)
            {
                if (mplist[i].IsUse == false)
                    continue;
                if (mplist[i].CurSeiryoku == -1)
                    continue;
                if (GameG_CL15.SeiryokuList[mplist[i].CurSeiryoku].SType == SeiryokuParam.SeiryokuType.MAIN)
                {
                    SeiryokuNameTex.ChangeUseVertexNum(
                        mplist[i].CurSeiryoku);
                    SeiryokuNameTex.Draw(mplist[i].Posi_X + mapmove_x + 5,
                        mplist[i].Posi_Y + mapmove_y + 59, (int)alpha);
                }
                else
                {
                    SeiryokuNameTex.ChangeUseVertexNum(
                        CL15C.NUM_SEIRYOKU);
                    SeiryokuNameTex.Draw(mplist[i].Posi_X + mapmove_x + 5,
                        mplist[i].Posi_Y + mapmove_y + 59, (int)alpha);
                }
            }
            for (int i = 0; i < mplist.Count; i++)
            {
                if (mplist[i].IsUse == false)
                    continue;
                for (int j = 0; j < mplist[i].Unit.Length; j++)
                {
					// Empty slots are drawn as NOUNIT with HP -1 and occupied ones with their
					// CurHP; unlike Draw_ForSelectSyahon, the point list and indices are passed
					// through.
					if (mplist[i].Unit[j].BaseUnitNum == CL15C.NOUNIT)
						CL15G.UMark.Draw(CL15C.NOUNIT,
						   mplist[i].Posi_X + mapmove_x + 3 + j * 41,
							mplist[i].Posi_Y + mapmove_y + 3, -1, alpha, false, GameG_CL15.MapPoList, i, j, UnitMark.FRONT_TEX.NO
							);
					else
					CL15G.UMark.Draw(mplist[i].Unit[j].BaseUnitNum,
						mplist[i].Posi_X + mapmove_x + 3 + j * 41,
						 mplist[i].Posi_Y + mapmove_y + 3, mplist[i].Unit[j].CurHP, alpha, false, GameG_CL15.MapPoList, i, j,UnitMark.FRONT_TEX.NO
						 );
				}
			}
            // Returns -1 when nothing was clicked, when iscan_select is false, or when the clicked
            // point belongs to a non-MAIN seiryoku.
            return select_decision_seiryoku;
        }


        /// <summary>
        /// マスター討伐クエスト用　マップの続編０から１は見れないようにしているので
        /// </summary>
        public bool CheckCanSelectMakousyouForList(int unit_snum)
        {
            // When Makousyou_AreadySet is 0, every unit passes; otherwise only a unit number
            // already sitting in some slot passes, and the search covers all points, including
            // unused ones.
            if (GameG_CL15.Makousyou_AreadySet == 0)
                return true;

            List<MapPoint> mplist = GameG_CL15.MapPoList;
            for (int i = 0; i < mplist.Count; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    if (mplist[i].Unit[j].BaseUnitNum == unit_snum)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 討伐クエスト用
        /// </summary>
        /// 返り値　0はそもそも配置していない状態を表す。1は配置条件が満たされている。
        /// -1は配置条件を満たしていない。
        public int CheckIsCanSetMakousyou(int unit_snum, int po_num, int popart_num)
        {
            List<MapPoint> mplist = GameG_CL15.MapPoList;

            // The asked slot is checked first, so a unit already there gives 1 even though the
            // full scan below would also find it and return -1.
            if (mplist[po_num].Unit[popart_num].BaseUnitNum == unit_snum)
                return 1;
            for (int i = 0; i < mplist.Count; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    if (mplist[i].Unit[j].BaseUnitNum == unit_snum)
                        return -1;
                }
            }
            return 0;
        }

        public Point GetCanSetMakousyouPoint(int unit_snum)
        {
            Point tmpret;
            // (-2, -2) means the unit is in no slot; Draw_ForSLGMain reads -2 as a request to mark
            // every player slot WHITE.
            tmpret.X = -2;
            tmpret.Y = -2;
            for (int i = 0; i < GameG_CL15.MapPoList.Count; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    // Returns the first match in point order, then slot order, as X = point index
                    // and Y = slot.
                    if (GameG_CL15.MapPoList[i].Unit[j].BaseUnitNum == unit_snum)
                    {
                        tmpret.X = i;
                        tmpret.Y = j;
                        return tmpret;
                    }
                }
            }
            return tmpret;
        }


        public void SetUnit(int po_num, int popart_num, int unit_snum, int hp,
           bool isturnend, int seiryoku, int player_seiryoku)
        {
            bool isfukuhan = false;
            // Units whose DUNIT.TYPE is 3 never receive the henka bonus below.
            if (CL15D.GetInt(CL15D.FORMAT.UNIT, 0, DUNIT.TYPE, unit_snum) == 3)
                isfukuhan = true;

            int henka = 0;
            // henka is an HP bonus only for a seiryoku other than player_seiryoku. It takes
            // LV_MAIN or LV_TIHOU for the current syahon, depending on SType, scales it by the
            // Yuganda_Renzu item's ItemSyoriCalc(), and truncates the result. For example, 20
            // scaled by 1.5 adds 30, so an hp of 100 is stored as 130.
            if (seiryoku != player_seiryoku && isfukuhan == false)
            {
                if (GameG_CL15.SeiryokuList[seiryoku].SType
                     == SeiryokuParam.SeiryokuType.MAIN)
                {
                    henka = CL15D.GetInt(CL15D.FORMAT.MAPINFO, 0,
                        DMAPINFO.LV_MAIN, GameG_CL15.CurSyahon);
                }
                else
                {
                    henka = CL15D.GetInt(CL15D.FORMAT.MAPINFO, 0,
                        DMAPINFO.LV_TIHOU, GameG_CL15.CurSyahon);
                }
                henka = (int)(henka * GameG_CL15.ItemList[(int)ItemParam.ITEM_NAME.Yuganda_Renzu].ItemSyoriCalc());
            }

            // isadd true means that the same unit already in that slot stacks the HP instead of
            // being replaced.
            GameG_CL15.MapPoList[po_num].SetUnit(popart_num, unit_snum,
                hp + henka, true);
            // TurnEnd 2 makes Draw_ForSLGMain draw the unit with the BLACK mask when no move is in
            // progress.
            if (isturnend)
                GameG_CL15.MapPoList[po_num].Unit[popart_num].TurnEnd = 2;
        }

        public void SetUnitKuroikiri(UnitKroikiri unit, bool isturnend)
        {
            // Same stacking as SetUnit but with no henka bonus; the unit's ListNum_Kuroikiri is
            // also copied into the slot.
            GameG_CL15.MapPoList[unit.PointNum].SetUnit(unit.PointPartNum,
                unit.BaseUnitNum, unit.CurHP, true);
            GameG_CL15.MapPoList[unit.PointNum].Unit[unit.PointPartNum]
                .ListNum_Kuroikiri = unit.ListNum_Kuroikiri;
            if (isturnend)
                GameG_CL15.MapPoList[unit.PointNum].Unit[unit.PointPartNum]
                    .TurnEnd = 2;
        }

        /// <summary>
        /// ボス用(軍師技能・変化(常時)・ターン終了で動けないをすべて０にする)
        /// </summary>
        public void SetUnitBoss(int po_num, int popart_num, int unit_snum, int unit_hp)
        {
            // isadd false always overwrites, so the slot's HP becomes exactly unit_hp with no
            // bonus, and TurnEnd is forced to 2 with no flag to skip it.
            GameG_CL15.MapPoList[po_num].SetUnit(popart_num, unit_snum, unit_hp, false);
            GameG_CL15.MapPoList[po_num].Unit[popart_num].TurnEnd = 2;
        }


        /// <summary>
        /// SLGモード用(poの非表示・表示をsyahon毎に変えた場合)
        /// </summary>
        ///curstatus　-1.何もなし　0.対象ユニットへの押下　1.対象ユニットへの侵入
        public int Draw_ForSLGMain(int mapmove_x, int mapmove_y, float alpha, bool iscan_select, 
            ref int sel_po_part, ref int curstatus,CursolUnitController.TYPE curunitstatus, 
            CursolUnitController curuni_c, Point curmoving, int cursoled_unitlistnum)
        {
            // The previous curstatus is kept so the held-button case below can require that the
            // previous call set nothing; curstatus itself is reset to -1 on every call.
            int prev = curstatus;
            curstatus = -1;

            // The point index to return; it is set only by a press or hold over a slot.
            int select_po_num = -1;

            int curs_po_num = -1;

            int select_popart_num = -1;

            int texvertexnum = 0;

            List<MapPoint> mplist = GameG_CL15.MapPoList;

            // These stay -1 unless the hovered list entry is a TYPE 2 unit. Then they hold the
            // slot where that unit is placed, or -2 when it is in no slot.
            int justmarkseiretu_po_num = -1;
            int justmarkseiretu_popart_num = -1;
            int justmarkseiretu_syurui = -1;
            bool isjustmarkseiretu_makousyou0 = false;
            //ここの配列インデックスが本来であればポイント全体を参照するようであるのだが、
            //見やすさのためCL15G　でマップ上とする。

            //マスター討伐令で配置条件を満たしているかどうかを表すのにルマおばあちゃんのみ表示するようにする。
            if (cursoled_unitlistnum != -1)
            {
                // List entries are numbered from 10 here: cursoled_unitlistnum 12 maps to
                // UnitList[UNIT_MAKOUSYOU_START + 2].
                int unitlist_num = cursoled_unitlistnum - 10 + CL15C.UNIT_MAKOUSYOU_START;
                if (CL15D.GetInt(CL15D.FORMAT.UNIT, 0, DUNIT.TYPE, GameG_CL15.UnitList[unitlist_num].BaseUnitNum) == 2)
                {
                    justmarkseiretu_syurui = GameG_CL15.UnitList[unitlist_num].BaseUnitNum;
                     Point tmp = GetCanSetMakousyouPoint(justmarkseiretu_syurui);
                    justmarkseiretu_po_num = tmp.X;
                    justmarkseiretu_popart_num = tmp.Y;
                }
                else
                {
                    // Any other unit type switches to marking every player-owned slot instead.
                    isjustmarkseiretu_makousyou0 = true;
                }
            }

            // Triangle fade: with a GetDeltaTime() of 0.1, each call moves the value by 50, so it
            // climbs 50, 100, ... 250, clamps at 255 on the sixth call, then descends the same
            // way.
            if (UnitBlink1)
            {
                UnitBlink2 += GV.P_Timer.GetDeltaTime() * 500;
                if (UnitBlink2 >= 255)
                {
                    UnitBlink1 = false;
                    UnitBlink2 = 255;
                }
            }
            else
            {
                UnitBlink2 -= GV.P_Timer.GetDeltaTime() * 500;
                if (UnitBlink2 <= 0)
                {
                    UnitBlink1 = true;
                    UnitBlink2 = 0;
                }
            }

			// mp is shifted into map coordinates, and hit testing below only runs while the
			// unshifted cursor lies inside the window; mousey keeps the screen y for the
			// bottom-strip check.
			Point mp = GV.P_Input.GetCurPoint();
			int mousey = mp.Y;//これは普通のマウスのY座標
			mp.X -= mapmove_x; mp.Y -= mapmove_y;

			//この検知処理を外部でやってしまうとＡＩが同じような処理をシミュレーションする場合に
			//都合が悪いので、ここで行う。
			if (mp.X + mapmove_x > 0 && mp.X + mapmove_x < CL15G.WindowWidth &&
				mp.Y + mapmove_y > 0 && mp.Y + mapmove_y < CL15G.WindowHeight)
			{
				for (int i = 0; 
					i < mplist.Count; i++)//押下されたｐｏを取得する処理
				{
					if (mplist[i].Posi_X < mp.X&&mp.X < mplist[i].Posi_X + 86)
					{
						if (mplist[i].Posi_Y < mp.Y && mp.Y < mplist[i].Posi_Y + 75)
						{
							curs_po_num = i;
							for (int j = 0; j < 2; j++)
							{
								// Slot j spans Posi_X + 3 + 41j to 38 pixels further, and Posi_Y +
								// 3 to Posi_Y + 59. Slot 1 therefore covers Posi_X + 44 to Posi_X
								// + 82, and the gap between the slots hits neither.
								if (mplist[i].Posi_X + 3 + 41 * j < mp.X &&
									mp.X < mplist[i].Posi_X + 3 + 41 * j + 38)
								{
									if (mplist[i].Posi_Y + 3 < mp.Y &&
										mp.Y < mplist[i].Posi_Y + 59)
										select_popart_num = j;
								}
							}
							// Being over a point but outside both slots ends the whole scan,
							// leaving curs_po_num set with no slot, so no slot highlight is drawn.
							if (select_popart_num == -1)
								break;
							// A LEFT status selects the slot and reports curstatus 0.
							if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) ==
								BUTTONSTATUS.LEFT && mousey < CL15G.WindowHeight - 31)
							{select_po_num = curs_po_num;sel_po_part = select_popart_num;
							curstatus = 0;
							}//mousey < CL15G.WindowHeight - 31は、ウィンドウの戦略モード画面から変位したときのバグ防止
							else if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) ==
								BUTTONSTATUS.ON && prev == -1 && curunitstatus == CursolUnitController.TYPE.NO)
							{
								// A held button reports 1 only when prev is -1 and the cursor unit
								// controller is in TYPE.NO, so a call right after one that
								// reported 1 reports -1.
								curstatus = 1;
								select_po_num = curs_po_num;
								sel_po_part = select_popart_num;
							}
						}
					}
				}
			}

            for (int i = 0; i < mplist.Count; i++)//ｐｏの地形背景を描画する処理
            {
                if (mplist[i].IsUse == false)
                    continue;


                // Only frames 0 and 1 are used in this mode; hover and exclusion do not change the
                // background.
                if (GameG_CL15.PlayerSeiryoku == mplist[i].CurSeiryoku)
                {
                    texvertexnum = 1;
                }
                else
                {
                    texvertexnum = 0;
                }
                MapPointTex.ChangeUseVertexNum(texvertexnum);
                MapPointTex.Draw(mplist[i].Posi_X + mapmove_x,
                    mplist[i].Posi_Y + mapmove_y, (int)alpha);

                // The slot highlight goes on the point under the cursor only when a slot was hit.
                if (curs_po_num == i && select_popart_num != -1)
                {
                    if (GameG_CL15.PlayerSeiryoku == mplist[i].CurSeiryoku)
                        MapPointPartTex.ChangeUseVertexNum(0);
                    else
                        MapPointPartTex.ChangeUseVertexNum(1);
                    MapPointPartTex.Draw(
                        mplist[i].Posi_X + mapmove_x +
                        select_popart_num * 41 + 3,
                        mplist[i].Posi_Y + mapmove_y + 3, (int)alpha);
                }

            }
            for (int i = 0; i < mplist.Count; i++)
            {
                if (mplist[i].IsUse == false)
                    continue;
                if (mplist[i].CurSeiryoku == -1)
                    continue;
                if (GameG_CL15.SeiryokuList[mplist[i].CurSeiryoku].SType == SeiryokuParam.SeiryokuType.MAIN)
                {
                    SeiryokuNameTex.ChangeUseVertexNum(
                        mplist[i].CurSeiryoku);
                    SeiryokuNameTex.Draw(mplist[i].Posi_X + mapmove_x + 5,
                        mplist[i].Posi_Y + mapmove_y + 59, (int)alpha);
                }
                else
                {
                    //マップ上にキリウ＝アレバト＋1の表示
                    int posi_adj = 2;
                    // A non-MAIN seiryoku shows the shared label shifted 4 pixels left, plus this
                    // number in digit frames starting at Posi_X + 53 + posi_adj. For example, 5
                    // draws one digit at +62, while 12 draws 1 at +55 and 2 at +63.
                    int num = GameG_CL15.SeiryokuList[mplist[i].CurSeiryoku].
                        DokurituSeiryokuNum + 1;
                    if (num < 10)
                        posi_adj = 9;
                    SeiryokuNameTex.ChangeUseVertexNum(
                        CL15C.NUM_SEIRYOKU);
                    SeiryokuNameTex.Draw(mplist[i].Posi_X + mapmove_x - 4,
                        mplist[i].Posi_Y + mapmove_y + 59, (int)alpha);


                    int one_tex = num % 10;
                    int ten_tex = num / 10;
                    if (num >= 10)
                    {
                        DokurituSNumTex.ChangeUseVertexNum(ten_tex);
                        DokurituSNumTex.Draw(mplist[i].Posi_X + mapmove_x
                            + 11 + 42 + posi_adj, mplist[i].Posi_Y + mapmove_y + 59, (int)alpha);


                        DokurituSNumTex.ChangeUseVertexNum(one_tex);
                        DokurituSNumTex.Draw(mplist[i].Posi_X + mapmove_x
                            + 11 + 42 + 8 + posi_adj, mplist[i].Posi_Y + mapmove_y + 59, (int)alpha);
                    }
                    else
                    {
                        DokurituSNumTex.ChangeUseVertexNum(one_tex);
                        DokurituSNumTex.Draw(mplist[i].Posi_X + mapmove_x
                            + 11 + 42 + posi_adj, mplist[i].Posi_Y + mapmove_y + 59, (int)alpha);
                    }
                }
            }
            for (int i = 0; i < mplist.Count; i++)//ユニットアイコンの描画
            {
                if (mplist[i].IsUse == false)
                    continue;
                for (int j = 0; j < mplist[i].Unit.Length; j++)
                {
                    // The slot named by curmoving (X = point, Y = slot) is skipped entirely,
                    // whether empty or not.
                    if (curmoving.X == i && curmoving.Y == j)
                        continue;

                    bool isturnend = false;
                    //coloringtexは投入できるとこの座標の×記号か移動できるとこの座標の○記号
                    UnitMark.FRONT_TEX coloringtex = UnitMark.FRONT_TEX.NO;
                    if (mplist[i].Unit[j].BaseUnitNum != CL15C.NOUNIT)
                    {
                        // The slot under the cursor starts WHITE; the branches below may replace
                        // that.
                        if (i == curs_po_num && j == select_popart_num)
                            coloringtex = UnitMark.FRONT_TEX.WHITE;

                        //移動中だったら
                        if (curuni_c.GetCurMode()
                            == CursolUnitController.TYPE.MOVE)
                        {
                            //ユニットポイントにカーソルが行ったらマスク表示を抜く
                            if (curuni_c.GetMapPointNum() == i &&
                                (int)curuni_c.GetMapPointPartNum() == j)
                            {
                                coloringtex = UnitMark.FRONT_TEX.WHITE;
                            }
                            else
                            {
                                //だんだん白と黒が入れ替わった感じを出したい
                                //移動できないｐｏを徐々に黒くする。
                                coloringtex = UnitMark.FRONT_TEX.BLACK;
                                //徐々に白く染める
                                List<int> nextpo = GameG_CL15.MapPoList[curuni_c.GetMapPointNum()].NextPointNum;
                                for (int k = 0; k < nextpo.Count; k++)
                                {
                                    if (GameG_CL15.MapPoList[i].CurSeiryoku !=
                           GameG_CL15.PlayerSeiryoku)
                                    {
                                        if (i == nextpo[k])
                                        {
                                           coloringtex =  UnitMark.FRONT_TEX.WHITE;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else if (mplist[i].Unit[j].TurnEnd == 2)
                        {
                            // Outside a move, TurnEnd 2 gives a fixed BLACK mask and TurnEnd 1
                            // selects the blinking draw below.
                            coloringtex = UnitMark.FRONT_TEX.BLACK;
                        }
                        else if (mplist[i].Unit[j].TurnEnd == 1)
                        {
                            isturnend = true;
                        }

                        // The TYPE 2 overlay changes the mask only on player-owned points: with -2
                        // every player slot is WHITE; otherwise only the matching slot is WHITE
                        // and the rest are BLACK.
                        if (justmarkseiretu_po_num != -1)
                        {
                            if (mplist[i].CurSeiryoku !=
                             GameG_CL15.PlayerSeiryoku)
                            { }
                            else if (justmarkseiretu_po_num == -2)
                                coloringtex = UnitMark.FRONT_TEX.WHITE;
                            else if (justmarkseiretu_po_num == i && justmarkseiretu_popart_num == j)
                                coloringtex = UnitMark.FRONT_TEX.WHITE;
                            else
                                coloringtex = UnitMark.FRONT_TEX.BLACK;
                        }
                        else if (isjustmarkseiretu_makousyou0)
                        {
                            if (mplist[i].CurSeiryoku ==
                             GameG_CL15.PlayerSeiryoku)
                                coloringtex = UnitMark.FRONT_TEX.WHITE;
                        }
                    }
                    else
                    {
                        // During a move, an empty slot turns WHITE when its point is linked from
                        // the moving unit's point, whichever seiryoku holds that point.
                        if (curuni_c.GetCurMode() == CursolUnitController.TYPE.MOVE)
                        {
                            List<int> nextpo = GameG_CL15.MapPoList[curuni_c.GetMapPointNum()].NextPointNum;
                            for (int k = 0; k < nextpo.Count; k++)
                            {
                                if (i == nextpo[k])
                                {
                                    coloringtex = UnitMark.FRONT_TEX.WHITE;
                                    break;
                                }
                            }
                        }

                        if (justmarkseiretu_po_num != -1)
                        {
                            if (mplist[i].CurSeiryoku !=
                             GameG_CL15.PlayerSeiryoku)
                            { }
                            else if (justmarkseiretu_po_num == -2)
                                coloringtex = UnitMark.FRONT_TEX.WHITE;
                            else if (justmarkseiretu_po_num == i && justmarkseiretu_popart_num == j)
                                coloringtex = UnitMark.FRONT_TEX.WHITE;
                            else
                                coloringtex = UnitMark.FRONT_TEX.BLACK;
                        }
                        else if (isjustmarkseiretu_makousyou0)
                        {
                            if (mplist[i].CurSeiryoku ==
                             GameG_CL15.PlayerSeiryoku)
                                coloringtex = UnitMark.FRONT_TEX.WHITE;
                        }
                    }

                    // The blinking draw passes BLACK and UnitBlink2 and ignores coloringtex, so
                    // the overlays above do not change a TurnEnd 1 unit.
                    if (isturnend)
                        CL15G.UMark.Draw(mplist[i].Unit[j].BaseUnitNum,
                         mplist[i].Posi_X + mapmove_x + 3 + j * 41,
                        mplist[i].Posi_Y + mapmove_y + 3,
                         mplist[i].Unit[j].CurHP, alpha, true, GameG_CL15.MapPoList,
                         i, j, UnitMark.FRONT_TEX.BLACK, UnitBlink2);
                    else
                        CL15G.UMark.Draw(mplist[i].Unit[j].BaseUnitNum,
                        mplist[i].Posi_X + mapmove_x + 3 + j * 41,
                        mplist[i].Posi_Y + mapmove_y + 3,
                        mplist[i].Unit[j].CurHP, alpha, true, GameG_CL15.MapPoList,
                        i, j, coloringtex);

                }
            }
            // Index of the point pressed or held over a slot, or -1; sel_po_part and curstatus are
            // set together with it.
            return select_po_num;
        }

        /// <summary>
        /// Hands each of the four textures built in the constructor to JalvirixFunc.End.
        /// </summary>
        public void End()
        {
            JalvirixFunc.End(MapPointPartTex);
            JalvirixFunc.End(SeiryokuNameTex);
            JalvirixFunc.End(MapPointTex);
            JalvirixFunc.End(DokurituSNumTex);
        }
    }
}
