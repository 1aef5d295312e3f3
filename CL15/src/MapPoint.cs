/*
 * Holds one map point: its position, whether it is in use, its current CurSeiryoku, two unit slots
 * and up to four links, all read from the CL15D MAP rows of one syahon in the constructor. Save
 * and Load persist only CurSeiryoku and the slot contents, so a point must be constructed from the
 * same data before loading. The Enemy_ fields come from a chain of calls whose results depend on
 * order. CalcPointPower must run on every point first. CheckSurrounding then reads the neighbours'
 * Enemy_PointPower and writes the per-link ratios and IsNextEnemyPoint. CalcImportanceForUnitSet
 * and CalcImportanceForAttack then read those ratios.
 */
using System;
using System.Collections.Generic;
using GARVALIX;

namespace CL15
{
    public class MapPoint : IDisposable
    {

        #region pbl


        /// <summary>
        /// Row index of this point in the CL15D MAP data; CheckSurrounding uses it again to reread
        /// the link columns.
        /// </summary>
        public int DataSNum = -1;

        /// <summary>
        /// Becomes false only when the row's NOUSE column is 1; unused points are skipped by the
        /// draw passes and the Enemy_ calculations, and links to them are stored as -1 in other
        /// points' NextPointNum.
        /// </summary>
        public bool IsUse = true;

        #region POSIandKAKKAKU

        /// <summary>
        /// Top-left position in map coordinates; the controller adds the scroll offset when drawing
        /// and tests an 86 by 75 box from here.
        /// </summary>
        public int Posi_X = 0;

        public int Posi_Y = 0;

        #endregion

        /// <summary>
        /// Index into SeiryokuList (slist); -1 leaves the point without a label in the draw
        /// methods.
        /// </summary>
        public int CurSeiryoku = -1;
        /// <summary>
        /// Always two slots, 0 and 1; an empty slot holds BaseUnitNum equal to CL15C.NOUNIT rather
        /// than a null entry.
        /// </summary>
        public UnitParam[] Unit = null;

        /// <summary>
        /// 初期化時に次のポイントの番号を読み込み
        /// このリストのインデックスはMapDataのDIRECTIONのインデックスに対応している
        /// 間違えてはいけない
        /// </summary>
        public List<int> NextPointNum = null;

        /// <summary>
        /// 素直な敵の防御力　重要度の算出に使う
        /// </summary>
        public int Enemy_PointPower = -1;

        /// <summary>
        /// 素直な敵の防御力配　置ユニット数とは直結しないので注意！ (防御力はなくなった後もポイントに防御力がなかったときは０になるので注意！
        /// また、防御力は移動をしてきて出会った敵には適応される。
        /// </summary>
        public int[] Enemy_PointPartPower = null;

        //ポイント重要度．敵一日目の時にポイント占拠するとき、
        //敵に攻撃されつつ、どっちのポイントを占拠するかどうかを決めるのに使う
        public float Enemy_ImportanceForUnitSet = 0.0f;

        //攻撃したい　ポイント重要度　
        public float Enemy_ImportanceForAttackPoint = 0.0f;

        //自分のポイントの何処から敵を攻撃するか、または、自分の撤退ポイントに使う
        //どっちのユニットに攻撃させるかは戦闘がロジック側で決める
        public int[] Enemy_AttackBasePointPart = null;

        /// <summary>
        /// 攻撃ポイントを決める場合
        /// </summary>
        public int Enemy_AttackTargetPoint = -1;
        public int Enemy_AttackTargetPointPart = -1;

        /// <summary>
        /// 孤立しているかどうか
        /// </summary>
        public bool IsNextEnemyPoint = false;

        //パワー関連　

        /// <summary>
        /// 素直な敵以外の防御力　120パーセント等を使ってるので、よく読んで
        /// Enemy_PowerRatio_Unitsetは-1以下で占領できないことを意味する
        /// </summary>
        /// ユニットを配置する　防御力の率
        public float[] Enemy_PowerRatio_Surrond = null;




        #endregion





