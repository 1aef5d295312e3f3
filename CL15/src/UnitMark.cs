/*
 * Draws unit markers on the map: sprite cells, frames, front marks, right-aligned HP digits and
 * status icons, plus timed effects for damage and heal numbers, battle animations and a single
 * unit slide. The constructor builds every texture's UV cells, but BattleEffectGra stays null
 * until InitBattleEffectGra fills it, and both DrawBattleEffect and End read it. The Add methods
 * queue Damage and BattleEffect entries, which per-frame draw calls advance, draw and drop once
 * finished. Effect positions come from CL15D map data read with DMAP.POSI_X and POSI_Y for a
 * syahon and point number, plus a per-part offset and the caller's scroll.
 */
using System.Collections.Generic;
using GARVALIX;
using TELLAREN;
using System;
using static CL15.SLG_MainTask;

namespace CL15
{
    public class UnitMark : IDisposable
    {

        //テクスチャ一覧
        Tex2D UnitTex = null; //ユニットのテクスチャ
        /// <summary>
        /// Two 64x64 cells at x 512 and 576 on row y 192, chosen by DrawItemMark's target argument.
        /// </summary>
        Tex2D ItemMarkTex = null;
        Tex2D FrontTex = null;//次に登場するユニットの色分けマーク.
        Tex2D WakuTex = null;//白枠ユニットの表現に使用するテクスチャ.
        Tex2D HPSuujiTex = null; //ユニットHPの数字描画に使用するテクスチャ.

        Tex2D DamageSuuji = null;//ダメージの数字テクスチャ.
        Tex2D HealSuuji = null; //回復量の数字テクスチャ.

        Tex2D StatusTex = null; //状態異常状態を示すテクスチャ.

        /// <summary>
        /// Damage numbers still on screen, each dropped once its three display phases are over.
        /// </summary>
        List<Damage> DamageSuujiList = null;
        /// <summary>
        /// Running battle animations, each dropped once its CoSEffectGra reports the last frame.
        /// </summary>
        List<BattleEffect> BattleEffectList = null;

        //戦闘エフェクト用グラフィック.
        List<CoSEffectGra> BattleEffectGra = null;

        //ユニット移動アニメーション用エフェクト.
        UnitMoveEffect MoveEffect = null;

        /// <summary>
        /// Values 0 to 5 index the six WakuTex cells directly. NO (6) has no cell and is checked
        /// before any frame is drawn.
        /// </summary>
        public enum WAKU_TYPE
        {
            ONE_BLACK = 0,
            TWO_BLACK = 1,
            TWO_RED = 2,
            TWO_YELLOW = 3,
            TWO_SKY = 4,
            TWO_GREEN = 5,
            NO = 6,//白枠無し.
        }

        /// <summary>
        /// Values 0 to 2 index the three FrontTex cells, and NO (3) makes DrawFront return without
        /// drawing.
        /// </summary>
        public enum FRONT_TEX
        {
            BLACK=0,
            WHITE=1,
            RED=2,
            NO=3,
        }

