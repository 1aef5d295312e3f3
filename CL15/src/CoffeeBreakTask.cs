/*
 * Runs a break screen where the player picks one of several map places, each opening a short
 * conversation or, at a shop place, book and item offers. MoveToCoffee enters the screen: it picks
 * a phase with CalcNextEventNum or keeps the loaded one, clears per-run counters, and builds a
 * places-by-3 grid of EventParam through SetEventParam. FuncNumber selects which MainFunc runs
 * each frame. MainCoffee_1 fades the map in, tracks hovers and clicks, and fades out to another
 * mode, while a click handled inside DrawLocationInfo switches to Event_2, which fades the
 * conversation in and back out to the map. CurMode, FuncNumber and TargetCoffeeNum are shared by
 * all of these steps, and Save and Load persist the used-phase flags, the global choice flags and
 * a mirror grid that MoveToCoffee(false) copies back.
 */
using GARVALIX;
using Microsoft.Xna.Framework;
using System.Collections.Generic;

namespace CL15
{
    /// <summary>
    /// Break-screen task. MainFunc[0] idles, [1] runs the map with its fades, [2] runs a place's
    /// conversation; FuncNumber selects which one runs.
    /// </summary>
    public class CoffeeBreakTask : Task
    {
        /// <summary>
        /// Shared by both running functions: MainCoffee_1 handles FADEIN, COFFEE_MAIN and FADEOUT,
        /// and Event_2 handles MOVETO_EVENT, EVENT and RETURNTO_COFFEE. Each function ignores the
        /// modes that belong to the other.
        /// </summary>
        public Mode CurMode = Mode.FADEIN;
        public enum Mode
        {
            FADEIN, COFFEE_MAIN, MOVETO_EVENT, EVENT, RETURNTO_COFFEE, FADEOUT
        }

        /// <summary>
        /// Phase index into the event table. It stays -1 until CalcNextEventNum or Load sets it,
        /// and MainBackDraw and SetEventParam both read it, so it must be set before the screen is
        /// entered.
        /// </summary>
        public int TargetCoffeeNum = -1;
        public List<int> IsAreadyCoffeeNum = null;

        public Tex2D FadeinoutTex = null;
        /// <summary>
        /// Three strips drawn in array order every frame by MainBackDraw, underneath the place
        /// markers and panels.
        /// </summary>
        public Tex2D[] BackTex = null;
        public Tex2D EventPointTex = null;
        public Tex2D LocationNameTex = null;
        public Tex2D LocationNameBackTex = null;
        public Tex2D LocationInfoBackTex = null;
        /// <summary>
        /// Ten frames, one for each index that GetMakousyouNum can return, so the table and the
        /// frame count must stay in step.
        /// </summary>
        public Tex2D MakousyouMark = null;
        public CobjOrgTextDraw StatusText = null;

        /// <summary>
        /// Alpha runs 0..255. 255 is fully covered, so the screen starts hidden and fades in.
        /// </summary>
        private float FadeinoutAlpha = 255;

        //起動ごとにCL15Gに渡すイベントパラメータリスト
        public List<List<EventParam>> EveParamList = null;
        //ロードするとリセットされてしまうイベントパラメータリスト。
        //ロードしたときはこれをEventParamListにコピーする処理がいる
        public List<List<EventParam>> EveParamList_OnlyForDataLoad = null;

