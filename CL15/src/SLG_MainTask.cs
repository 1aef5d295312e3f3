/*
 * Runs the strategy-map game as a per-frame task: the constructor puts six handlers in MainFunc,
 * FuncNumber values 0–5 pick the one that runs, and CurMode holds its sub-state. Scenario and
 * faction choice lead to Main_4, the player's turn; its turn-end button hands over to Enemy_5,
 * where EnemyFunc_Init rotates GameG_CL15.CurSeiryoku and each AI faction acts on
 * EnemyThinkController orders. Each attack goes through BattleController.SetParam, which builds
 * ordered BattleResult steps with damage predicted up front; EffectCalc plays and applies them
 * over frames, SetResult_ForEnemyBattle at once. Map points, factions and turns live in GameG_CL15
 * statics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using GARVALIX;

namespace CL15
{
/// <summary>
/// The nested EnemyThinkController, BattleController and BattleResult reach the map through the
/// GameG_CL15 and CL15G statics. BattleResult calls back into this task only through the
/// SLG_MainTask reference it is handed, and only to use Func_UnitMove.
/// </summary>
　public class SLG_MainTask:Task
　{

        #region メソッド（AI：初期化）

        /*===========================================================*/
        /// <summary>
        /// 敵AI・初期化処理
        /// </summary>
        /// <param name="cur_seiryoku">【参照渡し】現在の勢力</param>
        /// <param name="player_seiryoku">プレイヤーの勢力番号</param>
        /// <param name="slist">勢力データの一覧</param>
        /// <param name="polist">ポイントデータの一覧</param>
        /// <returns>敵以外のフェーズに移るかを返します</returns>
        /*===========================================================*/
        public bool EnemyFunc_Init(ref int cur_seiryoku, int player_seiryoku, List<SeiryokuParam> slist, List<MapPoint> polist)
        {
            // The first pass closes the turn of the faction that came in through cur_seiryoku,
            // before that number is advanced below. Only points owned by that faction are touched
            // here.
            for (int i = 0; i < polist.Count; i++)
            {
                if (polist[i].CurSeiryoku != cur_seiryoku) continue;

                // Each map point is handled here as two unit slots, 0 and 1, and the two slots are
                // updated independently of each other.
                for (int p = 0; p < 2; p++)
                {
                    // An empty slot carries no status and rolls no skill, so it is skipped before
                    // either step runs.
                    if (polist[i].Unit[p].BaseUnitNum == CL15C.NOUNIT) continue;

                    //次ターンの攻撃準備が整っていれば、解除する
                    switch (polist[i].Unit[p].Status)
                    {
                        // TEPPEKI is kept across the turn boundary. CONFUSE wears off with a 40%
                        // chance. Every other status is reset to NORMAL.
                        case UnitParam.UNIT_STATUS.TEPPEKI:
                            break;
                        case UnitParam.UNIT_STATUS.GOUKA:
                            // GOUKA burns 20% of current HP each turn, but never kills. Example:
                            // HP 4 becomes 3, and HP 1 becomes 0, which is raised back to 1.
                            polist[i].Unit[p].CurHP = (int)(polist[i].Unit[p].CurHP * 0.8f);
                            if (polist[i].Unit[p].CurHP <= 0) polist[i].Unit[p].CurHP = 1;
                            break;
                        case UnitParam.UNIT_STATUS.CONFUSE:
                            // A unit that stays CONFUSE after this roll also keeps its TurnEnd,
                            // because the clearing step below and the readying pass after the
                            // faction change both skip CONFUSE units.
                            if (JalvirixFunc.GetRandomTrue(40)) polist[i].Unit[p].Status = UnitParam.UNIT_STATUS.NORMAL;
                            break;
                        default :
                            // This branch also drops the one-shot skill statuses MAKOU, KOBU and
                            // SYOUHEKI, so a skill lasts at most until its owner's next turn end
                            // unless the roll below grants it again.
                            polist[i].Unit[p].Status = UnitParam.UNIT_STATUS.NORMAL;
                            break;
                    }

                    //特殊行動は常に狙う
                    int skill_id = CL15D.GetInt(CL15D.FORMAT.UNIT, 0, DUNIT.SKILL, polist[i].Unit[p].BaseUnitNum);
                    // Both values are read from the unit table by BaseUnitNum. The rate is
                    // compared against a random number, so a higher SKILL_RATE grants the skill
                    // more often.
                    int skill_rate = CL15D.GetInt(CL15D.FORMAT.UNIT, 0, DUNIT.SKILL_RATE, polist[i].Unit[p].BaseUnitNum);
                    // The skill is rolled with a 0–100 roll. When it succeeds, the skill status
                    // overwrites the status settled above.
                    if (JalvirixFunc.GetRandomNum(0, 100) < skill_rate)
                    {
                        // Only skill ids 0 to 3 set a status; any other id leaves the status
                        // settled by the switch above. A success can replace GOUKA or CONFUSE,
                        // since nothing here protects them.
                        switch (skill_id)
                        {
                            case 0:
                                polist[i].Unit[p].Status = UnitParam.UNIT_STATUS.MAKOU;
                                break;
                            case 1:
                                polist[i].Unit[p].Status = UnitParam.UNIT_STATUS.KOBU;
                                break;
                            case 2:
                                polist[i].Unit[p].Status = UnitParam.UNIT_STATUS.SYOUHEKI;
                                break;
                            case 3:
                                polist[i].Unit[p].Status = UnitParam.UNIT_STATUS.TEPPEKI;
                                break;
                        }
                    }

                    //操作状態をクリア
                    if (polist[i].Unit[p].BaseUnitNum != CL15C.NOUNIT && polist[i].Unit[p].Status != UnitParam.UNIT_STATUS.CONFUSE)
                    {
                        // TurnEnd 0 readies the unit for the next round. A unit left CONFUSE keeps
                        // TurnEnd 2, which SetResult gave it when the status landed, so it sits
                        // out again.
                        polist[i].Unit[p].TurnEnd = 0;
                    }
                }

                // Income is 22 for each point the faction holds at the end of its turn.
                slist[cur_seiryoku].Money += 22;
                //ポイント購入コスト倍率
            }

            // Cost rates are relaxed once per faction turn, after the units are reset.
            for (int i = 0; i < slist[cur_seiryoku].UnitList.Count; i++) slist[cur_seiryoku].UnitList[i].ChangeCostRate(false);

            //仕様1.2で、コストレート変更のラグを調整する（今までは3ターン後になる・2016/08/16）

            //次の勢力を見る
            cur_seiryoku++;
            // This wraps to faction 0 after the last entry in slist.
            if (cur_seiryoku >= slist.Count) cur_seiryoku = 0;

            //次の勢力が飛行かどうかを判断し、残っている場合は描画クリアする
            for (int i = 0; i < polist.Count; i++)
            {
                // The second pass runs for the faction that moves next, after the increment and
                // the wrap, and readies its units before that faction acts.
                if (polist[i].CurSeiryoku != cur_seiryoku) continue;

                for (int p = 0; p < 2; p++)
                {
                    if (polist[i].Unit[p].BaseUnitNum == CL15C.NOUNIT) continue;
                    // Confused units stay unready here as well, so a faction's confused units
                    // cannot act on its coming turn.
                    if (polist[i].Unit[p].Status == UnitParam.UNIT_STATUS.CONFUSE) continue;

                    // Units whose type value is 3 are not readied on the very first turn (CurTurn
                    // 0). Every other active unit is cleared before its faction moves.
                    if (CL15D.GetInt(CL15D.FORMAT.UNIT, 0, DUNIT.TYPE, polist[i].Unit[p].BaseUnitNum) != 3) polist[i].Unit[p].TurnEnd = 0;
                    else
                    {
                        // This check runs before CurTurn is raised further down, so when control
                        // first passes back to the player while CurTurn is still 0, the player's
                        // type-3 units stay unready for that whole round.
                        if (GameG_CL15.CurTurn != 0) polist[i].Unit[p].TurnEnd = 0;
                    }
                }
            }


            //ターンカウントを足す
            if (cur_seiryoku == player_seiryoku)
            {
                // Both turn counters rise only when the rotation reaches the player's faction, so
                // one round is counted per full cycle through slist. Enemy_5 compares CurTotalTurn
                // with LIMIT_MAXTURN and CurTurn with MaxTurn right after this returns.
                GameG_CL15.CurTotalTurn++;
                GameG_CL15.CurTurn++;
                // Main_4 sets this flag to 1 when CheckIsCanSetMakousyou returns 0, and it is
                // cleared here once per round, when control comes back to the player.
                GameG_CL15.Makousyou_AreadySet = 0;

                //道具の所持数をリセット
                for (int i = 0; i < GameG_CL15.ItemList.Length; i++) GameG_CL15.ItemList[i].UseFlag = 0;
                // True tells Enemy_5 that the player moves next, so it runs the end-of-scenario
                // checks instead of another AI turn.
                return true;
            }
            // False means another AI faction moves next. Enemy_5 switches to ENEMY_NORMAL and
            // plays that faction's whole turn in the same frame unless it must pan to the player.
            return false;
        }
        #endregion
        #region メソッド（AI：現在の情報の更新）

        /*=========================================*/
        /// <summary>
        /// AIが判断するデータの更新
        /// </summary>
        /// <param name="seiryoku">更新する勢力</param>
        /// <param name="isfor_attack">攻撃／兵力配置で使用するポイント値が違うので、どっちかを指定する</param>
        /*=========================================*/
        public void EnemyFunc_CalcCurrentData(int seiryoku,bool isfor_attack)
        {
            //それぞれのポイントを最新の情報に更新し、残兵力を割り出す
            for (int i = 0; i < GameG_CL15.MapPoList.Count; i++) GameG_CL15.MapPoList[i].CalcPointPower();
            // The faction power totals have to be ready before the surrounding and importance
            // checks, which may read them.
            Func_CalcSeiryokuPower();

            //マップポイントの周辺状況を調べる
            for (int i = 0; i < GameG_CL15.MapPoList.Count; i++) GameG_CL15.MapPoList[i].CheckSurrounding(GameG_CL15.CurSyahon,GameG_CL15.SeiryokuList,GameG_CL15.MapPoList);

            // Attacks and unit handling need different importance values. Enemy_5 calls this with
            // true before each EnemyFunc_Attack, and with false before EnemyFunc_UnitMove and
            // EnemyFunc_SetUnit; MakeUnitSetOrder then reads Enemy_ImportanceForUnitSet. Point
            // powers, faction power and surroundings above are refreshed on every call in either
            // mode.
            if (isfor_attack)
            {
                //攻撃するポイントはどこ？を調べる
                for (int i = 0; i < GameG_CL15.MapPoList.Count; i++) GameG_CL15.MapPoList[i].CalcImportanceForAttack(seiryoku, GameG_CL15.MapPoList);
            }
            else
            {
                //兵士を置くならポイントはどこ？兵力で最も重要視するのは、爆発兵士（カミツキ）の戦闘量である
                for (int i = 0; i < GameG_CL15.MapPoList.Count; i++) GameG_CL15.MapPoList[i].CalcImportanceForUnitSet(seiryoku);
            }
        }
        #endregion
        #region メソッド（AI：ユニット移動）

        /*==========================================================================*/
        /// <summary>
        ///  AIの移動処理
        /// </summary>
        /// <param name="seiryoku"></param>
        /// <param name="sdata"></param>
        /// <param name="polist"></param>
        /// <returns>動きがあったかどうかを返す（確認するとき再びポイントを調べる）</returns>
        /*==========================================================================*/
        public bool EnemyFunc_UnitMove(int seiryoku,SeiryokuParam sdata,List<MapPoint>polist)
        {
            // Becomes true once any order is carried out; Enemy_5 then recalculates importance
            // before placement so it sees the new positions.
            bool is_move=false;

            // MakeUnitMoveOrder clears E_Order first, so only orders for this faction and this map
            // state are walked.
            E_Think.MakeUnitMoveOrder(seiryoku,GameG_CL15.MapPoList);
            // Orders run in the order they were built, which is point-index order, and each one
            // moves at most one unit away from its base point.
            for (int i = 0; i < E_Think.E_Order.Count; i++)
            {
                SLG_MainTask.EnemyThinkController.EnemyOrder Order = E_Think.E_Order[i];

                //既に移動先に別のユニットがいる場合は移動しない（移動先に味方兵士がいる事が多いので）
                if (polist[Order.TargetPoint].Unit[Order.TargetPointPart].BaseUnitNum != CL15C.NOUNIT) continue;

                // All orders come from one snapshot, so two front-line points can name the same
                // empty slot; the occupancy check above lets only the first of them land.
                // Func_UnitMove also raises the moved unit's TurnEnd by one.
                Func_UnitMove(polist, Order.BasePoint, Order.BasePointPart, Order.TargetPoint, Order.TargetPointPart);

                is_move = true;
            }
            return is_move;
        }
        #endregion
        #region メソッド（AI：ユニット配置）

        /*==================================================*/
        /// <summary>
        ///  敵のユニットを配置する処理
        /// </summary>
        /// <param name="seiryoku"></param>
        /// <param name="sdata"></param>
        /// <param name="polist"></param>
        /*==================================================*/
        public void EnemyFunc_SetUnit(int seiryoku,SeiryokuParam sdata,List<MapPoint>polist)
        {
            // ulist aliases sdata.UnitList, and the BaseUnitListNum of each order indexes it both
            // for the unit number and for the cost charged.
            List<UnitParam>ulist=sdata.UnitList;
            // Orders from MakeUnitSetOrder carry TargetPoint but have BaseUnitListNum and
            // TargetPointPart at -1. CheckSetUnitFromList receives the order object itself, and
            // those fields are read only after it has returned true.
            E_Think.MakeUnitSetOrder(seiryoku,GameG_CL15.MapPoList);

            // The starting funds are kept so placement stops once more than half has been spent
            // this turn.
            int total_money = sdata.Money;
            // Orders are taken in sorted order, one per owned point; a point can end the turn with
            // nothing placed when its order is rejected.
            for (int i = 0; i < E_Think.E_Order.Count;i++)
            {
                int o_unitlist_num = -1;
                int o_unitnum = -1;

                // A rejected order costs nothing, and placement simply moves on to the next point.
                bool can_try_set = sdata.CheckSetUnitFromList(polist[E_Think.E_Order[i].TargetPoint], E_Think.E_Order[i], seiryoku);
                if (!can_try_set) continue;

                // Example of the half-budget stop: with 300 at the start, spending 120 and then 40
                // leaves 140, which is under 150, so the next accepted order returns at once.
                o_unitlist_num = E_Think.E_Order[i].BaseUnitListNum;
                // The unit number is taken before any placement, so it is the list unit's current
                // number even when the special unit ends up placed instead.
                o_unitnum = ulist[o_unitlist_num].CurUnitNum;

                //配置しようとしてもお金が圧倒的に足りなければ、配置をやめる
                if (sdata.Money < total_money / 2) return;
                //お金が足りない場合は、配置を終える
                if (ulist[E_Think.E_Order[i].BaseUnitListNum].CurCost > sdata.Money)
                {
                    // Returning ends placement for this turn at the first order whose unit costs
                    // more than the money left, even when later orders would use cheaper units.
                    return;
                }

                // The rate comes from the map-info row of the current scenario,
                // GameG_CL15.CurSyahon.
                int kurokiri_rate = CL15D.GetInt(CL15D.FORMAT.MAPINFO, 0, DMAPINFO.KUROIKIRI_HASSEI_RATE, GameG_CL15.CurSyahon);
                // The roll is made once per accepted order; its result only matters when the
                // target slot is still empty.
                bool can_set_rare_unit = JalvirixFunc.GetRandomTrue(kurokiri_rate);
                // This uses the non-short-circuit &, so the rare-unit roll runs for every order
                // whether or not the slot is empty.
                if (polist[E_Think.E_Order[i].TargetPoint].Unit[E_Think.E_Order[i].TargetPointPart].BaseUnitNum == CL15C.NOUNIT & can_set_rare_unit)
                {
                    // The special unit's number is drawn from just past UNIT_MAKOUSYOU_END up to
                    // the map's maximum. Its HP is reduced by the item value, with a minimum of
                    // 15.
                    int kuroikiri_unitnum = JalvirixFunc.GetRandomNum(CL15C.UNIT_MAKOUSYOU_END + 1, CL15D.GetInt(CL15D.FORMAT.MAPINFO, 0, DMAPINFO.KUROIKIRI_MAXNUM,GameG_CL15.CurSyahon)+1);
                    // The special unit's base HP also comes from the scenario's map-info row.
                    int kuroikiri_hp = CL15D.GetInt(CL15D.FORMAT.MAPINFO, 0, DMAPINFO.KUROIKIRI_HP, GameG_CL15.CurSyahon);
                    // The item's ItemSyoriCalc value is cut to an int before it is subtracted.
                    kuroikiri_hp -= (int)GameG_CL15.ItemList[(int)ItemParam.ITEM_NAME.Taiyou_No_Kagami].ItemSyoriCalc();
                    // Example: a base of 40 minus an item value of 30 gives 10, which is raised to
                    // 15.
                    if (kuroikiri_hp < 15) kuroikiri_hp = 15;

                    // The faction passed to SetUnit is GameG_CL15.CurSeiryoku, the same number
                    // Enemy_5 passes in as seiryoku.
                    CL15G.MapPoCont.SetUnit(E_Think.E_Order[i].TargetPoint, E_Think.E_Order[i].TargetPointPart, kuroikiri_unitnum, kuroikiri_hp, true, GameG_CL15.CurSeiryoku, GameG_CL15.PlayerSeiryoku);
                }
                else
                {
                    // GetKoyouHP gets null for its list argument here, while Main_4 passes
                    // GameG_CL15.UnitList when the player places a unit.
                    CL15G.MapPoCont.SetUnit(E_Think.E_Order[i].TargetPoint, E_Think.E_Order[i].TargetPointPart, o_unitnum, ulist[o_unitlist_num].GetKoyouHP(GameG_CL15.CurSeiryoku, GameG_CL15.PlayerSeiryoku, null), true, GameG_CL15.CurSeiryoku, GameG_CL15.PlayerSeiryoku);
                }

                // The cost of the planned list unit is charged even when the special unit is
                // placed instead.
                sdata.Money -= ulist[o_unitlist_num].CurCost;
                // Money falls by the cost read before this line, and ChangeCostRate(true) then
                // runs on the same list entry, so the new rate only affects later purchases.
                // EnemyFunc_Init calls ChangeCostRate(false) once per faction turn.
                sdata.UnitList[o_unitlist_num].ChangeCostRate(true);
            }
        }
        #endregion
        #region メソッド（AI：攻撃）

        /*========================================================================*/
        /// <summary>
        /// AIの攻撃関数
        /// （攻撃対象をセットしたら、後は呼ぶ必要はない）
        /// </summary>
        /// <param name="seiryoku">AIの勢力番号</param>
        /// <param name="polist"></param>
        /// <returns>-1：攻撃の予定が立たなかった、0：その場で戦闘済み、1：移動中、2：移動済み・・・すぐに攻撃へ</returns>
        /*========================================================================*/
        public int EnemyFunc_Attack(int syahon,int seiryoku,int move_x,int move_y, List<MapPoint>polist,List<SeiryokuParam>slist,bool isafter_moving)
        {
            // The method has two phases. The first call, with isafter_moving false, plans an
            // attack and either settles an AI-versus-AI battle or starts a pan; the second call,
            // after the pan, only loads the battle for EffectCalc.
            if (!isafter_moving)
            {
                // MakeAttackOrder rebuilds E_Order from scratch. Only E_Order[0] is used, and the
                // rest are dropped when the next call rebuilds the list.
                E_Think.MakeAttackOrder(seiryoku, GameG_CL15.PlayerSeiryoku, GameG_CL15.MapPoList);
                // -1 ends the attack loop in Enemy_5, which then goes on to moves and placement.
                if (E_Think.E_Order.Count == 0) return -1;

                // The first order is the most important one. Attacks on the player pan the map
                // first and finish later with isafter_moving true. Other targets are settled at
                // once.
                int to_seiryoku = polist[E_Think.E_Order[0].TargetPoint].CurSeiryoku;
                // The defender's faction is read before the battle, because a capture in SetResult
                // changes the owner of TargetPoint.
                if (to_seiryoku == GameG_CL15.PlayerSeiryoku)
                {
                    //マップを攻撃先に移動する
                    CL15G.MapMoveCont.SetMove(move_x, move_y, E_Think.E_Order[0].TargetPoint, polist);
                    // Returning 1 moves Enemy_5 to ENEMY_ATTACK_MOVING; E_Order stays untouched
                    // until the second call reads it.
                    return 1;
                }
                else
                {
                    //戦闘クラスにデータを渡す
                    B_Cont.SetParam(slist[seiryoku], slist[to_seiryoku], E_Think.E_Order[0].BasePoint, E_Think.E_Order[0].BasePointPart, E_Think.E_Order[0].TargetPoint, E_Think.E_Order[0].TargetPointPart, GameG_CL15.MapPoList);
                    // No frames are spent: every step is written to the map now, and B_Result
                    // keeps its entries until the next SetParam calls Init.
                    B_Cont.SetResult_ForEnemyBattle();

                    // 0 makes Enemy_5 loop: it recalculates the data and asks for another attack
                    // within the same frame.
                    return 0;
                }
            }
            else
            {
                // This continues the order from the earlier call. MakeAttackOrder has not run
                // again in between, so E_Order[0] is the same order.
                int to_seiryoku = polist[E_Think.E_Order[0].TargetPoint].CurSeiryoku;
                // SetParam only builds the steps here; Enemy_5 switches to ENEMY_ATTACK_PLAYER,
                // where EffectCalc plays and applies them.
                B_Cont.SetParam(slist[seiryoku], slist[to_seiryoku], E_Think.E_Order[0].BasePoint, E_Think.E_Order[0].BasePointPart, E_Think.E_Order[0].TargetPoint, E_Think.E_Order[0].TargetPointPart, GameG_CL15.MapPoList);
                // Enemy_5 does not act on this 2; it moves to ENEMY_ATTACK_PLAYER after this call
                // either way.
                return 2;
            }
        }
        #endregion




        #region メソッド（AI：利用）

        /// <summary>
        /// 隣接しているか調べる
        /// </summary>
        /// <param name="po1"></param>
        /// <param name="po2"></param>
        /// <returns></returns>
        private bool Func_CheckIsRinsetu(int syahon, int po1, int po2)
        {
            // Four link columns, LINK_0 to LINK_0 + 3, are read from po1's row in the scenario's
            // map table.
            for (int i = 0; i < 4; i++)
            {
                // Map columns 3–6 hold the four neighbours of a point.
                int cur_po = CL15D.GetInt(CL15D.FORMAT.MAP, syahon, DMAP.LINK_0 + i, po1);
                // Only po1's links are checked, so the answer depends on po2 being listed under
                // po1; Main_4 passes the carried unit's base point as po1.
                if (cur_po == po2) return true;
            }
            return false;
        }

        /*========================================================*/
        /// <summary>
        /// ユニット移動（ポイント移動やユニットを置いたとき）
        /// </summary>
        /// <param name="po_list"></param>
        /// <param name="po1"></param>
        /// <param name="popart1"></param>
        /// <param name="po2"></param>
        /// <param name="popart2"></param>
        /*========================================================*/
        public void Func_UnitMove(List<MapPoint> po_list, int po1, int popart1, int po2, int popart2)
        {
            // The unit is copied before the source is cleared. Moving a unit adds 1 to TurnEnd,
            // and TurnEnd 2 means it has finished acting.
            po_list[po2].Unit[popart2].Copy(po_list[po1].Unit[popart1]);
            po_list[po1].Unit[popart1].SetNoUnit();
            // The destination keeps the TurnEnd copied from the source plus one. Example: a fresh
            // unit at 0 moves and reaches 1, then an attack adds one more and it reaches 2, which
            // Main_4 and MakeUnitMoveOrder treat as finished.
            po_list[po2].Unit[popart2].TurnEnd += 1;
        }

        /*========================*/
        /// <summary>
        /// 勢力力を取得する
        /// </summary>
        /// <returns></returns>
        /*========================*/
        public void Func_CalcSeiryokuPower()
        {
            //各勢力の所持金は初期値に設定する
            for (int i = 0; i < GameG_CL15.SeiryokuList.Count; i++) GameG_CL15.SeiryokuList[i].Enemy_Power = GameG_CL15.SeiryokuList[i].Money;

            //各勢力の保有ポイント数分、資金をプラスする
            //各勢力の持つユニットの残りHP分をプラスする
            for (int i = 0; i < GameG_CL15.MapPoList.Count; i++)
            {
                // Points are counted by owner here without checking IsUse.
                int seiryoku = GameG_CL15.MapPoList[i].CurSeiryoku;
                // A point with no owner (-1) counts for no faction.
                if (seiryoku == -1) continue;

                // Example: 200 money, three owned points and units with HP 40 and 20 give 200 +
                // 150 + 60 + 30 = 440.
                GameG_CL15.SeiryokuList[seiryoku].Enemy_Power += 50;
                // This loop walks Unit.Length slots and skips the empty ones.
                for (int p = 0; p < GameG_CL15.MapPoList[i].Unit.Length; p++)
                {
                    if (GameG_CL15.MapPoList[i].Unit[p].BaseUnitNum == CL15C.NOUNIT) continue;
                    // HP is weighted by 1.5 and cut to an int per unit, so HP 15 adds 22, not
                    // 22.5.
                    GameG_CL15.SeiryokuList[seiryoku].Enemy_Power += (int)(GameG_CL15.MapPoList[i].Unit[p].CurHP * 1.5f);
                }
            }


            //勢力ごとに、プレイヤーの勢力と隣接するかどうかをチェックする
            for (int i = 0; i < GameG_CL15.SeiryokuList.Count; i++) GameG_CL15.SeiryokuList[i].IsNextToPlayerSeiryoku = false;
            // Every flag was cleared just above, so each call recomputes them from the current
            // owners.
            for (int i = 0; i < GameG_CL15.MapPoList.Count; i++)
            {

                //ポイントを使用していない・プレイヤーの勢力である場合は、調べる必要なし
                if (!GameG_CL15.MapPoList[i].IsUse) continue;
                // Unlike the power sum, this pass skips points whose IsUse is false, and points
                // the player owns cannot flag the player's own faction.
                if (GameG_CL15.MapPoList[i].CurSeiryoku == GameG_CL15.PlayerSeiryoku) continue;
                
                //隣接ポイントを調べ、プレイヤーの勢力が入っていたら、所属勢力にフラグを立てて対処完了
                for (int p = 0; p < GameG_CL15.MapPoList[i].NextPointNum.Count; p++)
                {
                    // NextPointNum holds point indices, with -1 standing for a missing link.
                    int p_num = GameG_CL15.MapPoList[i].NextPointNum[p];
                    if (p_num == -1) continue;
                    if (!GameG_CL15.MapPoList[p_num].IsUse) continue;

                    if (GameG_CL15.MapPoList[p_num].CurSeiryoku == GameG_CL15.PlayerSeiryoku)
                    {
                        // One neighbour held by the player is enough to flag the owning faction.
                        GameG_CL15.SeiryokuList[GameG_CL15.MapPoList[i].CurSeiryoku].IsNextToPlayerSeiryoku = true;
                        // break only stops the scan of this point's neighbours; other points of
                        // the same faction are still visited but can never clear the flag again.
                        break;
                    }
                }
            }
        }


        /*===================================================*/
        /// <summary>
        /// 勢力の保有ポイント数を取得する
        /// </summary>
        /// <param name="seiryoku"></param>
        /// <returns></returns>
        /*===================================================*/
        public int GetPointNum(int seiryoku)
        {
            // Counts every point in MapPoList whose owner equals seiryoku, with no IsUse filter.
            // Enemy_5 passes the player's count to ReviceGekihaAllData when a scenario ends.
            int num = 0;

            for (int i = 0; i < GameG_CL15.MapPoList.Count; i++)
            {
                if (GameG_CL15.MapPoList[i].CurSeiryoku == seiryoku) num++;
            }

            return num;
        }

        /*====================================*/
        /// <summary>
        /// 道具を獲得する
        /// </summary>
        /// <param name="item_snum"></param>
        /*====================================*/
        public void Func_GetItem(int item_snum)
        {
            // A mismatch only shows a message. The level is still raised.
            if (GameG_CL15.ItemList[item_snum].DataSNum != item_snum) MsgBox.Show("アイテム番号が不正です");

            // ItemList is indexed by item_snum directly, so item_snum must be a valid index into
            // it; each pickup raises Level by one.
            GameG_CL15.ItemList[item_snum].Level++;
            // The message goes to the info frame, whose status Main_4 checks each frame and lets
            // the player close with a click.
            CL15G.MI.SetInfoWakuMessage(GameG_CL15.ItemList[item_snum].Name + "を入手しました。", true);

        }
        #endregion
        #region サブクラス（AI兵力管理クラス）

        /*===================================================*/
        /// <summary>
        /// AIの思考を制御するクラス
        /// </summary>
        /*===================================================*/
        public class EnemyThinkController
        {
            /// <summary>
            /// E_Order is shared by all three Make methods and their callers. Each Make call clears
            /// it, and EnemyFunc_Attack relies on it surviving untouched between its two phases.
            /// </summary>
            public List<EnemyOrder> E_Order = null;

            #region コンストラクタ

            /*=================*/
            /// <summary>
            /// 勢力生成クラス
            /// </summary>
            /*=================*/
            public EnemyThinkController()
            {
                E_Order = new List<EnemyOrder>();
            }
            #endregion
            #region メソッド

            /*=================*/
            /// <summary>
            /// 初期化
            /// </summary>
            /*=================*/
            public void InitOrder()
            {
                E_Order.Clear();
            }

            /*===============================================*/
            /// <summary>
            /// 兵力を配置するオーダーを作成する
            /// </summary>
            /// <param name="seiryoku">勢力番号</param>
            /// <param name="po_list">ポイントデータ</param>
            /*===============================================*/
            public void MakeUnitSetOrder(int seiryoku, List<MapPoint> po_list)
            {
                // Starting from an empty list makes the orders describe only this faction and this
                // call.
                InitOrder();

                // One order is made per used point the faction owns, whatever its free slots;
                // CheckSetUnitFromList decides later whether anything fits.
                for (int i = 0; i < po_list.Count; i++)
                {
                    //現在使われていないポイントは無視する
                    if (!po_list[i].IsUse) continue;
                    //自分の勢力が治めているポイントを追加する
                    if (po_list[i].CurSeiryoku != seiryoku) continue;

                    // Importance is stored negated by this constructor. The descending sort below
                    // therefore puts the lowest raw importance first.
                    E_Order.Add(new SLG_MainTask.EnemyThinkController.EnemyOrder(-1, i, -1, -1, po_list[i].Enemy_ImportanceForUnitSet));
                }

                //重要度が高い順に並び替える（バブルソート）
                for (int i = 0; i < E_Order.Count; i++)
                {
                    // This is a bubble sort, kept stable by moving with remove and insert. Equal
                    // importances keep their point order.
                    for (int s = 0; s < E_Order.Count - 1 - i; s++)
                    {
                        // Example: raw importances 3, 1, 2 are stored as -3, -1, -2. The first
                        // pass swaps twice to give -1, -2, -3, so points are tried in raw order 1,
                        // 2, 3.
                        if (E_Order[s].Importance < E_Order[s + 1].Importance)
                        {
                            EnemyOrder change_data = E_Order[s];
                            E_Order.RemoveAt(s);
                            // Removing at s and inserting at s + 1 swaps the two neighbours in
                            // place.
                            E_Order.Insert(s + 1, change_data);
                        }
                    }
                }
            }


            /*==============================================================*/
            /// <summary>
            /// 兵力を移動させるオーダーを作成する
            /// </summary>
            /// <param name="seiryoku"></param>
            /// <param name="po_list"></param>
            /*==============================================================*/
            public void MakeUnitMoveOrder(int seiryoku, List<MapPoint> po_list)
            {
                // The list is cleared, and only move orders are added to it.
                InitOrder();

                // Each used point the faction owns that touches an enemy may add at most one
                // order.
                for (int i = 0; i < po_list.Count; i++)
                {
                    // cur_part is the slot to move from: slot 0 if it holds a unit that has not
                    // finished (TurnEnd other than 2), otherwise slot 1.
                    int cur_part = -1;

                    //現在使われていないポイントは無視する
                    if (!po_list[i].IsUse) continue;
                    //自分の勢力が治めているポイントを追加する
                    if (po_list[i].CurSeiryoku != seiryoku) continue;
                    //敵と隣接していない場合は、兵士の移動をしない
                    if (!po_list[i].IsNextEnemyPoint) continue;


                    //白紙でなく（UNIT_NO→0）、まだ操作していないユニットを探す

                    if (po_list[i].Unit[0].BaseUnitNum != CL15C.NOUNIT && po_list[i].Unit[0].TurnEnd != 2) cur_part = 0;
                    else if (po_list[i].Unit[1].BaseUnitNum != CL15C.NOUNIT && po_list[i].Unit[1].TurnEnd != 2) cur_part = 1;
                    else continue;//操作済みのユニットを持っている事が分かったので、処理する必要なし


                    //隣接しているポイントに兵力が無いかどうかを探す
                    int t_point = -1;
                    // t_part is not reset between neighbours. Once it is set, later neighbours use
                    // it as their target slot without checking it again.
                    int t_part = -1;
                    // Neighbours are scanned in NextPointNum order and the first fitting one wins.
                    // A destination must be the faction's own point and must also touch an enemy,
                    // so units only shift along the front line.
                    for (int s = 0; s < po_list[i].NextPointNum.Count; s++)
                    {
                        int next_po = po_list[i].NextPointNum[s];
                        if (next_po == -1) continue;

                        //敵と隣接していないポイントは見ない
                        if (!po_list[next_po].IsNextEnemyPoint) continue;
                        //味方のポイントでない場合は見ない
                        if (po_list[next_po].CurSeiryoku != seiryoku) continue;

                        //空いているユニットがあるかどうかを調べ、なければ次を調べる
                        if (po_list[next_po].Unit[0].BaseUnitNum == CL15C.NOUNIT) t_part = 0;
                        else if (po_list[next_po].Unit[1].BaseUnitNum == CL15C.NOUNIT) t_part = 1;

                        //空きがなければ、次を調べる
                        if (t_part == -1) continue;

                        // The neighbour is recorded only once a free slot was found, which keeps
                        // t_point and t_part describing the same destination.
                        t_point = next_po;
                        break;
                    }


                    //移動させるべき兵士が見つかったらオーダーを追加する
                    if (t_part != -1) E_Order.Add(new SLG_MainTask.EnemyThinkController.EnemyOrder(t_point, t_part, i, cur_part, -1,-1f));
                }
            }


            /*==============================================================*/
            /// <summary>
            /// 攻撃するオーダーを作成する
            /// </summary>
            /// <param name="seiryoku"></param>
            /// <param name="p_seiryoku">プレイヤーの勢力番号</param>
            /// <param name="polist"></param>
            /*==============================================================*/
            public void MakeAttackOrder(int seiryoku, int p_seiryoku, List<MapPoint> polist)
            {
                // E_Order is cleared here and is replaced by a sorted copy at the end of the
                // method.
                InitOrder();
                //攻撃すべきポイントをピックアップする
                for (int i = 0; i < polist.Count; i++)
                {
                    //使われていないポイントは考慮しない
                    if (!polist[i].IsUse) continue;
                    //自分の勢力のポイント以外は見ない
                    if (polist[i].CurSeiryoku != seiryoku) continue;


                    // is_ignore collects the skip decision from the threshold rules below.
                    bool is_ignore = false;


                    //攻撃先が無い場合は攻撃しない
                    int to_point = polist[i].Enemy_AttackTargetPoint;
                    // Enemy_AttackTargetPoint is -1 when the point has no target to attack.
                    if (to_point == -1) continue;

                    // The threshold depends on the situation. Attacks on the player need at least
                    // -0.2, and below 0.2 they pass 80% of the time. Factions that border the
                    // player attack at 0.2 or more, at a 50% chance. Others attack at 0.4 or 0.2.
                    if (polist[to_point].CurSeiryoku == GameG_CL15.PlayerSeiryoku)
                    {
                        // Example: an importance of 0.1 against the player is not under -0.2, so
                        // the 80% roll decides and the point attacks in about 20% of calls. The
                        // roll is made even when importance is 0.2 or more, where it has no
                        // effect.
                        if (polist[i].Enemy_ImportanceForAttackPoint < -0.2f) is_ignore = true;
                        else if (JalvirixFunc.GetRandomTrue(80) && polist[i].Enemy_ImportanceForAttackPoint < 0.2f) is_ignore = true;
                    }
                    else if (GameG_CL15.SeiryokuList[GameG_CL15.MapPoList[to_point].CurSeiryoku].IsNextToPlayerSeiryoku)
                    {
                        //攻撃できるポイント（重要度）にプレイヤー担当のポイントがあり、かつプレイヤーと隣接している場合は、全力で攻める

                        if (polist[i].Enemy_ImportanceForAttackPoint < 0.2f) is_ignore = true;
                        else if (JalvirixFunc.GetRandomTrue(50)) is_ignore = true;
                    }
                    else if (GameG_CL15.SeiryokuList[seiryoku].IsNextToPlayerSeiryoku)
                    {
                        // This branch covers a target faction that does not border the player
                        // while the attacking faction does. Example: importance 0.3 is under 0.4,
                        // so the point is skipped.
                        if (polist[i].Enemy_ImportanceForAttackPoint < 0.4f) is_ignore = true;
                    }
                    else
                    {
                        //弱い敵からポイントを弱めて行く
                        if (polist[i].Enemy_ImportanceForAttackPoint < 0.2f) is_ignore = true;
                    }
                    if (is_ignore) continue;

                    // Each slot with power is weighed on its own, so both slots of one point can
                    // add an order against the same target.
                    for (int p = 0; p < polist[i].Enemy_PointPartPower.Length; p++)
                    {
                        // Zero or negative power means the slot has nothing to attack with.
                        if (polist[i].Enemy_PointPartPower[p] <= 0) continue;

                        //すでに攻撃済みの場合は、見ない
                        if (polist[i].Unit[p].TurnEnd == 2) continue;

                        // A slot attacks only when its power is more than half of the target
                        // point's total. Example: target power 100 needs more than 50.
                        if (polist[i].Enemy_PointPartPower[p] > polist[to_point].Enemy_PointPower / 2) E_Order.Add(new SLG_MainTask.EnemyThinkController.EnemyOrder(SLG_MainTask.EnemyThinkController.EnemyOrder.TYPE.ATTACK, i, p, polist[i].Enemy_AttackTargetPoint, polist[i].Enemy_AttackTargetPointPart));
                    }
                }
                // This is an insertion sort by the base point's attack importance, highest first.
                // Orders with equal importance stay in their build order.
                List<EnemyOrder> change_list = E_Order;

                // change_list keeps the unsorted orders, and E_Order becomes the sorted output.
                E_Order = new List<EnemyOrder>();
                for (int go = 0; go < change_list.Count; go++)
                {
                    // Sorting compares the importance of each order's base point, not of its
                    // target point.
                    int count_point = change_list[go].BasePoint;

                    if (go == 0) E_Order.Add(change_list[0]);
                    else
                    {
                        //自分よりも低い値のところに差し込む
                        for (int stop = 0; stop < E_Order.Count; stop++)
                        {
                            int diffence_point = E_Order[stop].BasePoint;

                            // The strict comparison inserts a new order before the first entry
                            // with lower importance, so a tie goes after the entries already
                            // placed.
                            if (polist[diffence_point].Enemy_ImportanceForAttackPoint < polist[count_point].Enemy_ImportanceForAttackPoint)
                            {
                                E_Order.Insert(stop, change_list[go]);
                                break;
                            }

                            // Reaching the last entry without finding a lower one appends at the
                            // end. Example: base importances 0.5, 0.8, 0.5 in build order come out
                            // as 0.8, 0.5, 0.5, with the two 0.5 orders kept in build order.
                            if (stop == E_Order.Count - 1)
                            {
                                E_Order.Add(change_list[go]);
                                break;
                            }
                        }
                    }
                }
            }
            #endregion
            #region サブクラス（敵の思考命令クラス）

            /*===================================================*/
            /// <summary>
            /// AIとして考えた命令を記憶するクラス
            /// </summary>
            /*===================================================*/
            public class EnemyOrder
            {
                #region 定義

                /*==========*/
                /// <summary>
                /// 命令の種類
                /// </summary>
                /*==========*/
                public enum TYPE
                {
                    /// <summary>
                    /// MOVE is the default Type and is also set by the move-order constructor.
                    /// </summary>
                    MOVE,
                    /// <summary>
                    /// Set by the constructor that takes a unit-list index, which MakeUnitSetOrder
                    /// uses.
                    /// </summary>
                    UNITSET,
                    UNITMOVE,
                    /// <summary>
                    /// MakeAttackOrder passes ATTACK explicitly through the TYPE constructor.
                    /// </summary>
                    ATTACK,
                }
                #endregion
                #region 変数

                public int OrderCount = -1;


                public TYPE Type = TYPE.MOVE;
                /// <summary>
                /// BasePoint and BasePointPart name the acting point and slot; -1 means the
                /// constructor used did not set them.
                /// </summary>
                public int BasePoint = -1;
                /// <summary>
                /// TargetPoint and TargetPointPart name the point and slot the order acts on.
                /// </summary>
                public int TargetPoint = -1;
                public int BasePointPart = -1;
                public int TargetPointPart = -1;
                /// <summary>
                /// Index into the faction's UnitList for placement orders; the other constructors
                /// leave it at -1.
                /// </summary>
                public int BaseUnitListNum = -1;
                /// <summary>
                /// Only MakeUnitSetOrder sorts on Importance; attack orders keep the default -1.
                /// </summary>
                public float Importance = -1f;
                #endregion
                #region コンストラクタ

                /*=================*/
                /// <summary>
                /// 兵力移動の命令を作る/即時判断用コンストラクタ
                /// </summary>
                /*=================*/
                public EnemyOrder(TYPE type, int b_po, int b_popart, int t_po, int t_popart)
                {
                    Type = type;
                    BasePoint = b_po;
                    BasePointPart = b_popart;
                    TargetPoint = t_po;
                    TargetPointPart = t_popart;
                }

                /*=================*/
                /// <summary>
                /// ユニットリスト情報の記入方法・ユニット設置の命令を作る
                /// </summary>
                /*=================*/
                public EnemyOrder(int ulist_num, int t_po, int t_popart, int ordercount, float importance)
                {
                    // The unit-set constructor leaves BasePoint and BasePointPart at -1.
                    Type = TYPE.UNITSET;
                    BaseUnitListNum = ulist_num;

                    TargetPoint = t_po;
                    TargetPointPart = t_popart;
                    OrderCount = ordercount;
                    Importance = -importance;
                }

                /*=================*/
                /// <summary>
                /// ユニット移動の命令を作る
                /// </summary>
                /*=================*/
                public EnemyOrder(int t_po, int t_popart, int base_po, int base_popart, int ordercount, float importance)
                {
                    // The move constructor takes the target first and the base second, the reverse
                    // of the TYPE constructor's order.
                    Type = TYPE.MOVE;
                    TargetPoint = t_po;
                    TargetPointPart = t_popart;
                    BasePoint = base_po;
                    BasePointPart = base_popart;
                    OrderCount = ordercount;
                    Importance = importance;
                }
                #endregion
            }
            #endregion
        }
        #endregion
        #region サブクラス（戦闘コントロールクラス）

        /*=========================================================*/
        /// <summary>
        /// 戦闘の制御を行うクラス
        /// </summary>
        /*=========================================================*/
        public class BattleController
        {
            /// <summary>
            /// Index of the BattleResult step being played; EffectCalc moves it forward and Init
            /// sets it back to 0.
            /// </summary>
            public int CurResult = 0;
            /// <summary>
            /// Seconds gathered toward the next 0.1 s tick, or toward the 0.5 s wait in
            /// POINT_MOVE_AFTERDIFFENCE.
            /// </summary>
            private float Timer0 = 0.0f;
            /// <summary>
            /// Count of 0.1 s ticks in the flash steps; EffectDraw reads its parity to blink the
            /// marks.
            /// </summary>
            private int Timer1 = 0;
            /// <summary>
            /// The ordered steps of one battle, filled by SetParam and emptied by Init.
            /// </summary>
            public List<BattleResult> B_Result = null;

            #region コンストラクタ

            /*=================*/
            /// <summary>
            /// 
            /// </summary>
            /*=================*/
            public BattleController()
            {
                B_Result = new List<BattleResult>();
            }
            #endregion
            #region メソッド

            /*=================*/
            /// <summary>
            /// （リセット）
            /// </summary>
            /*=================*/
            public void Init()
            {
                // End clears each result's CounterPoint list before the results are dropped; all
                // counters of one point attack share the same list object.
                for (int i = 0; i < B_Result.Count; i++) B_Result[i].End();
                B_Result.Clear();
                CurResult = 0;
                // Both timers at zero is how EffectCalc spots the first frame of a step, so every
                // new battle starts with a fresh first frame.
                Timer0 = 0.0f;
                Timer1 = 0;
            }

            /*=====================================================*/
            /// <summary>
            /// 戦闘描画計算処理
            /// </summary>
            /// <param name="polist"></param>
            /// <returns>true:戦闘終了、false:戦闘継続中</returns>
            /*=====================================================*/
            public bool EffectCalc(int syahon, List<MapPoint> polist)
            {
                // An empty list counts as finished, so a caller waiting on EffectCalc never
                // stalls.
                if (B_Result.Count == 0) return true;

                // Each result is played over several frames. CurResult moves forward only when a
                // step's timer or effect finishes, and every exit resets the timers through Init.
                switch (B_Result[CurResult].Type)
                {
                    // Unopposed capture: a flash, then the move animation starts and CurResult
                    // advances to LAST_UNITMOVE.
                    case BattleResult.TYPE.POINT_ATTAKCPOINT_NOUNIT:

                        //ポイント攻撃SE
                        if (Timer0 == 0.0f && Timer1 == 0) CL15G.Sound.Play_SLGSound(CL15SoundControler.SLG_SOUND.POINT_ATTACK);

                        // The flash runs in 0.1 s ticks. 12 ticks give about 1.2 s. An odd Timer1
                        // tells EffectDraw to draw the red marks, so they blink.
                        Timer0 += GV.P_Timer.GetDeltaTime();
                        if (Timer0 >= 0.1f)
                        {
                            Timer1 += 1;
                            // Subtracting keeps the leftover. Example: a 0.25 s frame adds one
                            // tick and leaves 0.15 s for later; at most one tick is added per
                            // frame.
                            Timer0 -= 0.1f;
                        }

                        if (Timer1 >= 12)
                        {
                            // Both timers go back to 0 so the next step sees its first frame.
                            Timer0 = 0.0f;
                            Timer1 = 0;

                            // The base unit is read live; it has not moved yet, because only
                            // LAST_UNITMOVE's SetResult moves it in the map data.
                            int base_unit = polist[B_Result[CurResult].BasePoNum].Unit[B_Result[CurResult].BasePoPartNum].BaseUnitNum;

                            // Only the animation starts here; LAST_UNITMOVE waits for it through
                            // UMark.IsUnitMoveing before changing the map.
                            CL15G.UMark.SetUnitMove(syahon, B_Result[CurResult].BasePoNum, B_Result[CurResult].BasePoPartNum, B_Result[CurResult].TargetPoNum, B_Result[CurResult].TargetPoPartNum[0], base_unit);
                            CurResult += 1;
                        }
                        break;
                    // Point attack with counters: the same 12-tick flash, with the counter points
                    // blinking as well in EffectDraw; no map change happens in this step.
                    case BattleResult.TYPE.POINT_ATTACKPOINT:

                        //ポイント攻撃SE
                        if (Timer0 == 0.0f && Timer1 == 0) CL15G.Sound.Play_SLGSound(CL15SoundControler.SLG_SOUND.POINT_ATTACK);

                        Timer0 += GV.P_Timer.GetDeltaTime();
                        if (Timer0 >= 0.1f)
                        {
                            Timer1 += 1;
                            Timer0 -= 0.1f;
                        }

                        if (Timer1 >= 12)
                        {
                            Timer0 = 0.0f;
                            Timer1 = 0;
                            CurResult += 1;
                        }
                        break;
                    case BattleResult.TYPE.UNIT_ATTACK:
                        // On the first frame the effect and the attack sound start, keyed by the
                        // attacker captured when the step was built.
                        if (Timer0 == 0.0f && Timer1 == 0)
                        {
                            int prevunit = B_Result[CurResult].BaseUnit_Prev;
                            // The result object itself goes to AddBattleEffect; EffectCalc only
                            // reads its IsEndBattleEffect_Ref flag.
                            CL15G.UMark.AddBattleEffect(syahon, B_Result[CurResult].TargetPoNum, B_Result[CurResult].TargetPoPartNum[0], prevunit, B_Result[CurResult]);

                            CL15G.Sound.Play_BattleAttack(prevunit);
                            

                        }

                        // Once Timer0 is above 0, the first-frame block above is not entered again
                        // for this step.
                        Timer0 += GV.P_Timer.GetDeltaTime();
                        if (B_Result[CurResult].IsEndBattleEffect_Ref)
                        {
                            // Timer0 goes back to 0, and Timer1 is still 0, so the next step's
                            // first frame is detected.
                            Timer0 = 0.0f;

                            // The predicted HP, status and heal are written to the map only when
                            // the effect ends.
                            B_Result[CurResult].SetResult(GameG_CL15.MapPoList, CL15G.SLG_Main_Ref);
                            // The damage number uses the damage worked out when the result was
                            // built.
                            CL15G.UMark.AddDamageDraw(syahon, B_Result[CurResult].TargetPoNum, B_Result[CurResult].TargetPoPartNum[0], B_Result[CurResult].R_TargetUnitDamage[0], false);

                            // Heal numbers are shown only for base slots that actually received
                            // some.
                            if (B_Result[CurResult].R_HealAmount_Base != null)
                            {
                                for (int i = 0; i < 2; i++)
                                {
                                    if (B_Result[CurResult].R_HealAmount_Base[i] > 0) CL15G.UMark.AddDamageDraw(syahon, B_Result[CurResult].BasePoNum, i, B_Result[CurResult].R_HealAmount_Base[i], true);
                                }
                            }

                            CurResult += 1;
                        }
                        break;
                    case BattleResult.TYPE.UNIT_RENKEI_ATTACK:

                        BattleResult r = B_Result[CurResult];
                        bool is_down = false;
                        int renkei_target = r.TargetPoPartNum[0];
                        // The chain target may already be gone. A slot of 2 is retargeted to
                        // whichever unit survives, and a point that is fully emptied skips the
                        // chain.
                        if (r.TargetPoPartNum[0] != 2)
                        {
                            // For a single slot, the chain is skipped when the earlier hit has
                            // already emptied that slot.
                            if (GameG_CL15.MapPoList[r.TargetPoNum].Unit[renkei_target].BaseUnitNum == CL15C.NOUNIT)
                            {
                                // Advancing without touching the timers leaves them at 0, so the
                                // next step starts with a fresh first frame.
                                CurResult += 1;
                                is_down = true;
                            }
                        }
                        else
                        {
                            if (GameG_CL15.MapPoList[r.TargetPoNum].Unit[0].BaseUnitNum == CL15C.NOUNIT && GameG_CL15.MapPoList[r.TargetPoNum].Unit[1].BaseUnitNum == CL15C.NOUNIT)
                            {
                                CurResult += 1;
                                is_down = true;
                            }
                            else if (GameG_CL15.MapPoList[r.TargetPoNum].Unit[0].BaseUnitNum == CL15C.NOUNIT) renkei_target = 1; else renkei_target = 0;
                        }
                        // The skipped chain does nothing else in this frame.
                        if (is_down) break;
                        if (Timer0 == 0.0f && Timer1 == 0)
                        {
                            int prevunit = -1;
                            // The chained attacker is the base point's other slot, read live
                            // rather than from BaseUnit_Prev.
                            if (B_Result[CurResult].BasePoPartNum == 0) prevunit = GameG_CL15.MapPoList[B_Result[CurResult].BasePoNum].Unit[1].BaseUnitNum;
                            else prevunit = GameG_CL15.MapPoList[B_Result[CurResult].BasePoNum].Unit[0].BaseUnitNum;

                            // The effect uses renkei_target, which may differ from TargetPoPartNum
                            // after the retarget above.
                            CL15G.UMark.AddBattleEffect(syahon, B_Result[CurResult].TargetPoNum, renkei_target, prevunit, B_Result[CurResult]);

                            CL15G.Sound.Play_BattleAttack(prevunit);

                            
                        }

                        Timer0 += GV.P_Timer.GetDeltaTime();
                        if (B_Result[CurResult].IsEndBattleEffect_Ref)
                        {
                            Timer0 = 0.0f;

                            B_Result[CurResult].SetResult(GameG_CL15.MapPoList, CL15G.SLG_Main_Ref);
                            // The damage number is placed on the same retargeted slot.
                            CL15G.UMark.AddDamageDraw(syahon, B_Result[CurResult].TargetPoNum, renkei_target, B_Result[CurResult].R_TargetUnitDamage[0], false);

                            if (B_Result[CurResult].R_HealAmount_Base != null)
                            {
                                for (int i = 0; i < 2; i++)
                                {
                                    if (B_Result[CurResult].R_HealAmount_Base[i] > 0) CL15G.UMark.AddDamageDraw(syahon, B_Result[CurResult].BasePoNum, i, B_Result[CurResult].R_HealAmount_Base[i], true);
                                }
                            }

                            CurResult += 1;
                        }
                        break;
                    // Area attack on both slots: one effect per slot, but a single attack sound.
                    case BattleResult.TYPE.UNIT_ATTACK_MULTI:

                        if (Timer0 == 0.0f && Timer1 == 0)
                        {
                            int prevunit = B_Result[CurResult].BaseUnit_Prev;
                            for (int i = 0; i < 2; i++) CL15G.UMark.AddBattleEffect(syahon, B_Result[CurResult].TargetPoNum, i, prevunit, B_Result[CurResult]);

                            CL15G.Sound.Play_BattleAttack(prevunit);
                        }

                        Timer0 += GV.P_Timer.GetDeltaTime();
                        if (B_Result[CurResult].IsEndBattleEffect_Ref)
                        {
                            Timer0 = 0.0f;

                            B_Result[CurResult].SetResult(GameG_CL15.MapPoList, CL15G.SLG_Main_Ref);
                            // Both slots always get a damage number, including a slot whose unit
                            // died in this hit.
                            for (int i = 0; i < 2; i++) CL15G.UMark.AddDamageDraw(syahon, B_Result[CurResult].TargetPoNum, B_Result[CurResult].TargetPoPartNum[i], B_Result[CurResult].R_TargetUnitDamage[i], false);

                            if (B_Result[CurResult].R_HealAmount_Base != null)
                            {
                                for (int i = 0; i < 2; i++)
                                {
                                    if (B_Result[CurResult].R_HealAmount_Base[i] > 0) CL15G.UMark.AddDamageDraw(syahon, B_Result[CurResult].BasePoNum, i, B_Result[CurResult].R_HealAmount_Base[i], true);
                                }
                            }

                            CurResult += 1;
                        }
                        break;
                    // Counter by the attacked unit: the effect plays on the attacker's slot, and
                    // TargetUnit_Prev[0] names the countering unit as it was when the step was
                    // built.
                    case BattleResult.TYPE.UNIT_DIFFENCE:
                        if (Timer0 == 0.0f && Timer1 == 0)
                        {
                            int prevunit = B_Result[CurResult].TargetUnit_Prev[0];
                            CL15G.UMark.AddBattleEffect(syahon, B_Result[CurResult].BasePoNum, B_Result[CurResult].BasePoPartNum, prevunit, B_Result[CurResult]);

                            CL15G.Sound.Play_BattleAttack(prevunit);
                        }

                        Timer0 += GV.P_Timer.GetDeltaTime();
                        if (B_Result[CurResult].IsEndBattleEffect_Ref)
                        {
                            Timer0 = 0.0f;

                            B_Result[CurResult].SetResult(GameG_CL15.MapPoList, CL15G.SLG_Main_Ref);
                            // R_BaseUnitDamage is the damage the attacker took from the counter.
                            CL15G.UMark.AddDamageDraw(syahon, B_Result[CurResult].BasePoNum, B_Result[CurResult].BasePoPartNum, B_Result[CurResult].R_BaseUnitDamage, false);

                            CurResult += 1;
                        }
                        break;
                    // A counter from a neighbouring point; TargetPoNum here is that counter point,
                    // not the point being captured.
                    case BattleResult.TYPE.POINT_DIFFENCE:
                        if (Timer0 == 0.0f && Timer1 == 0)
                        {
                            int prevunit = B_Result[CurResult].TargetUnit_Prev[0];
                            CL15G.UMark.AddBattleEffect(syahon, B_Result[CurResult].BasePoNum, B_Result[CurResult].BasePoPartNum, prevunit, B_Result[CurResult]);

                            CL15G.Sound.Play_BattleAttack(prevunit);
                        }

                        Timer0 += GV.P_Timer.GetDeltaTime();
                        if (B_Result[CurResult].IsEndBattleEffect_Ref)
                        {
                            Timer0 = 0.0f;

                            B_Result[CurResult].SetResult(GameG_CL15.MapPoList, CL15G.SLG_Main_Ref);
                            CL15G.UMark.AddDamageDraw(syahon, B_Result[CurResult].BasePoNum, B_Result[CurResult].BasePoPartNum, B_Result[CurResult].R_BaseUnitDamage, false);

                            // When the counters bring the attacker to 0, the battle ends here. The
                            // following move and capture steps are never played.
                            if (B_Result[CurResult].IsNeedNext) CurResult += 1;
                            else
                            {
                                Init();
                                return true;
                            }
                        }
                        break;
                    // After the last counter the unit waits 0.5 s, then its move animation starts;
                    // the next step completes the move in the map data.
                    case BattleResult.TYPE.POINT_MOVE_AFTERDIFFENCE:

                        Timer0 += GV.P_Timer.GetDeltaTime();

                        if (Timer0 >= 0.5f)
                        {
                            Timer0 = 0.0f;

                            int base_unit = polist[B_Result[CurResult].BasePoNum].Unit[B_Result[CurResult].BasePoPartNum].BaseUnitNum;

                            CL15G.UMark.SetUnitMove(syahon, B_Result[CurResult].BasePoNum, B_Result[CurResult].BasePoPartNum, B_Result[CurResult].TargetPoNum, B_Result[CurResult].TargetPoPartNum[0], base_unit);
                            CurResult += 1;
                        }
                        break;
                    // The capture waits for the move animation, then plays the clear sound,
                    // applies the move and the owner change, and ends the battle.
                    case BattleResult.TYPE.LAST_UNITMOVE:
                        //UMarkクラスにより表示中の場合は終了させる
                        if (!CL15G.UMark.IsUnitMoveing())
                        {
                            CL15G.Sound.Play_SLGSound(CL15SoundControler.SLG_SOUND.POINT_CLEAR);
                            B_Result[CurResult].SetResult(GameG_CL15.MapPoList, CL15G.SLG_Main_Ref);
                            // Init runs right after SetResult and clears B_Result, so EffectDraw
                            // draws nothing more for this battle.
                            Init();
                            return true;
                        }
                        break;
                    default :
                        MsgBox.Show("未実装の攻撃処理です：" + B_Result[CurResult].Type.ToString());
                        
                        break;
                }

                //戦闘の統計が終了した場合
                if (CurResult >= B_Result.Count)
                {
                    // Reached when the last step advanced CurResult past the end, as in battles
                    // with no LAST_UNITMOVE step.
                    Init();
                    return true;
                }
                // false keeps the caller in its battle mode for another frame.
                return false;
            }

            /*====================================================*/
            /// <summary>
            /// 戦闘のデータを端折って強制的に結果を導き出す
            /// </summary>
            /*====================================================*/
            public void SetResult_ForEnemyBattle()
            {
                // AI-versus-AI battles skip the animation. The results are applied at once, in
                // order, and stop where a counter leaves the attacker at 0, as EffectCalc does.
                for (int i = 0; i < B_Result.Count; i++)
                {
                    // SetResult receives CL15G.SLG_Main_Ref so a LAST_UNITMOVE step can move the
                    // unit through Func_UnitMove.
                    B_Result[i].SetResult(GameG_CL15.MapPoList, CL15G.SLG_Main_Ref);
                    if (!B_Result[i].IsNeedNext) break;
                }
            }

            /*=============================================*/
            /// <summary>
            /// 美術戦闘描画処理
            /// </summary>
            /// <param name="mapmove_x"></param>
            /// <param name="mapmove_y"></param>
            /// <param name="polist"></param>
            /*=============================================*/
            public void EffectDraw(int mapmove_x, int mapmove_y, List<MapPoint> polist)
            {
                if (B_Result.Count == 0) return;

                // This index reads the same CurResult as EffectCalc. Since EffectCalc calls Init
                // when it finishes, B_Result is empty, and the early return covers it.
                switch (B_Result[CurResult].Type)
                {
                    case BattleResult.TYPE.POINT_ATTAKCPOINT_NOUNIT:
                        // Odd ticks draw and even ticks do not, so over 12 ticks the marks appear
                        // six times.
                        if (Timer1 % 2 == 1)
                        {
                            // The attacker's own slot is marked first.
                            int base_po = B_Result[CurResult].BasePoNum;
                            int base_popart = B_Result[CurResult].BasePoPartNum;
                            // Each slot is drawn 41 pixels to the right of slot 0, with a 3-pixel
                            // inset.
                            CL15G.UMark.DrawFront(polist[base_po].Posi_X + mapmove_x + 3 + base_popart * 41, polist[base_po].Posi_Y + mapmove_y + 3, UnitMark.FRONT_TEX.RED, 255);

                            // The same locals are reused for the target slot.
                            base_po = B_Result[CurResult].TargetPoNum;
                            base_popart = B_Result[CurResult].TargetPoPartNum[0];
                            CL15G.UMark.DrawFront(polist[base_po].Posi_X + mapmove_x + 3 + base_popart * 41, polist[base_po].Posi_Y + mapmove_y + 3, UnitMark.FRONT_TEX.RED, 255);
                        }
                        break;
                    case BattleResult.TYPE.POINT_ATTACKPOINT:
                        if (Timer1 % 2 == 1)
                        {
                            int base_po = B_Result[CurResult].BasePoNum;
                            int base_popart = B_Result[CurResult].BasePoPartNum;
                            CL15G.UMark.DrawFront(polist[base_po].Posi_X + mapmove_x + 3 + base_popart * 41, polist[base_po].Posi_Y + mapmove_y + 3, UnitMark.FRONT_TEX.RED, 255);

                            base_po = B_Result[CurResult].TargetPoNum;
                            base_popart = B_Result[CurResult].TargetPoPartNum[0];
                            CL15G.UMark.DrawFront(polist[base_po].Posi_X + mapmove_x + 3 + base_popart * 41, polist[base_po].Posi_Y + mapmove_y + 3, UnitMark.FRONT_TEX.RED, 255);

                            // CounterPoint holds (point, slot) pairs from IsCounterPointAttack, so
                            // every counter unit blinks together during the flash.
                            List<Point> counter_points = B_Result[CurResult].CounterPoint;//counterの順方向アップなし
                            for (int i = 0; i < counter_points.Count; i++)
                            {
                                base_po = counter_points[i].X;
                                base_popart = counter_points[i].Y;
                                CL15G.UMark.DrawFront(polist[base_po].Posi_X + mapmove_x + 3 + base_popart * 41, polist[base_po].Posi_Y + mapmove_y + 3, UnitMark.FRONT_TEX.RED, 255);
                            }
                        }
                        break;
                    // UMark.DrawBattleEffect, called after EffectDraw by Main_4 and Enemy_5, draws
                    // the unit-battle steps.
                    case BattleResult.TYPE.UNIT_ATTACK:
                        //演出は別枠で行う
                        break;
                    case BattleResult.TYPE.UNIT_ATTACK_MULTI:
                        //演出は別枠で行う
                        break;
                    case BattleResult.TYPE.UNIT_RENKEI_ATTACK:

                        //演出は別枠で行う
                        break;
                    case BattleResult.TYPE.UNIT_DIFFENCE:
                        //演出は別枠で行う
                        break;
                    case BattleResult.TYPE.POINT_DIFFENCE:
                        //演出は別枠で行う
                        break;
                    // Nothing blinks during the wait; the move that follows is drawn by
                    // UMark.DrawUnitMove.
                    case BattleResult.TYPE.POINT_MOVE_AFTERDIFFENCE:
                        //何もしない
                        break;
                    case BattleResult.TYPE.LAST_UNITMOVE:
                        //何もしない
                        break;
                    default:
                        MsgBox.Show("未実装の攻撃処理です：" + B_Result[CurResult].Type.ToString());
                        break;
                }
            }
            #endregion
            #region メソッド（戦闘データ作成）

            /*============================================================================*/
            /// <summary>
            /// 戦闘処理を始める前の初期設定
            /// </summary>
            /// <param name="b_seiryoku"></param>
            /// <param name="t_seiryoku"></param>
            /// <param name="o_po"></param>
            /// <param name="t_po"></param>
            /*============================================================================*/
            public void SetParam(SeiryokuParam b_seiryoku, SeiryokuParam t_seiryoku, int b_po, int b_popart, int t_po, int t_popart, List<MapPoint> po_list)
            {
                // Init clears any previous battle, including results left over from
                // SetResult_ForEnemyBattle.
                Init();

                //振り分け
                int battle_type = CheckBattle_Type(b_po, b_popart, t_po, t_popart, po_list);
                // battle_type is -1 for an empty target point, 2 for an area attack on two units,
                // or 0 or 1 for the single target slot.
                switch (battle_type)
                {
                    case -1:

                        //城への攻撃でカウンター攻撃が走る必要があるかを判定する・ポイント攻撃は、相手の場所が間接攻撃でも反撃を受ける
                        List<Point> countre_po = IsCounterPointAttack(t_po, po_list);
                        // POINT_ATTACK comes from the unit table row of the attacking unit.
                        int point_attack = CL15D.GetInt(CL15D.FORMAT.UNIT, 0, DUNIT.POINT_ATTACK, po_list[b_po].Unit[b_popart].BaseUnitNum);

                        // When there are no defenders nearby, or when the attacker's point-attack
                        // value is 10 or more, the counters are skipped and the capture goes
                        // straight through.
                        if (countre_po.Count != 0 && point_attack < 10)
                        {
                            // This is the point attack with counters. The sequence is the attack
                            // flash, one counter per defending unit nearby, then the move and the
                            // final capture.
                            B_Result.Add(new BattleResult(BattleResult.TYPE.POINT_ATTACKPOINT, b_po, b_popart, t_po, t_popart, countre_po, po_list, null, false, 1.0f,0,UnitParam.UNIT_STATUS.NORMAL,null));
                            // Each counter is built against the previous step. For i == 0 that is
                            // the POINT_ATTACKPOINT step, whose R_BaseUnitHP is still -1, which is
                            // why the first counter reads the live HP instead.
                            for (int i = 0; i < countre_po.Count; i++)
                            {
                                bool is_nocalc_hp = true;
                                // Only the first counter reads the attacker's live HP. Each later
                                // one chains off the previous result's HP.
                                if (i == 0) is_nocalc_hp = false;

                                //反撃する兵士の攻撃
                                B_Result.Add(new BattleResult(BattleResult.TYPE.POINT_DIFFENCE, b_po, b_popart, countre_po[i].X, countre_po[i].Y, countre_po, po_list, B_Result[B_Result.Count - 1], is_nocalc_hp, 1.0f,0,UnitParam.UNIT_STATUS.NORMAL,null));
                            }

                            //攻撃終了後に移動する
                            B_Result.Add(new BattleResult(BattleResult.TYPE.POINT_MOVE_AFTERDIFFENCE, b_po, b_popart, t_po, t_popart));
                            // The move and capture steps are always added; when a counter drops
                            // the attacker to 0, EffectCalc and SetResult_ForEnemyBattle stop
                            // before reaching them.
                            B_Result.Add(new BattleResult(BattleResult.TYPE.LAST_UNITMOVE, b_po, b_popart, t_po, t_popart));
                        }
                        else
                        {
                            // No counters: a flash, then the capture.
                            B_Result.Add(new BattleResult(BattleResult.TYPE.POINT_ATTAKCPOINT_NOUNIT, b_po, b_popart, t_po, t_popart));
                            B_Result.Add(new BattleResult(BattleResult.TYPE.LAST_UNITMOVE, b_po, b_popart, t_po, t_popart));
                        }
                        break;
                    // Area attack against two units.
                    case 2:
                        // renkei_unit is the other base slot when its unit can chain, otherwise
                        // -1.
                        int renkei_unit = CheckBattle_IsRenkei(b_po, b_popart, po_list);
                        // battle_type 2 reaches CheckBattle_IsCounter as the target slot, which
                        // reads it as slot 0, so only slot 0's state decides the counter.
                        int counter_unit = CheckBattle_IsCounter(t_po, battle_type, b_po, b_popart, po_list);
                        // The status roll uses the attacker's STATUS_CHANGE data; only CONFUSE is
                        // acted on in this branch.
                        int is_change_status = IsChangeStatus(t_po, battle_type, b_po, b_popart, po_list);
                        UnitParam.UNIT_STATUS unit_st = UnitParam.UNIT_STATUS.NORMAL;
                        // A status result of 5 inflicts CONFUSE and cancels the counter, because a
                        // confused target cannot strike back.
                        if (is_change_status == (int)UnitParam.UNIT_STATUS.CONFUSE)
                        {
                            unit_st = UnitParam.UNIT_STATUS.CONFUSE;
                            counter_unit = -1;
                        }
                        // The area attack is always built with a NORMAL status here. The confuse
                        // status only rides on the chained hit.
                        B_Result.Add(new BattleResult(BattleResult.TYPE.UNIT_ATTACK_MULTI, b_po, b_popart, t_po, battle_type, null, po_list, null, false, 1.0f,0,UnitParam.UNIT_STATUS.NORMAL,null));

                        //連撃の追加
                        if (renkei_unit != -1)
                        {
                            // The area step is passed as both pre_result and prev_result, so the
                            // chain constructor can see the area HP and move to slot 1 when slot 0
                            // drops to 0.
                            B_Result.Add(new BattleResult(BattleResult.TYPE.UNIT_RENKEI_ATTACK, b_po, b_popart, t_po, battle_type, null, po_list, B_Result[B_Result.Count - 1], true, 1.0f,0,unit_st,B_Result[B_Result.Count -1]));
                        }

                        //カウンター攻撃の有無を調べて、反撃を加える
                        if (counter_unit != -1)
                        {
                            // Counter values: 0 is half damage, 2 is double, and 1 falls through
                            // to the default full rate.
                            switch (counter_unit)
                            {
                                case -1:
                                    break;//反撃なし
                                case 0:
                                    // A counter value of 0, a ranged attacker against a target
                                    // that has not acted, deals half damage. A value of 2, a
                                    // TEPPEKI target, deals double.
                                    B_Result.Add(new BattleResult(BattleResult.TYPE.UNIT_DIFFENCE, b_po, b_popart, t_po, battle_type, null, po_list, B_Result[B_Result.Count - 1], false, 0.5f,0,UnitParam.UNIT_STATUS.NORMAL,null));
                                    break;
                                case 2:
                                    B_Result.Add(new BattleResult(BattleResult.TYPE.UNIT_DIFFENCE, b_po, b_popart, t_po, battle_type, null, po_list, B_Result[B_Result.Count - 1], false, 2.0f,0,UnitParam.UNIT_STATUS.NORMAL,null));
                                    break;
                                default:
                                    // In this branch the counter gets 0 as its heal amount, while
                                    // the single-target branch below passes in the heal from the
                                    // attack.
                                    B_Result.Add(new BattleResult(BattleResult.TYPE.UNIT_DIFFENCE, b_po, b_popart, t_po, battle_type, null, po_list, B_Result[B_Result.Count - 1], false, 1.0f,0,UnitParam.UNIT_STATUS.NORMAL,null));
                                    break;
                            }
                        }
                        break;
                    default:
                        // Single-target attack on the slot given by battle_type.
                        int r_renkei_unit = CheckBattle_IsRenkei(b_po, b_popart, po_list);
                        int r_counter_unit = CheckBattle_IsCounter(t_po, battle_type, b_po, b_popart, po_list);
                        int r_is_change_status = IsChangeStatus(t_po, battle_type, b_po, b_popart, po_list);
                        int r_heal_amount = 0;
                        UnitParam.UNIT_STATUS r_unit_st = UnitParam.UNIT_STATUS.NORMAL;
                        if (r_is_change_status == (int)UnitParam.UNIT_STATUS.CONFUSE)
                        {
                            r_unit_st = UnitParam.UNIT_STATUS.CONFUSE;
                            r_counter_unit = -1;
                        }
                        else if (r_is_change_status == (int)UnitParam.UNIT_STATUS.GOUKA) r_unit_st = UnitParam.UNIT_STATUS.GOUKA;

                        // GOUKA or CONFUSE from the roll rides on the main hit and is written to
                        // the target by SetResult when the hit ends.
                        B_Result.Add(new BattleResult(BattleResult.TYPE.UNIT_ATTACK, b_po, b_popart, t_po, battle_type, null, po_list, null, false,1.0f,0,r_unit_st,null));
                        // The chain also gets r_unit_st, but prev_result is null, so it never
                        // moves to slot 1 here; it works on the HP the main hit predicted.
                        if (r_renkei_unit != -1) B_Result.Add(new BattleResult(BattleResult.TYPE.UNIT_RENKEI_ATTACK, b_po, b_popart, t_po, battle_type, null, po_list, B_Result[B_Result.Count - 1], true, 1.0f,0,r_unit_st,null));

                        //前の攻撃との二重回復を防ぐ処理
                        r_heal_amount = 0;
                        // R_HealAmount_Base is indexed by slot. This reads the heal landed on the
                        // attacker's own slot.
                        if (B_Result[B_Result.Count - 1].R_HealAmount_Base != null) r_heal_amount = B_Result[B_Result.Count - 1].R_HealAmount_Base[b_popart];
                        // Example: a MAKOU attacker at 40/100 deals 20, so CalcHeal stores 8 in
                        // its own slot, and the counter then works from 40 + 8. When a chain step
                        // was added last, its R_HealAmount_Base is null and 0 is used, because
                        // chain steps never call CalcHeal.
                        if (r_counter_unit != -1)
                        {
                            switch (r_counter_unit)
                            {
                                case -1:
                                    break;//反撃なし
                                case 0:
                                    B_Result.Add(new BattleResult(BattleResult.TYPE.UNIT_DIFFENCE, b_po, b_popart, t_po, battle_type, null, po_list, B_Result[B_Result.Count - 1], false, 0.5f,r_heal_amount,UnitParam.UNIT_STATUS.NORMAL,null));
                                    break;
                                case 2:
                                    B_Result.Add(new BattleResult(BattleResult.TYPE.UNIT_DIFFENCE, b_po, b_popart, t_po, battle_type, null, po_list, B_Result[B_Result.Count - 1], false, 2.0f,r_heal_amount,UnitParam.UNIT_STATUS.NORMAL,null));
                                    break;
                                default:
                                    B_Result.Add(new BattleResult(BattleResult.TYPE.UNIT_DIFFENCE, b_po, b_popart, t_po, battle_type, null, po_list, B_Result[B_Result.Count - 1], false, 1.0f,r_heal_amount,UnitParam.UNIT_STATUS.NORMAL,null));
                                    break;
                            }
                        }
                        break;
                }
            }

            /*============================================================================*/
            /// <summary>
            /// 誰が戦闘の対象となるか調べる
            /// </summary>
            /// <param name="base_po"></param>
            /// <param name="base_popart"></param>
            /// <param name="to_po"></param>
            /// <param name="to_popart"></param>
            /// <param name="po_list"></param>
            /// <returns>ポイント戦闘の場合は-1、対象が二人いた場合は２、あとは兵士１（対象を返す）</returns>
            /*============================================================================*/
            public int CheckBattle_Type(int base_po, int base_popart, int to_po, int to_popart, List<MapPoint> po_list)
            {
                // ATTACK_HANI 1 marks an area attacker; with only one unit present it falls
                // through to the single-target rules below.
                int attack_hani = CL15D.GetInt(CL15D.FORMAT.UNIT, 0, DUNIT.ATTACK_HANI, po_list[base_po].Unit[base_popart].BaseUnitNum);

                //全体攻撃かつ二人いる場合は、２を返す
                if (attack_hani == 1 && po_list[to_po].Unit[0].BaseUnitNum != CL15C.NOUNIT && po_list[to_po].Unit[1].BaseUnitNum != CL15C.NOUNIT) return 2;

                //対象が兵士が一人もいない場合は、通常の城ダメージ
                if (po_list[to_po].Unit[0].BaseUnitNum == CL15C.NOUNIT && po_list[to_po].Unit[1].BaseUnitNum == CL15C.NOUNIT) return -1;

                //兵士が一人だけの場合は、今ターゲットにしている敵を返す
                if (po_list[to_po].Unit[to_popart].BaseUnitNum != CL15C.NOUNIT) return to_popart;

                //そうでなければ、もう一方の兵士を返す
                if (to_popart == 0) return 1;
                // Example: target slots [unit, empty] with to_popart 1 return 0, the occupied
                // slot.
                return 0;
            }

            /*============================================================================*/
            /// <summary>
            /// 攻撃されたあと状態異常になるかどうかを判定する
            /// </summary>
            /// <param name="tar_po">攻撃対象</param>
            /// <param name="tar_popart">攻撃対象</param>
            /// <param name="base_po">攻撃</param>
            /// <param name="base_popart">攻撃</param>
            /// <param name="polist">ポイント情報</param>
            /// <returns>変更するステータス</returns>
            /*============================================================================*/
            public int IsChangeStatus(int tar_po, int tar_popart, int base_po, int base_popart, List<MapPoint> polist)
            {
                //相手兵士を状態異常にする確率、通常ダメージループ後は毒に冒される事になる

                int change_status = CL15D.GetInt(CL15D.FORMAT.UNIT, 0, DUNIT.STATUS_CHANGE, polist[base_po].Unit[base_popart].BaseUnitNum);
                // Both values come from the attacker's unit row; the target arguments do not enter
                // the result.
                int change_rate = CL15D.GetInt(CL15D.FORMAT.UNIT, 0, DUNIT.STATUS_CHANGE_RATE, polist[base_po].Unit[base_popart].BaseUnitNum);
                // A STATUS_CHANGE of -1 means the unit never inflicts a status, so no roll is
                // made.
                if (change_status == -1) return -1;
                // Callers compare the returned number with (int)UNIT_STATUS values. Example: a
                // rate of 30 returns the status in about 30% of calls.
                if (JalvirixFunc.GetRandomTrue(change_rate)) return change_status;
                return -1;
            }


            /*============================================================================*/
            /// <summary>
            /// 攻撃してきた兵士の後続に、連撃が可能な兵士がいるか
            /// </summary>
            /// <param name="base_po"></param>
            /// <param name="base_popart"></param>
            /// <param name="polist"></param>
            /// <returns>-1：いない、それ以外：連撃する兵士の位置</returns>
            /*============================================================================*/
            public int CheckBattle_IsRenkei(int base_po, int base_popart, List<MapPoint> polist)
            {
                // The chain partner is the base point's other slot.
                int renkei_po = 0;
                // Slot 0 pairs with slot 1, and slot 1 with slot 0.
                if (base_popart == 0) renkei_po = 1;

                //後続に兵士がいなければ、攻撃できない
                if (polist[base_po].Unit[renkei_po].BaseUnitNum == CL15C.NOUNIT) return -1;

                //連撃ができないならば、攻撃できない
                if (CL15D.GetInt(CL15D.FORMAT.UNIT, 0, DUNIT.RENKEI, polist[base_po].Unit[renkei_po].BaseUnitNum) != (int)RENKEI_TYPE.ON) return -1;

                // The partner's TurnEnd is not read, so a partner that already acted can still
                // chain.
                return renkei_po;
            }

            /*============================================================================*/
            /// <summary>
            /// カウンター攻撃の有無を調べる
            /// </summary>
            /// <param name="tar_po"></param>
            /// <param name="tar_popart"></param>
            /// <param name="base_po"></param>
            /// <param name="base_popart"></param>
            /// <param name="polist"></param>
            /// <returns></returns>
            /*============================================================================*/
            public int CheckBattle_IsCounter(int tar_po, int tar_popart, int base_po, int base_popart, List<MapPoint> polist)
            {
                // A slot of 2, meaning both units, is checked against slot 0's status and stats.
                if (tar_popart == 2) tar_popart = 0;

                // Both units are read live from the map before the battle starts.
                UnitParam cap_tar = polist[tar_po].Unit[tar_popart];
                UnitParam cap_base = polist[base_po].Unit[base_popart];

                //攻撃相手が混乱している場合は、反撃を絶対に受けない
                if (cap_tar.Status == UnitParam.UNIT_STATUS.CONFUSE) return -1;


                //条件付き兵士の状態をチェックする（混乱状態なら、-1を、鉄壁状態なら、2を返す）
                switch (cap_tar.Status)
                {
                    case UnitParam.UNIT_STATUS.CONFUSE:
                        return -1;
                    // TEPPEKI returns 2 before the ranged check, so a TEPPEKI target counters at
                    // double rate even against ranged attackers.
                    case UnitParam.UNIT_STATUS.TEPPEKI:
                        return 2;
                }


                // BATTLE_TYPE is a text column; only the ranged label changes the result, and
                // every other value counters in full.
                string battle_type = CL15D.GetString(CL15D.FORMAT.UNIT, 0, DUNIT.BATTLE_TYPE, cap_base.BaseUnitNum);
                // Ranged attackers are countered in full only by units with the counter-strong
                // flag. Otherwise the target counters at half rate, and only when it has not acted
                // this turn.
                if (battle_type == "間接")
                {
                    //間接兵士の例外兵士は、反撃できる
                    if (CL15D.GetInt(CL15D.FORMAT.UNIT, 0, DUNIT.COUNTER_STRONG, cap_tar.BaseUnitNum) == (int)COUNTER_TYPE.TRUE) return 1;


                    //ターンが終了している場合は、反撃しない
                    if (cap_tar.TurnEnd != 0) return -1;


                    // SetParam turns this 0 into a 0.5 damage rate.
                    return 0;
                }
                else return 1;
            }


            /*============================================================================*/
            /// <summary>
            /// ポイント攻撃の場合、カウンター攻撃でダメージを受けるポイントを取得
            /// </summary>
            /// <param name="to_po"></param>
            /// <param name="po_list"></param>
            /// <returns></returns>
            /*============================================================================*/
            public List<Point> IsCounterPointAttack(int to_po, List<MapPoint> po_list)
            {
                // Builds the list of defending units next to an empty target point, as (point
                // index, slot) pairs.
                List<Point> p_list = new List<Point>();
                // The target's own slots are not listed; SetParam only comes here when
                // CheckBattle_Type found them empty.
                for (int p = 0; p < po_list[to_po].NextPointNum.Count; p++)
                {
                    int cur = po_list[to_po].NextPointNum[p];
                    // Negative entries mark a missing link. Only neighbours held by the same
                    // faction as the target defend it, and each filled slot adds one counter point
                    // as (point, slot).
                    if (cur < 0) continue;
                    // The attacker's own point borders the target under a different owner, so it
                    // is never listed. Example: neighbour A owned by the defender with both slots
                    // full and neighbour B owned by someone else give (A,0) and (A,1).
                    if (po_list[to_po].CurSeiryoku != po_list[cur].CurSeiryoku) continue;

                    if(po_list[cur].Unit[0].BaseUnitNum != CL15C.NOUNIT) p_list.Add(new Point(cur, 0));
                    if(po_list[cur].Unit[1].BaseUnitNum != CL15C.NOUNIT) p_list.Add(new Point(cur, 1));
                }
                // An empty list lets SetParam take the no-counter path.
                return p_list;
            }

            #endregion
            #region サブクラス（戦闘結果クラス）

            /*================================================*/
            /// <summary>
            /// 戦闘結果を保持するクラス
            /// </summary>
            /*================================================*/
            public class BattleResult:IDisposable
            {
                #region 列挙

                /// <summary>
                /// 戦闘の種類
                /// </summary>
                public enum TYPE
                {
                    /// <summary>
                    /// Used for the capture of a point that gets no counters.
                    /// </summary>
                    POINT_ATTAKCPOINT_NOUNIT,//ポイント攻撃（ユニットなし）
                    POINT_DIFFENCE,//ポイント防衛（カウンター）
                    POINT_ATTACKPOINT,//ポイント攻撃（カウンター）
                    POINT_MOVE_AFTERDIFFENCE,//攻撃された後移動
                    UNIT_ATTACK,//兵士の攻撃
                    UNIT_RENKEI_ATTACK,//兵士の連撃
                    UNIT_DIFFENCE,//兵士の防衛（カウンター）
                    UNIT_ATTACK_MULTI,//兵士の全体攻撃
                    LAST_UNITMOVE,//攻撃後の移動
                    /// <summary>
                    /// NO is the Type until a constructor sets one.
                    /// </summary>
                    NO,
                }
                #endregion
                #region 変数

                public TYPE Type = TYPE.NO;
                /// <summary>
                /// BasePoNum and BasePoPartNum name the attacker's point and slot in every type,
                /// including counters, where the attacker is the unit being hit.
                /// </summary>
                public int BasePoNum = -1;
                public int BasePoPartNum = -1;
                /// <summary>
                /// These are the unit numbers captured when the result is built. Effects and sounds
                /// use them after the map may already have changed.
                /// </summary>
                public int BaseUnit_Prev = CL15C.NOUNIT;
                /// <summary>
                /// TargetPoNum is the attacked point, or the countering neighbour for
                /// POINT_DIFFENCE.
                /// </summary>
                public int TargetPoNum = -1;
                /// <summary>
                /// Length 2 only for area attacks, holding [0, 1]; otherwise length 1, and that
                /// entry may be 2 for both units.
                /// </summary>
                public int[] TargetPoPartNum = null;
                /// <summary>
                /// TargetUnit_Prev mirrors TargetPoPartNum with the unit numbers at build time; it
                /// stays null for steps made by the short constructor.
                /// </summary>
                public int[] TargetUnit_Prev = null;
                
                /// <summary>
                /// All steps of one point attack share the list returned by IsCounterPointAttack.
                /// </summary>
                public List<Point> CounterPoint = null;
                /// <summary>
                /// DamageRate multiplies the defence factor in CalcDamage: 0.5, 1.0 or 2.0 from the
                /// counter rules.
                /// </summary>
                public float DamageRate = 1.0f;
                
                //処理結果
                public int R_BaseUnitHP = -1;
                public int R_BaseLinsetuUnitHP = -1;
                /// <summary>
                /// Damage the attacker took from a counter; -1 until one is computed.
                /// </summary>
                public int R_BaseUnitDamage = -1;
                public int R_TargetPoSeiryoku = -1;
                /// <summary>
                /// Predicted target HP, one per entry in TargetPoPartNum and clamped at 0;
                /// SetResult copies it into the map.
                /// </summary>
                public int[] R_TargetUnitHP = null;
                public int[] R_TargetUnitDamage = null;
                /// <summary>
                /// Heal per base slot, or null when no heal applies; CalcHeal fills it and
                /// SetResult adds it to CurHP.
                /// </summary>
                public int[] R_HealAmount_Base = null;
                /// <summary>
                /// Status to inflict on the target; only non-NORMAL values are applied.
                /// </summary>
                public UnitParam.UNIT_STATUS R_TargetUnitStatus = UnitParam.UNIT_STATUS.NORMAL;

                //別クラスの参照事項
                public bool IsEndBattleEffect_Ref = false;

                /// <summary>
                /// This is cleared by a point counter that drops the attacker to 0. It ends the
                /// battle early.
                /// </summary>
                public bool IsNeedNext = true;
                #endregion

                #region コンストラクタ

                /*================*/
                /// <summary>
                /// ポイント攻撃ポイント
                /// </summary>
                /*================*/
                public BattleResult(TYPE type, int base_po, int base_popart, int tar_po, int tar_popart)
                {
                    // The short constructor fills only type and positions; the R_ fields keep
                    // their defaults, because flash, wait and capture steps compute no damage.
                    Type = type;
                    BasePoNum = base_po;
                    BasePoPartNum = base_popart;
                    TargetPoNum = tar_po;
                    TargetPoPartNum = new int[1];
                    TargetPoPartNum[0] = tar_popart;
                }

                /*================*/
                /// <summary>
                /// ていのコンストラクタ
                /// </summary>
                /*================*/
                public BattleResult(TYPE type, int base_po, int base_popart, int tar_po, int tar_popart, List<Point> counter_po, List<MapPoint> po_list, BattleResult pre_result, bool is_rev_hp, float damage_rate, int base_heal_amount,UnitParam.UNIT_STATUS st,BattleResult prev_result)
                {
                    //１．１までで、相手のＨＰに敬意していない仕様を組んでいたが、１．２では、相手のＨＰに敬意する形に変更する
                    //（１ダメージも与えていない場合は、実際のダメージ値に変更するけれど・・・）

                    //攻撃力１.0の兵士
                    //攻撃チェックが成功（ダメージ１０）
                    //トドメのチェックが成功（次の連撃の条件がそろえば連撃可能になる：ただし２ダメージしか勝ってないのに、連撃は意味不明)

                    //標準兵士
                    //攻撃チェックが成功（ダメージ２０）
                    //トドメのチェックが失敗（連撃に行く必要はなし）

                    //標準兵士
                    //攻撃チェックが成功（ダメージ４０）
                    //トドメのチェックが成功（連撃に行く必要あり）
                    //攻撃力１()兵士・・・（ダメージ１０）トドメのチェック防御５．０×ＨＰ４０・ダメージ２０・・・死亡確定

                    bool no_damage_attack = false;
                    // prev_result is non-null only for the chain that SetParam builds after an
                    // area attack.
                    if (type == TYPE.UNIT_RENKEI_ATTACK && prev_result != null)
                    {
                        if (prev_result.Type == TYPE.UNIT_ATTACK_MULTI)
                        {
                            // A chain that follows a full-area attack is redirected to slot 1 when
                            // the area hit leaves slot 0 at 0 HP. In that case it uses slot 1's
                            // predicted HP.
                            if (prev_result.R_TargetUnitHP[0] <= 0) no_damage_attack = true;
                        }
                    }

                    Type = type;
                    BasePoNum = base_po;

                    // Every type except the area attack targets a single slot. A slot value of 2
                    // is kept in TargetPoPartNum for later redirection, but it is read from slot 0
                    // here.
                    if (type != TYPE.UNIT_ATTACK_MULTI)
                    {
                        TargetPoPartNum = new int[1];
                        TargetPoPartNum[0] = tar_popart;

                        TargetUnit_Prev = new int[1];

                        //連携した場合の処理
                        if (no_damage_attack)
                        {
                            // The redirected chain targets slot 1, and tar_popart follows it so
                            // the snapshot below names slot 1's unit.
                            TargetPoPartNum[0] = 1;
                            tar_popart = TargetPoPartNum[0];
                        }
                        else if (tar_popart == 2) tar_popart = 0;

                        // A slot value of 2 is read as slot 0 here, while TargetPoPartNum keeps
                        // the 2.
                        TargetUnit_Prev[0] = po_list[tar_po].Unit[tar_popart].BaseUnitNum;
                    }
                    else
                    {
                        // Area attacks list both slots in order, so index i in the R_ arrays is
                        // slot i.
                        TargetPoPartNum = new int[2];
                        TargetPoPartNum[0] = 0;
                        TargetPoPartNum[1] = 1;

                        TargetUnit_Prev = new int[2];
                        TargetUnit_Prev[0] = po_list[tar_po].Unit[0].BaseUnitNum;
                        TargetUnit_Prev[1] = po_list[tar_po].Unit[1].BaseUnitNum;
                    }

                    BasePoPartNum = base_popart;
                    // Captured at build time; for counter steps this is the unit that takes the
                    // counter.
                    BaseUnit_Prev = po_list[base_po].Unit[base_popart].BaseUnitNum;
                    TargetPoNum = tar_po;
                    // The list is stored by reference, so every step of one point attack points at
                    // the same list.
                    CounterPoint = counter_po;
                    DamageRate = damage_rate;

                    switch (type)
                    {
                        case TYPE.UNIT_ATTACK:
                            R_TargetUnitHP = new int[1];
                            R_TargetUnitDamage = new int[1];

                            // Index 0 selects TargetPoPartNum[0]; no earlier prediction is passed,
                            // so the target's live HP is the starting point.
                            Point p_attack = CalcDamage(true, 0, po_list,false,-1,DamageRate,base_heal_amount,false,false);
                            // CalcHeal works from the main hit's damage and fills
                            // R_HealAmount_Base.
                            CalcHeal(base_po, base_popart, po_list, p_attack.Y);

                            R_TargetUnitHP[0] = p_attack.X; 
                            R_TargetUnitDamage[0] = p_attack.Y;

                            if (st != UnitParam.UNIT_STATUS.NORMAL) R_TargetUnitStatus = st;
                            break;
                        case TYPE.UNIT_RENKEI_ATTACK:

                            R_TargetUnitHP = new int[1];
                            R_TargetUnitDamage = new int[1];

                            //１．１までで、相手のＨＰに関係しない攻撃だったが、１．２から、調整が許される雰囲気になった
                            if (!no_damage_attack) p_attack = CalcDamage(true, 0, po_list, true, pre_result.R_TargetUnitHP[0], DamageRate,base_heal_amount,true,false);
                            else p_attack = CalcDamage(true, 0, po_list, true, pre_result.R_TargetUnitHP[1], DamageRate, base_heal_amount, true, false);

                            // Example: target HP 50 and a main hit of 30 predict 20; a chain
                            // dealing 25 predicts 0, and SetResult then kills the unit.
                            R_TargetUnitHP[0] = p_attack.X;
                            R_TargetUnitDamage[0] = p_attack.Y;

                            if (st != UnitParam.UNIT_STATUS.NORMAL) R_TargetUnitStatus = st;
                            break;
                        case TYPE.UNIT_ATTACK_MULTI:
                            R_TargetUnitHP = new int[2];
                            R_TargetUnitDamage = new int[2];

                            // Each slot's damage starts from its own live HP, while the heal is
                            // based on slot 0's damage only.
                            p_attack = CalcDamage(true, 0, po_list, false, -1, DamageRate, base_heal_amount, false, false);
                            Point p_attack_1 = CalcDamage(true, 1, po_list, false, -1, DamageRate, base_heal_amount, false, false);
                            CalcHeal(base_po, base_popart, po_list, p_attack.Y);

                            R_TargetUnitHP[0] = p_attack.X;
                            R_TargetUnitDamage[0] = p_attack.Y;
                            R_TargetUnitHP[1] = p_attack_1.X;
                            R_TargetUnitDamage[1] = p_attack_1.Y;

                            if (st != UnitParam.UNIT_STATUS.NORMAL) R_TargetUnitStatus = st;
                            break;
                        case TYPE.UNIT_DIFFENCE:
                            // The counter starts from the attacker's live HP plus
                            // base_heal_amount.
                            Point p_diff = CalcDamage(false, 0, po_list,false,-1,DamageRate,base_heal_amount,false,false);
                            R_BaseUnitHP = p_diff.X;
                            R_BaseUnitDamage = p_diff.Y;
                            break;
                        // A flash only, so no values are needed.
                        case TYPE.POINT_ATTACKPOINT:
                            break;
                        case TYPE.POINT_DIFFENCE:
                            // The first counter in a chain reads the live HP. Later counters read
                            // the HP predicted by the previous counter result, so their damage
                            // adds up.
                            Point p_diff_pa = CalcDamage(false, 0, po_list, is_rev_hp, pre_result.R_BaseUnitHP, DamageRate,base_heal_amount,false,true);
                            // X is the attacker's predicted HP after this counter, and Y the
                            // damage it took.
                            R_BaseUnitHP = p_diff_pa.X;
                            R_BaseUnitDamage = p_diff_pa.Y;

                            // Once a counter brings the attacker to 0, later steps are dropped.
                            // EffectCalc sees IsNeedNext false and ends the battle without moving
                            // the unit.
                            if (p_diff_pa.X <= 0) IsNeedNext = false;
                            break;
                        default :
                            MsgBox.Show("対応していない戦闘タイプです：" + type.ToString());
                            break;
                    }
                }
                #endregion
                #region メソッド（戦闘中に使用するもの）

                /*========================================================================*/
                /// <summary>
                /// SLGのポインタを参照し、結果に合ったポインタの変更を行う
                /// </summary>
                /// <param name="polist"></param>
                /*========================================================================*/
                public void SetResult(List<MapPoint> polist,SLG_MainTask mtask)
                {
                    switch (Type)
                    {
                        // The capture itself is done by the LAST_UNITMOVE step.
                        case TYPE.POINT_ATTAKCPOINT_NOUNIT:
                            //アニメーションのみ
                            //座標セットはSceneMainに任す
                            break;
                        case TYPE.UNIT_ATTACK:
                            // The HP is replaced with the predicted value, not reduced by the
                            // damage.
                            polist[TargetPoNum].Unit[TargetPoPartNum[0]].CurHP = R_TargetUnitHP[0];
                            // A kill gives the bonus and the larger experience award before the
                            // unit is cleared. Clearing first would lose the BaseUnitNum the bonus
                            // reads.
                            if (polist[TargetPoNum].Unit[TargetPoPartNum[0]].CurHP <= 0)
                            {
                                // The bonus goes to GameG_CL15.CurSeiryoku, with the loser's
                                // faction and the dead unit's number as arguments.
                                GameG_CL15.GetBunus(GameG_CL15.CurSeiryoku, polist[TargetPoNum].CurSeiryoku, polist[TargetPoNum].Unit[TargetPoPartNum[0]].BaseUnitNum);
                                GameG_CL15.GetExp(GameG_CL15.CurSyahon, GameG_CL15.CurSeiryoku, GameG_CL15.PlayerSeiryoku, polist[BasePoNum].Unit[BasePoPartNum].BaseUnitNum, 11, 1);
                                polist[TargetPoNum].Unit[TargetPoPartNum[0]].SetNoUnit();
                                // The attacker's TurnEnd rises by one either way, so a unit that
                                // moved first now reaches 2.
                                polist[BasePoNum].Unit[BasePoPartNum].TurnEnd += 1;
                            }
                            else
                            {
                                polist[BasePoNum].Unit[BasePoPartNum].TurnEnd += 1;
                                GameG_CL15.GetExp(GameG_CL15.CurSyahon, GameG_CL15.CurSeiryoku, GameG_CL15.PlayerSeiryoku, polist[BasePoNum].Unit[BasePoPartNum].BaseUnitNum, 1, 0);
                            }

                            // One-shot statuses are used up by the attack. KOBU also resets the
                            // partner's TurnEnd so the partner can act again this turn.
                            switch (polist[BasePoNum].Unit[BasePoPartNum].Status)
                            {
                                // MAKOU is cleared after its one attack; CalcDamage and CalcHeal
                                // already used it when the step was built.
                                case UnitParam.UNIT_STATUS.MAKOU:
                                    polist[BasePoNum].Unit[BasePoPartNum].Status = UnitParam.UNIT_STATUS.NORMAL;
                                    break;
                                case UnitParam.UNIT_STATUS.SYOUHEKI:
                                    polist[BasePoNum].Unit[BasePoPartNum].Status = UnitParam.UNIT_STATUS.NORMAL;
                                    break;
                                case UnitParam.UNIT_STATUS.TEPPEKI:
                                    polist[BasePoNum].Unit[BasePoPartNum].Status = UnitParam.UNIT_STATUS.NORMAL;
                                    break;
                                case UnitParam.UNIT_STATUS.KOBU:
                                    int pre_po = 0;
                                    if (BasePoPartNum == 0) pre_po = 1;
                                    // A KOBU attacker's partner slot gets TurnEnd 0 whether or not
                                    // it had already acted.
                                    polist[BasePoNum].Unit[pre_po].TurnEnd = 0;
                                    polist[BasePoNum].Unit[BasePoPartNum].Status = UnitParam.UNIT_STATUS.NORMAL;
                                    break;
                            }

                            // An emptied slot has its status reset, so the next unit placed there
                            // does not inherit it. A confused survivor is marked as having acted
                            // (TurnEnd 2), so it skips its next move.
                            if (polist[TargetPoNum].Unit[TargetPoPartNum[0]].BaseUnitNum == CL15C.NOUNIT) polist[TargetPoNum].Unit[TargetPoPartNum[0]].Status = UnitParam.UNIT_STATUS.NORMAL;
                            else if (R_TargetUnitStatus != UnitParam.UNIT_STATUS.NORMAL)
                            {
                                polist[TargetPoNum].Unit[TargetPoPartNum[0]].Status = R_TargetUnitStatus;
                                if(polist[TargetPoNum].Unit[TargetPoPartNum[0]].Status == UnitParam.UNIT_STATUS.CONFUSE) polist[TargetPoNum].Unit[TargetPoPartNum[0]].TurnEnd = 2;
                            }

                            //回復処理
                            if (R_HealAmount_Base != null)
                            {
                                // The heal is applied only now, when the animation finishes, using
                                // the clamped amounts worked out at creation.
                                for (int i = 0; i < R_HealAmount_Base.Length; i++) polist[BasePoNum].Unit[i].CurHP += R_HealAmount_Base[i];
                            }

                            break;
                        case TYPE.UNIT_RENKEI_ATTACK:
                            int target_po_part = TargetPoPartNum[0];
                            // A slot of 2 resolves to whichever unit is still present, trying slot
                            // 0 first.
                            if (target_po_part == 2)
                            {
                                if (polist[TargetPoNum].Unit[0].BaseUnitNum != CL15C.NOUNIT) target_po_part = 0; else target_po_part = 1;
                            }

                            // The kill bonus is given only when this hit is the one that drops HP
                            // from 1 or more to 0. A slot already emptied by the earlier hit is
                            // not rewarded twice.
                            int pre_hp = polist[TargetPoNum].Unit[target_po_part].CurHP;
                            polist[TargetPoNum].Unit[target_po_part].CurHP = R_TargetUnitHP[0];
                            if (polist[TargetPoNum].Unit[target_po_part].CurHP <= 0 && pre_hp >=1)
                            {
                                GameG_CL15.GetBunus(GameG_CL15.CurSeiryoku, polist[TargetPoNum].CurSeiryoku, polist[TargetPoNum].Unit[target_po_part].BaseUnitNum);
                                GameG_CL15.GetExp(GameG_CL15.CurSyahon, GameG_CL15.CurSeiryoku, GameG_CL15.PlayerSeiryoku, polist[BasePoNum].Unit[BasePoPartNum].BaseUnitNum, 11, 1);
                                // The chaining partner's TurnEnd is left as it was by this step.
                                polist[TargetPoNum].Unit[target_po_part].SetNoUnit();
                            }
                            break;
                        case TYPE.UNIT_ATTACK_MULTI:
                            bool is_kill = false;

                            for (int i = 0; i < 2; i++)
                            {
                                // Each slot is handled in turn, so a kill in slot 0 still lets
                                // slot 1 be written.
                                polist[TargetPoNum].Unit[TargetPoPartNum[i]].CurHP = R_TargetUnitHP[i];
                                if (polist[TargetPoNum].Unit[TargetPoPartNum[i]].CurHP <= 0)
                                {

                                    GameG_CL15.GetBunus(GameG_CL15.CurSeiryoku, polist[TargetPoNum].CurSeiryoku, polist[TargetPoNum].Unit[TargetPoPartNum[i]].BaseUnitNum);
                                    GameG_CL15.GetExp(GameG_CL15.CurSyahon, GameG_CL15.CurSeiryoku, GameG_CL15.PlayerSeiryoku, polist[BasePoNum].Unit[BasePoPartNum].BaseUnitNum, 11, 1);

                                    polist[TargetPoNum].Unit[TargetPoPartNum[i]].SetNoUnit();
                                    is_kill = true;
                                }
                                else GameG_CL15.GetExp(GameG_CL15.CurSyahon, GameG_CL15.CurSeiryoku, GameG_CL15.PlayerSeiryoku, polist[BasePoNum].Unit[BasePoPartNum].BaseUnitNum, 1, 1);
                            }

                            if (is_kill) polist[BasePoNum].Unit[BasePoPartNum].TurnEnd += 1;
                            else polist[BasePoNum].Unit[BasePoPartNum].TurnEnd += 1;


                            switch (polist[BasePoNum].Unit[BasePoPartNum].Status)
                            {
                                case UnitParam.UNIT_STATUS.MAKOU:
                                    polist[BasePoNum].Unit[BasePoPartNum].Status = UnitParam.UNIT_STATUS.NORMAL;
                                    break;
                                case UnitParam.UNIT_STATUS.SYOUHEKI:
                                    polist[BasePoNum].Unit[BasePoPartNum].Status = UnitParam.UNIT_STATUS.NORMAL;
                                    break;
                                case UnitParam.UNIT_STATUS.KOBU:
                                    int pre_po = 0;
                                    if (BasePoPartNum == 0) pre_po = 1;
                                    polist[BasePoNum].Unit[pre_po].TurnEnd = 0;
                                    polist[BasePoNum].Unit[BasePoPartNum].Status = UnitParam.UNIT_STATUS.NORMAL;
                                    break;
                            }

                            // SetParam always builds the area step with NORMAL, so for results
                            // made there this loop changes nothing.
                            for (int i = 0; i < 2; i++)
                            {
                                if (R_TargetUnitStatus != UnitParam.UNIT_STATUS.NORMAL)
                                {
                                    polist[TargetPoNum].Unit[TargetPoPartNum[i]].Status = R_TargetUnitStatus;
                                    if (polist[TargetPoNum].Unit[TargetPoPartNum[i]].Status == UnitParam.UNIT_STATUS.CONFUSE) polist[TargetPoNum].Unit[TargetPoPartNum[i]].TurnEnd = 2;
                                }
                            }

                            //回復処理
                            if (R_HealAmount_Base != null)
                            {
                                for (int i = 0; i < R_HealAmount_Base.Length; i++) polist[BasePoNum].Unit[i].CurHP += R_HealAmount_Base[i];
                            }
                            break;
                        case TYPE.UNIT_DIFFENCE:
                            // The counter's result replaces the attacker's HP.
                            polist[BasePoNum].Unit[BasePoPartNum].CurHP = R_BaseUnitHP;
                            if (polist[BasePoNum].Unit[BasePoPartNum].CurHP <= 0)
                            {
                                // The bonus for a unit killed by a counter goes to the current
                                // faction only when the dying unit is not the current faction's
                                // own.
                                if (GameG_CL15.CurSeiryoku != polist[BasePoNum].CurSeiryoku)GameG_CL15.GetBunus(GameG_CL15.CurSeiryoku, polist[TargetPoNum].CurSeiryoku, polist[BasePoNum].Unit[BasePoPartNum].BaseUnitNum);
                                // The attacker is removed only after the bonus check, which reads
                                // its BaseUnitNum.
                                polist[BasePoNum].Unit[BasePoPartNum].SetNoUnit();
                            }
                            else
                            {
                                int target_part = TargetPoPartNum[0];
                                // Slot 2 is read as slot 0, the unit CheckBattle_IsCounter looked
                                // at.
                                if (target_part == 2) target_part = 0;
                                // A surviving attacker has taken the counter, so the defender's
                                // guard status is used up.
                                switch (polist[TargetPoNum].Unit[target_part].Status)
                                {
                                    case UnitParam.UNIT_STATUS.SYOUHEKI:
                                        polist[TargetPoNum].Unit[target_part].Status = UnitParam.UNIT_STATUS.NORMAL;
                                        break;
                                    case UnitParam.UNIT_STATUS.TEPPEKI:
                                        polist[TargetPoNum].Unit[target_part].Status = UnitParam.UNIT_STATUS.NORMAL;
                                        break;
                                }
                            }
                            
                            // The countering unit is marked as having acted. A slot of 2 marks
                            // slot 0, which is the unit that countered.
                            if (TargetPoPartNum[0] != 2)
                            {
                                // The countering unit may already be gone from an earlier step, so
                                // it is marked only when present.
                                if (polist[TargetPoNum].Unit[TargetPoPartNum[0]].BaseUnitNum != CL15C.NOUNIT) polist[TargetPoNum].Unit[TargetPoPartNum[0]].TurnEnd = 2;
                            }
                            else
                            {
                                if (polist[TargetPoNum].Unit[0].BaseUnitNum != CL15C.NOUNIT) polist[TargetPoNum].Unit[0].TurnEnd = 2;
                            }
                            break;
                        case TYPE.POINT_ATTACKPOINT:
                            //アニメーションのみ
                            //座標セットはSceneMainに任す
                            break;
                        // A point counter only hurts the attacker; no bonus is given and the
                        // defenders keep their TurnEnd.
                        case TYPE.POINT_DIFFENCE:
                            polist[BasePoNum].Unit[BasePoPartNum].CurHP = R_BaseUnitHP;
                            if (polist[BasePoNum].Unit[BasePoPartNum].CurHP <= 0)
                            {
                                polist[BasePoNum].Unit[BasePoPartNum].SetNoUnit();
                            }
                            break;
                        case TYPE.POINT_MOVE_AFTERDIFFENCE:
                            //アニメーションのみ
                            //下の攻撃で動く
                            break;
                        case TYPE.LAST_UNITMOVE:
                            // The owner is changed before the move, and the old owner is passed to
                            // the defeat check. That check needs the faction that just lost the
                            // point.
                            int old_seiryoku = polist[TargetPoNum].CurSeiryoku;
                            // The attacker's owner takes the point before Func_UnitMove copies the
                            // unit in.
                            polist[TargetPoNum].CurSeiryoku = polist[BasePoNum].CurSeiryoku;

                            // mtask is CL15G.SLG_Main_Ref in both callers.
                            mtask.Func_UnitMove(polist, BasePoNum, BasePoPartNum, TargetPoNum, TargetPoPartNum[0]);
                            // A unit that captures a point ends its turn, even though
                            // Func_UnitMove only adds 1.
                            polist[TargetPoNum].Unit[TargetPoPartNum[0]].TurnEnd = 2;
                            // The capturing faction passed is GameG_CL15.CurSeiryoku, the faction
                            // whose turn it is.
                            GameG_CL15.CheckSeiryokuGekiha(GameG_CL15.CurSeiryoku, old_seiryoku);
                            break;
                        default :
                            MsgBox.Show("実装されていない結果処理です：" + Type.ToString());
                            break;
                    }
                }

                /*========================================================*/
                /// <summary>
                /// 攻撃の結果と攻撃される側のダメージを求める
                /// </summary>
                /// <param name="isattack">攻撃がtrue・防御がfalse</param>
                /// <param name="polist"></param>
                /// <returns></returns>
                /*========================================================*/
                public Point CalcDamage(bool isattack, int ismulti, List<MapPoint> polist,bool is_rev_hp,int rev_hp,float d_rate,int baseunit_healamount,bool isrenkei, bool is_areacounter)
                {
                    // Returns a Point used as a pair: X is the defender's HP after the hit and Y
                    // the damage.
                    Point p;
                    p = new Point();
                    // pre_dame, other_param, magic_cut and status_plus_damage are separate
                    // multipliers that all start at 1.
                    float pre_dame = 1.0f;
                    float other_param = 1.0f;
                    float magic_cut = 1.0f;
                    float damage = 0.0f;
                    int hp = 0;
                    int result_hp = 0;
                    UnitParam attack_unit;
                    UnitParam diffence_unit;

                    float status_plus_damage = 1.0f;

                    // This is the other slot of the attacker's point, which is the chained
                    // attacker's slot. It is 1 when the base slot is 0, and 0 otherwise.
                    int renkei_po = 0;
                    if (BasePoPartNum == 0) renkei_po = 1;

                    //アイテムによるダメージ補正処理を入れる
                    if (isattack && polist[BasePoNum].CurSeiryoku == GameG_CL15.PlayerSeiryoku)
                    {
                        // Player attacks take the Honoo_No_Yubiwa value as a multiplier, and
                        // attacks on the player take Sabita_Tokei; counters take neither.
                        other_param = GameG_CL15.ItemList[(int)ItemParam.ITEM_NAME.Honoo_No_Yubiwa].ItemSyoriCalc();
                    }
                    else if (isattack && polist[TargetPoNum].CurSeiryoku == GameG_CL15.PlayerSeiryoku)
                    {
                        other_param = GameG_CL15.ItemList[(int)ItemParam.ITEM_NAME.Sabita_Tokei].ItemSyoriCalc();
                    }
                    // For a counter by a GHOST base unit, the item value is subtracted from the
                    // multiplier, not multiplied into it.
                    if (!isattack && CL15D.GetInt(CL15D.FORMAT.UNIT, 0, DUNIT.TYPE, polist[BasePoNum].Unit[BasePoPartNum].BaseUnitNum) == (int)UNIT_TYPE.GHOST)
                    {
                        // Example: with other_param 1 and an item value of 0.3, the counter
                        // multiplier becomes 0.7.
                        other_param -= GameG_CL15.ItemList[(int)ItemParam.ITEM_NAME.Fushigi_Na_Kirakira].ItemSyoriCalc();
                    }

                    // A main attack uses the attacker's status boost, the target's guard statuses
                    // and the challenger bonus. A chained hit is cut to 0.3 and only sees the
                    // target's guard. A counter uses the countering side's guard status and the
                    // point-counter bonus.
                    if (isattack && !isrenkei)
                    {
                        // COUNTER_STRONG on the attacker decides whether the target's guard
                        // statuses count.
                        int unit_counter = CL15D.GetInt(CL15D.FORMAT.UNIT, 0, DUNIT.COUNTER_STRONG, polist[BasePoNum].Unit[BasePoPartNum].BaseUnitNum);
                        switch (polist[BasePoNum].Unit[BasePoPartNum].Status)
                        {
                            case UnitParam.UNIT_STATUS.NORMAL:break;
                            // MAKOU adds 30% to the hit.
                            case UnitParam.UNIT_STATUS.MAKOU: status_plus_damage *= 1.3f; break;
                        }
                        switch (polist[TargetPoNum].Unit[TargetPoPartNum[ismulti]].Status)
                        {
                            // The guard statuses only soften the hit when the attacker's
                            // counter-strong flag is FALSE.
                            case UnitParam.UNIT_STATUS.SYOUHEKI: if(unit_counter == (int)COUNTER_TYPE.FALSE) status_plus_damage *= 0.6f; break;
                            // Example: a MAKOU attacker without counter-strong against SYOUHEKI
                            // gets 1.3 × 0.6 = 0.78.
                            case UnitParam.UNIT_STATUS.TEPPEKI: if (unit_counter == (int)COUNTER_TYPE.FALSE) status_plus_damage *= 0.25f; break;
                        }
                        //挑戦者の例外では、相手が操作済みだと、とてつもない火力アップになる
                        if (CL15D.GetInt(CL15D.FORMAT.UNIT, 0, DUNIT.TYOUTYAKU, polist[BasePoNum].Unit[BasePoPartNum].BaseUnitNum) == (int)APNUM_TYPE.ON && polist[TargetPoNum].Unit[TargetPoPartNum[ismulti]].TurnEnd == 2) status_plus_damage *= 1.8f;
                    }
                    else if (isrenkei)
                    {
                        //味方兵士の連携は、強化がプラスにならない・弱化が適用される
                        status_plus_damage *= 0.3f;

                        // Example: a chain against TEPPEKI gets 0.3 × 0.25 = 0.075 of normal
                        // damage.
                        int target_part = TargetPoPartNum[ismulti];
                        if (target_part == 2) target_part = 0;
                        switch (polist[TargetPoNum].Unit[target_part].Status)
                        {
                            case UnitParam.UNIT_STATUS.SYOUHEKI: status_plus_damage *= 0.6f; break;
                            case UnitParam.UNIT_STATUS.TEPPEKI: status_plus_damage *= 0.25f; break;
                        }
                    }
                    else
                    {
                        // In counters BasePoNum holds the unit being hit, so its own guard status
                        // softens the counter.
                        switch (polist[BasePoNum].Unit[BasePoPartNum].Status)
                        {
                            case UnitParam.UNIT_STATUS.SYOUHEKI: status_plus_damage *= 0.6f; break;
                            case UnitParam.UNIT_STATUS.TEPPEKI: status_plus_damage *= 0.25f; break;
                        }
                        // A point-defence counter scales with the attacker's point-attack kind:
                        // 1.5 for NORMAL and 2.0 for AREA.
                        if (is_areacounter)
                        {
                            // Example: a NORMAL point attacker hit by a point counter takes 1.5
                            // times the damage.
                            int point_attack = CL15D.GetInt(CL15D.FORMAT.UNIT, 0, DUNIT.POINT_ATTACK, polist[BasePoNum].Unit[BasePoPartNum].BaseUnitNum);
                            if (point_attack == (int)POINT_ATTACK_TYPE.NORMAL) status_plus_damage *= 1.5f;
                            else if (point_attack == (int)POINT_ATTACK_TYPE.AREA) status_plus_damage *= 2.0f;
                        }
                    }
                    
                    //ダメージ計算に使われるパラメータを取得・処理
                    if (isattack && !isrenkei)
                    {
                        attack_unit = polist[BasePoNum].Unit[BasePoPartNum];
                        diffence_unit = polist[TargetPoNum].Unit[TargetPoPartNum[ismulti]];
                    }
                    else if (isrenkei)
                    {
                        // The chain's attacker is the partner slot renkei_po.
                        attack_unit = polist[BasePoNum].Unit[renkei_po];
                        int target_part = TargetPoPartNum[ismulti];
                        if (target_part == 2) target_part = 0;
                        diffence_unit = polist[TargetPoNum].Unit[target_part];
                    }
                    else
                    {
                        // In a counter the roles swap. The unit being attacked strikes back at the
                        // base unit. A target slot of 2, meaning both units, falls back to slot 0.
                        if (TargetPoPartNum[ismulti] != 2) attack_unit = polist[TargetPoNum].Unit[TargetPoPartNum[ismulti]];
                        else attack_unit = polist[TargetPoNum].Unit[0];
                        diffence_unit = polist[BasePoNum].Unit[BasePoPartNum];
                    }


                    //属性の攻撃力処理
                    if (isattack && CL15D.GetInt(CL15D.FORMAT.UNIT, 0, DUNIT.TYPE, diffence_unit.BaseUnitNum) == (int)UNIT_TYPE.ELECTRIC)
                    {
                        // An ELECTRIC defender takes double from a GHOST attacker, and a quarter
                        // times the Inazuma_No_Tanken value from any other attacker.
                        if (CL15D.GetInt(CL15D.FORMAT.UNIT, 0, DUNIT.TYPE, attack_unit.BaseUnitNum) == (int)UNIT_TYPE.GHOST) magic_cut *= 2.0f;
                        else
                        {
                            magic_cut /= 4.0f;
                            magic_cut *= GameG_CL15.ItemList[(int)ItemParam.ITEM_NAME.Inazuma_No_Tanken].ItemSyoriCalc();
                        }
                    }
                    else if (isattack && CL15D.GetInt(CL15D.FORMAT.UNIT, 0, DUNIT.TYPE, attack_unit.BaseUnitNum) == (int)UNIT_TYPE.ELECTRIC)
                    {
                        // An ELECTRIC attacker deals half to a GHOST, and its damage is multiplied
                        // by the Bannou_Yaku value whatever the non-ELECTRIC target.
                        if (CL15D.GetInt(CL15D.FORMAT.UNIT, 0, DUNIT.TYPE, diffence_unit.BaseUnitNum) == (int)UNIT_TYPE.GHOST) magic_cut /= 2.0f;
                        magic_cut *= GameG_CL15.ItemList[(int)ItemParam.ITEM_NAME.Bannou_Yaku].ItemSyoriCalc();

                    }
                    else if (!isattack && CL15D.GetInt(CL15D.FORMAT.UNIT, 0, DUNIT.TYPE, attack_unit.BaseUnitNum) == (int)UNIT_TYPE.ELECTRIC)
                    {
                        // The counter branches mirror the attack branches, with attack_unit and
                        // diffence_unit already swapped above.
                        if (CL15D.GetInt(CL15D.FORMAT.UNIT, 0, DUNIT.TYPE, diffence_unit.BaseUnitNum) == (int)UNIT_TYPE.GHOST) magic_cut /= 2.0f;
                        magic_cut *= GameG_CL15.ItemList[(int)ItemParam.ITEM_NAME.Bannou_Yaku].ItemSyoriCalc();
                    }
                    else if (!isattack && CL15D.GetInt(CL15D.FORMAT.UNIT, 0, DUNIT.TYPE, diffence_unit.BaseUnitNum) == (int)UNIT_TYPE.ELECTRIC)
                    {
                        if (CL15D.GetInt(CL15D.FORMAT.UNIT, 0, DUNIT.TYPE, attack_unit.BaseUnitNum) == (int)UNIT_TYPE.GHOST) magic_cut *= 2.0f;
                        else
                        {
                            magic_cut /= 4.0f;
                            magic_cut *= GameG_CL15.ItemList[(int)ItemParam.ITEM_NAME.Inazuma_No_Tanken].ItemSyoriCalc();
                        }
                    }


                    // hp is the defender's starting HP, live unless an earlier prediction is
                    // passed in.
                    hp = diffence_unit.CurHP;
                    // A chained hit works on the HP the previous result predicted, not on the live
                    // HP. The earlier result has not been written to the map yet when this one is
                    // built.
                    if (is_rev_hp) hp = rev_hp;

                    //計算する
                    pre_dame = 2.0f - CL15D.GetInt(CL15D.FORMAT.UNIT, 0, DUNIT.DIFFENCE, diffence_unit.BaseUnitNum) / 30.0f;
                    // pre_dame is 2 − DEFENCE/30. Example: DEFENCE 30 gives 1.0 and DEFENCE 45
                    // gives 0.5, which a d_rate of 0.5 then halves to 0.25.
                    pre_dame *= d_rate;
                    // Damage is attack × 0.04 × (5 + attacker HP/10) × the defence factor × the
                    // status, item and type multipliers. Example: attack 50, HP 100, defence 30
                    // (factor 1.0) and all multipliers 1 give 50 × 0.04 × 15 = 30.
                    if (isattack) damage = CL15D.GetInt(CL15D.FORMAT.UNIT, 0, DUNIT.ATTACK, attack_unit.BaseUnitNum) * 0.04f * (5 + attack_unit.CurHP / 10.0f) * pre_dame * status_plus_damage * other_param * magic_cut;
                    else damage = CL15D.GetInt(CL15D.FORMAT.UNIT, 0, DUNIT.COUNTER, attack_unit.BaseUnitNum) * 0.04f * (5 + attack_unit.CurHP / 10.0f) * pre_dame * status_plus_damage * other_param * magic_cut;

                    // The defender's heal amount is added before the damage is subtracted, so a
                    // heal from the same exchange is counted once against this hit. The result is
                    // clamped at 0, and HP never goes negative in the result. Example: hp 30, heal
                    // 5, damage 40 gives 0, not -5.
                    result_hp = hp + baseunit_healamount - (int)damage;
                    if (result_hp < 0) result_hp = 0;

                    p.X = result_hp;
                    // Y is the truncated damage without the heal; this is the number shown on
                    // screen.
                    p.Y = (int)damage;

                    return p;
                }

                /*=================================================*/
                /// <summary>
                /// 治療計算処理
                /// </summary>
                /// <param name="base_po"></param>
                /// <param name="base_popart"></param>
                /// <param name="polist"></param>
                /*=================================================*/
                public void CalcHeal(int base_po,int base_popart,List<MapPoint>polist,int damage)
                {
                    // mode -1 means no heal, 0 heals the attacker itself, and 1 heals its partner.
                    int mode = -1;
                    float heal_rate = 0f;
                    // MAKOU heals the attacker itself by 40% of the damage. A HEAL unit heals its
                    // partner, and only when the partner's slot is filled. MAKOU wins when both
                    // apply.
                    if (polist[base_po].Unit[base_popart].Status == UnitParam.UNIT_STATUS.MAKOU)
                    {
                        mode = 0;
                        heal_rate = 0.4f;
                    }
                    else if (CL15D.GetInt(CL15D.FORMAT.UNIT, 0, DUNIT.HEAL, polist[base_po].Unit[base_popart].BaseUnitNum) == (int)APNUM_TYPE.ON)
                    {
                        bool can_heal = true;
                        if (base_popart == 0)
                        {
                            if (polist[base_po].Unit[1].BaseUnitNum == CL15C.NOUNIT) can_heal = false;
                        }
                        else
                        {
                            if (polist[base_po].Unit[0].BaseUnitNum == CL15C.NOUNIT) can_heal = false;
                        }

                        if (can_heal)
                        {
                            mode = 1;
                            // HEAL_POWER is a percentage, so 25 gives a rate of 0.25.
                            heal_rate = CL15D.GetFloat(CL15D.FORMAT.UNIT, 0, DUNIT.HEAL_POWER, polist[base_po].Unit[base_popart].BaseUnitNum) / 100f;
                        }
                    }

                    // Without a heal, R_HealAmount_Base stays null and callers treat that as no
                    // heal.
                    if (mode == -1) return;

                    //回復の設定に必要な定数を持つ処理を作る
                    R_HealAmount_Base = new int[2];
                    for (int i = 0; i < R_HealAmount_Base.Length; i++) R_HealAmount_Base[i] = 0;

                    // The heal is a fraction of the damage dealt, with a minimum of 3. Example:
                    // damage 20 at rate 0.4 gives 8, while damage 5 gives 2, raised to 3.
                    int heal_amount = (int)(damage * heal_rate);
                    if (mode != -1)
                    {
                        // Because of this floor, a hit that deals 0 still heals 3.
                        if (heal_amount <= 3) heal_amount = 3;
                    }

                    switch (mode)
                    {
                        case 0:
                            // The heal is capped at MaxHP. Only the amount actually restored is
                            // stored. Example: Cur 95, Max 100, heal 8 stores 5.
                            if (polist[base_po].Unit[base_popart].MaxHP < polist[base_po].Unit[base_popart].CurHP + heal_amount)
                            {
                                R_HealAmount_Base[base_popart] = polist[base_po].Unit[base_popart].MaxHP - polist[base_po].Unit[base_popart].CurHP;
                                // R_BaseUnitHP is set to the healed HP as well.
                                R_BaseUnitHP = polist[base_po].Unit[base_popart].MaxHP;
                            }
                            else
                            {
                                R_HealAmount_Base[base_popart] = heal_amount;
                                R_BaseUnitHP = polist[base_po].Unit[base_popart].CurHP + heal_amount;
                            }
                            break;
                        case 1:
                            // The partner is the other slot of the base point.
                            int second_part = 0;
                            if (base_popart == 0) second_part = 1;

                            // Example: HEAL_POWER 50 and damage 30 give 15; a partner at 90/100
                            // stores only 10.
                            if (polist[base_po].Unit[second_part].MaxHP < polist[base_po].Unit[second_part].CurHP + heal_amount)
                            {
                                R_HealAmount_Base[second_part] = polist[base_po].Unit[second_part].MaxHP - polist[base_po].Unit[second_part].CurHP;
                                R_BaseUnitHP = polist[base_po].Unit[second_part].MaxHP;
                            }
                            else
                            {
                                R_HealAmount_Base[second_part] = heal_amount;
                                R_BaseUnitHP = polist[base_po].Unit[second_part].CurHP + heal_amount;
                            }
                            break;
                    }
                }
                #endregion
                #region ＩＤｉｓｐｏｓａｂｌｅ

                /*=================*/
                /// <summary>
                /// 
                /// </summary>
                /*=================*/
                public void Dispose()
                {
                }
                #endregion
                #region クローズ処理
                /*================================================*/
                /// <summary>
                /// クローズ時に呼び出される
                /// </summary>
                /*================================================*/
                public void End()
                {
                    // CounterPoint may be shared between steps, so clearing it here empties it for
                    // all of them.
                    if (CounterPoint != null) CounterPoint.Clear();

                    // Dispose does nothing in this class.
                    this.Dispose();
                }
                #endregion
            }
            #endregion
        }
        #endregion

        /*=========================================================*/
        /// <summary>
        /// 敵の戦闘の状態
        /// </summary>
        /*=========================================================*/
        public enum EnemyBattleMode
        {
            NO,
            ENEMY,
            MOVE_MAP,
            BATTLE,
        }

        /*=========================================================*/
        /// <summary>
        /// プログラムのサブ状態を表す
        /// </summary>
        /*=========================================================*/
        public enum MODE
        {
            /// <summary>
            /// SELECT_ modes are handled by SyahonSelect_1 and SeiryokuSelect_2, CHECK_ modes by
            /// CheckSeiryoku_3, SLG_ modes by Main_4 and ENEMY_ modes by Enemy_5; a handler has no
            /// case for the others.
            /// </summary>
            SELECT_MAPLOAD_WAIT,
            SELECT_SYAHON_FADEIN,
            SELECT_SYAHON_WINDOWFADEIN,
            SELECT_SYAHON,
            SELECT_SYAHON_FADEIN_CHANGEMAP,
            SELECT_SYAHON_FADEOUT,
            SELECT_SEIRYOKU_FADEIN,
            SELECT_SEIRYOKU_IN,
            SELECT_SEIRYOKU,
            SELECT_SEIRYOKU_FADEOUT_TO_STATUS,
            SELECT_SEIRYOKU_OUT_TO_SYAHON,
            CHECK_WINDOWFADEIN,
            CHECK,
            CHECK_FADEOUT,
            CHECK_GOTO_SLG,
            SLG_MAPLOAD_WAIT,
            SLG_FADEIN,
            SLG_MAIN,
            SLG_BATTLE,
            SLG_FADEOUT_TO_TITLE,
            SLG_FADEOUT_TO_SAVE,
            SLG_FADEOUT_TO_LOAD,
            SLG_FADEOUT_TO_STATUS,
            SLG_FADIN_FROM_SAVELOAD,
            /// <summary>
            /// ENEMY_FIRST runs EnemyFunc_Init; ENEMY_NORMAL plays a whole AI turn in one frame
            /// unless it must pan to the player.
            /// </summary>
            ENEMY_FIRST,
            ENEMY_NORMAL,
            ENEMY_ATTACK_MOVING,
            ENEMY_ATTACK_PLAYER,
            ENEMY_TURNEND_WINDOW,
            ENEMY_SYAHONLAST_WINDOW,
        }

        /*=========================================================*/
        /// <summary>
        /// このクラスへきた時の移動モード
        /// </summary>
        /*=========================================================*/
        public enum MODE_MOVE_TO_SLG
        {
            /// <summary>
            /// Entry points for MoveToSLG.
            /// </summary>
            SELECT_SYAHON,
            SELECT_SEIRYOKU,
            MAIN_SLG,
        }

        
        #region メンバ

        /// <summary>
        /// Frames left in a load wait; SyahonSelect_1 and Main_4 count it down and move on at 0.
        /// </summary>
        private int LoadWaitFrame = 3;
        /// <summary>
        /// A value of -1 means selecting, -2 means going to save and load, and 0 or more means a
        /// map to switch to.
        /// </summary>
        private int NextMovetoMapNum = -1;//-1で選択、-2でセーブ／ロードへ遷移、それ以外はマップ番号を設定する
        /// <summary>
        /// Sub-state read by whichever handler FuncNumber selects.
        /// </summary>
        private MODE CurMode=MODE.SELECT_SYAHON_FADEIN;
        /// <summary>
        /// Full-screen overlay drawn last each frame with FadeAlpha.
        /// </summary>
        private Tex2D FadeinWhiteTex = null;
        /// <summary>
        /// 255 fully covers the screen and 0 leaves it clear; fades move it at 800 per second.
        /// </summary>
        private int FadeAlpha = 255;
        /// <summary>
        /// Alpha of the scenario and check windows, moved the same way as FadeAlpha.
        /// </summary>
        private int FirstWindowAlpha = 0;

        /// <summary>
        /// Holds the unit the player is carrying, picked either from the map or from the purchase
        /// list.
        /// </summary>
        private CursolUnitController CurUnitCont = null;
        /// <summary>
        /// A single planner shared by every AI faction; its orders are rebuilt on each call.
        /// </summary>
        private EnemyThinkController E_Think = null;

        /// <summary>
        /// One battle at a time for player and AI alike; SetParam resets it.
        /// </summary>
        private BattleController B_Cont = null;
        private EnemyBattleMode EB_Mode = EnemyBattleMode.NO;
        private int CurEnemyBattleOrder = 0;

        private SLG_InfoWindow InfoWindowCont=null;
        /// <summary>
        /// Public and overwritten each frame by Draw_ForSelectSeiryoku; -1 means no faction was
        /// picked.
        /// </summary>
        public int F2_SelectedSeiryoku = -1;
        /// <summary>
        /// Point and slot under the cursor, returned by Draw_ForSLGMain each frame; -1 when there
        /// is none.
        /// </summary>
        private int F4_CurSelectedPointNum = -1;
        private int F4_CurSelectedPointPartNum = -1;
        /// <summary>
        /// Click state from Draw_ForSLGMain: 1 is used to pick up a unit, 0 to drop the carried
        /// one.
        /// </summary>
        private int F4_PointCurStatus = -1;
        /// <summary>
        /// Item to award on the next frame, or -1.
        /// </summary>
        private int F4_TreasureItemNum = -1;
        /// <summary>
        /// Drawn alone, instead of the map, in the frame a lap ends.
        /// </summary>
        private Tex2D WhiteBackTex = null;
        #endregion
        #region コンストラクタ

        /*=================*/
        /// <summary>
        /// 
        /// </summary>
        /*=================*/
        public SLG_MainTask()
        {
            //生成メソッドを指定する
            MainFunc = new taskMainFunc[6];
            // Slot indices match the FuncNumber values used across the file: 0 idle, 1 scenario
            // choice, 2 faction choice, 3 confirmation, 4 player turn, 5 enemy turn.
            MainFunc[0] = new taskMainFunc(Wait_0);
            MainFunc[1] = new taskMainFunc(SyahonSelect_1);
            MainFunc[2] = new taskMainFunc(SeiryokuSelect_2);
            MainFunc[3] = new taskMainFunc(CheckSeiryoku_3);
            MainFunc[4] = new taskMainFunc(Main_4);
            MainFunc[5] = new taskMainFunc(Enemy_5);
            
            //クラスを生成する
            FadeinWhiteTex = new Tex2D(16, 1, 0, 0, 1024, 1024);
            FadeinWhiteTex.SetTexUV(0, 0, 0, 1024, 1024);

            // The controllers are made once and reused across scenarios; End releases the cursor
            // and the info window.
            CurUnitCont = new CursolUnitController();
            E_Think = new EnemyThinkController();
            B_Cont = new BattleController();

            InfoWindowCont = new SLG_InfoWindow(this);

            WhiteBackTex = new Tex2D(0, 1, 0, 0, 1024, 1024);
            WhiteBackTex.SetTexUV(0, 282, 0, 8, 8);
        }
        #endregion

        /*==========================*/
        /// <summary>
        /// （フェード中は何もしない）
        /// </summary>
        /*==========================*/
        public void Wait_0()
        {
        }

        #region メソッド／シャホン選択処理

        public void SyahonSelect_1()
        {
            // Logic runs first and drawing second; the window's answer at the end of a frame is
            // acted on in the next frame.
            switch (CurMode)
            {
                case MODE.SELECT_MAPLOAD_WAIT://厳密にはタスク自体が終了させるべきだけれど・・・
                    // Example: after a map change sets 5, the map appears on the fifth frame of
                    // waiting.
                    LoadWaitFrame--;
                    // The map is drawn only once LoadWaitFrame reaches 0, so the load has a few
                    // frames to settle.
                    if (LoadWaitFrame == 0) CurMode = MODE.SELECT_SYAHON_FADEIN;
                    break;
                case MODE.SELECT_SYAHON_FADEIN:
                    // Fades move at 800 alpha per second, so the full 0–255 range takes about 0.32
                    // s.
                    FadeAlpha -= (int)(GV.P_Timer.GetDeltaTime() * 800f);
                    // The clamp to 0 happens on the frame alpha goes negative, and the window fade
                    // starts on the next one.
                    if (FadeAlpha < 0)
                    {
                        FadeAlpha = 0;
                        CurMode = MODE.SELECT_SYAHON_WINDOWFADEIN;
                    }
                    break;
                case MODE.SELECT_SYAHON_WINDOWFADEIN:
                    FirstWindowAlpha += (int)(GV.P_Timer.GetDeltaTime() * 800f);
                    if (FirstWindowAlpha > 255)
                    {
                        FirstWindowAlpha = 255;
                        CurMode = MODE.SELECT_SYAHON;
                    }
                    break;
                case MODE.SELECT_SYAHON:

                    // Right-button drag scrolls the map.
                    GameG_CL15.Map.MapMoveCalc(ref GameG_CL15.MapMove.X, ref GameG_CL15.MapMove.Y, (GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.ON));

                    
                    // NextMovetoMapNum was set from the window's return value in the previous
                    // frame.
                    if (NextMovetoMapNum >= 0)
                    {
                        CurMode = MODE.SELECT_SYAHON_FADEIN_CHANGEMAP;
                        CL15G.Sound.Play_SystemSound(CL15SoundControler.SYSTEM_SOUND.INTERFACE_CLICK);
                    }
                    else if (NextMovetoMapNum == -2)
                    {
                        //セーブ／ロードへの遷移
                        CurMode = MODE.SELECT_SYAHON_FADEOUT;
                        CL15G.Sound.Play_SystemSound(CL15SoundControler.SYSTEM_SOUND.INTERFACE_CLICK);
                    }
                    break;
                case MODE.SELECT_SYAHON_FADEIN_CHANGEMAP:
                    FadeAlpha += (int)(GV.P_Timer.GetDeltaTime() * 800f);
                    FirstWindowAlpha -= (int)(GV.P_Timer.GetDeltaTime() * 800f);
                    if (FirstWindowAlpha < 0) FirstWindowAlpha = 0;

                    // The map is swapped only once the overlay fully covers the screen.
                    if (FadeAlpha >= 255)
                    {
                        GameG_CL15.SetSyahon(NextMovetoMapNum, true);
                        CurMode = MODE.SELECT_MAPLOAD_WAIT;
                        NextMovetoMapNum = -1;
                        // A switch waits 5 frames, while MoveToSLG uses 3.
                        LoadWaitFrame = 5;
                    }
                    break;
                case MODE.SELECT_SYAHON_FADEOUT:
                    // The -2 request ends here by moving to faction choice with the info panel set
                    // up.
                    FirstWindowAlpha -= (int)(GV.P_Timer.GetDeltaTime() * 800f);
                    if (FirstWindowAlpha < 0)
                    {
                        FirstWindowAlpha = 0;
                        CurMode = MODE.SELECT_SEIRYOKU_IN;

                        CL15G.MI.InitSetForSeiryokuChoise(true);
                        // FuncNumber 2 hands the next frame to SeiryokuSelect_2, which waits in
                        // SELECT_SEIRYOKU_IN until the interface accepts input.
                        FuncNumber = 2;
                        NextMovetoMapNum = -1;

                        CL15G.FirstWindow.InitSet(GameG_CL15.CurSyahon);
                    }
                    break;
            }


            //マップの描画
            if (LoadWaitFrame == 0)
            {
                // Outside the wait mode this handler leaves LoadWaitFrame at 0, so the map draws
                // during the fades as well.
                GameG_CL15.Map.Draw(GameG_CL15.MapMove.X, GameG_CL15.MapMove.Y);
                CL15G.MapPoCont.Draw_ForSelectSyahon(GameG_CL15.MapMove.X, GameG_CL15.MapMove.Y, 255);
            }

            // The window is drawn every frame with the current alpha and returns -1 when nothing
            // was chosen.
            int map_num = CL15G.FirstWindow.DrawSyahonSelectWindow(FirstWindowAlpha, GameG_CL15.CurSyahon);
            if (map_num != -1) NextMovetoMapNum = map_num;

            FadeinWhiteTex.Draw(FadeAlpha);
        }
        #endregion
        #region メソッド／勢力選択処理

        public void SeiryokuSelect_2()
        {
            // True while a transition is running; it is handed to the info panel and, negated,
            // blocks picking a faction.
            bool is_infoaddrecv = false;
            bool is_drawaddmainui=false;
            // Set only by the return-to-scenario button.
            bool is_changeto_selectmap=false;

            switch (CurMode)
            {
                case MODE.SELECT_SEIRYOKU_IN:
                    if (CL15G.MI.IsCanInput()) CurMode = MODE.SELECT_SEIRYOKU;
                    break;
                case MODE.SELECT_SEIRYOKU:

                    GameG_CL15.Map.MapMoveCalc(ref GameG_CL15.MapMove.X, ref GameG_CL15.MapMove.Y, (GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.ON));


                    // The faction was picked in the previous frame through the draw call below.
                    if (F2_SelectedSeiryoku != -1)
                    {
                        is_drawaddmainui = true;
                        is_infoaddrecv = true;
                        GameG_CL15.PlayerSeiryoku = F2_SelectedSeiryoku;
                        // The current faction starts as the player's, so the first turn belongs to
                        // the player.
                        GameG_CL15.CurSeiryoku = F2_SelectedSeiryoku;
                        F2_SelectedSeiryoku = -1;
                        // Hands over to CheckSeiryoku_3 for confirmation.
                        FuncNumber = 3;
                        CurMode = MODE.CHECK_WINDOWFADEIN;
                        CL15G.SecondWindow.InitSet();
                        CL15G.Sound.Play_SystemSound(CL15SoundControler.SYSTEM_SOUND.INTERFACE_CLICK);
                    }

                    // Button orders are read once and reset below, so each press acts only one
                    // time.
                    switch(CL15G.MI.B_Order)
                    {
                        case MainInterface.BUTTON_ORDER.STATUS:
                            CurMode=MODE.SELECT_SEIRYOKU_FADEOUT_TO_STATUS;
                            is_infoaddrecv = true;
                            break;
                        case MainInterface.BUTTON_ORDER.SELECT_SYAHON:
                            CurMode=MODE.SELECT_SEIRYOKU_OUT_TO_SYAHON;
                            is_changeto_selectmap = true;
                            is_drawaddmainui = true;
                            is_infoaddrecv = true;
                            break;
                    }
                    CL15G.MI.B_Order=MainInterface.BUTTON_ORDER.NO;
                    break;
                case MODE.SELECT_SEIRYOKU_FADEIN:
                    FadeAlpha -= (int)(GV.P_Timer.GetDeltaTime() * 800f);
                    if (FadeAlpha < 0)
                    {
                        FadeAlpha = 0;
                        CurMode = MODE.SELECT_SEIRYOKU;
                    }
                    break;
                case MODE.SELECT_SEIRYOKU_FADEOUT_TO_STATUS:
                    is_infoaddrecv = true;
                    FadeAlpha += (int)(GV.P_Timer.GetDeltaTime() * 800f);
                    if(FadeAlpha>255)
                    {
                        // Status mode takes over, and FuncNumber 0 parks this task in Wait_0.
                        CL15G.StatusMode_Ref.MoveToStatusMode(StatusMode.PrevGameMode.SELECT_SEIRYOKU);
                        FadeAlpha = 255;
                        FuncNumber = 0;
                    }
                    break;
                case MODE.SELECT_SEIRYOKU_OUT_TO_SYAHON:
                    // Waits for the info panel to finish moving before showing the scenario window
                    // again.
                    if(!CL15G.MI.IsMove())
                    {
                        FuncNumber = 1;
                        CurMode = MODE.SELECT_SYAHON_WINDOWFADEIN;
                    }
                    
                    is_infoaddrecv = true;
                    break;
            }


            GameG_CL15.Map.Draw(GameG_CL15.MapMove.X, GameG_CL15.MapMove.Y);
            // The selection is read back from the draw call every frame. Input is accepted only
            // while no info transition is running.
            F2_SelectedSeiryoku = CL15G.MapPoCont.Draw_ForSelectSeiryoku(GameG_CL15.MapMove.X, GameG_CL15.MapMove.Y, 255, !is_infoaddrecv);


            //マップにある宝物がある場合は、メインインターフェイスの描画に被る
            //２・３・４・５・６で描画範囲と、命令の受信を制御する
            CL15G.TreasureCont.DrawAndInput(GameG_CL15.MapMove.X, GameG_CL15.MapMove.Y, 255, false, GameG_CL15.MapPoList, GameG_CL15.CurSyahon, GameG_CL15.PlayerSeiryoku);


            // Drawn after the map and treasure so it sits on top of them.
            CL15G.MI.Draw_SeiryokuChoise(is_infoaddrecv, is_drawaddmainui, GameG_CL15.PlayerSeiryoku, is_changeto_selectmap);




            FadeinWhiteTex.Draw(FadeAlpha);
        }
        #endregion
        #region メソッド／勢力チェック＆メッセージウィンドウ表示

        public void CheckSeiryoku_3()
        {
            bool is_infoaddrecv = false;
            switch (CurMode)
            {
                case MODE.CHECK_WINDOWFADEIN:
                    FirstWindowAlpha += (int)(GV.P_Timer.GetDeltaTime() * 800f);
                    is_infoaddrecv = true;
                    // Both the window alpha and the info panel must settle before input is taken.
                    if (FirstWindowAlpha > 255 && !CL15G.MI.IsMove())
                    {
                        FirstWindowAlpha = 255;
                        CurMode = MODE.CHECK;
                    }
                    break;
                // Nothing happens here; the window's return value below decides.
                case MODE.CHECK:
                    //問題なければセレクトクラスへ移動する（//問題なければ、表示クラスを解体する）

                    break;
                case MODE.CHECK_FADEOUT:
                    FirstWindowAlpha -= (int)(GV.P_Timer.GetDeltaTime() * 800f);
                    is_infoaddrecv = true;
                    if (FirstWindowAlpha < 0)
                    {
                        // Back to faction choice, with the panel reset for that screen.
                        FuncNumber = 2;
                        // PlayerSeiryoku is cleared when returning to selection, so a faction that
                        // was cancelled is not kept.
                        GameG_CL15.PlayerSeiryoku = -1;//マップに戻る際リセットされていて状態がよくない・・・
                        FirstWindowAlpha = 0;
                        CL15G.MI.InitSetForSeiryokuChoise(false);
                        CurMode = MODE.SELECT_SEIRYOKU;
                    }
                    break;
                case MODE.CHECK_GOTO_SLG:
                    FirstWindowAlpha -= (int)(GV.P_Timer.GetDeltaTime() * 800f);
                    is_infoaddrecv = true;
                    if (FirstWindowAlpha < 0)
                    {
                        // The revive item is worked out once, when the scenario starts.
                        GameG_CL15.ItemList[ (int)ItemParam.ITEM_NAME.Atarashii_Note].ItemSyoriCalc();
                        // FuncNumber 4 with SLG_MAIN starts the player's first turn directly.
                        FuncNumber = 4;
                        CurMode = MODE.SLG_MAIN;
                        CL15G.MI.InitSetForSLG();

                        // The music index is the scenario number added to SLG_0.
                        CL15G.Music.Play(CL15MusicContoroler.MUSIC_TYPE.SLG_0 + GameG_CL15.CurSyahon, true);
                    }
                    break;

            }

            GameG_CL15.Map.Draw(GameG_CL15.MapMove.X, GameG_CL15.MapMove.Y);
            CL15G.MapPoCont.Draw_ForSelectSeiryoku(GameG_CL15.MapMove.X, GameG_CL15.MapMove.Y, 255, false);


            //マップにある宝物がある場合は、メインインターフェイスの描画に被る
            //２・３・４・５・６で描画範囲と、命令の受信を制御する
            CL15G.TreasureCont.DrawAndInput(GameG_CL15.MapMove.X, GameG_CL15.MapMove.Y, 255, false, GameG_CL15.MapPoList, GameG_CL15.CurSyahon, GameG_CL15.PlayerSeiryoku);

            // 0 confirms and 1 cancels; the switch runs every frame, and other return values
            // change nothing.
            switch (CL15G.SecondWindow.DrawSeiryokuSelectWindow(GameG_CL15.PlayerSeiryoku, is_infoaddrecv, FirstWindowAlpha))
            {
                case 0:
                    CurMode = MODE.CHECK_GOTO_SLG;
                    CL15G.Sound.Play_SystemSound(CL15SoundControler.SYSTEM_SOUND.SYSTEM_CLICK);
                    break;
                case 1:
                    CurMode = MODE.CHECK_FADEOUT;
                    CL15G.Sound.Play_SystemSound(CL15SoundControler.SYSTEM_SOUND.CANCEL);
                    break;
            }

            CL15G.MI.Draw_SeiryokuChoise(true, false, GameG_CL15.PlayerSeiryoku, false);

            FadeinWhiteTex.Draw(FadeAlpha);


            //仕様１．２で使い方を変更して、純粋に開始前に使用制限をチェックする（雪組（１人用）は強制的に許可を与える）
            if (CurMode == MODE.SLG_MAIN)
            {
                // A faction with INIT_SELECTABLE 0 is unlocked for later selection once it has
                // been played.
                if (CL15D.GetInt(CL15D.FORMAT.SEIRYOKU, 0, DSEIRYOKU.INIT_SELECTABLE, GameG_CL15.PlayerSeiryoku) == 0) GameG_CL15.CanSelectSeiryoku[GameG_CL15.PlayerSeiryoku] = 1;
            }
        }
        #endregion

        

        #region メソッド／勢力選択・勢力チェックから飛ばされる際に使う

        /*==================================================================*/
        /// <summary>
        /// 他の状態から移動してくる場合用の受け口メソッド
        /// </summary>
        /// <param name="mode">モード</param>
        /// <param name="mapnum">マップ番号（-1は指定なし）</param>
        /// <param name="isneed_loadmap">仕様１．２からロードしてはならないので、メモリを確保する場合はtrue</param>
        /*==================================================================*/
        public void MoveToSLG(MODE_MOVE_TO_SLG mode,int mapnum,bool isneed_loadmap,bool isneed_loadwait)
        {
            // A map switch or an explicit wait arms the 3-frame load delay.
            if(mapnum != -1 || isneed_loadwait) LoadWaitFrame = 3;
            // A fresh load always starts at scenario 0.
            if(isneed_loadmap)
            {
                GameG_CL15.CurSyahon = 0;
                GameG_CL15.SetSyahon(0, true);
            }

            // Every entry starts fully covered and fades in.
            FadeAlpha = 255;
            switch (mode)
            {
                case MODE_MOVE_TO_SLG.SELECT_SYAHON:
                    // No faction is chosen yet when returning to scenario choice.
                    GameG_CL15.PlayerSeiryoku = -1;
                    FuncNumber = 1;
                    CurMode = MODE.SELECT_MAPLOAD_WAIT;
                    LoadWaitFrame = 3;
                    FirstWindowAlpha = 0;
                    CL15G.FirstWindow.InitSet(GameG_CL15.CurSyahon);
                    break;
                case MODE_MOVE_TO_SLG.SELECT_SEIRYOKU:
                    FuncNumber = 2;
                    CurMode = MODE.SELECT_SEIRYOKU_FADEIN;

                    //現在選択できる勢力を、読み込み直す
                    //この方法は古い（0が選択できないとか、表記に癖がある）・１．２では、右寄せで処理する
                    for (int i = 0; i < GameG_CL15.CanSelectSeiryoku.Count; i++)
                    {
                        // The list is reloaded from the table only when every entry is non-zero.
                        // Example: [1, 1, 1] is reloaded from INIT_SELECTABLE, while [1, 0, 1] is
                        // left as it is.
                        if (GameG_CL15.CanSelectSeiryoku[i] == 0)
                        {
                            //すでに使えるものがあるならリセットしない
                            break;
                        }
                        if (i == GameG_CL15.CanSelectSeiryoku.Count - 1)
                        {
                            for (int s = 0; s < GameG_CL15.CanSelectSeiryoku.Count; s++) GameG_CL15.CanSelectSeiryoku[s] = CL15D.GetInt(CL15D.FORMAT.SEIRYOKU, 0, DSEIRYOKU.INIT_SELECTABLE, s);
                        }
                    }
                    break;
                case MODE_MOVE_TO_SLG.MAIN_SLG:
                    FuncNumber = 4;
                    // A load wait follows a map switch or an explicit request; otherwise the
                    // screen fades in from save or load.
                    if(isneed_loadwait) CurMode = MODE.SLG_MAPLOAD_WAIT;
                    else if (mapnum != -1) CurMode = MODE.SLG_MAPLOAD_WAIT;
                    else CurMode = MODE.SLG_FADIN_FROM_SAVELOAD;

                    // Music is restarted for the current scenario on entry.
                    CL15G.Music.Play(CL15MusicContoroler.MUSIC_TYPE.SLG_0 + GameG_CL15.CurSyahon, true);
                    break;
            }
        }
        #endregion
        #region メソッド／ＩＤｉｓｐｏｓｅ

        /*=================*/
        /// <summary>
        /// 
        /// </summary>
        /*=================*/
        public override void End()
        {
            // Sub-objects and textures are released before base.End runs.
            InfoWindowCont.End();

            CurUnitCont.End();

            JalvirixFunc.End(FadeinWhiteTex);
            JalvirixFunc.End(WhiteBackTex);

            base.End();

            //マップを解放する
            if (GameG_CL15.Map != null)
            {
                GameG_CL15.Map.End();
                // Clearing the reference leaves GameG_CL15.Map null for any later check.
                GameG_CL15.Map = null;
            }
        }
        #endregion

        #region メソッド／メインゲーム中

        public void Main_4()
        {
            // is_hojyoDraw is passed to Draw_SLG and, negated, decides whether the treasure panel
            // takes input; nearly every state sets it.
            bool is_hojyoDraw = false;
            Point cur_point = GV.P_Input.GetCurPoint();

            switch (CurMode)
            {
                case MODE.SLG_MAPLOAD_WAIT:
                    LoadWaitFrame--;
                    // The interface is set up as the load wait ends, before the fade-in.
                    if (LoadWaitFrame == 0)
                    {
                        CurMode = MODE.SLG_FADEIN;
                        CL15G.MI.InitSetForSLG();
                    }
                    is_hojyoDraw = true;
                    break;
                case MODE.SLG_FADEIN:
                    FadeAlpha -= (int)(GV.P_Timer.GetDeltaTime() * 800f);
                    if (FadeAlpha < 0)
                    {
                        FadeAlpha = 0;
                        CurMode = MODE.SLG_MAIN;
                    }
                    is_hojyoDraw = true;
                    break;
                case MODE.SLG_MAIN:
                    // Status 1 is the one the player can close with a click.
                    switch (CL15G.MI.GetInfoWakuStatus())
                    {
                        case 0:
                            is_hojyoDraw = true;
                            break;
                        case 1:
                            //情報枠のメッセージを閉じる
                            if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.LEFT || GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT) CL15G.MI.CloseInfoWaku();

                            is_hojyoDraw = true;
                            break;
                        case 2:
                            is_hojyoDraw = true;
                            break;
                    }

                    // An automatic map pan takes priority. Drag scrolling runs only when no pan is
                    // active.
                    if (!CL15G.MapMoveCont.CalcMove(GameG_CL15.MapPoList, ref GameG_CL15.MapMove.X, ref GameG_CL15.MapMove.Y)) GameG_CL15.Map.MapMoveCalc(ref GameG_CL15.MapMove.X, ref GameG_CL15.MapMove.Y, (GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.ON));


                    switch (CL15G.MI.B_Order)
                    {
                        case MainInterface.BUTTON_ORDER.STATUS:
                            CurMode = MODE.SLG_FADEOUT_TO_STATUS;
                            is_hojyoDraw = true;
                            break;
                        case MainInterface.BUTTON_ORDER.UNIT:
                            is_hojyoDraw = true;
                            break;
                        case MainInterface.BUTTON_ORDER.TURNEND:
                            // On the next frame Enemy_5 runs EnemyFunc_Init with CurSeiryoku still
                            // the player's, so the player's units are closed out first.
                            FuncNumber = 5;
                            CurMode = MODE.ENEMY_FIRST;
                            is_hojyoDraw = true;
                            break;
                        case MainInterface.BUTTON_ORDER.TITLE:
                            CurMode = MODE.SLG_FADEOUT_TO_TITLE;
                            is_hojyoDraw = true;
                            break;
                        case MainInterface.BUTTON_ORDER.SAVE:
                            CurMode = MODE.SLG_FADEOUT_TO_SAVE;
                            is_hojyoDraw = true;
                            break;
                        case MainInterface.BUTTON_ORDER.LOAD:
                            CurMode = MODE.SLG_FADEOUT_TO_LOAD;
                            is_hojyoDraw = true;
                            break;
                    }
                    CL15G.MI.B_Order = MainInterface.BUTTON_ORDER.NO;


                    //アイテムを取得する
                    if (F4_TreasureItemNum != -1)
                    {
                        is_hojyoDraw = true;
                        // The treasure award takes priority over any point click in the same
                        // frame.
                        Func_GetItem(F4_TreasureItemNum);
                        CL15G.Sound.Play_SLGSound(CL15SoundControler.SLG_SOUND.LEVEL_UP);
                        F4_TreasureItemNum = -1;
                    }
                    //ポイントを選択する
                    else if (F4_PointCurStatus == 0 && CurUnitCont.GetCurMode() == CursolUnitController.TYPE.SET_LEAVE)
                    {
                        //兵士を配置する命令・プレイヤーの兵士を配置する場合以外は描画が必要になる
                        if (GameG_CL15.MapPoList[F4_CurSelectedPointNum].CurSeiryoku == GameG_CL15.PlayerSeiryoku)
                        {
                            int unit_num = -1;
                            int unit_hp = -1;
                            if (CurUnitCont.GetUnitTypeOfCurSelected() == CursolUnitController.UNIT_TYPE.NORMAL)
                            {
                                unit_num = GameG_CL15.SeiryokuList[GameG_CL15.PlayerSeiryoku].UnitList[CurUnitCont.GetCurSelectedUnitListNum()].CurUnitNum;
                                unit_hp = GameG_CL15.SeiryokuList[GameG_CL15.PlayerSeiryoku].UnitList[CurUnitCont.GetCurSelectedUnitListNum()].GetKoyouHP(GameG_CL15.PlayerSeiryoku,GameG_CL15.PlayerSeiryoku,GameG_CL15.UnitList);
                                // The cost is charged before ChangeCostRate, so the rate change
                                // only affects later purchases.
                                GameG_CL15.SeiryokuList[GameG_CL15.PlayerSeiryoku].Money -= GameG_CL15.SeiryokuList[GameG_CL15.PlayerSeiryoku].UnitList[CurUnitCont.GetCurSelectedUnitListNum()].CurCost;
                                GameG_CL15.SeiryokuList[GameG_CL15.PlayerSeiryoku].UnitList[CurUnitCont.GetCurSelectedUnitListNum()].ChangeCostRate(true);

                                CL15G.MapPoCont.SetUnit(F4_CurSelectedPointNum, F4_CurSelectedPointPartNum, unit_num, unit_hp, true, GameG_CL15.CurSeiryoku, GameG_CL15.PlayerSeiryoku);
                                CurUnitCont.Init();
                                CL15G.Sound.Play_SLGSound(CL15SoundControler.SLG_SOUND.UNIT_SET);
                            }
                            else
                            {
                                // Selections of 10 and above are special units. The list index is
                                // the selection minus 10, plus UNIT_MAKOUSYOU_START.
                                int unit_snum = GameG_CL15.UnitList[CurUnitCont.GetCurSelectedUnitListNum() - 10 + CL15C.UNIT_MAKOUSYOU_START].BaseUnitNum;
                                
                                //ワンルームに、１人目の魔公将が入る場合は、覚醒用の枠を使用し、それ以外は通常ユニットの枠を減らす
                                int oneroom_check = CL15G.MapPoCont.CheckIsCanSetMakousyou(unit_snum, F4_CurSelectedPointNum, F4_CurSelectedPointPartNum);
                                // The special unit is placed only when the point allows it. A
                                // result of 0 also marks the round's special-unit slot as used.
                                if (oneroom_check != -1)
                                {
                                    // HP is read from the special unit's entry, while the Seishin
                                    // cost below is read through unit_snum.
                                    unit_hp = GameG_CL15.UnitList[CurUnitCont.GetCurSelectedUnitListNum() - 10 + CL15C.UNIT_MAKOUSYOU_START].GetKoyouHP(GameG_CL15.PlayerSeiryoku,GameG_CL15.PlayerSeiryoku,GameG_CL15.UnitList);
                                    if (oneroom_check == 0) GameG_CL15.Makousyou_AreadySet = 1;

                                    // Marks this special unit as placed.
                                    GameG_CL15.Makousyou_SetStatus[CurUnitCont.GetCurSelectedUnitListNum() - 10 + CL15C.UNIT_MAKOUSYOU_START] = 1;
                                    // Seishin falls by the current cost, then ChangeSeishinCost
                                    // updates the cost for the next use.
                                    GameG_CL15.Seishin -= GameG_CL15.UnitList[unit_snum].CurSeishinCost;
                                    GameG_CL15.UnitList[unit_snum].ChangeSeishinCost();

                                    CL15G.MapPoCont.SetUnit(F4_CurSelectedPointNum, F4_CurSelectedPointPartNum, unit_snum, unit_hp, true, GameG_CL15.CurSeiryoku, GameG_CL15.PlayerSeiryoku);
                                    CurUnitCont.Init();
                                    CL15G.Sound.Play_SLGSound(CL15SoundControler.SLG_SOUND.UNIT_SET);
                                }
                            }
                        }
                    }
                    else if (F4_PointCurStatus == 1)
                    {
                        int to_seiryoku = GameG_CL15.MapPoList[F4_CurSelectedPointNum].CurSeiryoku;
                        int to_unit_snum = GameG_CL15.MapPoList[F4_CurSelectedPointNum].Unit[F4_CurSelectedPointPartNum].BaseUnitNum;
                        int to_unit_turnend = GameG_CL15.MapPoList[F4_CurSelectedPointNum].Unit[F4_CurSelectedPointPartNum].TurnEnd;

                        // Only the player's own units that have not finished acting (TurnEnd ≠ 2)
                        // can be picked up.
                        if (to_unit_snum != CL15C.NOUNIT && to_unit_turnend != 2 && GameG_CL15.PlayerSeiryoku == to_seiryoku)
                        {
                            // The slot index doubles as the cursor's POINT_DIRECTION.
                            CurUnitCont.SetData(F4_CurSelectedPointNum, (CursolUnitController.POINT_DIRECTION)F4_CurSelectedPointPartNum);
                        }
                    }
                    else if (F4_PointCurStatus == 0 && CurUnitCont.GetCurMode() == CursolUnitController.TYPE.MOVE_LEAVE)
                    {
                        is_hojyoDraw = true;
                        int base_po = CurUnitCont.GetMapPointNum();
                        int to_po = F4_CurSelectedPointNum;

                        // Only adjacent points can be targeted. A move to an own point fills empty
                        // slots only, and any other faction's point starts a battle.
                        if (Func_CheckIsRinsetu(GameG_CL15.CurSyahon, base_po, to_po))
                        {
                            int base_seiryoku = GameG_CL15.MapPoList[base_po].CurSeiryoku;
                            int to_seiryoku = GameG_CL15.MapPoList[to_po].CurSeiryoku;
                            int base_popart = (int)CurUnitCont.GetMapPointPartNum();
                            int to_popart = F4_CurSelectedPointPartNum;

                            if (base_seiryoku == to_seiryoku)
                            {
                                //ユニットの状態の入れ替え
                                if (GameG_CL15.MapPoList[to_po].Unit[to_popart].BaseUnitNum == CL15C.NOUNIT) Func_UnitMove(GameG_CL15.MapPoList, base_po, base_popart, to_po, to_popart);
                                CL15G.Sound.Play_SLGSound(CL15SoundControler.SLG_SOUND.MOVE);
                            }
                            else
                            {
                                //攻撃の命令
                                B_Cont.SetParam(GameG_CL15.SeiryokuList[base_seiryoku], GameG_CL15.SeiryokuList[to_seiryoku], base_po, base_popart, to_po, to_popart, GameG_CL15.MapPoList);

                                // From the next frame, SLG_BATTLE drives EffectCalc until it
                                // reports the battle over.
                                CurMode = MODE.SLG_BATTLE;
                            }
                        }
                    }
                    break;
                case MODE.SLG_BATTLE:
                    if (B_Cont.EffectCalc(GameG_CL15.CurSyahon, GameG_CL15.MapPoList)) CurMode = MODE.SLG_MAIN;
                    is_hojyoDraw = true;
                    break;
                case MODE.SLG_FADEOUT_TO_TITLE:
                    FadeAlpha += (int)(GV.P_Timer.GetDeltaTime() * 800f);
                    is_hojyoDraw = true;
                    if (FadeAlpha > 255)
                    {
                        CL15G.Title_Ref.MoveToTitle();
                        FadeAlpha = 255;
                        // FuncNumber 0 parks this task in Wait_0 while the title runs.
                        FuncNumber = 0;
                        // The mode is reset so a later return to this task does not resume in the
                        // middle of a fade.
                        CurMode = MODE.SELECT_MAPLOAD_WAIT;//タブ移動から戻ってきた時、シーンが残っていると、参照できないメソッドを呼ぶので、初期化する
                    }
                    break;
                case MODE.SLG_FADEOUT_TO_SAVE:
                    FadeAlpha += (int)(GV.P_Timer.GetDeltaTime() * 800f);
                    is_hojyoDraw = true;
                    if (FadeAlpha > 255)
                    {
                        // The save path passes false and the load path true.
                        CL15G.DataSelect_Ref.MoveToSaveLoad(false, 0);
                        FadeAlpha = 255;
                        FuncNumber = 0;
                    }
                    break;
                case MODE.SLG_FADEOUT_TO_LOAD:
                    FadeAlpha += (int)(GV.P_Timer.GetDeltaTime() * 800f);
                    is_hojyoDraw = true;
                    if (FadeAlpha > 255)
                    {
                        CL15G.DataSelect_Ref.MoveToSaveLoad(true, 0);
                        FadeAlpha = 255;
                        FuncNumber = 0;
                    }
                    break;
                case MODE.SLG_FADEOUT_TO_STATUS:
                    FadeAlpha += (int)(GV.P_Timer.GetDeltaTime() * 800f);
                    is_hojyoDraw = true;
                    if (FadeAlpha > 255)
                    {
                        CL15G.StatusMode_Ref.MoveToStatusMode(StatusMode.PrevGameMode.SLG);
                        FadeAlpha = 255;
                        FuncNumber = 0;
                    }
                    break;
                case MODE.SLG_FADIN_FROM_SAVELOAD:
                    FadeAlpha -= (int)(GV.P_Timer.GetDeltaTime() * 800f);
                    is_hojyoDraw = true;
                    if (FadeAlpha < 0)
                    {
                        FadeAlpha = 0;
                        CurMode = MODE.SLG_MAIN;
                    }
                    break;
            }
            // Drawing follows the logic; the draw calls also return the clicks used on the next
            // frame.
            GameG_CL15.Map.Draw(GameG_CL15.MapMove.X, GameG_CL15.MapMove.Y);
            F4_CurSelectedPointNum = CL15G.MapPoCont.Draw_ForSLGMain(GameG_CL15.MapMove.X, GameG_CL15.MapMove.Y, 255, true, ref F4_CurSelectedPointPartNum, ref F4_PointCurStatus, CurUnitCont.GetCurMode(), CurUnitCont, CL15G.UMark.GetCurMovingUnit(), CurUnitCont.GetCurSelectedUnitListNum());

            //宝箱の取得のみ、メインインターフェイスの描画後に描画を許す
            //情報枠の描画・受信のみ、メインインターフェイスの描画前に描画・受信を許す

            //ユニットウィンドウが描画されている場合に、処理は無用に行わない
            bool is_mainui_in = !is_hojyoDraw;
            // The treasure panel is hidden while a point is hovered or the cursor is within 32 px
            // of the bottom edge.
            if (F4_CurSelectedPointNum != -1 || cur_point.Y >CL15G.WindowHeight - 32) is_mainui_in = false;//最下部の時は、宝箱をしまう

            //次のユニットと移動中のユニットは、宝箱と直結する処理を行わない
            if (CurUnitCont.GetCurMode() != CursolUnitController.TYPE.NO || CL15G.MI.IsDrawUnitWindow()) is_mainui_in = false;

            // A treasure click is turned into an item number through the treasure table and
            // awarded on the next frame.
            int F4_CurSelectedTreaure = CL15G.TreasureCont.DrawAndInput(GameG_CL15.MapMove.X, GameG_CL15.MapMove.Y, 255, is_mainui_in, GameG_CL15.MapPoList, GameG_CL15.CurSyahon, GameG_CL15.PlayerSeiryoku);
            if (F4_CurSelectedTreaure != -1) F4_TreasureItemNum = CL15D.GetInt(CL15D.FORMAT.TREASURE, 0, DTREASURE.ITEM_NUM, F4_CurSelectedTreaure);



            // The purchase list returns -1 for nothing, under 10 for a normal unit, or 10 and up
            // for a special unit.
            int selectNum = CL15G.MI.Draw_SLG(is_hojyoDraw, GameG_CL15.CurSeiryoku, GameG_CL15.SeiryokuList, CurUnitCont.GetCurSelectedUnitListNum(), GameG_CL15.SeiryokuList[GameG_CL15.PlayerSeiryoku].Money);
            // A new selection is ignored while the cursor already holds a unit.
            if (selectNum != -1 && CurUnitCont.GetCurMode() == CursolUnitController.TYPE.NO)
            {
                //カーソルに命令を読み込む
                if (selectNum < 10)
                {
                    List<UnitParam> ulist = GameG_CL15.SeiryokuList[GameG_CL15.PlayerSeiryoku].UnitList;
                    CurUnitCont.SetData(CursolUnitController.UNIT_TYPE.NORMAL, ulist, selectNum);
                }
                else
                {
                    // Example: selection 12 loads UNIT_MAKOUSYOU_START + 2.
                    CurUnitCont.SetData(CursolUnitController.UNIT_TYPE.MAKOUSYOU, null, selectNum - 10 + CL15C.UNIT_MAKOUSYOU_START);
                }
            }


            // Layer order: battle flash, unit moves, battle effects, damage numbers, cursor, then
            // the fade overlay on top.
            B_Cont.EffectDraw(GameG_CL15.MapMove.X, GameG_CL15.MapMove.Y, GameG_CL15.MapPoList);
            CL15G.UMark.DrawUnitMove(GameG_CL15.MapMove.X, GameG_CL15.MapMove.Y);
            CL15G.UMark.DrawBattleEffect(GameG_CL15.MapMove.X, GameG_CL15.MapMove.Y);
            CL15G.UMark.DrawAllDamageSuuji(GameG_CL15.MapMove.X, GameG_CL15.MapMove.Y);
            CurUnitCont.DrawAndGetInput(cur_point.X, cur_point.Y);
            FadeinWhiteTex.Draw(FadeAlpha);


            

            //マップ位置リセットボタン
            if (GV.P_Input.GetKeybordData(KEYBOARDDATA.SPACE, true) == BUTTONSTATUS.LEFT)
            {
                // Space pans the view back toward point 0.
                CL15G.MapMoveCont.SetMove(GameG_CL15.MapMove.X, GameG_CL15.MapMove.Y, 0, GameG_CL15.MapPoList);
            }
            // Shows the current scroll position in the debug overlay each frame.
            Debug.SetMessage("Ｘ：" + GameG_CL15.MapMove.X.ToString() + "、Ｙ：" + GameG_CL15.MapMove.Y.ToString());
            Debug.DrawDebugMessage();
        }
        #endregion

        #region メソッド／メソッド／敵ターン処理



        /*=========================================================*/
        /// <summary>
        /// 敵ターンの処理
        /// </summary>
        /*=========================================================*/
        public void Enemy_5()
        {
            // Always true here, and passed to Draw_SLG as in Main_4.
            bool is_hojyoDraw = true;
            // 0 draws the map as usual, and 2 draws only the white backing for this frame.
            int white_back_mode = 0;
            // Set when the scenario end window finishes, so only the info window is drawn this
            // frame.
            bool is_kanryo = false;

            Point cur_point = GV.P_Input.GetCurPoint();


            //EnemyFunc_Init
            if (CurMode == MODE.ENEMY_FIRST)
            {
                // Each call finishes one faction's turn bookkeeping. True means control is back
                // with the player, so the end-of-scenario checks run.
                bool is_continue = EnemyFunc_Init(ref GameG_CL15.CurSeiryoku, GameG_CL15.PlayerSeiryoku, GameG_CL15.SeiryokuList, GameG_CL15.MapPoList);

                // True only when the rotation came back to the player.
                if (is_continue)
                {
                    //プレイヤーのポイントが一つもない、ターン数にさらにライフが減ったか？
                    bool is_playerpoint = false;
                    // The player has lost every point when no used point is theirs.
                    for (int i = 0; i < GameG_CL15.MapPoList.Count; i++)
                    {
                        if (!GameG_CL15.MapPoList[i].IsUse) continue;
                        if (GameG_CL15.MapPoList[i].CurSeiryoku == GameG_CL15.PlayerSeiryoku)
                        {
                            is_playerpoint = true;
                            break;
                        }
                    }



                    //おまけシャホンの場合は、黒い城を落とすことでクリアになる
                    bool is_boss_clear = false;
                    // Scenario 4 is cleared once no point holds unit 32.
                    if (GameG_CL15.CurSyahon == 4)
                    {
                        is_boss_clear = true;
                        for (int p = 0; p < GameG_CL15.MapPoList.Count; p++)
                        {
                            for (int p2 = 0; p2 < 2; p2++)
                            {
                                // Every point is checked here, used or not.
                                if (GameG_CL15.MapPoList[p].Unit[p2].BaseUnitNum == 32) is_boss_clear = false;
                            }
                        }
                    }
                    



                    // The end checks run in priority order: the boss is cleared, the total-turn
                    // limit is reached, the player holds no points, then the scenario turn limit.
                    if (is_boss_clear)
                    {
                        // Every end path shows the SYAHON_LAST window and updates the defeat data
                        // with the player's point count.
                        CurMode = MODE.ENEMY_SYAHONLAST_WINDOW;
                        GameG_CL15.IsBoss_Clear = true;
                        GameG_CL15.ReviceGekihaAllData(CL15G.SLG_Main_Ref.GetPointNum(GameG_CL15.PlayerSeiryoku));
                        InfoWindowCont.StartWindowDraw(SLG_InfoWindow.WindowType.SYAHON_LAST, SLG_InfoWindow.EndType.BOSS_CLEAR);
                        CL15G.Sound.Play_SLGSound(CL15SoundControler.SLG_SOUND.SYAHON_END);
                    }
                    else if (GameG_CL15.CurTotalTurn == CL15C.LIMIT_MAXTURN)
                    {
                        CurMode = MODE.ENEMY_SYAHONLAST_WINDOW;
                        GameG_CL15.ReviceGekihaAllData(CL15G.SLG_Main_Ref.GetPointNum(GameG_CL15.PlayerSeiryoku));
                        InfoWindowCont.StartWindowDraw(SLG_InfoWindow.WindowType.SYAHON_LAST, SLG_InfoWindow.EndType.ALLTURN_ZERO);
                        CL15G.Sound.Play_SLGSound(CL15SoundControler.SLG_SOUND.SYAHON_END);
                    }
                    else if (!is_playerpoint)
                    {
                        CurMode = MODE.ENEMY_SYAHONLAST_WINDOW;
                        GameG_CL15.ReviceGekihaAllData(CL15G.SLG_Main_Ref.GetPointNum(GameG_CL15.PlayerSeiryoku));
                        InfoWindowCont.StartWindowDraw(SLG_InfoWindow.WindowType.SYAHON_LAST, SLG_InfoWindow.EndType.TURN_ZERO);
                        CL15G.Sound.Play_SLGSound(CL15SoundControler.SLG_SOUND.SYAHON_END);
                    }
                    else if (GameG_CL15.CurTurn == GameG_CL15.MaxTurn)
                    {
                        CurMode = MODE.ENEMY_SYAHONLAST_WINDOW;
                        GameG_CL15.ReviceGekihaAllData(CL15G.SLG_Main_Ref.GetPointNum(GameG_CL15.PlayerSeiryoku));
                        InfoWindowCont.StartWindowDraw(SLG_InfoWindow.WindowType.SYAHON_LAST, SLG_InfoWindow.EndType.TURN_ZERO);
                        CL15G.Sound.Play_SLGSound(CL15SoundControler.SLG_SOUND.SYAHON_END);
                    }
                    else
                    {
                        // Otherwise the round goes on: the turn-end window closes and the player's
                        // turn resumes.
                        CurMode = MODE.ENEMY_TURNEND_WINDOW;
                        InfoWindowCont.StartWindowDraw(SLG_InfoWindow.WindowType.TURNEND, SLG_InfoWindow.EndType.NO);
                        CL15G.Sound.Play_SLGSound(CL15SoundControler.SLG_SOUND.PLAYER_TURN);
                    }




                }
                else CurMode = MODE.ENEMY_NORMAL;
            }



            // After ENEMY_FIRST hands over to ENEMY_NORMAL, this switch runs in the same frame.
            switch (CurMode)
            {
                case MODE.ENEMY_NORMAL:
                    // Set when there is nothing more to attack now, or when a pan has started.
                    bool is_kousinai = false;
                    // The AI keeps attacking until it has no order left or has to pan to the
                    // player. Each pass recalculates the data, because the previous battle changed
                    // the map.
                    while (!is_kousinai)
                    {
                        EnemyFunc_CalcCurrentData(GameG_CL15.CurSeiryoku, true);
                        switch (EnemyFunc_Attack(GameG_CL15.CurSyahon,GameG_CL15.CurSeiryoku, GameG_CL15.MapMove.X, GameG_CL15.MapMove.Y, GameG_CL15.MapPoList, GameG_CL15.SeiryokuList, false))
                        {
                            case -1:
                                is_kousinai = true;
                                break;
                            case 0://移動しなくて攻撃が発生している
                                // The loop keeps going, because the battle was already settled on
                                // the spot.
                                CurMode = MODE.ENEMY_NORMAL;
                                break;
                            case 1://最初から攻撃して、移動した場合
                                CurMode = MODE.ENEMY_ATTACK_MOVING;
                                is_kousinai = true;
                                break;
                        }
                    }
                    // Still ENEMY_NORMAL means the attack loop ran out of orders.
                    if (CurMode == MODE.ENEMY_NORMAL)
                    {
                        EnemyFunc_CalcCurrentData(GameG_CL15.CurSeiryoku, false);
                        bool is_calculate = EnemyFunc_UnitMove(GameG_CL15.CurSeiryoku, GameG_CL15.SeiryokuList[GameG_CL15.CurSeiryoku], GameG_CL15.MapPoList);
                        // The importance values are recalculated after moves so placement sees the
                        // new positions.
                        if (is_calculate) EnemyFunc_CalcCurrentData(GameG_CL15.CurSeiryoku, false);
                        EnemyFunc_SetUnit(GameG_CL15.CurSeiryoku, GameG_CL15.SeiryokuList[GameG_CL15.CurSeiryoku], GameG_CL15.MapPoList);

                        // The faction's turn is over, and the next frame hands off to the next
                        // faction through EnemyFunc_Init.
                        CurMode = MODE.ENEMY_FIRST;
                    }
                    break;

                case MODE.ENEMY_ATTACK_MOVING:
                    // The pan runs frame by frame until MapMoveController reports MOVE_END.
                    CL15G.MapMoveCont.CalcMove(GameG_CL15.MapPoList, ref GameG_CL15.MapMove.X, ref GameG_CL15.MapMove.Y);
                    if (CL15G.MapMoveCont.GetMoveStatus() == MapMoveController.MoveStatus.MOVE_END)
                    {
                        // The second phase only loads the battle; its return value is not needed
                        // here.
                        EnemyFunc_Attack(GameG_CL15.CurSyahon,GameG_CL15.CurSeiryoku, GameG_CL15.MapMove.X, GameG_CL15.MapMove.Y, GameG_CL15.MapPoList, GameG_CL15.SeiryokuList, true);
                        CurMode = MODE.ENEMY_ATTACK_PLAYER;
                    }
                    break;
                case MODE.ENEMY_ATTACK_PLAYER:
                    // When the battle ends, ENEMY_NORMAL tries the next attack with fresh data.
                    if (B_Cont.EffectCalc(GameG_CL15.CurSyahon,GameG_CL15.MapPoList)) CurMode = MODE.ENEMY_NORMAL;
                    break;
                case MODE.ENEMY_TURNEND_WINDOW:
                    // 1 lets a left click close the window, and -1 means it has closed.
                    if (InfoWindowCont.IsWindowDraw() == 1 && GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT) InfoWindowCont.EndWindowDraw();
                    if (InfoWindowCont.IsWindowDraw() == -1)
                    {
                        CurMode = MODE.SLG_MAIN;
                        FuncNumber = 4;
                    }
                    break;
                case MODE.ENEMY_SYAHONLAST_WINDOW:
                    // 2 ends the scenario and 3 ends the lap.
                    if (InfoWindowCont.IsWindowDraw() == 1 && GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT) InfoWindowCont.EndWindowDraw();
                    else if (InfoWindowCont.IsWindowDraw() == 2)
                    {
                        // The mode is reset so a later return to this task starts from the map
                        // load wait.
                        FuncNumber = 0;
                        is_kanryo = true;
                        CurMode = MODE.SELECT_MAPLOAD_WAIT;

                        // Magic rewards are added before the special-unit list is updated, which
                        // relies on the new total.
                        if (InfoWindowCont.End_Type == SLG_InfoWindow.EndType.TURN_ZERO)
                        {
                            // Maryoku and its maximum both grow by the bonus total only on the
                            // TURN_ZERO end.
                            GameG_CL15.CurMaryoku += GameG_CL15.CalcBonum_Total();
                            GameG_CL15.MaxMaryoku += GameG_CL15.CalcBonum_Total();
                            //黒い霧のデータを更新する（＠魔力の集積が必要な場合は、魔力獲得後に実行する事・
                            GameG_CL15.Func_UpdateKuroikiri_List();
                            CL15G.Coffee_Ref.MoveToCoffee(true);
                        }


                        // The scenario is unloaded in this frame's logic, so the drawing below
                        // shows only the info window.
                        GameG_CL15.UnloadSyahon();
                    }
                    else if (InfoWindowCont.IsWindowDraw() == 3)
                    {
                        GameG_CL15.CurMaryoku += GameG_CL15.CalcBonum_Total();
                        GameG_CL15.MaxMaryoku += GameG_CL15.CalcBonum_Total();
                        // Rank 3 or lower passes true as the second argument.
                        if (GameG_CL15.GetCurRank() <= 3)
                        {
                            CL15G.Opening_Ref.MoveToOpening(false, true);
                        }
                        else
                        {
                            CL15G.Opening_Ref.MoveToOpening(false, false);
                        }
                        GameG_CL15.AddLap();
                        InfoWindowCont.Reset();
                        FuncNumber = 0;
                        // Only the white backing is drawn this frame.
                        white_back_mode = 2;
                        
                        GameG_CL15.UnloadSyahon();
                    }

                    break;
            }



            if (is_kanryo)
            {
                // Drawn alone because the map was just unloaded.
                InfoWindowCont.DrawWindow(true);
            }
            else if (white_back_mode == 2)
            {
                WhiteBackTex.Draw();
            }
            else
            {
                GameG_CL15.Map.Draw(GameG_CL15.MapMove.X, GameG_CL15.MapMove.Y);
                // TYPE.NO and -1 keep any carried unit from showing during the AI turn.
                F4_CurSelectedPointNum = CL15G.MapPoCont.Draw_ForSLGMain(GameG_CL15.MapMove.X, GameG_CL15.MapMove.Y, 255, true, ref F4_CurSelectedPointPartNum, ref F4_PointCurStatus, CursolUnitController.TYPE.NO, CurUnitCont, CL15G.UMark.GetCurMovingUnit(), -1);


                //マップにある宝物がある場合は、メインインターフェイスの描画に被る
                //２・３・４・５・６で描画範囲と、命令の受信を制御する
                CL15G.TreasureCont.DrawAndInput(GameG_CL15.MapMove.X, GameG_CL15.MapMove.Y, 255, false, GameG_CL15.MapPoList, GameG_CL15.CurSyahon, GameG_CL15.PlayerSeiryoku);


                int selectNum = CL15G.MI.Draw_SLG(is_hojyoDraw, GameG_CL15.CurSeiryoku, GameG_CL15.SeiryokuList, CurUnitCont.GetCurSelectedUnitListNum(), GameG_CL15.SeiryokuList[GameG_CL15.PlayerSeiryoku].Money);
                // Only normal units are loaded into the cursor here; special-unit selections are
                // ignored.
                if (selectNum != -1 && CurUnitCont.GetCurMode() == CursolUnitController.TYPE.NO)
                {
                    //カーソルに命令を読み込む
                    if (selectNum < 10)
                    {
                        List<UnitParam> ulist = GameG_CL15.SeiryokuList[GameG_CL15.PlayerSeiryoku].UnitList;
                        CurUnitCont.SetData(CursolUnitController.UNIT_TYPE.NORMAL, ulist, selectNum);
                    }
                }

                B_Cont.EffectDraw(GameG_CL15.MapMove.X, GameG_CL15.MapMove.Y, GameG_CL15.MapPoList);
                CL15G.UMark.DrawUnitMove(GameG_CL15.MapMove.X, GameG_CL15.MapMove.Y);
                CL15G.UMark.DrawBattleEffect(GameG_CL15.MapMove.X, GameG_CL15.MapMove.Y);
                CL15G.UMark.DrawAllDamageSuuji(GameG_CL15.MapMove.X, GameG_CL15.MapMove.Y);
                CurUnitCont.DrawAndGetInput(cur_point.X, cur_point.Y);
                // The info window sits above the map effects.
                InfoWindowCont.DrawWindow(false);

                if (white_back_mode == 1) WhiteBackTex.Draw();
                // The fade overlay is drawn last.
                FadeinWhiteTex.Draw(FadeAlpha);
            }
        }
        #endregion
    }
}