        //初期化.
        public UnitMark()
        {
            UnitTex = new Tex2D(8,33,0,0,64, 64);
            // The 33 unit cells are laid out 15 per row of 64 pixels: 0 to 14 at y 0, 15 to 29 at
            // y 64 and 30 to 32 at y 128. For example, cell 17 is at (128, 64).
            for (int i = 0; i < 15; i++)
            {
                UnitTex.SetTexUV(i, 64 * i, 0, 64, 64);
            }
            for (int i = 15; i < 30; i++)
            {
                UnitTex.SetTexUV(i, 64 * (i - 15), 64, 64, 64);
            }
            for (int i = 30; i < 33; i++)
            {
                UnitTex.SetTexUV(i, 64 * (i - 30), 128, 64, 64);
            }

            //ユニットマークテクスチャ.
            FrontTex = new Tex2D(8,3,0,0,64,64);
            // Front mark cells sit on row y 128 starting at x 256, to the right of unit cells 30
            // to 32, which end at x 192.
            for (int i = 0; i < 3; i++)
            {
                FrontTex.SetTexUV(i, 256 + 64 * i, 128, 64, 64);
            }

            //枠テクスチャ.
            WakuTex = new Tex2D(8, 6,0,0, 64, 64);
            for(int i = 0; i < 6; i++)
            {
                WakuTex.SetTexUV(i, 64 * i, 192, 64, 64);
            }
            //ユニットHP数字テクスチャ.
            HPSuujiTex = new Tex2D(8,10,0,0, 16,16);
            // Cell i shows digit i, so a digit value can be passed straight to ChangeUseVertexNum.
            for (int i = 0; i < 10; i++)
            {
                HPSuujiTex.SetTexUV(i, 16 * i, 384, 16, 16);
            }

            //ダメージ数字テクスチャ.
            DamageSuuji = new Tex2D(8,10,0,0,16, 16);
            for(int i = 0; i < 10; i++)
            {
                // Damage digits use the same columns as the heal digits below, one 16-pixel row
                // higher (y 416 against y 432).
                DamageSuuji.SetTexUV(i, 320 + 16 * i, 416, 16, 16);
            }

            //回復数字テクスチャ.
            HealSuuji = new Tex2D(8,10,0,0,16, 16);
            for (int i = 0; i < 10; i++)
            {
                HealSuuji.SetTexUV(i, 320 + 16 * i, 432, 16, 16);
            }

            //状態異常テクスチャ.
            StatusTex = new Tex2D(8,6,0,0,32, 16);
            // The order of these six cells matches the v_num values 0 to 5 assigned in DrawStatus.
            for(int i = 0; i < 6; i++)
            {
                StatusTex.SetTexUV(i, 704 + 32 * i, 384, 32, 16);
            }

            DamageSuujiList = new List<Damage>();
            BattleEffectList = new List<BattleEffect>();

            //ユニット移動用アニメーションエフェクトクラス.
            MoveEffect = new UnitMoveEffect(this);

            //アイテムマークテクスチャ.
            ItemMarkTex = new Tex2D(8,2, 0,0,64, 64);
            // MoveEffect was given this instance so that its Draw can call back into the frame
            // overload of Draw.
            for(int i =0;i < 2; i++)
            {
                ItemMarkTex.SetTexUV(i, 512 + 64 * i, 192, 64, 64);
            }
        }

        /// <summary>
        /// Loads effect graphics 0 to 32 from data/tex/Effect. The list index is the unit number
        /// that AddBattleEffect passes to BattleEffect.
        /// </summary>
        public void InitBattleEffectGra()
        {
            BattleEffectGra = new List<CoSEffectGra>();
            for(int i = 0; i < 33; i++)
            {
                BattleEffectGra.Add(new CoSEffectGra("data/tex/Effect/"+i.ToString()));
            }
        }

        //特定のユニットマークを描画
        public void Draw(int unit,int x,int y,int hp,float alpha,bool isstatus_draw,List<MapPoint> polist,int po_num,int po_partnum, FRONT_TEX ft)
        {
            // The unit cell is skipped for CL15C.NOUNIT, but the front mark and HP digits are
            // still drawn. polist, po_num and po_partnum are read only when isstatus_draw is true
            // and a unit is present, so callers pass null and -1 otherwise.
            if (unit != CL15C.NOUNIT)
            {
                UnitTex.ChangeUseVertexNum(unit);
                UnitTex.Draw(x, y,(int)alpha);
            }

            // In this overload the front mark receives the full alpha, which DrawFront then scales
            // to at most 100.
            if (ft != FRONT_TEX.NO) DrawFront(x, y, ft, alpha);
            //HPがある場合はHP数字を描画.
            if (hp > 0)
            {
                // This splits hp into thousands, hundreds, tens and ones; for example, 1234 gives
                // 1, 2, 3, 4. The ones digit is always drawn at x+28, and each higher digit is
                // drawn 8 pixels further left only when hp reaches 10, 100 or 1000, so leading
                // zeros never appear. An hp of zero or below draws no digits.
                int h_hp = hp / 1000;
                int t_hp = (hp - (h_hp * 1000)) / 100;
                int o_hp = (hp - (h_hp * 1000) - (t_hp * 100)) / 10;
                int y_hp = hp % 10;

                HPSuujiTex.ChangeUseVertexNum(y_hp);
                HPSuujiTex.Draw(x + 28, y + 40,(int)alpha);

                if (hp >= 10)
                {
                    HPSuujiTex.ChangeUseVertexNum(o_hp);
                    HPSuujiTex.Draw(x + 20, y + 40,(int)alpha);
                }
                if (hp >= 100)
                {
                    HPSuujiTex.ChangeUseVertexNum(t_hp);
                    HPSuujiTex.Draw(x + 12, y + 40,(int)alpha);
                }
                if (hp >= 1000)
                {
                    HPSuujiTex.ChangeUseVertexNum(h_hp);
                    HPSuujiTex.Draw(x + 4, y + 40,(int)alpha);
                }

            }

            //状態異常描画.
            if (isstatus_draw == true)
            {
                if (unit != CL15C.NOUNIT) DrawStatus(po_num, po_partnum, x, y, polist);
            }
        }

