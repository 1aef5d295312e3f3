/*
 * Keeps 20 numbered save slots in one folder and writes or reads the game's global state, held in
 * GameG_CL15 and CL15G, to a file per slot through the JalvirixSW writer and JalvirixSR reader.
 * The constructor builds a SaveInfo per slot, which reads that file's header to learn whether the
 * slot is empty or holds a time, lap, turn and syahon number. Save writes the header and then a
 * fixed run of fields. Load calls GameG_CL15.Init and then reads the same fields back in exactly
 * the same order. The string markers "Po1", "SEIRYOKU_START" and "Po2" let Load notice when
 * reading has gone out of step.
 */
using System;
using System.Linq;

namespace CL15
{
    public class SaveDataController
    {
        string BaseFolder = "";
        public SaveInfo[] SInfo = null;

        public SaveDataController(string folder)
        {
            BaseFolder = folder;

            // The slot count is fixed here; the datanum given to Save and Load indexes this array,
            // so it must be 0 to 19.
            SInfo = new SaveInfo[20];
            for (int i = 0; i < SInfo.Length; i++)
                SInfo[i] = new SaveInfo(i, BaseFolder);
        }

        public void Save(int datanum)
        {
            // The header is refreshed first, so both the file and the in-memory slot list show
            // this save's time, lap, turn and syahon.
            SInfo[datanum].UpdateTime(GameG_CL15.CurLap, GameG_CL15.CurTotalTurn, GameG_CL15.CurSyahon);

            GARVALIX.JalvirixSW sw = new GARVALIX.JalvirixSW(SInfo[datanum].Path);
            // The header goes first; Load skips its leading tag string and then reads the header
            // values before anything else.
            SInfo[datanum].Save(sw);
            sw.Write(GameG_CL15.Gekiha_Unit);
            sw.Write(GameG_CL15.Gekiha_Seiryoku);
            sw.Write(GameG_CL15.Gekiha_Kuroikiri);
            sw.Write(GameG_CL15.Gekiha_Unit_All);
            sw.Write(GameG_CL15.Gekiha_Kuroikiri_All);
            sw.Write(GameG_CL15.Gekiha_Seiryoku_All);

            sw.Write(GameG_CL15.NumPoint_All);

            CL15G.TreasureCont.Save(sw);

            //アイテムの数
            sw.Write(GameG_CL15.ItemList.Length);
            //アイテム
            for (int i = 0; i < GameG_CL15.ItemList.Length; i++)
            {
                // The item count is written ahead of the items, and Load fills ItemList by index
                // up to that count, so the list after Init must be at least that long.
                GameG_CL15.ItemList[i].Save(sw);
            }

            // CanSelectSyahon, UnitList and CanSelectSeiryoku are written with no count; Load
            // reads back as many entries as the current lengths, so those lengths must match at
            // save and load time.
            for (int i = 0; i < GameG_CL15.CanSelectSyahon.Length; i++)
                sw.Write(GameG_CL15.CanSelectSyahon[i]);

            //キャラリスト
            for (int i = 0; i < GameG_CL15.UnitList.Length; i++)
            {
                GameG_CL15.UnitList[i].Save(sw);
            }

            for (int i = 0; i < GameG_CL15.CanSelectSeiryoku.Count; i++)
                sw.Write(GameG_CL15.CanSelectSeiryoku[i]);

            // Marker checked by Load to catch misaligned reading of the fields before it.
            sw.Write("Po1");

            sw.Write(GameG_CL15.Seishin);
            sw.Write(GameG_CL15.CurMaryoku);
            sw.Write(GameG_CL15.MaxMaryoku);
            sw.Write(GameG_CL15.CurTurn);

            sw.Write(GameG_CL15.Makousyou_AreadySet);

            sw.Write(GameG_CL15.Makousyou_SetStatus.Count);
            //魔光省状況を追加
            for (int i = 0; i < GameG_CL15.Makousyou_SetStatus.Count; i++)
                sw.Write(GameG_CL15.Makousyou_SetStatus[i]);

            CL15G.Coffee_Ref.Save(sw);

            sw.Write(GameG_CL15.PlayerSeiryoku);

            //勢力リストの数
            sw.Write("SEIRYOKU_START");
            // When the list is null the string "0" is written and no entries follow; Load reads
            // this position with ReadInt as the count.
            if (GameG_CL15.SeiryokuList != null)
            {
                sw.Write(GameG_CL15.SeiryokuList.Count);
                for (int i = 0; i < GameG_CL15.SeiryokuList.Count; i++)
                    GameG_CL15.SeiryokuList[i].Save(sw);
            }
            else
                sw.Write("0");

            //位置リストの数
            sw.Write("Po2");

            if (GameG_CL15.MapPoList != null)
            {
                sw.Write(GameG_CL15.MapPoList.Count);
                for (int i = 0; i < GameG_CL15.MapPoList.Count; i++)
                    GameG_CL15.MapPoList[i].Save(sw);
            }
            else
                sw.Write("0");


            //黒色の霧セーブ更新
            GameG_CL15.Func_UpdateKuroikiri_List();
            // The list is written only after Func_UpdateKuroikiri_List has run; Load rebuilds it
            // from new UnitKroikiri objects rather than updating existing ones.
            sw.Write(GameG_CL15.KuroikiriList_ForSaveLoad.Count);
            for (int i = 0; i < GameG_CL15.KuroikiriList_ForSaveLoad.Count; i++)
                GameG_CL15.KuroikiriList_ForSaveLoad[i].Save(sw);


            sw.Write(GameG_CL15.MapMove.X);
            sw.Write(GameG_CL15.MapMove.Y);

            sw.End();
        }