        /// <summary>
        /// ここでのポイントパート番号は固定(コンストラクタ時に)なので、ポイントパート
        /// データを持っているときといない場合がないようにして欲しい
        /// </summary>
        public MapPoint(int syahon, int num_sdata)
        {
            DataSNum = num_sdata;

            // The positions are not saved, so Load relies on this constructor having read them
            // from the same map rows.
            Posi_X = CL15D.GetInt(CL15D.FORMAT.MAP, syahon, DMAP.POSI_X,
                num_sdata);
            Posi_Y = CL15D.GetInt(CL15D.FORMAT.MAP, syahon, DMAP.POSI_Y,
                num_sdata);

            // Only the exact value 1 marks the point unused; any other value leaves IsUse true.
            if (CL15D.GetInt(CL15D.FORMAT.MAP, syahon, DMAP.NOUSE,
                num_sdata) == 1)
                IsUse = false;
            CurSeiryoku = CL15D.GetInt(CL15D.FORMAT.MAP, syahon, DMAP.SEIRYOKU_INIT, num_sdata);

            // Both slots exist from construction and start as NOUNIT; Load later fills these same
            // objects.
            Unit = new UnitParam[2];
            for (int i = 0; i < Unit.Length; i++)
                Unit[i] = new UnitParam(CL15C.NOUNIT);


            NextPointNum = new List<int>();
            // Always four entries, one per link column LINK_0 to LINK_0 + 3, so NextPointNum[i]
            // lines up with Enemy_PowerRatio_Surrond[i].
            for (int i = 0; i < 4; i++)
            {
                int next_po = CL15D.GetInt(CL15D.FORMAT.MAP, syahon,
                    DMAP.LINK_0 + i, num_sdata);
                // A link to a point whose own NOUSE is 1 is stored as -1, the same as no link, so
                // callers only need to test for a negative value.
                if (next_po != -1)
                    if (CL15D.GetInt(CL15D.FORMAT.MAP, syahon, DMAP.NOUSE,
                        next_po) == 1)
                        next_po = -1;

                NextPointNum.Add(next_po);
            }



            // One ratio per link; each stays 0 until CheckSurrounding runs.
            Enemy_PowerRatio_Surrond = new float[4];


            Enemy_AttackBasePointPart = new int[2];
            for (int i = 0; i < Enemy_AttackBasePointPart.Length; i++)
                Enemy_AttackBasePointPart[i] = -1;

            // Both entries stay -1 until CalcPointPower runs; after that each one is 0 or that
            // slot's CurHP.
            Enemy_PointPartPower = new int[2];
            for (int i = 0; i < Enemy_PointPartPower.Length; i++)
                Enemy_PointPartPower[i] = -1;
        }

        /// <summary>
        /// Save・Loadメソッド　ユニットデータのみ(①をみてください)
        /// </summary>
        public void Save(JalvirixSW sw)
        {
           // The write order is CurSeiryoku, then the slot count, then each slot; Load reads back
           // in the same order.
           sw.Write(CurSeiryoku);

            sw.Write(Unit.Length);
            for (int i = 0; i < Unit.Length; i++)
                Unit[i].Save(sw);
        }

        public void Load(JalvirixSR sr)
        {
            CurSeiryoku = sr.ReadInt(1);
           
            // The stored count drives the loop and fills the UnitParam objects the constructor
            // allocated, so it is expected to equal Unit.Length, which is 2.
            int num_unit = sr.ReadInt(1);
            for (int i = 0; i < num_unit; i++)
                Unit[i].Load(sr);
        }

        public void SetUnit(int partnum, int unit_snum, int hp, bool isadd)
        {
            // HP stacks only when isadd is true and the same real unit already sits in the slot.
            // For example, a slot holding unit 7 at 30/40 HP, given SetUnit(part, 7, 10, true),
            // ends at 40/50. A different unit, NOUNIT, or isadd false overwrites both values, so
            // the same call with unit 9 gives 10/10.
            if (isadd && unit_snum != CL15C.NOUNIT
                && Unit[partnum].BaseUnitNum == unit_snum)
            {
                Unit[partnum].CurHP += hp;
                Unit[partnum].MaxHP += hp;
            }
            else
            {
                Unit[partnum].CurHP = hp;
                Unit[partnum].MaxHP = hp;
            }
            // The unit number is written last, whichever branch ran.
            Unit[partnum].BaseUnitNum = unit_snum;
        }