        //特定のユニットマークを描画
        public void Draw(int unit, int x, int y, int hp, float alpha, bool isstatus_draw, List<MapPoint> polist, int po_num, int po_partnum, FRONT_TEX ft,float ft_alpha)
        {
            // Matches the first overload except that the front mark opacity is ft_alpha scaled by
            // the marker's alpha.
            if (unit != CL15C.NOUNIT)
            {
                UnitTex.ChangeUseVertexNum(unit);
                UnitTex.Draw(x, y, (int)alpha);
            }

            // For example, with ft_alpha 255 and alpha 128, ft_al is about 128, and DrawFront
            // turns that into about 50.
            float ft_al = ft_alpha * (alpha / 255F);
            if (ft != FRONT_TEX.NO) DrawFront(x, y, ft, ft_al);

            //HPがある場合はHP数字を描画.
            if (hp > 0)
            {
                int h_hp = hp / 1000;
                int t_hp = (hp - (h_hp * 1000)) / 100;
                int o_hp = (hp - (h_hp * 1000) - (t_hp * 100)) / 10;
                int y_hp = hp % 10;

                HPSuujiTex.ChangeUseVertexNum(y_hp);
                HPSuujiTex.Draw(x + 28, y + 40,(int)alpha);

                if (hp >= 10)
                {
                    HPSuujiTex.ChangeUseVertexNum(o_hp);
                    HPSuujiTex.Draw(x + 20, y + 40,(int)alpha);
                }
                if (hp >= 100)
                {
                    HPSuujiTex.ChangeUseVertexNum(t_hp);
                    HPSuujiTex.Draw(x + 12, y + 40,(int)alpha);
                }
                if (hp >= 1000)
                {
                    HPSuujiTex.ChangeUseVertexNum(h_hp);
                    HPSuujiTex.Draw(x + 4, y + 40,(int)alpha);
                }

            }

            //状態異常描画.
            if (isstatus_draw == true)
            {
                if (unit != CL15C.NOUNIT) DrawStatus(po_num, po_partnum, x, y, polist);
            }
        }

        //ユニットマークを枠付きで描画.
        public void Draw(int unit,WAKU_TYPE type,int x,int y,float alpha)
        {
            // Frames of types 1 to 5 are drawn one pixel up and left, and ONE_BLACK is drawn at
            // (x, y). With a frame, the unit is drawn at (x+1, y+1), so it sits 1 pixel inside a
            // ONE_BLACK frame and 2 pixels inside the others.
            int type_int = (int)type;

            //おもて白枠無しの場合は1ピクセルズレを修正する処理に入らない.
            int juusei = 0;
            if (type_int >= 1) juusei = 1;

            //枠無しでなければ枠を描画.
            if(type != WAKU_TYPE.NO) {
                WakuTex.ChangeUseVertexNum((int)type);
                WakuTex.Draw(x - juusei, y - juusei,(int)alpha);
            }

            //ユニットマーク描画.
            UnitTex.ChangeUseVertexNum(unit);
            // Without a frame, the unit stays at (x, y) with no offset.
            if (type != WAKU_TYPE.NO) UnitTex.Draw(x+1, y+1,(int)alpha);
            else UnitTex.Draw(x, y,(int)alpha);

        }

