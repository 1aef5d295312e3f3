/*
 * Keeps the shared game state of a turn-based map mode in static fields, and plays an opening or
 * ending text sequence. GameG_CL15.Init resets the lap, the counters, the items and units, and the
 * generated Kuroikiri list. SetSyahon then builds the map, the map points and the seiryoku entries
 * for one syahon, and places the saved Kuroikiri and the bosses; UnloadSyahon tears the points
 * down again. During play, GetBunus, CheckSeiryokuGekiha and GetExp update the per-syahon defeat
 * counts, Seishin and unit levels. ReviceGekihaAllData folds those counts into lap totals, which
 * CalcBonum_Total and GetCurRank turn into a bonus and a rank. OpeningTask steps through a
 * fade-in, a wait, a scrolling or paged message display and a fade-out, then calls
 * SLG_Main_Ref.MoveToSLG.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GARVALIX;
using TELLAREN;
using Microsoft.Xna.Framework;

namespace CL15
{
    /// <summary>
    /// Every member is static, so there is a single game state. Init must run before SetSyahon,
    /// because SetSyahon reads KuroikiriList_ForSaveLoad, and GetExp and the bonus methods index
    /// ItemList and UnitList.
    /// </summary>
    public static class GameG_CL15
    {
        #region 定数宣言
        /// <summary>
        /// Starts at -1 and Init puts it back to -1. SetSyahon writes it before building anything.
        /// CalcBonum_Total, GetExp and Func_UpdateKuroikiri_List use it as the MAPINFO row or the
        /// current syahon.
        /// </summary>
        public static int _CurSyahon = -1;
        /// <summary>
        /// Stays -1 until something outside Init sets it. GetBunus and CheckSeiryokuGekiha do
        /// nothing unless their base seiryoku equals this value, and CalcBonum_Total uses it as a
        /// SEIRYOKU data row.
        /// </summary>
        private static int _PlayerSeiryoku = -1;
        #endregion

        #region プロパティー
        public static int CurSyahon
        {
            get
            {
                return GameG_CL15._CurSyahon;
            }
            set
            {
                GameG_CL15._CurSyahon = value;
            }
        }
        public static int PlayerSeiryoku
        {
            get
            {
                return GameG_CL15._PlayerSeiryoku;
            }
            set
            {
                GameG_CL15._PlayerSeiryoku = value;
            }
        }
        #endregion

        #region 変数

        #region ゲームデータ
        /// <summary>
        /// Init sets this to 1, and AddLap raises it by one per call, stopping at 99.
        /// </summary>
        public static int CurLap = 0;
        public static int MaxTurn = 0;
        public static int CurTotalTurn = 0;
        public static int CurTurn = 0;
        public static int Seishin = 0;
        public static int CurMaryoku = 0;
        public static int MaxMaryoku = 0;
        public static int Search = 0;
        /// <summary>
        /// Holds one entry per data-defined seiryoku, copied from INIT_SELECTABLE by Init.
        /// CheckSeiryokuGekiha writes 0 into the entry of a seiryoku once no map point holds it.
        /// </summary>
        public static List<int> CanSelectSeiryoku = null;
        public static int CurSeiryoku = -1;
        /// <summary>
        /// Has five slots; Init sets slot 0 to 1 and the rest to 0.
        /// </summary>
        public static int[] CanSelectSyahon = null;
        public static ItemParam[] ItemList = null;
        public static UnitParam[] UnitList = null;
        public static Point MapMove = Point.Zero;
        public static CoSMap Map = null;
        public static List<MapPoint> MapPoList = null;
        public static List<SeiryokuParam> SeiryokuList = null;
        /// <summary>
        /// Holds the Kuroikiri of every syahon at once, each tagged with SyahonNum, PointNum and
        /// PointPartNum. SetSyahon places only the entries of the syahon being loaded, and
        /// Func_UpdateKuroikiri_List refreshes them from the live map points.
        /// </summary>
        public static List<UnitKroikiri> KuroikiriList_ForSaveLoad = null;
        /// <summary>
        /// These three counters cover the current syahon only. ReviceGekihaAllData adds them into
        /// the matching _All totals, and the _All totals drive GetCurRank and GetNextRank.
        /// </summary>
        public static int Gekiha_Unit = 0;
        public static int Gekiha_Seiryoku = 0;
        public static int Gekiha_Kuroikiri = 0;
        public static int Gekiha_Kuroikiri_All = 0;
        public static int Gekiha_Unit_All = 0;
        public static int Gekiha_Seiryoku_All = 0;
        public static int NumPoint_All = 0;
        public static List<List<int>> IsAreadyChoise_Event = null; //イベントが終了しているか[章][num]
        public static int Makousyou_AreadySet = 0;
        /// <summary>
        /// Init fills one entry per UnitList slot (23 with the current constants), and AddLap sets
        /// every entry back to 0.
        /// </summary>
        public static List<int> Makousyou_SetStatus = null;
        /// <summary>
        /// While true, GetCurRank returns 0 whatever the counters hold. UnloadSyahon clears it.
        /// </summary>
        public static bool IsBoss_Clear = false;
        #endregion



        #endregion

        #region 関数
        /// <summary>
        /// Brings the whole game state back to the start of lap 1. Unit levels, items, selectable
        /// syahon and seiryoku are rebuilt, and the Kuroikiri list is generated anew; the map and
        /// its points are left to SetSyahon.
        /// </summary>
        public static void Init()
        {
            CurLap = 1;
            CurTotalTurn = 1;
            CurTurn = 1;
            GameG_CL15.CurSyahon = -1;
            GameG_CL15.MaxTurn = 0;
            GameG_CL15.Seishin = 0;
            GameG_CL15.CurMaryoku = 0;
            GameG_CL15.MaxMaryoku = 0;
            GameG_CL15.Gekiha_Unit = 0;
            GameG_CL15.Gekiha_Seiryoku = 0;
            GameG_CL15.Gekiha_Kuroikiri = 0;
            GameG_CL15.Gekiha_Unit_All = 0;
            GameG_CL15.Gekiha_Kuroikiri_All = 0;
            GameG_CL15.Gekiha_Seiryoku_All = 0;
            GameG_CL15.NumPoint_All = 0;
            GameG_CL15.Makousyou_AreadySet = 1;

            // One slot per item, in ITEM_NAME order. Other code reads slots by their ITEM_NAME,
            // so the array must hold at least 12.
            ItemList = new ItemParam[CL15C.ITEM_NUM];
            // Each ItemParam receives its own index twice, so slot i is built for item i.
            for (int i = 0; i < ItemList.Length; i++) ItemList[i] = new ItemParam(i,i);

            // The array has UNIT_MAKOUSYOU_END + 1 = 23 slots. A slot index is also the UNIT data
            // row, which GetExp and CalcKoyouHP_Base rely on when they look up DUNIT.TYPE by the
            // same number.
            UnitList = new UnitParam[CL15C.UNIT_MAKOUSYOU_END + 1];
            for (int i = 0; i < UnitList.Length; i++)
            {
                UnitList[i] = new UnitParam(i);

                // Units of type 2 start at level 0. CalcKoyouHP_Base turns that into a
                // Koyou_HP_Base of 0, and GetExp divides their experience using Lv - 4.
                if (CL15D.GetInt(CL15D.FORMAT.UNIT, 0, DUNIT.TYPE, i) == 2)
                    UnitList[i].Lv = 0;
            }

            // Only the first of the five entries starts at 1; the other four start at 0.
            CanSelectSyahon = new int[5];
            for (int i = 0; i < 5; i++)
                CanSelectSyahon[i] = 0;
            CanSelectSyahon[0] = 1;

            // The list is generated here, before any SetSyahon call with isset_kuroikiri true,
            // which reads it.
            KuroikiriList_ForSaveLoad = Func_InitKuroikiri();

            CL15G.TreasureCont.Init();

            //--初期化一覧作成 col
            if (CanSelectSeiryoku != null)
                CanSelectSeiryoku.Clear();
            // Indices match the SEIRYOKU data rows. Seiryoku that SetSyahon creates from map areas
            // are numbered past the end of this list, which is why CheckSeiryokuGekiha checks its
            // Count before writing.
            CanSelectSeiryoku = new List<int>();
            for (int i = 0; i < CL15D.GetDataNum(CL15D.FORMAT.SEIRYOKU, 0); i++)
                CanSelectSeiryoku.Add(CL15D.GetInt(CL15D.FORMAT.SEIRYOKU, 0, DSEIRYOKU.INIT_SELECTABLE, i));

            //--魔光章訪問状態リスト
            Makousyou_SetStatus = new List<int>();
            // Has the same length as UnitList, so a unit slot number can index it directly.
            for (int i = 0; i < CL15C.UNIT_MAKOUSYOU_END + 1; i++)
                Makousyou_SetStatus.Add(0);
        }

        /// <summary>
        /// Loads syahon syahon_num. It replaces the map, recreates all SeiryokuList and MapPoList
        /// entries, assigns a seiryoku to every used point, and then, only when isset_kuroikiri is
        /// true, places the saved Kuroikiri and the bosses.
        /// </summary>
        public static void SetSyahon(int syahon_num, bool isset_kuroikiri)
        {//章の初期化.初期化書き込み.
            CurSyahon = syahon_num;
            // The old map is ended before it is replaced, so its resources do not outlive the
            // syahon that used it.
            if (Map != null) Map.End();
            // The texture counts in X and Y come from the MAPINFO row of this syahon, so every
            // MAPINFO column read here must exist for syahon_num.
            Map = new CoSMap("data/syahon/" + syahon_num.ToString(), "map_x", "_y",
                512, CL15D.GetInt(CL15D.FORMAT.MAPINFO, 0, DMAPINFO.TEXNUM_X, syahon_num), CL15D.GetInt(CL15D.FORMAT.MAPINFO, 0, DMAPINFO.TEXNUM_Y, syahon_num));
            Map.SetCursolMoveLimit(CL15D.GetInt(CL15D.FORMAT.MAPINFO, 0, DMAPINFO.POSI_X_MIN, syahon_num), CL15D.GetInt(CL15D.FORMAT.MAPINFO, 0, DMAPINFO.POSI_Y_MIN, syahon_num),
                CL15D.GetInt(CL15D.FORMAT.MAPINFO, 0, DMAPINFO.POSI_X_MAX, syahon_num), CL15D.GetInt(CL15D.FORMAT.MAPINFO, 0, DMAPINFO.POSI_Y_MAX, syahon_num));

            // The start position is stored negated. For example, a POSI_X_INIT of 300 gives
            // MapMove.X = -300.
            MapMove.X = -CL15D.GetInt(CL15D.FORMAT.MAPINFO, 0, DMAPINFO.POSI_X_INIT, syahon_num);
            MapMove.Y = -CL15D.GetInt(CL15D.FORMAT.MAPINFO, 0, DMAPINFO.POSI_Y_INIT, syahon_num);

            // MaxTurn is loaded per syahon. Init sets it to 0 until the first SetSyahon.
            MaxTurn = CL15D.GetInt(CL15D.FORMAT.MAPINFO, 0, DMAPINFO.MAX_TURN, syahon_num);

            //--勢力.変数の初期化
            if (SeiryokuList != null)
                SeiryokuList.Clear();
            // Creates one entry per data-defined seiryoku. Area-based entries are appended after
            // these by the loop below.
            SeiryokuList = new List<SeiryokuParam>();
            int seiryoku_num = CL15D.GetDataNum(CL15D.FORMAT.SEIRYOKU, 0);
            for (int i = 0; i < seiryoku_num; i++)
                SeiryokuList.Add(new SeiryokuParam(i));

            //--座標情報.初期化
            if (MapPoList != null)
            {
                // Each old point gets End before the list is cleared, so no point of the previous
                // syahon is left alive.
                for (int i = 0; i < MapPoList.Count; i++)
                    MapPoList[i].End();
                MapPoList.Clear();
            }
            // Creates one MapPoint per MAP data row, in row order. The list index therefore equals
            // the row number, which the seiryoku, Kuroikiri and boss loops all rely on.
            int size_mappo = CL15D.GetDataNum(CL15D.FORMAT.MAP, syahon_num);
            MapPoList = new List<MapPoint>();
            for (int i = 0; i < size_mappo; i++)
                MapPoList.Add(new MapPoint(syahon_num, i));

            //勢力を作る
            int tmp_max_seiryoku = CL15C.NUM_SEIRYOKU - 1;
            int point_num = CL15D.GetDataNum(CL15D.FORMAT.MAP, syahon_num);
            // Indexed by area number, so a map's DMAP.AREA values must lie between 0 and 69. An
            // entry of -1 means that area has no seiryoku yet.
            int[] tmp_seiryoku_maxnum = new int[70];
            bool flg_need_otherparty = false;
            for (int i = 0; i < tmp_seiryoku_maxnum.Length; i++)
                tmp_seiryoku_maxnum[i] = -1;

            // For example, with NUM_SEIRYOKU 48: used points in areas 3, 3 and 7 give area 3
            // seiryoku 48 and area 7 seiryoku 49. If points with area -1 also exist, they all
            // receive 50 after the loop.
            for (int i = 0; i < point_num; i++)
            {
                // Points whose NOUSE column is "1" are skipped here and in the fill-in loop below,
                // so they keep whatever seiryoku they were constructed with.
                if (CL15D.GetString(CL15D.FORMAT.MAP, syahon_num, DMAP.NOUSE, i) == "1")
                    continue;

                // A point that already holds a seiryoku other than -1 after construction keeps it
                // and creates no area seiryoku.
                if (MapPoList[i].CurSeiryoku != -1)
                    continue;
                int area = CL15D.GetInt(CL15D.FORMAT.MAP, syahon_num, DMAP.AREA, i);

                if (area != -1)
                {
                    // Only the first unassigned point of an area creates a SeiryokuParam; the
                    // later points of the same area reuse its number.
                    if (tmp_seiryoku_maxnum[area] == -1)
                    {
                        tmp_max_seiryoku++;
                        tmp_seiryoku_maxnum[area] = tmp_max_seiryoku;
                        SeiryokuList.Add(new SeiryokuParam(tmp_max_seiryoku));
                    }
                    MapPoList[i].CurSeiryoku = tmp_seiryoku_maxnum[area];
                }
                else
                {
                    // Points without an area don't make a faction per point. A single extra
                    // faction is added after the loop if any such point exists, and they all get it.
                    if (!flg_need_otherparty)
                        flg_need_otherparty = true;
                }
            }
            // The fill-in loop also requires CurSeiryoku to be -1, so points kept by the earlier
            // check are not overwritten.
            if (flg_need_otherparty)
            {
                tmp_max_seiryoku++;
                SeiryokuList.Add(new SeiryokuParam(tmp_max_seiryoku));
                for (int i = 0; i < point_num; i++)
                    if (CL15D.GetString(CL15D.FORMAT.MAP, syahon_num, DMAP.NOUSE, i) != "1" && MapPoList[i].CurSeiryoku == -1) MapPoList[i].CurSeiryoku = tmp_max_seiryoku;
            }

            //--黒い霧の情報
            if (!isset_kuroikiri)
                return;
            // Entries of other syahon are skipped. PointNum and PointPartNum must be valid indexes
            // into MapPoList and into that point's Unit array.
            for (int i = 0; i < GameG_CL15.KuroikiriList_ForSaveLoad.Count; i++)
            {
                if (syahon_num != GameG_CL15.KuroikiriList_ForSaveLoad[i].SyahonNum)
                    continue;

                // A Kuroikiri is placed only where the slot holds no unit; a slot that is already
                // occupied keeps its unit and the entry is not placed.
                if (MapPoList[GameG_CL15.KuroikiriList_ForSaveLoad[i].PointNum].Unit[GameG_CL15.KuroikiriList_ForSaveLoad[i].PointPartNum].BaseUnitNum == CL15C.NOUNIT)
                    CL15G.MapPoCont.SetUnitKuroikiri(GameG_CL15.KuroikiriList_ForSaveLoad[i]
                        , true);
            }

            //--ボスの情報
            for (int i = 0; i < MapPoList.Count; i++)
            {
                // A point whose BOSS_NO is not -1 gets that boss in slot 0, with the HP from its
                // BOSS_HP column. Because of the early return above, bosses are placed only when
                // isset_kuroikiri is true.
                int boss_no = CL15D.GetInt(CL15D.FORMAT.MAP, syahon_num, DMAP.BOSS_NO, i);
                if (boss_no == -1)
                    continue;

                CL15G.MapPoCont.SetUnitBoss(
                    i, 0, boss_no, CL15D.GetInt(CL15D.FORMAT.MAP, syahon_num, DMAP.BOSS_HP, i)
                    );
            }

        }
        /// <summary>
        /// Clears the seiryoku list, ends and clears the map points, and resets IsBoss_Clear. The
        /// map itself is left for SetSyahon or End to release.
        /// </summary>
        public static void UnloadSyahon()
        {//章の破棄
            if (SeiryokuList != null)
                SeiryokuList.Clear();

            if (MapPoList != null)
            {
                for (int i = 0; i < MapPoList.Count; i++)
                    MapPoList[i].End();
                MapPoList.Clear();
            }
            GameG_CL15.IsBoss_Clear = false;
        }

        /// <summary>
        /// Generates Kuroikiri only for syahon 2 and 4. Each is placed on a used point whose
        /// SEIRYOKU_INIT is -1, with its maximum and current HP both set to the same rolled value.
        /// The list index doubles as the id, so the ids run 0, 1, 2 … across both passes.
        /// </summary>
        public static List<UnitKroikiri> Func_InitKuroikiri()
        {//黒い霧の生成
            List<UnitKroikiri> tmp_Kuroikiri = new List<UnitKroikiri>();

            int syahon_num = 0;
            int size_mappo = 0;

            int tmp_kuroikiri_unitno = -1;
            // In syahon 2, every qualifying point receives one Kuroikiri.
            syahon_num = 2;
            size_mappo = CL15D.GetDataNum(CL15D.FORMAT.MAP, syahon_num);
            for (int i = 0; i < size_mappo; i++)
            {
                if (CL15D.GetInt(CL15D.FORMAT.MAP, syahon_num, DMAP.NOUSE, i) == 1)
                    continue;

                if (CL15D.GetInt(CL15D.FORMAT.MAP, syahon_num, DMAP.SEIRYOKU_INIT, i) == -1)
                {
                    tmp_kuroikiri_unitno = JalvirixFunc.GetRandomNum(23, 26);
                    // The HP is 50 plus a roll from GetRandomNum(-20, 20). For example, a roll of
                    // -5 gives 45 for both HP arguments.
                    int tmp_hp = 50 + JalvirixFunc.GetRandomNum(-20, 20);
                    tmp_Kuroikiri.Add(
                            new UnitKroikiri(
                                tmp_Kuroikiri.Count
                                , tmp_kuroikiri_unitno // unitno
                                , tmp_hp, tmp_hp //HP
                                , UnitKroikiri.KUROIKIRI_TYPE.STATIC //敵・味方・固定（敵か味方の場合はGungiIDを調べる）
                                , 1 //seisei
                                ,syahon_num
                                ,i
                                , 0) //仕向け地
                            );
                }
            }

            // In syahon 4, a point is skipped whenever GetRandomTrue(66) returns true, so not
            // every qualifying point gets one. The HP base is 150 instead of 50, with a roll of
            // ±40.
            syahon_num = 4;
            size_mappo = CL15D.GetDataNum(CL15D.FORMAT.MAP, syahon_num);
            for (int i = 0; i < size_mappo; i++)
            {
                if (CL15D.GetInt(CL15D.FORMAT.MAP, syahon_num, DMAP.NOUSE, i) == 1)
                    continue;

                if (CL15D.GetInt(CL15D.FORMAT.MAP, syahon_num, DMAP.SEIRYOKU_INIT, i) == -1)
                {
                    if (JalvirixFunc.GetRandomTrue(66))
                        continue;
                    tmp_kuroikiri_unitno = JalvirixFunc.GetRandomNum(26, 28);

                    int tmp_hp = 150 + JalvirixFunc.GetRandomNum(-40, 40);
                    tmp_Kuroikiri.Add(
                            new UnitKroikiri(
                                 tmp_Kuroikiri.Count
                                , tmp_kuroikiri_unitno // unitno
                                , tmp_hp, tmp_hp //HP
                                , UnitKroikiri.KUROIKIRI_TYPE.STATIC //敵・味方・固定（敵か味方の場合はGungiIDを調べる）
                                , 1 //seisei
                                , syahon_num
                                , i
                                , 0) //仕向け地
                            );
                }
            }
            return tmp_Kuroikiri;

        }
        /// <summary>
        /// Every entry is refreshed against CurSyahon and the live MapPoList, so this only makes
        /// sense while a syahon is loaded.
        /// </summary>
        public static void Func_UpdateKuroikiri_List()
        {
            for (int i = 0; i < KuroikiriList_ForSaveLoad.Count; i++)
                KuroikiriList_ForSaveLoad[i].UpdateListData(GameG_CL15.CurSyahon, GameG_CL15.MapPoList);
        }

        /// <summary>
        /// Adds the per-syahon counters and num_point into the _All totals. The per-syahon counters
        /// are not cleared here, so a second call without clearing them adds the same values again.
        /// </summary>
        public static void ReviceGekihaAllData(int num_point)
        {
            GameG_CL15.Gekiha_Seiryoku_All += GameG_CL15.Gekiha_Seiryoku;
            GameG_CL15.Gekiha_Unit_All += GameG_CL15.Gekiha_Unit;
            GameG_CL15.Gekiha_Kuroikiri_All += GameG_CL15.Gekiha_Kuroikiri;
            GameG_CL15.NumPoint_All += num_point;
        }

        /// <summary>
        /// Counts only defeats made by the player's seiryoku. A defeated unit of DUNIT.TYPE 3
        /// raises Gekiha_Kuroikiri and Seishin; any other type raises Gekiha_Unit.
        /// </summary>
        public static void GetBunus(int base_seiryoku, int tar_seiryoku, int gekiha_unit_snum)
        {
            if (base_seiryoku != PlayerSeiryoku)
                return;

            if (CL15D.GetInt(CL15D.FORMAT.UNIT, 0, DUNIT.TYPE, gekiha_unit_snum) == 3)
            {
                GameG_CL15.Gekiha_Kuroikiri++;
                GameG_CL15.Seishin += 2;
                // The item result is truncated toward zero before it is added. For example, 1.7
                // adds 1, giving 3 in total with the fixed 2.
                GameG_CL15.Seishin += (int)ItemList[(int)ItemParam.ITEM_NAME.Maryoku_Shinzui].ItemSyoriCalc();
            }
            else
                GameG_CL15.Gekiha_Unit++;
        }

        /// <summary>
        /// Call this after the target's point has changed owner. It counts a defeated seiryoku only
        /// when no map point still has tar_seiryoku, and otherwise returns without any change.
        /// </summary>
        public static void CheckSeiryokuGekiha(int base_seiryoku, int tar_seiryoku)
        {
            if (base_seiryoku != PlayerSeiryoku)
                return;
            for (int i = 0; i < GameG_CL15.MapPoList.Count; i++)
                if (GameG_CL15.MapPoList[i].CurSeiryoku == tar_seiryoku)
                    return;

            GameG_CL15.Gekiha_Seiryoku++;

            GameG_CL15.Seishin += 2;
            if (tar_seiryoku < CanSelectSeiryoku.Count)
                CanSelectSeiryoku[tar_seiryoku] = 0;
        }

        /// <summary>
        /// Awards experience only when the target seiryoku is the player's. The amount is scaled by
        /// the seiryoku, syahon and item multipliers and by a level divisor, is at least 1, and
        /// every full 100 Exp becomes one level.
        /// </summary>
        public static void GetExp(int syahon, int tar_seiryoku, int player_seiryoku, int unit_snum, int exp, int type)
        {
            //経験値
            if (tar_seiryoku != player_seiryoku)
                return;

            //文字列で戦闘処理を判定する・・・cl07とゲームバランスも違うから仕方ないカナ・・・
            string battle_type = CL15D.GetString(CL15D.FORMAT.UNIT, 0, DUNIT.BATTLE_TYPE, unit_snum);

            bool is_levelup = false;
            int get_exp = exp;
            float bonus = CL15D.GetFloat(CL15D.FORMAT.SEIRYOKU, 0, DSEIRYOKU.UNIT_BONUS, player_seiryoku);
                bonus *= CL15D.GetFloat(CL15D.FORMAT.MAPINFO, 0, DMAPINFO.EXP_BONUS, GameG_CL15.CurSyahon);
                bonus *= ItemList[(int)ItemParam.ITEM_NAME.Kenjya_No_Hai].ItemSyoriCalc();
            // For example, exp 30 with multipliers of 1.0, 1.2 and 1.0 gives 36, truncated to an
            // int.
            get_exp = (int)(get_exp * bonus);

            //コストチャレンジ
            if (CL15D.GetInt(CL15D.FORMAT.UNIT, 0, DUNIT.TYPE, unit_snum) == 2)
                get_exp = (int)(get_exp * (100f / (((float)(UnitList[unit_snum].Lv - 4) * 10 + 100))));
            else
                get_exp = (int)(get_exp * (100f / (((float)(UnitList[unit_snum].Lv) * 10 + 90))));
            // In the level step above, type 2 units divide by (Lv - 4) * 10 + 100 and all other
            // types by Lv * 10 + 90. So a Lv 1 non-type-2 unit keeps 36, and a Lv 11 one gets 36 *
            // 100 / 200 = 18. Anything that rounds down to 0 is raised to 1.
            if (get_exp < 1)
                get_exp = 1;
            UnitList[unit_snum].Exp += get_exp;


            // Exp is spent in steps of 100. For example, Exp 250 adds two levels and leaves 50. Lv
            // stops at 99, but Exp is still reduced by 100 per step.
            while (UnitList[unit_snum].Exp >= 100)
            {
                UnitList[unit_snum].Exp -= 100;
                UnitList[unit_snum].Lv++;
                if (UnitList[unit_snum].Lv > 99)
                    UnitList[unit_snum].Lv = 99;
                is_levelup = true;
            }
            // The HP base is recomputed after every gain, not only on a level-up.
            CalcKoyouHP_Base(unit_snum);

            if (is_levelup)
            {
                CL15G.MI.SetInfoWakuMessage(UnitList[unit_snum].Name + "のレベルが向上しました。", false);
                CL15G.Sound.Play_SLGSound(CL15SoundControler.SLG_SOUND.LEVEL_UP);
            }
        }

        public static void GetExp(int syahon, string heisyu, int player_seiryoku, int exp, int type)
        {
        }

        /// <summary>
        /// Starts a new lap. The lap number rises to at most 99, the turn counters start at 0
        /// rather than the 1 that Init uses, all defeat counters and Seishin are cleared, and the
        /// Kuroikiri list is regenerated. Unit levels and Exp are kept.
        /// </summary>
        public static void AddLap()
        {
            CurLap++;
            if (CurLap > 99)
                CurLap = 99;
            CurTotalTurn = 0;
            CurTurn = 0;
            GameG_CL15.Seishin = 0;
            GameG_CL15.NumPoint_All = 0;
            GameG_CL15.Gekiha_Kuroikiri = 0;
            GameG_CL15.Gekiha_Kuroikiri_All = 0;
            GameG_CL15.Gekiha_Seiryoku = 0;
            GameG_CL15.Gekiha_Seiryoku_All = 0;
            GameG_CL15.Gekiha_Unit = 0;
            GameG_CL15.Gekiha_Unit_All = 0;
            for (int i = 0; i < GameG_CL15.Makousyou_SetStatus.Count; i++)
                GameG_CL15.Makousyou_SetStatus[i] = 0;

            // The type is looked up through BaseUnitNum, and only type 2 units have CurSeishinCost
            // reset to 1.
            for (int i = 0; i < UnitList.Length; i++)
            {
                if (CL15D.GetInt(CL15D.FORMAT.UNIT, 0, DUNIT.TYPE, UnitList[i].BaseUnitNum) == 2)
                {
                    UnitList[i].CurSeishinCost = 1;
                }
            }
            KuroikiriList_ForSaveLoad = Func_InitKuroikiri();
        }
        /// <summary>
        /// Only types 0 to 2 are handled; other types leave Koyou_HP_Base unchanged. For example,
        /// at Lv 10 type 0 gets 27 and type 1 gets 36. For type 2, Lv 1 gives 20, Lv 11 gives 80
        /// and Lv 12 gives 85, so the two formulas meet at level 11.
        /// </summary>
        public static void CalcKoyouHP_Base(int unit_snum)
        {// 武将と雇用の再計算
           switch (CL15D.GetInt(CL15D.FORMAT.UNIT, 0, DUNIT.TYPE, unit_snum))
           {
               case 0: //武将
                   UnitList[unit_snum].Koyou_HP_Base = (UnitList[unit_snum].Lv - 1) * 3;
                   break;
               case 1: //雑兵
                   UnitList[unit_snum].Koyou_HP_Base = (UnitList[unit_snum].Lv - 1) * 4;
                   break;
               case 2: //雇用獣陣
                   if(UnitList[unit_snum].Lv <= 0)
                       UnitList[unit_snum].Koyou_HP_Base = 0;
                   else if(UnitList[unit_snum].Lv <= 11)
                       UnitList[unit_snum].Koyou_HP_Base = 20 + (UnitList[unit_snum].Lv - 1) * 6; 
                   else
                       UnitList[unit_snum].Koyou_HP_Base = 80 + (UnitList[unit_snum].Lv - 11) * 5;
                       
                   break;
           }
        }
        /// <summary>
        /// Adds the four capped or scaled bonuses, using one shared rate. Each multiplier counts
        /// its offset from 1: map 1.0, seiryoku 1.2 and an item rate of 1.3 give s_bonus 1.5. The
        /// point count comes from SLG_Main_Ref for the player's seiryoku.
        /// </summary>
        public static int CalcBonum_Total()
        {
            float map_bonus = CL15D.GetFloat(CL15D.FORMAT.MAPINFO, 0, DMAPINFO.MARYOKU_BONUS, CurSyahon);
            float seiryoku_bonus = CL15D.GetFloat(CL15D.FORMAT.SEIRYOKU, 0, DSEIRYOKU.MARYOKU_BONUS, PlayerSeiryoku);
            int num_point = CL15G.SLG_Main_Ref.GetPointNum(PlayerSeiryoku);
            float item_rate = 1f + 0.3f * GameG_CL15.ItemList[(int)ItemParam.ITEM_NAME.Nenki_No_Haitta_Hue].ItemSyoriCalc();
            float s_bonus = map_bonus + seiryoku_bonus + item_rate - 2;

            int result_bonus = GameG_CL15.CalcBonus_Kyoten(num_point, s_bonus);
            result_bonus += GameG_CL15.CalcBonus_GekihaUnit(GameG_CL15.Gekiha_Unit, s_bonus);
            result_bonus += GameG_CL15.CalcBonus_GekihaSeiryoku(GameG_CL15.Gekiha_Seiryoku, s_bonus);
            result_bonus += GameG_CL15.CalcBonus_GekihaKuroikiri(GameG_CL15.Gekiha_Kuroikiri, s_bonus);
            return result_bonus;
        }

        public static int CalcBonus_Kyoten(int num_point, float s_bonusrate)
        {
            // num_point / 2 is integer division before the rate is applied. For example, 15 points
            // at 1.5 give 7 * 1.5 = 10.5, which becomes 10. Results of 100 or more are returned as
            // 99.
            int bonus_kyoten = (int)(num_point / 2 * s_bonusrate);
            if(bonus_kyoten < 100)
                return bonus_kyoten;
            return 99;
        }

        /// <summary>
        /// 魔力ボーナスの倍率使う
        /// </summary>
        public static int CalcBonus_GekihaUnit(int num_gekihaunit, float s_bonusrate)
        {
            // Each defeated unit is worth 0.75 at rate 1. For example, 20 units at 1.5 give 22.5,
            // which becomes 22, and results of 100 or more are returned as 99.
            int bonus = (int)(num_gekihaunit * 0.75f * s_bonusrate);
            if (bonus < 100)
                return  bonus;
            return 99;
        }

        public static int CalcBonus_GekihaSeiryoku(int num_gekiha_seiryoku, float s_bonusrate)
        {
            // Each defeated seiryoku is worth 3 at rate 1. For example, 4 at 1.5 gives 18.
            int bonus = (int)(num_gekiha_seiryoku * s_bonusrate * 3);
            if (bonus < 100)
                return  bonus;
            return bonus;
        }

        public static int CalcBonus_GekihaKuroikiri(int num_gekiha_kuroikiri, float s_bonusrate)
        {
            // Each defeated Kuroikiri is worth 0.5 at rate 1. For example, 7 at 1.5 gives 5.25,
            // which becomes 5.
            int bonus = (int)(num_gekiha_kuroikiri * s_bonusrate * 0.5f);
            if (bonus < 100)
                return bonus;
            return bonus;
        }

        /// <summary>
        /// Returns how many more defeats the type needs to leave cur_rank for the next better rank,
        /// or -1 when the rank and type pair has no listed threshold or the threshold is already
        /// met.
        /// </summary>
        public static int GetNextRank(int type, int cur_rank)
        {// 現在のランク一つ上のboundary(type 0:黒い霧 1:撃破 2:集落)
            switch (type)
            {
                case 0:
                    // For example, cur_rank 4 with 9 Kuroikiri defeated returns 15 - 9 = 6.
                    // Kuroikiri ranks start at 5, while the other two types start at 6.
                    if (cur_rank == 5 && GameG_CL15.Gekiha_Kuroikiri_All < 5)
                        return 5 - GameG_CL15.Gekiha_Kuroikiri_All;
                    if (cur_rank == 4 && GameG_CL15.Gekiha_Kuroikiri_All < 15)
                        return 15 - GameG_CL15.Gekiha_Kuroikiri_All;
                    if (cur_rank == 3 && GameG_CL15.Gekiha_Kuroikiri_All < 30)
                        return 30 - GameG_CL15.Gekiha_Kuroikiri_All;
                    if (cur_rank == 2 && GameG_CL15.Gekiha_Kuroikiri_All < 50)
                        return 50 - GameG_CL15.Gekiha_Kuroikiri_All;
                    break;

                case 1:
                    if (cur_rank == 6 && 25 > GameG_CL15.Gekiha_Unit_All)
                        return 25 - GameG_CL15.Gekiha_Unit_All;
                    if (cur_rank == 5 && 50 > GameG_CL15.Gekiha_Unit_All)
                        return 50 - GameG_CL15.Gekiha_Unit_All;
                    if (cur_rank == 4 && 75 > GameG_CL15.Gekiha_Unit_All)
                        return 75 - GameG_CL15.Gekiha_Unit_All;
                    if (cur_rank == 3 && 100 > GameG_CL15.Gekiha_Unit_All)
                        return 100 - GameG_CL15.Gekiha_Unit_All;
                    if (cur_rank == 2 && 125 > GameG_CL15.Gekiha_Unit_All)
                        return 125 - GameG_CL15.Gekiha_Unit_All;
                    break;
                case 2:
                    if (cur_rank == 6 && 10 > GameG_CL15.Gekiha_Seiryoku_All)
                        return 10 - GameG_CL15.Gekiha_Seiryoku_All;
                    if (cur_rank == 5 && 20 > GameG_CL15.Gekiha_Seiryoku_All)
                        return 20 - GameG_CL15.Gekiha_Seiryoku_All;
                    if (cur_rank == 4 && 30 > GameG_CL15.Gekiha_Seiryoku_All)
                        return 30 - GameG_CL15.Gekiha_Seiryoku_All;
                    if (cur_rank == 3 && 40 > GameG_CL15.Gekiha_Seiryoku_All)
                        return 40 - GameG_CL15.Gekiha_Seiryoku_All;
                    if (cur_rank == 2 && 50 > GameG_CL15.Gekiha_Seiryoku_All)
                        return 50 - GameG_CL15.Gekiha_Seiryoku_All;
                    break;
            }


            return -1;
        }

        /// <summary>
        /// Rates each of the three lap totals separately, where a lower number needs more defeats,
        /// and returns the worst of the three. IsBoss_Clear overrides everything with 0.
        /// </summary>
        public static int GetCurRank()
        {//現在のランク
            if (GameG_CL15.IsBoss_Clear)
                return 0;
            int rank_kuroikiri = 5;
            if (5 <= Gekiha_Kuroikiri_All && Gekiha_Kuroikiri_All < 15)
                rank_kuroikiri = 4;
            else if (15 <= Gekiha_Kuroikiri_All && Gekiha_Kuroikiri_All < 30)
                rank_kuroikiri = 3;
            else if (30 <= Gekiha_Kuroikiri_All && Gekiha_Kuroikiri_All < 50)
                rank_kuroikiri = 2;
            else if (50 <= Gekiha_Kuroikiri_All)
                rank_kuroikiri = 1;

            int rank_unit = 6;
            if (50 > Gekiha_Unit_All && Gekiha_Unit_All >= 25)
                rank_unit = 5;
            else if (75 > Gekiha_Unit_All && Gekiha_Unit_All >= 50)
                rank_unit = 4;
            else if (100 > Gekiha_Unit_All && Gekiha_Unit_All >= 75)
                rank_unit = 3;
            else if (125 > Gekiha_Unit_All && Gekiha_Unit_All >= 100)
                rank_unit = 2;
            else if (Gekiha_Unit_All >= 125)
                rank_unit = 1;

            int rank_seiryoku = 6;
            if (20 > Gekiha_Seiryoku_All && Gekiha_Seiryoku_All >= 10)
                rank_seiryoku = 5;
            else if (30 > Gekiha_Seiryoku_All && Gekiha_Seiryoku_All >= 20)
                rank_seiryoku = 4;
            else if (40 > Gekiha_Seiryoku_All && Gekiha_Seiryoku_All >= 30)
                rank_seiryoku = 3;
            else if (50 > Gekiha_Seiryoku_All && Gekiha_Seiryoku_All >= 40)
                rank_seiryoku = 2;
            else if (Gekiha_Seiryoku_All >= 50)
                rank_seiryoku = 1;

            // The largest of the three values wins. For example, 20 Kuroikiri (rank 3), 60 units
            // (rank 4) and 5 seiryoku (rank 6) give 6.
            int result = rank_kuroikiri;
            if (result < rank_unit)
                result = rank_unit;

            if (result < rank_seiryoku)
                result = rank_seiryoku;

            return result;
        }

        /// <summary>
        /// Ends only the map; the lists are left as they are.
        /// </summary>
        public static void End()
        {
            if (Map != null)
                Map.End();
        }
        #endregion

    }

    /// <summary>
    /// These fields are static but not readonly, so any code can change them at run time.
    /// </summary>
    public static class CL15C
    {//CL15の定数
        public static int NOUNIT = -1;
        public static int UNIT_BASIC_END = 2; //魔光章でない武将の最後の番号
        public static int UNIT_NORMAL_END = 12; //魔光章でない武将の最後の番号
        public static int UNIT_MAKOUSYOU_START = 13;
        /// <summary>
        /// UnitList and Makousyou_SetStatus are both sized UNIT_MAKOUSYOU_END + 1.
        /// </summary>
        public static int UNIT_MAKOUSYOU_END = 22;
        //魔光章はuboss_2.txtが終わった次の番号から始まる
        //ユニット0は全部陣とかlv上げようがない・・・

        public static int COFFEE_BREAK_SYAHONNUM = -1;
        public static int MAX_COFFEE_BREAK_PHASENUM = 14; //コーヒーブレイクは15パターンしかない

        /// <summary>
        /// SetSyahon numbers the seiryoku it creates from map areas starting at this value.
        /// </summary>
        public static int NUM_SEIRYOKU = 48;
        public static int LIMIT_MAXTURN = 100;

        /// <summary>
        /// ItemList has this many slots, and every ITEM_NAME index used here must be below it.
        /// </summary>
        public static int ITEM_NUM = 12;
        public static int ITEM_BUY_MAX = 2;
    }

    /// <summary>
    /// Shows the opening credits as a text scroll or the ending as four paged messages. In both
    /// cases a white overlay fades in and out around them, and at the end control returns to syahon
    /// selection.
    /// </summary>
    public class OpeningTask : Task
    {
        public enum Mode
        {
            FADEIN,
            INITWAIT,
            MAIN_DRAW_OP,
            MAIN_DRAW_ED,
            FADEOUT
        }
        public enum Type_Opening
        {
            OPENING,
            ENDING
        }

        #region 変数
        public Mode CurMode = Mode.FADEIN;
        public Type_Opening Type_OP = Type_Opening.OPENING;

        /// <summary>
        /// The alpha of the white overlay drawn last each frame, where 255 covers the screen. It
        /// starts at 255, so the first fade-in begins from white.
        /// </summary>
        private int FadeinAlpha = 255;
        /// <summary>
        /// In OP mode this is the scroll clock, and it keeps running through FADEOUT. In ED mode it
        /// holds the seconds spent on the current message and is reset for each message.
        /// </summary>
        private float Timer = 0;

        /// <summary>
        /// Selects the ending message slot, from 0 to 3.
        /// </summary>
        private int LastMessageNum = 0;
        private float LastMessageAlpha = 0;

        //メインの前
        private Tex2D TownBackTex = null;
        private Tex2D TownBackTex_Ending = null;
        //メインの後
        private Tex2D FadeinWhiteTex = null;
        //メイン
        private Tex2D TitleBackTex = null;
        private Tex2D MessageBackTex = null;
        private Tex2D[] MessageTex = null;
        private Tex2D MessageTex_Ending = null;
        private Tex2D TitleTex = null;
        #endregion

        #region プロパティ
        private float InitWaitTimer = 0f;
        #endregion

        public OpeningTask()
        {
            // Slot 0 is the idle Wait_0 and slot 1 is Main_1. MoveToOpening sets FuncNumber to 1,
            // and the end of the fade-out sets it back to 0.
            MainFunc = new taskMainFunc[2];
            MainFunc[0] = new taskMainFunc(Wait_0);
            MainFunc[1] = new taskMainFunc(Main_1);

            TownBackTex = new Tex2D(1, "data/tex/Event/OpeningBack.png", 1024, 1024, 0, 0, 1024, 1024); 
            TownBackTex.SetTexUV(0, 0, 0, 1024, 1024);

            TownBackTex_Ending = new Tex2D(1, "data/tex/Event/EndingBack.png", 1024, 1024, 0, 0, 1024, 1024);
            TownBackTex_Ending.SetTexUV(0, 0, 0, 1024, 1024);

            FadeinWhiteTex = new Tex2D(0, 1, 0, 0, 1024, 1024);
            FadeinWhiteTex.SetTexUV(0, 281, 0, 4, 4);

            TitleBackTex = new Tex2D(0, 1, 50, 50, 1024, 64);
            TitleBackTex.SetTexUV(0, 0, 768, 1024, 64);


            MessageBackTex = new Tex2D(0, 1, 0, 0, 1024, 32);
            MessageBackTex.SetTexUV(0, 0, 810, 1024, 32);

            TitleTex = new Tex2D(0, 1, 50 + 32, 50 + 2, 1024, 64);
            TitleTex.SetTexUV(0, 0, 842, 1024, 64);

            MessageTex = new Tex2D[2];
            for (int j = 0; j < 2; j++)
            {
                MessageTex[j] = new Tex2D(32, "data/tex/Event/OPMes" + j.ToString() + ".png"
                        , 1024, 1024, 0, 0, 1024, 32
                    );
                // Each of the two sheets gets 32 slots, where slot i is the 32-pixel-high strip
                // starting 32*i pixels down. Together they give 64 possible lines, of which Main_1
                // uses 44.
                for (int i = 0; i < 32; i++)
                    MessageTex[j].SetTexUV(i, 0, 32 * i, 1024, 32);
            }

            MessageTex_Ending = new Tex2D(4, "data/tex/Event/EDMes0.png"
                        , 1024, 1024, 0, 0, 1024, 256);
            // The ending sheet has four slots of 256 pixels each, one per message.
            for (int i = 0; i < 4; i++)
                MessageTex_Ending.SetTexUV(i, 0, 256 *i, 1024, 256);
        }
        /// <summary>
        /// Does nothing; it keeps the task idle while FuncNumber is 0.
        /// </summary>
        public void Wait_0()
        { 
        
        }
        /// <summary>
        /// Advances the mode state machine by one frame's delta time and then draws the frame. The
        /// white overlay is drawn last, so its alpha decides how much of the frame shows.
        /// </summary>
        public void Main_1()
        {
            #region モード振り分け
            switch (CurMode)
            {
                case Mode.FADEIN: //フェードイン
                    // The fade-in takes about 0.5 s. At 1/60 s per frame the step is (int)8.33 =
                    // 8, so 255 reaches 0 in 32 frames.
                    FadeinAlpha -= (int)(GV.P_Timer.GetDeltaTime() * 500);
                    if (FadeinAlpha < 0)
                    {
                        FadeinAlpha = 0;
                        CurMode = Mode.INITWAIT;
                    }

                    break;
                case Mode.INITWAIT:
                    // After one second the mode is chosen by Type_OP, and InitWaitTimer is reset
                    // for the next run.
                    InitWaitTimer += GV.P_Timer.GetDeltaTime();
                    if (InitWaitTimer >= 1f)
                    {
                        InitWaitTimer = 0f;
                        if (Type_OP == Type_Opening.OPENING)
                            CurMode = Mode.MAIN_DRAW_OP;
                        else
                            CurMode = Mode.MAIN_DRAW_ED;
                    }
                    break;
                case Mode.MAIN_DRAW_OP: //主処理.
                    // Holding the left mouse button makes the scroll run 25 times faster.
                    if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.ON)
                        Timer += GV.P_Timer.GetDeltaTime() * 25f;
                    else
                        Timer += GV.P_Timer.GetDeltaTime();
                    if (Timer > 140)
                        CurMode = Mode.FADEOUT;
                    break;
                case Mode.MAIN_DRAW_ED:
                    Timer += GV.P_Timer.GetDeltaTime();
                    // Each message fades in over 0.5 s, holds until 3 s and fades out by 3.5 s.
                    // For example, Timer 0.25 gives alpha 127.5, and Timer 3.25 gives 127.5 again.
                    if (Timer < 0.5f)
                        LastMessageAlpha = (255f / 0.5f) * Timer;
                    else if (Timer < 3f)
                    {
                        LastMessageAlpha = 255f;
                    }
                    else if (Timer < 3.5f)
                        LastMessageAlpha = 255f - (255f / 0.5f) * (Timer - 3f);
                    else
                    {
                        LastMessageAlpha = 0;
                        // After the fourth message the count would reach 4. It is set back to 3 so
                        // that ChangeUseVertexNum stays within the four slots while the fade-out
                        // is drawn.
                        LastMessageNum++;
                        Timer = 0;
                        if (LastMessageNum >= 4)
                        {
                            CurMode = Mode.FADEOUT;
                            LastMessageNum = 3;
                        }
                    }
                    break;
                case Mode.FADEOUT: //フェードアウトして割り振り先にすすむ
                    if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.ON)
                        Timer += GV.P_Timer.GetDeltaTime() * 25f;
                    else
                        Timer += GV.P_Timer.GetDeltaTime();
                    // The fade-out is slower than the fade-in. At 1/60 s per frame each step is
                    // (int)3.33 = 3, so 0 reaches 255 in 85 frames.
                    FadeinAlpha += (int)(GV.P_Timer.GetDeltaTime() * 200);
                    if (FadeinAlpha > 255)
                    {
                        FadeinAlpha = 255;
                        // The task is switched to the idle slot before handing over to syahon
                        // selection.
                        FuncNumber = 0;
                        CL15G.SLG_Main_Ref.MoveToSLG
                            (SLG_MainTask.MODE_MOVE_TO_SLG.SELECT_SYAHON,0,true,false);
                    }
                    break;
            }
            #endregion

            //メインの前描画
                int y_offset = 0;
                // In ENDING mode the message strips are drawn 50 pixels higher and the title is
                // not drawn.
                if (Type_OP == Type_Opening.OPENING)
                {
                    TownBackTex.Draw();
                    TitleBackTex.Draw(194);
                }
                else
                {
                    TownBackTex_Ending.Draw();
                    y_offset = -50;
                }
            //メイン描画
                for (int i = 0; i < 16; i++)
                    MessageBackTex.Draw(50, 114 + i * 32 + y_offset, 194);
                if (Type_OP == Type_Opening.OPENING)
                    TitleTex.Draw();
                if (Type_OP == Type_Opening.OPENING)
                {
                    for (int i = 0; i < 44; i++)
                    {
                        int sheet = i / 32;
                        int row = i % 32;
                        int y_pos = (int)((115 + 26 * i) - Timer * 8);
                        int tmp_alpha = 255;
                        if (y_pos < 105 + 0)
                        {
                            // Lines fade over 10 pixels beyond 105 at the top and beyond 560 at
                            // the bottom, losing 25 alpha per pixel. For example, y 100 gives 130.
                            // Lines whose alpha falls to 0 or below are not drawn.
                            tmp_alpha = 255 - (105 - y_pos) * (255 / 10);
                        }
                        else if (y_pos > 560)
                            tmp_alpha = 255 - (y_pos - 560) * (255 / 10);


                        if (tmp_alpha > 0)
                        {
                            MessageTex[sheet].ChangeUseVertexNum(row);
                            MessageTex[sheet].Draw(
                                70,
                                y_pos,
                                tmp_alpha
                                );
                        }
                    }
                }
                else
                {
                    // LastMessageAlpha is truncated to an int when drawn.
                    MessageTex_Ending.ChangeUseVertexNum(LastMessageNum);
                    MessageTex_Ending.Draw(180, 220, (int)LastMessageAlpha);
                }
            //メインのあと
                FadeinWhiteTex.Draw(FadeinAlpha);
        }

        /// <summary>
        /// Starts the sequence. It optionally calls GameG_CL15.Init, picks the opening or ending
        /// mode and its music, and resets the timers and message state. FadeinAlpha is not reset
        /// here; it is 255 at construction and after a finished fade-out.
        /// </summary>
        public void MoveToOpening(bool isinit, bool isending)
        {
            if (isinit)
                GameG_CL15.Init();

            if (isending)
            {
                this.Type_OP = Type_Opening.ENDING;
                CL15G.Music.Play(CL15MusicContoroler.MUSIC_TYPE.ENDING, true);
            }
            else
            {
                this.Type_OP = Type_Opening.OPENING;
                CL15G.Music.Play(CL15MusicContoroler.MUSIC_TYPE.OPENING, true);
            }

            // Makes Main_1 the running slot, so the sequence starts from the next frame.
            FuncNumber = 1;
            Timer = 0;
            LastMessageAlpha = 0;
            LastMessageNum = 0;
            CurMode = Mode.FADEIN;
        }

        /// <summary>
        /// Releases every texture this task created, the message sheet array included, before the
        /// base End runs.
        /// </summary>
        public override void End()
        {
            //描画の前
            JalvirixFunc.End(TownBackTex);
            JalvirixFunc.End(TownBackTex_Ending);
            JalvirixFunc.End(TitleBackTex);
            JalvirixFunc.End(MessageBackTex);

            //描画の後
            JalvirixFunc.End(FadeinWhiteTex);

            //メイン
            JalvirixFunc.End(TitleTex);
            JalvirixFunc.End(MessageTex);
            JalvirixFunc.End(MessageTex_Ending);

            base.End();
        }

    }
}
