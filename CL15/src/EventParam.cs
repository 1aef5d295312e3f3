/*
 * Describes one event choice: the parallel lists Target, UpParam and UpRate say what is raised,
 * two costs say what it takes, and two list numbers locate it in the shared taken-choice table.
 * SetChoiseParam builds a random choice from the location and Makousyou, and SetChoiseParam_Item
 * builds a fixed one. Save, Load and CopyParam carry the lists and costs between instances.
 * IsCanSelect gates the choice, ResultSet applies it to shared game state, and GetResultMessage
 * describes the outcome. LocationNum and Makousyou must be set before SetChoiseParam.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GARVALIX;

namespace CL15
{
    public class EventParam : IDisposable
    {
        public int ListNum_Upper = -1;    //preで指定するリスト内番号。選択フラグの限定用
        public int ListNum_Under = -1;    //prepcで指定するリスト内番号。

        public int LocationNum = -1;    //履歴用。通ったロケーション番号

        //限界抗争条件
        public List<int> Makousyou = null;
        //消費値
        public int Cost_Maryoku = 0;
        /// <summary>
        /// This cost is checked only when Cost_Maryoku is not a positive, affordable amount.
        /// </summary>
        public int Cost_Seishin = 0;

        //対象1
        public List<int> Target = null;     //ユニット:ユニット番号　　シャホン:あえての1　　アイテム：2
        //上がるパラメータ
        public List<int> UpParam = null;	//0:レベル　1:シャホン　2:アイテム追加所持、増えた時のみ

        public List<int> UpRate = null;		//UpParamが0の時増える値

        //値保存時
        public void CopyParam(EventParam param)
        {
            // Builds new lists so later changes to the source leave this copy untouched.
            // ListNum_Upper, ListNum_Under and Makousyou are not copied.
            Target = new List<int>();
            UpParam = new List<int>();
            UpRate = new List<int>();
            LocationNum = param.LocationNum;
            Cost_Maryoku = param.Cost_Maryoku;
            Cost_Seishin = param.Cost_Seishin;
            for (int i = 0; i < param.Target.Count; i++) Target.Add(param.Target[i]);
            for (int i = 0; i < param.UpParam.Count; i++) UpParam.Add(param.UpParam[i]);
            for (int i = 0; i < param.UpRate.Count; i++) UpRate.Add(param.UpRate[i]);
        }
        /// <summary>
        /// Fixed choice: target 1 with UpParam 1, which makes ResultSet set CanSelectSyahon[1], at
        /// a cost of 20 Maryoku.
        /// </summary>
        public void SetChoiseParam_Item()
        {
            Target = new List<int>();
            UpParam = new List<int>();
            UpRate = new List<int>();

            //アイテムは確定
            Target.Add(1);
            UpParam.Add(1);
            UpRate.Add(1);
            Cost_Maryoku = 20;
        }
        /// <summary>
        /// Target stays null until a set, load or copy method runs. IsCanSelect, ResultSet and
        /// drawing all need it.
        /// </summary>
        public EventParam(int listnum_upper, int listnum_under)
        {
            Makousyou = new List<int>();
            ListNum_Upper = listnum_upper;
            ListNum_Under = listnum_under;
        }
        public void SetChoiseParam()
        {
            // The lists are rebuilt, but cases 0 to 4 add to Cost_Maryoku, so the cost builds on
            // any earlier value. Case 5 assigns the cost instead.
            Target = new List<int>();
            UpParam = new List<int>();
            UpRate = new List<int>();

            //消費値軽減中身
            int maryoku_down = (int)GameG_CL15.ItemList[(int)ItemParam.ITEM_NAME.Hanagara_No_Hankachi].ItemSyoriCalc();

            int kotei_get = -1;
            // A location marked GET_ITEM always gives the map-unlock choice; otherwise two
            // speakers draw cases 0-4 and one speaker cases 0-3 (the upper bound is exclusive).
            if (CL15D.GetInt(CL15D.FORMAT.LOCATION, 0, DLOCATION.GET_ITEM, LocationNum) == 1) kotei_get = 5;
            else if (Makousyou.Count == 2) kotei_get = JalvirixFunc.GetRandomNum(0, 5);
            else kotei_get = JalvirixFunc.GetRandomNum(0, 4);

            int rnd;
            switch (kotei_get)
            {
                case 0:		//限界突破抗争をあげる
                    // Picks one Makousyou entry and offsets it by UNIT_MAKOUSYOU_START. With Lv
                    // 10, a reduction of 2 and a random 0, the cost is 8-2+0+15=21, where Lv*1.5
                    // is truncated.
                    rnd = JalvirixFunc.GetRandomNum(0, Makousyou.Count);
                    Target.Add(CL15C.UNIT_MAKOUSYOU_START + Makousyou[rnd]);
                    UpParam.Add(0);
                    UpRate.Add(1);
                    Cost_Maryoku += 8 - maryoku_down + JalvirixFunc.GetRandomNum(-2, 2) + (int)(GameG_CL15.UnitList[Target[Target.Count - 1]].Lv * 1.5f);
                    break;
                case 1:		//レベルをあげる(1体)
                    // Picks any normal unit from 0 through UNIT_NORMAL_END.
                    Target.Add(JalvirixFunc.GetRandomNum(0, CL15C.UNIT_NORMAL_END + 1));
                    UpParam.Add(0);
                    UpRate.Add(1);
                    Cost_Maryoku += 9 + JalvirixFunc.GetRandomNum(-2, 2) + (int)(GameG_CL15.UnitList[Target[Target.Count - 1]].Lv * 1.5f);
                    break;
                case 2:		//レベルをあげる(2体)(但し、1体になることもあり)
                    // A repeated second pick raises the first unit by 2 instead of adding a
                    // target. For example, picks 3 and 3 give Target [3] and UpRate [2], and the
                    // cost is then summed over one unit.
                    for (int i = 0; i < 2; i++)
                    {
                        bool isdup = false;
                        int rnd_unit = JalvirixFunc.GetRandomNum(0, CL15C.UNIT_NORMAL_END + 1);
                        if (Target.Count == 0) { }
                        else if (Target[0] == rnd_unit) isdup = true;

                        if (isdup == false)
                        {
                            Target.Add(rnd_unit);
                            UpParam.Add(0);
                            UpRate.Add(1);
                        }
                        else UpRate[0] = 2;
                    }
                    Cost_Maryoku += 15 + JalvirixFunc.GetRandomNum(-4, 3);
                    for (int i = 0; i < Target.Count; i++) Cost_Maryoku += (int)(GameG_CL15.UnitList[Target[i]].Lv * 1.5f);
                    break;
                case 3:		//限界突破抗争+レベル
                    rnd = JalvirixFunc.GetRandomNum(0, Makousyou.Count);
                    Target.Add(CL15C.UNIT_MAKOUSYOU_START + Makousyou[rnd]);
                    UpParam.Add(0);
                    UpRate.Add(1);
                    Target.Add(JalvirixFunc.GetRandomNum(0, CL15C.UNIT_NORMAL_END + 1));
                    UpParam.Add(0);
                    UpRate.Add(1);
                    // Each target costs 7, plus a random value from -2 to 1, plus Lv*1.5. Only the
                    // first target, the Makousyou unit, gets the reduction.
                    for (int i = 0; i < Target.Count; i++)
                    {
                        int rr;
                        rr = 7 + JalvirixFunc.GetRandomNum(-2, 2) + (int)(GameG_CL15.UnitList[Target[i]].Lv * 1.5f);
                        if (i == 0) rr -= maryoku_down;
                        Cost_Maryoku += rr;
                    }
                    break;
                case 4:		//限界突破抗争(x2)+レベル
                    // Reads Makousyou[0] and [1] directly, which matches the rule that this case
                    // is drawn only when Count is 2. With Lv 5 and 8, a reduction of 1 and a
                    // random 0, the cost is 15+8+14=37.
                    for (int i = 0; i < 2; i++)
                    {
                        Target.Add(CL15C.UNIT_MAKOUSYOU_START + Makousyou[i]);
                        UpParam.Add(0);
                        UpRate.Add(1);
                    }
                    Cost_Maryoku += 15 + JalvirixFunc.GetRandomNum(-4, 3);
                    for (int i = 0; i < Target.Count; i++) Cost_Maryoku += GameG_CL15.UnitList[Target[i]].Lv * 2 - (maryoku_down * 2);
                    break;
                case 5:     //ランダムに個人用会場開放
                    // Target 0 with UpParam 1 makes ResultSet set CanSelectSyahon[0].
                    Target.Add(0);
                    UpParam.Add(1);
                    UpRate.Add(1);
                    Cost_Maryoku = 20;
                    break;
            }
        }
        public void Save(JalvirixSW sw)
        {
            // Writes the count, both costs, then Target, UpParam and UpRate in that order. Load
            // reads all three lists with the single count, so the lists must be the same length.
            // The list numbers, LocationNum and Makousyou are not written.
            sw.Write(Target.Count);
            sw.Write(Cost_Maryoku);
            sw.Write(Cost_Seishin);
            for (int i = 0; i < Target.Count; i++) sw.Write(Target[i]);
            for (int i = 0; i < UpParam.Count; i++) sw.Write(UpParam[i]);
            for (int i = 0; i < UpRate.Count; i++) sw.Write(UpRate[i]);
        }
        public void Load(JalvirixSR sr)
        {
            Target = new List<int>();
            UpParam = new List<int>();
            UpRate = new List<int>();
            int cnt = sr.ReadInt(1);
            Cost_Maryoku = sr.ReadInt(1);
            Cost_Seishin = sr.ReadInt(1);
            for (int i = 0; i < cnt; i++) Target.Add(sr.ReadInt(1));
            for (int i = 0; i < cnt; i++) UpParam.Add(sr.ReadInt(1));
            for (int i = 0; i < cnt; i++) UpRate.Add(sr.ReadInt(1));
        }
        /// <summary>
        /// Returns true only if the choice is not yet taken, the first target is not -1, and one
        /// positive cost is affordable. If both costs are 0 it returns false. If Target is empty,
        /// Target[0] throws.
        /// </summary>
        public bool IsCanSelect(int maryoku, int seisin)
        {
            if (GameG_CL15.IsAreadyChoise_Event[ListNum_Upper][ListNum_Under] != 0) return false;
            else if (Target[0] == -1) return false;
            else if (Cost_Maryoku > 0 && Cost_Maryoku <= maryoku) return true;
            else if (Cost_Seishin > 0 && Cost_Seishin <= seisin) return true;
            return false;
        }
        public void ResultSet()
        {
            // A level raise is capped at 99 and is then followed by CalcKoyouHP_Base for that
            // unit. An item raises Level and ShopBuyNum by 1 each, whatever its UpRate.
            for (int i = 0; i < Target.Count; i++)
            {
                switch (UpParam[i])
                {
                    case 0:     //レベル
                        GameG_CL15.UnitList[Target[i]].Lv += UpRate[i];
                        if (GameG_CL15.UnitList[Target[i]].Lv > 99) GameG_CL15.UnitList[Target[i]].Lv = 99;
                        GameG_CL15.CalcKoyouHP_Base(Target[i]);
                        break;
                    case 1:     //シャホン
                        GameG_CL15.CanSelectSyahon[Target[i]] = 1;
                        break;
                    case 2:     //アイテム
                        GameG_CL15.ItemList[Target[i]].Level++;
                        GameG_CL15.ItemList[Target[i]].ShopBuyNum++;
                        break;
                }
            }
        }
        /// <summary>
        /// Builds one message per target, separated by newlines. A map entry adds a second line of
        /// its own, so one map target yields two lines.
        /// </summary>
        public string GetResultMessage()
        {
            string str = "";
            for (int i = 0; i < Target.Count; i++)
            {
                if (i != 0) str += "\n";
                switch (UpParam[i])
                {
                    case 0:     //レベル
                        str += CL15D.GetString(CL15D.FORMAT.UNIT, 0, DUNIT.NAME, Target[i]) + "のレベルが" + UpRate[i] + "上がりました。";
                        break;
                    case 1:     //シャホン
                        str += CL15D.GetString(CL15D.FORMAT.MAPINFO, 0, DMAPINFO.NAME, Target[i]) + "を入手しました。\n今後、マップとして選択できます。";
                        break;
                    case 2:     //アイテム
                        str += CL15D.GetString(CL15D.FORMAT.ITEM, 0, DITEM.NAME, Target[i]) + "を入手しました。";
                        break;
                }
            }
            return str;
        }
        public void Dispose()
        {
        }
        public void End()
        {
            // Dispose does nothing, so ending releases no resources.
            Dispose();
        }
    }
}