        /// <summary>
        /// 素直な敵の防御力を算出・代入　このような敵AI用の関数はAIごとにわかりやすい
        /// 場所に置いといた方が良さそう
        /// </summary>
        public void CalcPointPower()
        {
            // The flag is set when at least one slot holds a unit.
            bool issetunit = false;
            for (int i = 0; i < Unit.Length; i++)
                if (Unit[i].BaseUnitNum != CL15C.NOUNIT)
                    issetunit = true;

            //いったん初期化する
            for (int i = 0; i < Enemy_PointPartPower.Length; i++)
                Enemy_PointPartPower[i] = -1;

            // With no unit at all, the total is -1 while each part reads 0; a friendly neighbour's
            // boost in CheckSurrounding then adds (int)(-0.1f), which is 0.
            if (issetunit == false)
            {
                Enemy_PointPower = -1;
                for (int i = 0; i < Enemy_PointPartPower.Length; i++)
                    Enemy_PointPartPower[i] = 0;
                return;
            }

            // Sums CurHP over the occupied slots: a slot with 30 HP and an empty slot give parts
            // [30, 0] and a total of 30.
            Enemy_PointPower = 0;
            for (int i = 0; i < Unit.Length; i++)
            {
                if (Unit[i].BaseUnitNum != CL15C.NOUNIT)
                {
                    Enemy_PointPartPower[i] = Unit[i].CurHP;
                    Enemy_PointPower += Unit[i].CurHP;
                }
                else
                    Enemy_PointPartPower[i] = 0;
            }

        }

        /// <summary>
        /// 防御力率を算出　Start()で(防御力・重要度の初期値を固定するという意味での)
        /// 初期化をした後に呼び出す
        /// </summary>
        public void CheckSurrounding(int syahon,
            List<SeiryokuParam> slist, List<MapPoint> polist)
        {
            // The links are reread from CL15D rather than taken from NextPointNum, so unused
            // neighbours are filtered below by their IsUse.
            int surrondpo = -1;

            //表示防御力を求める(防御力が低いときは素直だし高くなると戦略的に配置するから正直ありえないけど)
            float surrondatkpower = Enemy_PointPower;
            // The flag is cleared before the IsUse check, so an unused point always ends with it
            // false and keeps its old ratios.
            IsNextEnemyPoint = false;
            if (IsUse == false)
                return;

            // The first pass builds the boosted own power and sets IsNextEnemyPoint when any used
            // neighbour has a different CurSeiryoku, including -1.
            for (int i = 0; i < Enemy_PowerRatio_Surrond.Length; i++)
            {
                //周りの防御力を加算していく。
                surrondpo = CL15D.GetInt(CL15D.FORMAT.MAP, syahon,
                   DMAP.LINK_0 + i, DataSNum);
                if (surrondpo == -1)
                    continue;
                if (polist[surrondpo].IsUse == false)
                    continue;

                // Each same-seiryoku neighbour adds a truncated tenth of its Enemy_PointPower: own
                // 100 with friendly neighbours of 50 and 35 gives 100 + 5 + 3 = 108.
                if (polist[surrondpo].
                    CurSeiryoku == CurSeiryoku)//周りに自分のポイントがあったら
                {
                    //表示防御力(かかってくるのは別)は増幅させる
                    surrondatkpower += (int)(polist[surrondpo].Enemy_PointPower * 0.1f);
                }
                else
                    IsNextEnemyPoint = true;


            }

            // In the second pass, -1 marks a link with no neighbour, an unused neighbour or a
            // same-seiryoku neighbour, so only differing neighbours get a computed ratio.
            for (int i = 0; i < Enemy_PowerRatio_Surrond.Length; i++)
            {
                surrondpo = CL15D.GetInt(CL15D.FORMAT.MAP, syahon,
                    DMAP.LINK_0 + i, DataSNum);
                if (surrondpo == -1)
                {
                    Enemy_PowerRatio_Surrond[i] = -1;
                    continue;
                }
                else if (polist[surrondpo].IsUse == false)
                {
                    Enemy_PowerRatio_Surrond[i] = -1;
                    continue;
                }
                else
                {
                    if (polist[surrondpo].CurSeiryoku == CurSeiryoku)
                    {
                        Enemy_PowerRatio_Surrond[i] = -1;
                        continue;
                    }
                    else
                    {
                        // The 1.2 boost needs the own seiryoku's Enemy_Power to exceed the
                        // neighbour's by more than 10 percent: 120 against 100 passes (120 > 110),
                        // but 110 against 100 does not.
                        float ret_ratio = 1.0f;
                        if (slist[CurSeiryoku].Enemy_Power
                            > slist[polist[surrondpo].CurSeiryoku].Enemy_Power * 1.1f)
                            ret_ratio = 1.2f;
                        // Ratio = (own power * boost - enemy power) / own power; for example own
                        // 100, boost 1.2 and enemy 60 gives 0.6. An undefended enemy gives 1.0. With
                        // no own power against a defended enemy the ratio is the lowest value.
                        if (polist[surrondpo].Enemy_PointPower > 0 && surrondatkpower <= 0)
                            Enemy_PowerRatio_Surrond[i] = float.MinValue;
                        else if (polist[surrondpo].Enemy_PointPower > 0)
                            Enemy_PowerRatio_Surrond[i] =
                                (surrondatkpower * ret_ratio -
                                polist[surrondpo].Enemy_PointPower) / surrondatkpower;
                        else
                            Enemy_PowerRatio_Surrond[i] = 1.0f;
                    }
                }
            }
        }