        /// <summary>
        /// Uses the same frame placement as the frame overload of Draw, but draws ItemMarkTex cell
        /// target, which must be 0 or 1, instead of a unit cell.
        /// </summary>
        public void DrawItemMark(int target,WAKU_TYPE type,int x,int y,float alpha)
        {
            int type_int = (int)type;

            //おもて白枠無しの場合は1ピクセルズレを修正する処理に入らない.
            int juusei = 0;
            if (type_int >= 1) juusei = 1;

            //枠無しでなければ枠を描画.
            if (type != WAKU_TYPE.NO)
            {
                WakuTex.ChangeUseVertexNum((int)type);
                WakuTex.Draw(x - juusei, y - juusei, (int)alpha);
            }

            //ユニットマーク描画.
            ItemMarkTex.ChangeUseVertexNum(target);
            if (type != WAKU_TYPE.NO) ItemMarkTex.Draw(x + 1, y + 1, (int)alpha);
            else ItemMarkTex.Draw(x, y, (int)alpha);
        }

        

        //おもてセット.
        public void DrawFront(int x,int y,FRONT_TEX ft,float alpha)
        {
            if (ft == FRONT_TEX.NO) return;
            FrontTex.ChangeUseVertexNum((int)ft);
            // The opacity passed to Draw is 100 * alpha / 255, so a front mark stays at or below
            // 100 even when alpha is 255; for example, alpha 255 gives 100.
            FrontTex.Draw(x, y,(int)(100 * (alpha / 255F)));
        }

        //状態異常テクスチャを描画.
        public void DrawStatus(int po_num,int popart_num,int x,int y,List<MapPoint> polist)
        {
            // polist[po_num].Unit[popart_num] must exist. Any status not listed returns without
            // drawing anything.
            int v_num = -1;
            switch (polist[po_num].Unit[popart_num].Status)
            {
                case UnitParam.UNIT_STATUS.SYOUHEKI:
                    v_num = 0;
                    break;
                case UnitParam.UNIT_STATUS.KOBU:
                    v_num = 1;
                    break;
                case UnitParam.UNIT_STATUS.MAKOU:
                    v_num = 2;
                    break;
                case UnitParam.UNIT_STATUS.TEPPEKI:
                    v_num = 3;
                    break;
                case UnitParam.UNIT_STATUS.CONFUSE:
                    v_num = 4;
                    break;
                case UnitParam.UNIT_STATUS.GOUKA:
                    v_num = 5;
                    break;
                default:
                    return;
            }

            // The icon sits 10 pixels above the marker at opacity 255, whatever alpha the caller
            // used for the marker.
            StatusTex.ChangeUseVertexNum(v_num);
            StatusTex.Draw(x + 4, y - 10,255);
        }

        //カーソルが状態異常マークに触れているかどうかを返す.
        public int GetCursolStatus(int cur_x,int cur_y,int x,int y)
        {
            // Returns 0 when the cursor lies within the inclusive box from (x, y) to (x+38, y+56),
            // otherwise -1. For example, with x = 100, cur_x 138 hits and 139 misses.
            int c_stat = -1;

            //カーソルがユニットに触れているか
            if (x <= cur_x && cur_x <= x + 38 &&
                y <= cur_y && cur_y <= y + 56)
            {
                c_stat = 0;
            }

            return c_stat;

        }

        //ユニットマークだけを描画 (カーソルで運んでいるユニット).
        public void Draw(int unit, int x, int y)
        {
            // With hp 0, no status and no front mark, only the bare unit cell is drawn at full
            // opacity.
            Draw(unit, x, y, 0, 255f, false, null, 0, 0, FRONT_TEX.NO);
        }