        public void Load(int datanum)
        {
            // Init resets the globals first; SeiryokuList, MapPoList and Makousyou_SetStatus are
            // then filled by index, so after Init each must hold at least the saved count of
            // entries.
            GameG_CL15.Init();
            GARVALIX.JalvirixSR sr = new GARVALIX.JalvirixSR(SInfo[datanum].Path, false, true);
            // Skips the header tag written by SaveInfo.Save, so SInfo.Load starts at the year
            // value.
            sr.ReadString(1);//ignore
            SInfo[datanum].Load(sr);

            GameG_CL15.CurLap = SInfo[datanum].Lap;
            GameG_CL15.CurTotalTurn = SInfo[datanum].Turn;
            GameG_CL15.CurSyahon = SInfo[datanum].SyahonNum;
            // The coffee-break syahon number is restored without calling SetSyahon.
            if (GameG_CL15.CurSyahon != CL15C.COFFEE_BREAK_SYAHONNUM)
                GameG_CL15.SetSyahon(GameG_CL15.CurSyahon, false);

            GameG_CL15.Gekiha_Unit = sr.ReadInt(1);
            GameG_CL15.Gekiha_Seiryoku = sr.ReadInt(1);
            GameG_CL15.Gekiha_Kuroikiri = sr.ReadInt(1);
            GameG_CL15.Gekiha_Unit_All = sr.ReadInt(1);
            GameG_CL15.Gekiha_Kuroikiri_All = sr.ReadInt(1);
            GameG_CL15.Gekiha_Seiryoku_All = sr.ReadInt(1);

            //全ステージのポイント
            GameG_CL15.NumPoint_All = sr.ReadInt(1);

            CL15G.TreasureCont.Load(sr);

            int num;

            //アイテムの数
            num = sr.ReadInt(1);
            //アイテム読み込み
            for (int i = 0; i < num; i++)
            {
                GameG_CL15.ItemList[i].Load(sr);
            }

            for (int i = 0; i < GameG_CL15.CanSelectSyahon.Length; i++)
                GameG_CL15.CanSelectSyahon[i] = sr.ReadInt(1);

            //キャラ読み込み
            for (int i = 0; i < GameG_CL15.UnitList.Length; i++)
            {
                GameG_CL15.UnitList[i].Load(sr);
            }

            for (int i = 0; i < GameG_CL15.CanSelectSeiryoku.Count; i++)
                GameG_CL15.CanSelectSeiryoku[i] = sr.ReadInt(1);

            // A missing marker only shows a message box; reading carries on from the same
            // position.
            if (sr.ReadString(1) != "Po1")
                GARVALIX.MsgBox.Show("Po1が見つかりません。");

            GameG_CL15.Seishin = sr.ReadInt(1);
            GameG_CL15.CurMaryoku = sr.ReadInt(1);
            GameG_CL15.MaxMaryoku = sr.ReadInt(1);
            GameG_CL15.CurTurn = sr.ReadInt(1);

            GameG_CL15.Makousyou_AreadySet = sr.ReadInt(1);

            num = sr.ReadInt(1);

            //魔光省の状態読み込み
            for (int i = 0; i < num; i++)
                GameG_CL15.Makousyou_SetStatus[i] = sr.ReadInt(1);

            CL15G.Coffee_Ref.Load(sr);

            GameG_CL15.PlayerSeiryoku = sr.ReadInt(1);
            // The current faction is not stored on its own; it starts out as the player's faction.
            GameG_CL15.CurSeiryoku = GameG_CL15.PlayerSeiryoku;

            string str = sr.ReadString(1);
            if (str != "SEIRYOKU_START")
                GARVALIX.MsgBox.Show("勢力読み込み開始合図がありません:" + str);

            //勢力リストの数
            num = sr.ReadInt(1);
            for (int i = 0; i < num; i++)
                GameG_CL15.SeiryokuList[i].Load(sr);


            if (sr.ReadString(1) != "Po2")
                GARVALIX.MsgBox.Show("Po2が見つかりません。");

            //位置リスト
            num = sr.ReadInt(1);
            for (int i = 0; i < num; i++)
                GameG_CL15.MapPoList[i].Load(sr);

            //黒色の霧リストの数
            num = sr.ReadInt(1);
            // Cleared so the loaded entries replace whatever Init left in the list.
            GameG_CL15.KuroikiriList_ForSaveLoad.Clear();
            for (int i = 0; i < num; i++)
                GameG_CL15.KuroikiriList_ForSaveLoad.Add(new UnitKroikiri(sr));

            GameG_CL15.MapMove.X = sr.ReadInt(1);
            GameG_CL15.MapMove.Y = sr.ReadInt(1);

            sr.End();
        }