        /// <summary>
        /// ユニット配置の重要度（ポイントから敵が攻めてくる防御力比とポイントそのものの重要度）
        /// 周囲を囲まれてる奴
        /// 要するに序盤の時包囲されてる奴がFrontにあるかい
        /// </summary>
        public void CalcImportanceForUnitSet(int seiryoku)
        {
            // Only in-use points of the given seiryoku are updated; all others keep their previous
            // value.
            if (CurSeiryoku != seiryoku)
                return;
            if (IsUse == false)
                return;

            if (IsNextEnemyPoint == false)
            {
                // 10000 is above any ratio CheckSurrounding can produce, which never exceeds 1.2,
                // so points with no differing neighbour rank above every threatened one.
                Enemy_ImportanceForUnitSet = 10000.0f;
            }
            else
            {
                // Starting from 0 keeps the lowest ratio of the enemy neighbours, so this ends at
                // 0 or below; lower values mean a point under more threat.
                Enemy_ImportanceForUnitSet = 0.0f;
                for (int i = 0; i < Enemy_PowerRatio_Surrond.Length; i++)
                {
                    // The owners are checked in GameG_CL15.MapPoList at call time. For example,
                    // neighbour ratios of 0.6 and -0.5 give -0.5.
                    if (NextPointNum[i] < 0 || GameG_CL15.MapPoList[NextPointNum[i]].CurSeiryoku == CurSeiryoku) continue;
                    if (Enemy_ImportanceForUnitSet > Enemy_PowerRatio_Surrond[i])
                        Enemy_ImportanceForUnitSet = Enemy_PowerRatio_Surrond[i];
                }
            }
        }