        //ユニットマークを枠付きで描画.
        public void Draw(int unit, WAKU_TYPE type, int x, int y,int hp, float alpha)
        {
            // Unlike the (unit, type, x, y, alpha) overload, the unit is shifted to (x+1, y+1)
            // even for WAKU_TYPE.NO, because the call below always adds 1.
            int type_int = (int)type;

            //枠無しでなければ枠を描画.
            if (type != WAKU_TYPE.NO)
            {
                int juusei = 0;
                if (type_int >= 1) juusei = 1;

                WakuTex.ChangeUseVertexNum((int)type);
                WakuTex.Draw(x - juusei, y - juusei,(int)alpha);
            }

            //ユニットマーク描画.
            UnitTex.ChangeUseVertexNum(unit);
            // The -1 point indices are never read, because status drawing is off. This call also
            // sets the unit cell again itself.
            Draw(unit, x + 1, y + 1, hp, alpha,false,null,-1,-1, FRONT_TEX.NO);

        }

        public void Draw(int unit, WAKU_TYPE type, int x, int y, int hp, float alpha,FRONT_TEX ftex_type)
        {
            int type_int = (int)type;

            //枠無しでなければ枠を描画.
            if (type != WAKU_TYPE.NO)
            {
                int juusei = 0;
                if (type_int >= 1) juusei = 1;

                WakuTex.ChangeUseVertexNum((int)type);
                WakuTex.Draw(x - juusei, y - juusei,(int)alpha);
            }

            //ユニットマーク描画.
            UnitTex.ChangeUseVertexNum(unit);
            // Same as the overload above, but it forwards ftex_type, so the front mark is drawn at
            // the full marker alpha.
            Draw(unit, x + 1, y + 1, hp, alpha, false, null, -1, -1,ftex_type);

        }

        //戦闘ダメージ数字追加.
        public void AddDamageDraw(int syahon,int po_num,int popart_num,int damage,bool isheal)
        {
            // Capped at 999 because Damage draws only hundreds, tens and ones digits.
            if (damage >= 999) damage = 999;

            DamageSuujiList.Add(new Damage(syahon,po_num, popart_num, damage,isheal));
        }

        //ダメージ数量描画.
        public void DrawAllDamageSuuji(int curmove_x,int curmove_y)
        {
            // First every entry's timer is advanced and the entry is drawn, then finished entries
            // are removed in a second pass. The i-- keeps the loop on the element that shifts into
            // the removed slot.
            for(int i = 0; i < DamageSuujiList.Count; i++)
            {
                DamageSuujiList[i].CalcAndDraw(curmove_x,curmove_y, DamageSuuji, HealSuuji);
            }

            for(int i = 0; i < DamageSuujiList.Count; i++)
            {
                if (DamageSuujiList[i].IsEnd())
                {
                    DamageSuujiList[i].End();
                    DamageSuujiList.RemoveAt(i);
                    i--;
                }
            }
        }

        //戦闘エフェクト追加.
        public void AddBattleEffect(int syahon,int po_num,int popart_num,int unit,BattleController.BattleResult b_result)
        {
            // b_result is kept by the effect, and its IsEndBattleEffect_Ref is set once the
            // animation finishes.
            BattleEffectList.Add(new BattleEffect(syahon, po_num, popart_num, unit,b_result));
        }

        //戦闘エフェクト描画.
        public void DrawBattleEffect(int curmove_x,int curmove_y)
        {
            // Follows the same draw-then-remove order as DrawAllDamageSuuji, removing entries
            // whose IsEnd was set during this frame's Draw.
            for(int i = 0; i < BattleEffectList.Count; i++)
            {
                BattleEffectList[i].Draw(curmove_x, curmove_y, BattleEffectGra);
            }

            for(int i = 0; i < BattleEffectList.Count; i++)
            {
                if (BattleEffectList[i].IsEnd)
                {
                    BattleEffectList[i].End();
                    BattleEffectList.RemoveAt(i);
                    i--;
                }
            }
        }