        public CoffeeBreakTask()
        {
            // The slot indexes are the FuncNumber values used elsewhere: 1 is set by MoveToCoffee
            // and on return from a conversation, 2 by a place click, and 0 after the fade-out.
            MainFunc = new taskMainFunc[3];
            MainFunc[0] = Wait_0;
            MainFunc[1] = MainCoffee_1;
            MainFunc[2] = Event_2;

            //フェードイン・アウトに使うやつ
            FadeinoutTex = new Tex2D(16, 1, 0, 0, 1024, 1024);
            FadeinoutTex.SetTexUV(0, 0, 0, 1024, 1024);

            //コーヒー画面の背景
            BackTex = new Tex2D[3];
            // The three strips come from one sheet at vertical offsets 0, 512 and 640. Each starts
            // where the previous strip's height ends (0+512, then 512+128).
            BackTex[0] = new Tex2D(3, 1, 0, 0, 1024, 512);
            BackTex[0].SetTexUV(0, 0, 0, 1024, 512);
            BackTex[1] = new Tex2D(3, 1, 0, 512, 1024, 128);
            BackTex[1].SetTexUV(0, 0, 512, 1024, 128);
            BackTex[2] = new Tex2D(3, 1, 0, 640, 1024, 32);
            BackTex[2].SetTexUV(0, 0, 640, 1024, 32);

            //イベント発生場所を示すやつ
            EventPointTex = new Tex2D(3, 3, 0, 0, 32, 32);
            // Three 32-pixel frames side by side on row 672. MainBackDraw uses only frames 0 and
            // 1.
            for (int i = 0; i < 3; i++)
                EventPointTex.SetTexUV(i, 32 * i, 672, 32, 32);

            //場所の名前を表示する文字
            LocationNameTex = new Tex2D(3, 14, 0, 0, 128, 32);
            // The first seven names follow the marker frames on row 672, starting at x = 128, and
            // the next seven fill row 704 from x = 0. For example, frame 3 is cut at (512, 672)
            // and frame 9 at (256, 704).
            for (int i = 0; i < 7; i++)
                LocationNameTex.SetTexUV(i, 128 + 128 * i, 672, 128, 32);
            for (int i = 7; i < 14; i++)
                LocationNameTex.SetTexUV(i, 128 * (i - 7), 704, 128, 32);

            //場所の情報を表示している枠
            LocationNameBackTex = new Tex2D(3, 1, 0, 0, 256, 32);
            LocationNameBackTex.SetTexUV(0, 0, 736, 256, 32);

            // Two 256-pixel variants sit side by side on row 736, starting at x = 256, just right
            // of the name frame cut at x = 0.
            LocationInfoBackTex = new Tex2D(3, 2, 0, 0, 256, 128);
            for (int i = 0; i < 2; i++)
                LocationInfoBackTex.SetTexUV(i, 256 + 256 * i, 736, 256, 128);

            MakousyouMark = new Tex2D(3, 10, 0, 0, 64, 64);
            // Frame i is cut at x = 64 * i on row 864, so frame 9 ends at x = 640.
            for (int i = 0; i < 10; i++)
                MakousyouMark.SetTexUV(i, 64 * i, 864, 64, 64);

            IsAreadyCoffeeNum = new List<int>();
            // One flag per break phase: 0 means not yet picked, 1 means already used in the
            // current cycle.
            for (int i = 0; i < CL15C.MAX_COFFEE_BREAK_PHASENUM; i++)
                IsAreadyCoffeeNum.Add(0);

            StatusText = new CobjOrgTextDraw(CL15G.FontData, 725, 18, new Color(86, 64, 37),100);
        }
        /// <summary>
        /// Write order must match Load exactly: tag, used flags, per-place choice flags, tag, event
        /// params, then TargetCoffeeNum only when the param list is non-empty.
        /// </summary>
        public void Save(JalvirixSW sw)
        {
            // Each tag string acts as a marker that Load checks before it reads the section that
            // follows.
            sw.Write("EveIsAlready");
            sw.Write(IsAreadyCoffeeNum.Count.ToString());
            for (int i = 0; i < IsAreadyCoffeeNum.Count; i++)
                sw.Write(IsAreadyCoffeeNum[i]);
            // A null list writes a single place count of 0, so Load rebuilds it as an empty list.
            if (GameG_CL15.IsAreadyChoise_Event == null)
                sw.Write(0);
            else
            {
                sw.Write(GameG_CL15.IsAreadyChoise_Event.Count);
                for (int i = 0; i < GameG_CL15.IsAreadyChoise_Event.Count; i++)
                {
                    // Each place writes its own choice count before its flags, so rows may differ
                    // in length.
                    sw.Write(GameG_CL15.IsAreadyChoise_Event[i].Count);
                    for (int j = 0; j < GameG_CL15.IsAreadyChoise_Event[i].Count; j++)
                        sw.Write(GameG_CL15.IsAreadyChoise_Event[i][j]);
                }
            }
            sw.Write("EveParam");

            // A null list writes a zero count, which makes Load skip reading TargetCoffeeNum, so
            // the target from before the load is kept.
            if (EveParamList != null)
            {
                sw.Write(EveParamList.Count);
                for (int i = 0; i < EveParamList.Count; i++)
                {
                    // Each EventParam writes its own fields, and EventParam.Load must read them
                    // back in the same order.
                    sw.Write(EveParamList[i].Count);
                    for (int j = 0; j < EveParamList[i].Count; j++)
                        EveParamList[i][j].Save(sw);
                }
                // Load reads TargetCoffeeNum only when the list count is non-zero. An empty
                // non-null list writes count 0 followed by this value, which Load leaves unread.
                sw.Write(TargetCoffeeNum.ToString());
            }
            else
                sw.Write("0");
        }
        /// <summary>
        /// Restores into EveParamList_OnlyForDataLoad, not EveParamList. MoveToCoffee(false) later
        /// copies it across through SetEventParam.
        /// </summary>
        public void Load(JalvirixSR sr)
        {
            // A tag mismatch only shows a message box, and reading continues from the current
            // position.
            if (sr.ReadString(1) != "EveIsAlready")
                MsgBox.Show("EveIsAlready命令が見つかりません");
            int coffee_num = sr.ReadInt(1);
            // Writes into existing slots, so the saved count must not exceed
            // MAX_COFFEE_BREAK_PHASENUM.
            for (int i = 0; i < coffee_num; i++)
                IsAreadyCoffeeNum[i] = sr.ReadInt(1);
            // The global flag lists are replaced outright, so any references held to the old outer
            // list see it emptied.
            if (GameG_CL15.IsAreadyChoise_Event != null)
                GameG_CL15.IsAreadyChoise_Event.Clear();
            GameG_CL15.IsAreadyChoise_Event = new List<List<int>>();
            // The place count decides how many rows are rebuilt. It is read even when it is 0, so
            // the stream stays aligned.
            int place_num = sr.ReadInt(1);
            for (int i = 0; i < place_num; i++)
            {
                GameG_CL15.IsAreadyChoise_Event.Add(new List<int>());
                int choice_num = sr.ReadInt(1);
                for (int j = 0; j < choice_num; j++)
                    GameG_CL15.IsAreadyChoise_Event[i].Add(sr.ReadInt(1));
            }

            // As with the first tag, a mismatch here only shows a message box and reading
            // continues.
            if (sr.ReadString(1) != "EveParam")
                MsgBox.Show("EveIsAlready命令が見つかりません");
            if (EveParamList_OnlyForDataLoad != null)
                EveParamList_OnlyForDataLoad.Clear();

            EveParamList_OnlyForDataLoad = new List<List<EventParam>>();
            place_num = sr.ReadInt(1);
            EveParamList_OnlyForDataLoad = new List<List<EventParam>>();
            for (int i = 0; i < place_num; i++)
            {
                EveParamList_OnlyForDataLoad.Add(new List<EventParam>());
                int choice_num = sr.ReadInt(1);
                for (int j = 0; j < choice_num; j++)
                {
                    // Each EventParam is constructed with its place and choice index before
                    // reading its own fields.
                    EveParamList_OnlyForDataLoad[i].Add(new EventParam(i, j));
                    EveParamList_OnlyForDataLoad[i][j].Load(sr);
                }
            }
            // When zero places were saved, no target value follows in the stream, and
            // TargetCoffeeNum keeps whatever it held before the load.
            if (place_num != 0)
            {
                TargetCoffeeNum = sr.ReadInt(1);
            }
        }
        //次のコーヒーブレイクの発生イベントを決定する。IsAreadyCoffeeNumが全部1だったらリセットする
        public void CalcNextEventNum()
        {
            // This collects the indices of phases whose flag is still 0. At least one must exist,
            // or the random index below has nothing to pick from; the reset at the end keeps that
            // true between calls.
            List<int> notuse_already_list = new List<int>();
            for (int i = 0; i < IsAreadyCoffeeNum.Count; i++)
            {
                if (IsAreadyCoffeeNum[i] == 0)
                    notuse_already_list.Add(i);
            }
            // GetRandomNum(0, Count) is used as an index into the list, so the upper bound is
            // taken as exclusive.
            TargetCoffeeNum = notuse_already_list[JalvirixFunc.GetRandomNum(0, notuse_already_list.Count)];
            // For example, flags [1,0,1,0] give the list {1,3}. If 3 is picked, the flags become
            // [1,0,1,1] and no reset happens, because two phases were still free.
            IsAreadyCoffeeNum[TargetCoffeeNum] = 1;

            //IsAreadyCoffeeNumが全部1だったら、リセットする
            if (notuse_already_list.Count == 1)
            {
                // This runs when the phase just picked was the last free one. Every flag,
                // including that one, goes back to 0, so the next call can choose from all phases
                // again.
                for (int i = 0; i < IsAreadyCoffeeNum.Count; i++)
                    IsAreadyCoffeeNum[i] = 0;
            }
        }
        /// <summary>
        /// This is the parked state after a fade-out. It draws nothing and changes nothing until
        /// something sets FuncNumber again.
        /// </summary>
        public void Wait_0()
        {
        }
        //コーヒーブレイクの処理
        public void MainCoffee_1()
        {
            //どっかの地点のカーソルがあっているときはその終点の番号を格納する。そうでないとき-1
            int location_cursol = -1;
            //クリックされていたら、そこの場所のイベントに移行する(true)
            bool ismove_event = false;
            //マネー・アイテムを画面左・右上に描画するかどうか
            bool is_b_status_draw = false;

            // Input is read and the mode changes first, and only then does drawing follow, so a
            // mode change made here shows in this frame's draw.
            switch (CurMode)
            {
                case Mode.FADEIN:
                    //背景を描画する
                    is_b_status_draw = true;
                    // At 500 alpha per second, a full fade from 255 takes about half a second.
                    FadeinoutAlpha -= (int)(GV.P_Timer.GetDeltaTime() * 500);
                    // This clamps at 0 so the overlay ends fully transparent before hovers and
                    // clicks are accepted.
                    if (FadeinoutAlpha < 0)
                    {
                        FadeinoutAlpha = 0;
                        CurMode = Mode.COFFEE_MAIN;
                    }
                    break;
                case Mode.COFFEE_MAIN:
                    // This is the number of places in table 0 of the LOCATION format, and every
                    // place is hit-tested each frame.
                    int locationdatanum = CL15D.GetDataNum(CL15D.FORMAT.LOCATION, 0);
                    // The last hovered place wins. Any place clicked this frame sets ismove_event.
                    for (int i = 0; i < locationdatanum; i++)
                    {
                        //カーソルがある時(0)は番号を格納したいのでint型
                        int iscursol = CheckLocationCursol(i, GV.P_Input.GetCurPoint());
                        // Both a hover (0) and a click (1) mark the place as current, so a clicked
                        // place also gets the highlighted marker.
                        if (iscursol == 0 || iscursol == 1)
                            location_cursol = i;
                        //クリックが起きているとき
                        if (iscursol == 1)
                        {
                            ismove_event = true;
                            CL15G.Sound.Play_CofeeSound(CL15SoundControler.COFFEE_SOUND.SELECT_POINT);
                        }
                    }
                    // A non-zero B_Order from MI starts the fade-out that leaves the break screen.
                    if (CL15G.MI.B_Order != MainInterface.BUTTON_ORDER.NO)
                    {
                        // If a place is also clicked in this same frame, the click wins, because
                        // MainBackDraw runs afterwards and sets CurMode to MOVETO_EVENT.
                        CurMode = Mode.FADEOUT;
                    }
                    break;
                case Mode.FADEOUT:
                    //背景を描画する
                    is_b_status_draw = true;
                    // This uses the same truncated step as the fade-in. The overlay becomes opaque
                    // before the mode switch, so the change happens behind a covered screen.
                    FadeinoutAlpha += (int)(GV.P_Timer.GetDeltaTime() * 500);
                    if (FadeinoutAlpha > 255)
                    {
                        FadeinoutAlpha = 255;
                        // Setting FuncNumber to 0 parks this task on Wait_0 while MI switches
                        // modes.
                        FuncNumber = 0;
                        // This runs only once per fade-out, because FuncNumber 0 stops
                        // MainCoffee_1 from being called on the next frame.
                        CL15G.MI.MoveToOtherMode(1);
                    }
                    break;
            }
            // The map is drawn every frame, and it starts a place's event when the click matches a
            // drawn place.
            MainBackDraw(location_cursol, ismove_event);
            // The flag is true only during the fades, so the money and item display is drawn only
            // while the screen is fading in or out.
            CL15G.MI.Draw_CoffeeBreak(is_b_status_draw);
            DrawStatus();
            // The overlay is drawn last, so at alpha 255 it hides everything drawn above it in
            // this frame.
            FadeinoutTex.Draw((int)FadeinoutAlpha);
        }
        //マイルームで起こる会話デモっぽいやつ。1キャラ3発言で、1発言終わったら次に行く。2発言でもいいし4発言でもいいよ。けど一発言must
        public void Event_2()
        {
            switch (CurMode)
            {
                case Mode.MOVETO_EVENT:
                    // Unlike the map fade, this step is not truncated to an int, so the event
                    // alpha rises smoothly by fractions.
                    CL15G.Eve_Cont.EveAlpha += (GV.P_Timer.GetDeltaTime() * 500);
                    if (CL15G.Eve_Cont.EveAlpha > 255)
                    {
                        CL15G.Eve_Cont.EveAlpha = 255;
                        CurMode = Mode.EVENT;
                    }
                    break;
                case Mode.EVENT:
                    // When the info frame status is neither -1 nor 1, a right click only plays the
                    // sound and nothing else changes.
                    if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.ON)
                    {
                        CL15G.Sound.Play_CofeeSound(CL15SoundControler.COFFEE_SOUND.SELECT_POINT);
                        // Status -1 means no info frame is open, so B leaves the event; status 1
                        // means a frame is open, so B only closes it.
                        if (CL15G.MI.GetInfoWakuStatus() == -1)
                            CurMode = Mode.RETURNTO_COFFEE;
                        else if (CL15G.MI.GetInfoWakuStatus() == 1)
                            CL15G.MI.CloseInfoWaku();
                    }
                    // A left click closes an open info frame, but it never leaves the event.
                    if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.ON && CL15G.MI.GetInfoWakuStatus() == 1)
                        CL15G.MI.CloseInfoWaku();
                    break;
                case Mode.RETURNTO_COFFEE:
                    // This fades the conversation layer out while the map keeps being drawn
                    // beneath it.
                    CL15G.Eve_Cont.EveAlpha -= (GV.P_Timer.GetDeltaTime() * 500);
                    if (CL15G.Eve_Cont.EveAlpha < 0)
                    {
                        // Hands control back to MainCoffee_1 with the map already visible,
                        // skipping the fade-in.
                        FuncNumber = 1;
                        // This clamps to 0 so the next conversation starts its fade-in from fully
                        // hidden.
                        CL15G.Eve_Cont.EveAlpha = 0;
                        CurMode = Mode.COFFEE_MAIN;
                    }
                    break;
            }
            // This passes no hovered place and no click, so every marker is drawn normal and no
            // new event can start while a conversation is running.
            MainBackDraw(-1, false);
            // The conversation layer is drawn over the map at the current event alpha.
            CL15G.Eve_Cont.Draw((int)CL15G.Eve_Cont.EveAlpha);
            CL15G.MI.Draw_Event();
            DrawStatus();
        }
        public void DrawStatus()
        {
            // Shifts the text left by 6 pixels per digit so it stays right-aligned near x = 768.
            // For example, 123 and 45 give 5 digits, so it is drawn at x = 738.
            int keta = GameG_CL15.CurMaryoku.ToString().Length + GameG_CL15.Seishin.ToString().Length;
            // Both values are converted to text twice, once for the digit count and once for the
            // string, and the two must stay consistent for the alignment to hold.
            string str = "魔力値:" + GameG_CL15.CurMaryoku.ToString() + "｜精神値:" + GameG_CL15.Seishin.ToString();
            StatusText.Draw(str,768-6*keta,18);
        }
        //コーヒーブレイク時の背景描画
        public void MainBackDraw(int cursel_loc, bool iscrick_loc)
        {
            //背景を描画
            for (int i = 0; i < BackTex.Length; i++)
                BackTex[i].Draw();

            //場所のマークを描画
            int location_num = CL15D.GetDataNum(CL15D.FORMAT.LOCATION,0);
            for (int i = 0; i < location_num; i++)
            {
                // Each place's marker is drawn at its table position, and CheckLocationCursol uses
                // the same position for the hit box.
                int draw_x = CL15D.GetInt(CL15D.FORMAT.LOCATION, 0, DLOCATION.POSI_X, i);
                int draw_y = CL15D.GetInt(CL15D.FORMAT.LOCATION, 0, DLOCATION.POSI_Y, i);

                // Vertex set 1 is the highlighted marker and set 0 the normal one.
                if (i == cursel_loc)
                    EventPointTex.ChangeUseVertexNum(1);
                else
                    EventPointTex.ChangeUseVertexNum(0);
                // The vertex set is chosen before every draw, so the highlight never carries over
                // to the next place.
                EventPointTex.Draw(draw_x, draw_y);
            }
            // Panels are drawn only for places that have an event row in the current phase's
            // table. Places without one show just a marker.
            int eve_num = CL15D.GetDataNum(CL15D.FORMAT.EVENT, TargetCoffeeNum);
            for (int i = 0; i < eve_num; i++)
                DrawLocationInfo(TargetCoffeeNum, i, cursel_loc, iscrick_loc);
        }
        //場所情報を描画
        public void DrawLocationInfo(int eve_num, int snum, int cursel_loc, bool iscrick)
        {
            //そのマークの地名を返します
            string location = CL15D.GetString(CL15D.FORMAT.EVENT, eve_num, DEVENT.LOCATION, snum);
            // The event row names its place by string. This index is found by matching that string
            // against the NAME column, and the first match wins.
            int out_location_lnum = -1;

            for (int i = 0; i < CL15D.GetDataNum(CL15D.FORMAT.LOCATION, 0); i++)
            {
                if (CL15D.GetString(CL15D.FORMAT.LOCATION, 0, DLOCATION.NAME, i) == location)
                {
                    out_location_lnum = i;
                    break;
                }
            }
            int draw_x = CL15D.GetInt(CL15D.FORMAT.LOCATION, 0, DLOCATION.POSI_X,out_location_lnum);
            int draw_y = CL15D.GetInt(CL15D.FORMAT.LOCATION, 0, DLOCATION.POSI_Y, out_location_lnum);
            // For example, with a marker at (300, 200) and flag 1, the panel origin becomes (124,
            // 295). Variant 1 is then drawn at (144, 213), and the name strip at (153, 211).
            int is_leftuproutdown = CL15D.GetInt(CL15D.FORMAT.LOCATION, 0, DLOCATION.IS_LEFTDOWN, out_location_lnum);

            // Flag 1 moves the panel down and to the left of the marker. Flag -1 selects
            // background variant 0, and any other value selects variant 1.
            if (is_leftuproutdown == 1)
            {
                draw_x -= 128 + 48;
                draw_y += 32 + 64 -1;
            }
            if (is_leftuproutdown == -1)
            {
                LocationInfoBackTex.ChangeUseVertexNum(0);
                // Variant 0 is drawn 8 pixels further left and 12 pixels lower than variant 1,
                // relative to the same origin.
                LocationInfoBackTex.Draw(draw_x + 8 + 4, draw_y - 64 - 6);
            }
            else
            {
                LocationInfoBackTex.ChangeUseVertexNum(1);
                LocationInfoBackTex.Draw(draw_x + 8 + 4 + 8, draw_y - 64 - 6 - 12);
            }


            // The name strip and the name text share one y position. The text is 9 pixels further
            // right, so it sits inside the strip.
            LocationNameBackTex.Draw(draw_x + 21 + 8, draw_y - 52 - 32);
            // The name texture is indexed by place number, so the place list must follow the 14
            // name sprites in order.
            LocationNameTex.ChangeUseVertexNum(out_location_lnum);
            LocationNameTex.Draw(draw_x + 30 + 8, draw_y - 52 - 32);

            //各順位の魔行所を配置する
            string makou = "";
            int makou_num = -1;
            // There are up to two book marks per panel, and each is skipped when its name is not
            // one of the ten known names.
            makou = CL15D.GetString(CL15D.FORMAT.EVENT, eve_num, DEVENT.MAKOUSYOU1, snum);
            makou_num = GetMakousyouNum(makou);
            if (makou_num != -1)
            {
                MakousyouMark.ChangeUseVertexNum(makou_num);
                MakousyouMark.Draw(draw_x + 21+8, draw_y - 5 - 32-16);
            }
            makou = CL15D.GetString(CL15D.FORMAT.EVENT, eve_num, DEVENT.MAKOUSYOU2, snum);
            makou_num = GetMakousyouNum(makou);
            if (makou_num != -1)
            {
                MakousyouMark.ChangeUseVertexNum(makou_num);
                // The second slot is drawn 41 pixels right of the first, on the same row.
                MakousyouMark.Draw(draw_x + 21 + 41+8, draw_y - 5 - 32-16);
            }

            // Clicking a place starts its event. EveParamList must hold an entry for every event
            // index snum.
            if (iscrick && cursel_loc == out_location_lnum)
            {
                // Because cursel_loc is the last hovered place, at most one panel can match, so
                // this starts at most one event per click.
                FuncNumber = 2;
                CurMode = Mode.MOVETO_EVENT;
                // Speaker names map to portrait indices through the same table as the book marks.
                int next_piccenter = GetMakousyouNum(CL15D.GetString(CL15D.FORMAT.EVENT, eve_num, DEVENT.SAY_MA1_NAME, snum));
                int next_picright = GetMakousyouNum(CL15D.GetString(CL15D.FORMAT.EVENT, eve_num, DEVENT.SAY_MA2_NAME, snum));
                // TargetCoffeeNum here has the same value as eve_num, because MainBackDraw passes
                // TargetCoffeeNum in.
                CL15G.Eve_Cont.Init(TargetCoffeeNum,snum,next_piccenter,next_picright, EveParamList[snum]);
            }
        }
        //その場所にカーソルがあっているかどうかを判定する。カーソルがあっているときは0、クリックされたときは1を返す。ない時は-1を返す
        public int CheckLocationCursol(int location, Point cur)
        {
            int cursel_num = -1;
            int x = CL15D.GetInt(CL15D.FORMAT.LOCATION, 0, DLOCATION.POSI_X, location);
            int y = CL15D.GetInt(CL15D.FORMAT.LOCATION, 0, DLOCATION.POSI_Y, location);
            // The hit box uses strict bounds. A marker at x = 100 reacts only for cursor x from
            // 101 to 119, a 19-pixel span, although the marker frame is 32 pixels wide.
            if (x < cur.X && cur.X < x + 20 && y < cur.Y && cur.Y < y + 20)
            {
                cursel_num = 0;
                // The click is counted only while the cursor is inside the box, so a press outside
                // every place returns -1.
                if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.ON)
                    cursel_num = 1;
            }
            return cursel_num;
        }
        //(何番かだけ知りたい)
        public int GetMakousyouNum(string name)
        {
            int makou_num = -1;
            // This maps ten fixed names to 0 through 9, matching the ten MakousyouMark frames. Any
            // other string, including the "-1" empty cell, falls through and returns -1.
            switch (name)
            {
                case "シェード":
                    makou_num = 0;
                    break;
                case "リーブル":
                    makou_num = 1;
                    break;
                case "ニーサ":
                    makou_num = 2;
                    break;
                case "シエル":
                    makou_num = 3;
                    break;
                case "レスティ":
                    makou_num = 4;
                    break;
                case "リューク":
                    makou_num = 5;
                    break;
                case "レオン":
                    makou_num = 6;
                    break;
                case "ロイド":
                    makou_num = 7;
                    break;
                case "マロン":
                    makou_num = 8;
                    break;
                case "リシュー":
                    makou_num = 9;
                    break;
            }
            return makou_num;
        }
        /// <summary>
        /// Enters the break screen. With isflag_reset it picks a new phase and rebuilds all
        /// choices; without it, it restores the choices from EveParamList_OnlyForDataLoad.
        /// </summary>
        public void MoveToCoffee(bool isflag_reset)
        {
            // These run on both paths, so the screen always fades in from fully covered, whether
            // it is a new break or a restored one.
            FuncNumber = 1;
            CurMode = Mode.FADEIN;
            FadeinoutAlpha = 255;
            // Without a reset, TargetCoffeeNum keeps the value Load restored, so the same phase's
            // table is used again.
            if (isflag_reset)
                CalcNextEventNum();
            GameG_CL15.CurSyahon = CL15C.COFFEE_BREAK_SYAHONNUM;
            GameG_CL15.CurTurn = 0;
            GameG_CL15.Makousyou_AreadySet = 0;
            //撃破異能個数とかもリセットする
            GameG_CL15.Gekiha_Seiryoku = 0;
            GameG_CL15.Gekiha_Unit = 0;
            GameG_CL15.Gekiha_Kuroikiri = 0;
            //魔行書選択状況のリセット
            for (int i = 0; i < GameG_CL15.Makousyou_SetStatus.Count; i++)
                GameG_CL15.Makousyou_SetStatus[i] = 0;
            // Each unit's base type is looked up through its BaseUnitNum in table 0 of the UNIT
            // format.
            for (int i = 0; i < GameG_CL15.UnitList.Length; i++)
            {
                // Units whose type is 2 have their spirit cost reset to 1.
                if (CL15D.GetInt(CL15D.FORMAT.UNIT, 0,DUNIT.TYPE,GameG_CL15.UnitList[i].BaseUnitNum) == 2)
                    GameG_CL15.UnitList[i].CurSeishinCost = 1;
            }
            // This must run after TargetCoffeeNum is settled, because it sizes the grid from that
            // phase's event table.
            SetEventParam(TargetCoffeeNum, isflag_reset);
            CL15G.Music.Play(CL15MusicContoroler.MUSIC_TYPE.COFFEE, true);
        }
        //各場所のイベントはいるためのパラメータをセットする
        public void SetEventParam(int eve_num, bool isflag_reset)
        {
            // This ends the previous grid's params before the grid is replaced.
            if(EveParamList != null)
            {
                for (int i = 0; i < EveParamList.Count; i++)
                {
                    for (int j = 0; j < EveParamList[i].Count; j++)
                        EveParamList[i][j].End();
                }
            }
            EveParamList = new List<List<EventParam>>();

            // The load copy is discarded only on reset. On the restore path it still holds the
            // grid that Load built, and that grid is read below.
            if (isflag_reset)
            {
                if(EveParamList_OnlyForDataLoad != null)
                {
                    for (int i = 0; i < EveParamList_OnlyForDataLoad.Count; i++)
                    {
                        for (int j = 0; j < EveParamList_OnlyForDataLoad[i].Count; j++)
                            EveParamList_OnlyForDataLoad[i][j].End();
                    }
                }
                EveParamList_OnlyForDataLoad = new List<List<EventParam>>();
            }

            // The grid has one row per event row of the phase and always three choices per row. On
            // the restore path, the load copy must have at least this shape, or the copy loop
            // below indexes past its end.
            int loop_num = CL15D.GetDataNum(CL15D.FORMAT.EVENT, eve_num);
            for (int i = 0; i < loop_num; i++)
            {
                EveParamList.Add(new List<EventParam>());
                for (int j = 0; j < 3; j++)
                    EveParamList[i].Add(new EventParam(i, j));
            }
            if (isflag_reset)
            {
                for (int i = 0; i < loop_num; i++)
                {
                    // The mirror is built with the same shape and indices, so CopyParam can pair
                    // cells one to one.
                    EveParamList_OnlyForDataLoad.Add(new List<EventParam>());
                    for (int j = 0; j < 3; j++)
                        EveParamList_OnlyForDataLoad[i].Add(new EventParam(i, j));
                }
            }

            //IsAreadyChoise_Eventをリセットする
            if (isflag_reset)
            {
                if (GameG_CL15.IsAreadyChoise_Event != null)
                    GameG_CL15.IsAreadyChoise_Event.Clear();
                GameG_CL15.IsAreadyChoise_Event = new List<List<int>>();

                for (int i = 0; i < loop_num; i++)
                {
                    // Every choice flag starts at 0 for the new break. This is the same global
                    // list that Save writes and Load rebuilds.
                    GameG_CL15.IsAreadyChoise_Event.Add(new List<int>());
                    for (int j = 0; j < 3; j++)
                        GameG_CL15.IsAreadyChoise_Event[i].Add(0);
                }
            }
            //アイテム売りを獲得する場所
            int itemevenum = -1;

            for (int card_num = 0; card_num < 3; card_num++)
            {
                for (int i = 0; i < loop_num; i++)
                {
                    string data = CL15D.GetString(CL15D.FORMAT.EVENT, eve_num, DEVENT.LOCATION, i);
                    // The place index comes from matching the event row's place name, the same
                    // lookup that DrawLocationInfo does by hand.
                    EveParamList[i][card_num].LocationNum = CL15D.SearchData(CL15D.FORMAT.LOCATION, 0, DLOCATION.NAME, data);

                    for (int j = 0; j < 2; j++)
                    {
                        // The book columns are read as consecutive enum values, MAKOUSYOU1 and
                        // then the next one. A "-1" cell ends the list.
                        string makousyou_name = CL15D.GetString(CL15D.FORMAT.EVENT, eve_num, DEVENT.MAKOUSYOU1 + j, i);
                        if (makousyou_name == "-1")//空欄だよ。「-1」だと空白。
                        {
                            break;
                        }
                        else
                        {
                            int makousyou_num = GetMakousyouNum(makousyou_name);
                            // Each choice is a fresh EventParam, so the two-entry limit holds per
                            // choice and nothing piles up across calls.
                            EveParamList[i][card_num].Makousyou.Add(makousyou_num);
                        }
                    }
                }

                // On reset, choices are generated and mirrored into the load copy; otherwise they
                // are copied back from the load copy.
                for (int i = 0; i < EveParamList.Count; i++)
                {
                    if (isflag_reset)
                    {
                        //魔行書所持テキストが存在していたら魔行所による会話を設定
                        if (EveParamList[i][card_num].Makousyou.Count != 0)
                        {
                            EveParamList[i][card_num].SetChoiseParam();
                            EveParamList_OnlyForDataLoad[i][card_num].CopyParam(EveParamList[i][card_num]);
                        }
                        //アイテム売り場なら、アイテムのやつに。
                        else if (CL15D.GetInt(CL15D.FORMAT.LOCATION, 0, DLOCATION.GET_ITEM, EveParamList[i][card_num].LocationNum) == 1)
                        {
                            // Every choice of a qualifying row takes this branch, and later rows
                            // overwrite the value, so if several places sell items, the highest
                            // row index is the one used.
                            itemevenum = i;
                            EveParamList[i][card_num].SetChoiseParam_Item();
                            EveParamList_OnlyForDataLoad[i][card_num].CopyParam(EveParamList[i][card_num]);
                        }
                    }
                    else
                        EveParamList[i][card_num].CopyParam(EveParamList_OnlyForDataLoad[i][card_num]);
                }
            }
            //アイテム売りを獲得する
            if (isflag_reset && itemevenum != -1)
            {
                for (int card_num = 0; card_num < 3; card_num++)
                {
                    //獲得できる商品を格納する変数
                    int getitem_num = -1;
                    //選択肢がアイテム売りだったら
                    if (card_num == 0)
                    {
                        // This takes the first book index whose CanSelectSyahon entry is 0, so
                        // lower indices are offered first.
                        for (int i = 0; i < GameG_CL15.CanSelectSyahon.Length; i++)
                        {
                            if (GameG_CL15.CanSelectSyahon[i] == 0)
                            {
                                getitem_num = i;
                                break;
                            }
                        }

                        if (getitem_num != -1)
                        {
                            // An UpParam[0] of 1 is written for this book offer, and 2 for item
                            // offers further down.
                            EveParamList[itemevenum][0].UpParam[0] = 1;
                            EveParamList[itemevenum][0].Target[0] = getitem_num;
                            EveParamList[itemevenum][0].UpRate[0] = 1;
                            EveParamList[itemevenum][card_num].Cost_Maryoku = 0;
                            //4番の司本はコスト50
                            if (getitem_num != 4)
                                EveParamList[itemevenum][card_num].Cost_Seishin = getitem_num * 2;
                            else
                                EveParamList[itemevenum][card_num].Cost_Seishin = 50;
                            // When a book was assigned, choice 0 skips the random item pick.
                            continue;
                        }
                    }
                    //選択肢がアイテム売りでない、または獲得できる司本がなかったら
                    //獲得できるアイテムを格納する配列
                    List<int> cangetitem_num = new List<int>();
                    //獲得できるアイテムを格納していく
                    for (int i = 0; i < GameG_CL15.ItemList.Length; i++)
                    {
                        // Only items bought fewer than ITEM_BUY_MAX times in the shop can be
                        // offered.
                        if (GameG_CL15.ItemList[i].ShopBuyNum < CL15C.ITEM_BUY_MAX)
                        {
                            bool issame = false;
                            // Excludes items already offered by earlier choices so no two choices
                            // repeat an item.
                            for (int j = 0; j < card_num; j++)
                            {
                                // Only earlier choices with UpParam 2 are compared, so the book
                                // offer on choice 0 never blocks an item with the same index.
                                if (EveParamList[itemevenum][j].UpParam[0] == 2 && EveParamList[itemevenum][j].Target[0] == i)
                                    issame = true;
                            }

                            if (!issame)
                                cangetitem_num.Add(i);
                        }
                    }
                    //入力
                    if (cangetitem_num.Count != 0)
                    {
                        // The upper bound is exclusive here, as in CalcNextEventNum, so the pick
                        // is always a valid index into the candidate list.
                        getitem_num = cangetitem_num[JalvirixFunc.GetRandomNum(0, cangetitem_num.Count)];
                        EveParamList[itemevenum][card_num].UpParam[0] = 2;
                        EveParamList[itemevenum][card_num].Target[0] = getitem_num;
                        EveParamList[itemevenum][card_num].UpRate[0] = 1;
                        EveParamList[itemevenum][card_num].Cost_Maryoku = 0;
                        // Price rises by 5 for each previous purchase. For example, 2 earlier buys
                        // give 20 + 10 = 30.
                        EveParamList[itemevenum][card_num].Cost_Seishin = (20) + GameG_CL15.ItemList[getitem_num].ShopBuyNum * 5;
                    }
                    else
                    {
                        // With no item left, the choice gets -1 as its parameter and target.
                        EveParamList[itemevenum][card_num].UpParam[0] = -1;
                        EveParamList[itemevenum][card_num].Target[0] = -1;
                    }
                }
                // Rewrites the load copy so a save keeps the item and book offers.
                for (int i = 0; i < 3; i++)
                    EveParamList_OnlyForDataLoad[itemevenum][i].CopyParam(EveParamList[itemevenum][i]);
            }

        }
        public override void End()
        {
            // This releases the text drawer and every texture set made in the constructor before
            // the base task ends.
            JalvirixFunc.End(StatusText);
            JalvirixFunc.End(FadeinoutTex);
            JalvirixFunc.End(BackTex);
            JalvirixFunc.End(EventPointTex);
            JalvirixFunc.End(LocationNameTex);
            JalvirixFunc.End(LocationNameBackTex);
            JalvirixFunc.End(LocationInfoBackTex);
            JalvirixFunc.End(MakousyouMark);
            base.End();
        }
    }
}