        /// <summary>
        /// 誰も取ってないとまっていたらユニットの配置位置をポイントから攻めてくる防御力比で決める。
        /// </summary>
        public void CalcImportanceForAttack(int seiryoku, List<MapPoint> polist)
        {
            // Like CalcImportanceForUnitSet, this returns early for other seiryoku and unused
            // points, leaving their target fields unchanged.
            if (CurSeiryoku != seiryoku)
                return;
            if (IsUse == false)
                return;

            //全く周りの防御力がない場合は攻める対象がない
            if (IsNextEnemyPoint == false)
            {
                // -100 marks a point with no differing neighbour; the target fields below are
                // still reset to -1.
                Enemy_ImportanceForAttackPoint = -100.0f;
            }

            Enemy_AttackTargetPoint = -1;
            Enemy_AttackTargetPointPart = -1;
            if (IsNextEnemyPoint) Enemy_ImportanceForAttackPoint = 0.0f;

            //ポイントの種類の偏りをなくす
            bool isbiyori = false;
            // When JalvirixFunc.GetRandomTrue(1) returns true, neighbours held by PlayerSeiryoku
            // take priority over better ratios elsewhere.
            if (JalvirixFunc.GetRandomTrue(1))
                isbiyori = true;
            for (int i = 0; i < Enemy_PowerRatio_Surrond.Length; i++)
            {
                if (NextPointNum[i] < 0 || GameG_CL15.MapPoList[NextPointNum[i]].CurSeiryoku == CurSeiryoku) continue;
                // In this mode, a player neighbour is taken whenever no target is held or the held
                // target is not the player's, whatever its ratio. Once a player target is held,
                // only a player neighbour with a higher ratio replaces it. A non-player neighbour
                // is taken when no target is held, or when the held target is non-player and its
                // ratio is higher.
                if (isbiyori)
                {
                    if (GameG_CL15.MapPoList[NextPointNum[i]].CurSeiryoku == GameG_CL15.PlayerSeiryoku)
                    {
                        if (Enemy_AttackTargetPoint == -1)
                        {
                            Enemy_ImportanceForAttackPoint =
                                Enemy_PowerRatio_Surrond[i];
                            Enemy_AttackTargetPoint = NextPointNum[i];
                        }
                        else if (GameG_CL15.MapPoList[Enemy_AttackTargetPoint].CurSeiryoku == GameG_CL15.PlayerSeiryoku)
                        {
                            if (Enemy_ImportanceForAttackPoint <
                            Enemy_PowerRatio_Surrond[i])
                            {
                                Enemy_ImportanceForAttackPoint =
                     Enemy_PowerRatio_Surrond[i];
                                Enemy_AttackTargetPoint =
                                    NextPointNum[i];
                            }

                        }
                        else
                        {
                            Enemy_ImportanceForAttackPoint =
                                    Enemy_PowerRatio_Surrond[i];
                            Enemy_AttackTargetPoint =
                                NextPointNum[i];
                        }
                    }
                    else
                    {
                        if (Enemy_AttackTargetPoint == -1)
                        {
                            Enemy_ImportanceForAttackPoint =
                                Enemy_PowerRatio_Surrond[i];
                            Enemy_AttackTargetPoint = NextPointNum[i];
                        }
                        else
                        {
                            if (GameG_CL15.MapPoList[Enemy_AttackTargetPoint].CurSeiryoku ==
                   GameG_CL15.PlayerSeiryoku)
                            { }
                            else
                            {
                                if (Enemy_ImportanceForAttackPoint <
                                     Enemy_PowerRatio_Surrond[i])
                                {
                                    Enemy_ImportanceForAttackPoint =
                         Enemy_PowerRatio_Surrond[i];
                                    Enemy_AttackTargetPoint =
                                        NextPointNum[i];
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Plain mode keeps the highest ratio above the starting value: ratios 0.6 and
                    // 0.2 choose the 0.6 neighbour, while a lone -0.3 leaves no target.
                    if (Enemy_ImportanceForAttackPoint <
                           Enemy_PowerRatio_Surrond[i])
                    {
                        Enemy_ImportanceForAttackPoint =
                 Enemy_PowerRatio_Surrond[i];
                        Enemy_AttackTargetPoint =
                            NextPointNum[i];
                    }
                }
            }


            if (Enemy_AttackTargetPoint != -1)
            {
                // If slot 0 is empty, part 1 is aimed at; if only slot 1 is empty, part 0. So when
                // exactly one slot is occupied, that slot is chosen. Both occupied picks with
                // GetRandomNum(0, 2); both empty gives 1.
                if (polist[Enemy_AttackTargetPoint].Unit[0].BaseUnitNum == CL15C.NOUNIT)
                    Enemy_AttackTargetPointPart = 1;
                else if (polist[Enemy_AttackTargetPoint].Unit[1].BaseUnitNum == CL15C.NOUNIT)
                    Enemy_AttackTargetPointPart = 0;
                else
                    Enemy_AttackTargetPointPart = JalvirixFunc.GetRandomNum(0, 2);
            }
        }

        public void Dispose()
        { }


        /// <summary>
        /// End only forwards to Dispose, which has an empty body here.
        /// </summary>
        public void End()
        {
            Dispose();
        }
    }
}