        //ユニット移動アニメーション.
        public void SetUnitMove(int syahon,int base_po,int base_popart,int tar_po, int tar_popart, int unit_snum)
        {
            // Only one slide exists at a time, so a new call replaces any slide in progress and
            // restarts its timer.
            MoveEffect.SetUnitMove(syahon,base_po, base_popart, tar_po, tar_popart, unit_snum);
        }

        /// <summary>
        /// Returns (point number, part index) of the sliding unit's origin, or (-1, -1) when no
        /// slide is active.
        /// </summary>
        public Microsoft.Xna.Framework.Point GetCurMovingUnit()
        {
            return MoveEffect.GetCurMovingUnitInfo();
        }

        public void DrawUnitMove(int move_x, int move_y)
        {
            MoveEffect.Draw(move_x,move_y);
        }

        public bool IsUnitMoveing()
        {
            return MoveEffect.IsMoving();
        }

        /// <summary>
        /// BasePo and TarPo hold (map point, part index) pairs. TarPo.X == -1 means idle, and Init
        /// returns to that state after each finished slide.
        /// </summary>
        public class UnitMoveEffect
        {
            Microsoft.Xna.Framework.Point BasePo,
                TarPo;

            int UnitSNum = -1,
                Syahon = -1;

            /// <summary>
            /// Seconds elapsed in the current slide, capped at 0.2 in Draw.
            /// </summary>
            float Timer = 0;

            UnitMark BaseUnitCont_Ref = null;
            public UnitMoveEffect(UnitMark base_unitcont)
            {
                BaseUnitCont_Ref = base_unitcont;
                BasePo = new Microsoft.Xna.Framework.Point(-1, -1);
                TarPo = new Microsoft.Xna.Framework.Point(-1, -1);
                Timer = 0;
                Syahon = -1;
                
            }

            public void Init()
            {
                BasePo.X = -1;
                BasePo.Y = -1;
                TarPo.X = -1;
                TarPo.Y = -1;
                Timer = 0;
            }

            public bool IsMoving()
            {
                if (TarPo.X == -1) return false;
                else return true;
            }

            public Microsoft.Xna.Framework.Point GetCurMovingUnitInfo()
            {
                return BasePo;
            }


            //移動エフェクト処理.
            public void Draw(int move_x,int move_y)
            {
                // Draw both advances and renders the slide, so the slide takes effect only when
                // this is called every frame.
                if (!IsMoving()) return;

                float Timer_Max = 0.2f;

                Timer += GARVALIX.GV.P_Timer.GetDeltaTime();
                // The cap makes the exact equality check after drawing succeed on the final frame.
                if (Timer >= Timer_Max) Timer = Timer_Max;

                // Screen positions are the map point's POSI_X/POSI_Y plus 3, with 41 pixels per
                // part index added to x.
                int base_x = CL15D.GetInt(CL15D.FORMAT.MAP,Syahon, DMAP.POSI_X,BasePo.X) + 3 + (BasePo.Y * 41),
                    base_y = CL15D.GetInt(CL15D.FORMAT.MAP, Syahon, DMAP.POSI_Y, BasePo.X) + 3,
                    tar_x = CL15D.GetInt(CL15D.FORMAT.MAP, Syahon, DMAP.POSI_X, TarPo.X) + 3 + (TarPo.Y * 41),
                    tar_y = CL15D.GetInt(CL15D.FORMAT.MAP, Syahon, DMAP.POSI_Y, TarPo.X) + 3;


                //描画処理.
                int draw_posix = (int)(base_x * (Timer_Max - Timer) / Timer_Max + tar_x * Timer / Timer_Max) + move_x,
                    draw_posiy = (int)(base_y * (Timer_Max - Timer) / Timer_Max + tar_y * Timer / Timer_Max) + move_y;
                // The position is a linear blend; for example, base_x 100, tar_x 200 and Timer
                // 0.05 give 100*0.75 + 200*0.25 = 125. Once Timer hits 0.2 the unit is drawn at
                // the target and Init clears the state, so IsMoving turns false for the next
                // frame.
                BaseUnitCont_Ref.Draw(UnitSNum,UnitMark.WAKU_TYPE.NO, draw_posix,
                    draw_posiy, 255);

                //終了サイン出す
                if (Timer == Timer_Max) Init();

            }