        /// <summary>
        /// Header of one save slot: its file path, whether it is empty, and when and at what lap,
        /// turn and syahon it was last saved.
        /// </summary>
        public class SaveInfo
        {
            public string Path = "";//セーブファイル

            public bool IsNew = false;
            public int DataNum = 0;//セーブ番号

            public int Year = 0;
            public int Month = 0;
            public int Day = 0;
            public int Hour = 0;
            public int Minute = 0;
            public int Second = 0;
            public int MiliSecond = 0;

            public int Turn = 0;//ターン
            public int Lap = 0;//周
            public int SyahonNum = 0;//シャ本番号

            public SaveInfo(int datanum, string folder)
            {
                // For example, folder "Save" and slot 3 give "Save/3.dat".
                Path = folder + "/" + datanum.ToString() + ".dat";
                GARVALIX.JalvirixSR cobjsr = new GARVALIX.JalvirixSR(Path, false, true);

                // If the first string is "New", the slot is empty and its fields stay zero;
                // otherwise that string was the header tag, and the ten header values follow.
                if (cobjsr.ReadString(1) == "New")
                    IsNew = true;
                else
                    Load(cobjsr);

                cobjsr.End();
            }

            public string GetDateString()
            {
                // Month and day are not zero-padded.
                return Year.ToString() + "/" + Month.ToString() + "/" + Day.ToString();
            }

            public string GetTimeString()
            {
                // Only the minute is zero-padded: hour 9 and minute 5 give "9:05". Seconds are
                // left out.
                string str = Hour.ToString() + ":";
                if (Minute < 10)
                    str += "0" + Minute.ToString();
                else
                    str += Minute.ToString();
                return str;
            }

            //情報を保存
            public void Save(GARVALIX.JalvirixSW sw)
            {
                // Load below reads these values in the same order but starts after this tag,
                // because its callers have already read the tag.
                sw.Write("Data Start");
                sw.Write(Year);
                sw.Write(Month);
                sw.Write(Day);
                sw.Write(Hour);
                sw.Write(Minute);
                sw.Write(Second);
                sw.Write(MiliSecond);
                sw.Write(Lap);
                sw.Write(Turn);
                sw.Write(SyahonNum);
            }

            //情報を読み込み
            public void Load(GARVALIX.JalvirixSR sr)
            {
                Year = sr.ReadInt(1);
                Month = sr.ReadInt(1);
                Day = sr.ReadInt(1);
                Hour = sr.ReadInt(1);
                Minute = sr.ReadInt(1);
                Second = sr.ReadInt(1);
                MiliSecond = sr.ReadInt(1);
                Lap = sr.ReadInt(1);
                Turn = sr.ReadInt(1);
                SyahonNum = sr.ReadInt(1);
            }

            //情報保存
            public void UpdateTime(int lap, int turn, int syahon)
            {
                // Clearing IsNew marks the slot as used; the time is local time from DateTime.Now.
                IsNew = false;
                DateTime now = DateTime.Now;
                Year = now.Year;
                Month = now.Month;
                Day = now.Day;
                Hour = now.Hour;
                Minute = now.Minute;
                Second = now.Second;
                MiliSecond = now.Millisecond;

                Lap = lap;
                Turn = turn;
                SyahonNum = syahon;
            }
        }
    }
}