            //移動アニメーションセット.
            public void SetUnitMove(int syahon,int base_po,int base_popart,int tar_po,int tar_popart,int unit_snum)
            {
                BasePo.X = base_po;
                BasePo.Y = base_popart;
                TarPo.X = tar_po;
                TarPo.Y = tar_popart;
                UnitSNum = unit_snum;
                Syahon = syahon;
                Timer = 0;
            }
        }

        //戦闘ダメージ表現用クラス.
        public class Damage : IDisposable
        {
            /// <summary>
            /// Timer1 is the time spent in the current phase. Timer2 is the phase: 0 fades in and
            /// rises for 0.5 s, 1 holds for 1 s, 2 fades out and rises for 0.5 s, and 3 or more
            /// means finished.
            /// </summary>
            float Timer1 = 0;
            int Timer2 = 0;

            //表示地点情報一覧.
            int SyahonNum = -1;
            public int PointNum = -1,
                PointPartNum = -1;

            //表示する数字.
            public int DamageNum = 0;

            public bool IsHeal = false;

            //初期化.
            public Damage(int syahon,int po, int popart, int damage,bool isheal)
            {
                SyahonNum = syahon;
                Timer1 = 0;
                Timer2 = 0;
                PointNum = po;
                PointPartNum = popart;
                DamageNum = damage;
                IsHeal = isheal;
            }

            //計算と描画.
            public void CalcAndDraw(int move_x,int move_y,Tex2D damage_suuji_tex,Tex2D heal_suuji_tex)
            {
                float timer1_max = 0.5f;
                if (Timer2 == 1) timer1_max = 1f;

                Timer1 += GARVALIX.GV.P_Timer.GetDeltaTime();

                // The overflow is carried into the next phase. If a long frame leaves Timer1 still
                // past the limit, it is reset to 0, so at most one phase advances per call.
                if (Timer1 >= timer1_max)
                {
                    Timer1 -= timer1_max;
                    if (Timer1 >= timer1_max) Timer1 = 0;
                    Timer2++;
                }

                // Shifts the number right as it gets wider: one digit -9, two digits -5, three
                // digits -1. Digits are drawn 9 pixels apart at +28, +19 and +10.
                int posix = -9;

                if (DamageNum >= 100) posix = -1;
                else if (DamageNum >= 10) posix = -5;

                int posiy = 0;
                int a = 255;

                // posiy is subtracted from y. In phase 0 it goes from -25 to 0, so the number
                // rises into place from 25 pixels lower; for example, at Timer1 0.25 it is 12
                // pixels low with alpha 127. In phase 2 it goes from 0 to 25, so the number keeps
                // rising while it fades.
                switch (Timer2)
                {
                    case 0:
                        a = (int)((Timer1 / timer1_max) * 255);
                        posiy = -(int)((timer1_max - Timer1) * 50);
                        break;
                    case 1:
                        break;
                    case 2:
                        a = 255 - (int)((Timer1 / timer1_max) * 255);
                        posiy = (int)((Timer1) * 50);
                        break;
                    default:
                        a = 0;
                        break;
                }
                // The x position uses 41 pixels per part index, like the unit slide.
                int base_x = CL15D.GetInt(CL15D.FORMAT.MAP,SyahonNum, DMAP.POSI_X, PointNum) - 2 + (41 * PointPartNum) + move_x + posix,
                    base_y = CL15D.GetInt(CL15D.FORMAT.MAP, SyahonNum, DMAP.POSI_Y, PointNum) + move_y - posiy;

                Tex2D damage_num_tex = null;
                if (IsHeal) damage_num_tex = heal_suuji_tex;
                else damage_num_tex = damage_suuji_tex;

                //ダメージ数値計算.
                int hyakuDamage = DamageNum / 100,
                    juuDamage = (DamageNum - (hyakuDamage * 100)) / 10,
                    ichiDamage = DamageNum % 10;

                // For example, 305 splits into 3, 0, 5, and the hundreds digit is drawn only
                // because DamageNum is at least 100.
                damage_num_tex.ChangeUseVertexNum(ichiDamage);
                damage_num_tex.Draw(base_x + 28, base_y + 40, a);

                if (DamageNum >= 10)
                {
                    damage_num_tex.ChangeUseVertexNum(juuDamage);
                    damage_num_tex.Draw(base_x + 19, base_y + 40, a);
                }
                if (DamageNum >= 100)
                {
                    damage_num_tex.ChangeUseVertexNum(hyakuDamage);
                    damage_num_tex.Draw(base_x + 10, base_y + 40, a);
                }
            }

            //終了判定.
            public bool IsEnd()
            {
                // True once the fade-out phase has ended.
                if (Timer2 >= 3) return true;
                else return false;
            }
            public void End()
            {
                Dispose();
            }

            public void Dispose()
            {

            }
        }

        public class BattleEffect : IDisposable
        {
            /// <summary>
            /// CurFrame counts Draw calls. It is incremented before drawing, so the first frame
            /// passed to CoSEffectGra.Draw is 1.
            /// </summary>
            int Syahon = -1,
                            PoNum = -1,
                            PoPartNum = -1,
                            UnitDataSNum = -1,
                            CurFrame = 0;//描画フレーム数

            /// <summary>
            /// エフェクト描画が終了している場合はtrue、してない場合はfalseになる
            /// </summary>
            public bool IsEnd = false;

            BattleController.BattleResult B_Result_Ref = null;
            public BattleEffect(int syahon,int po,int popart,int unit_snum,BattleController.BattleResult b_result)
            {
                Syahon = syahon;
                PoNum = po;
                PoPartNum = popart;
                UnitDataSNum = unit_snum;
                B_Result_Ref = b_result;
            }

            public void Draw(int move_x,int move_y,List<CoSEffectGra> effect_list)
            {


                CurFrame++;

                // This offset uses 40 pixels per part index, not the 41 used by Damage and
                // UnitMoveEffect.
                int base_x = CL15D.GetInt(CL15D.FORMAT.MAP,Syahon, DMAP.POSI_X,PoNum)  - 30 + 40 * PoPartNum + move_x,
                    base_y = CL15D.GetInt(CL15D.FORMAT.MAP, Syahon, DMAP.POSI_Y, PoNum) - 15 +move_y;
                
                // UnitDataSNum must index a loaded graphic in effect_list. The returned flag
                // becomes IsEnd, and DrawBattleEffect removes the entry in the same frame once the
                // flag is set.
                IsEnd = effect_list[UnitDataSNum].Draw(base_x, base_y,CurFrame);

                // Sets the shared BattleResult's IsEndBattleEffect_Ref flag, so the battle side
                // can see the animation finished.
                if (IsEnd) B_Result_Ref.IsEndBattleEffect_Ref = true;
                
            }

            public void End()
            {
                Dispose();
            }

            public void Dispose()
            {
            }
        }

        //終了処理.
        public void End()
        {
            // Releases the eight textures, then ends and clears the effect graphics, which
            // requires InitBattleEffectGra to have run. Queued Damage and BattleEffect entries and
            // MoveEffect are not touched here.
            GARVALIX.JalvirixFunc.End(ItemMarkTex);
            GARVALIX.JalvirixFunc.End(FrontTex);
            GARVALIX.JalvirixFunc.End(HPSuujiTex);
            GARVALIX.JalvirixFunc.End(WakuTex);
            GARVALIX.JalvirixFunc.End(UnitTex);

            GARVALIX.JalvirixFunc.End(DamageSuuji);
            GARVALIX.JalvirixFunc.End(HealSuuji);
            GARVALIX.JalvirixFunc.End(StatusTex);
            

            for (int i = 0; i < BattleEffectGra.Count; i++) BattleEffectGra[i].End();
            BattleEffectGra.Clear();

            Dispose();
        }

        public void Dispose()
        {
        }
    }
}
