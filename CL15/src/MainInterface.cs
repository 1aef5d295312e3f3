/*
 * Draws and animates the game's bottom interface bar (system buttons, three context buttons with
 * overlaid labels, a message frame), a faction information box at the top right and a unit
 * selection window. Each screen calls its own Draw_ method repeatedly; each call first advances
 * the slide animations held in CurMode, Move, InfoMove, SeiryokuInfoMove and UnitWindowMove by the
 * timer's delta time, then draws the parts for that screen's Type. Button presses only record a
 * request in B_Order, which the caller later hands to MoveToOtherMode to switch screens and reset
 * it. Messages go through SetInfoWakuMessage and CloseInfoWaku, which drive the frame's rise,
 * timed display and fall. Every texture is built in the constructor and must be released with End.
 */
using System;
using System.Collections.Generic;

// XNA
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

using GARVALIX;

namespace CL15
{
    /// <summary>
    /// メインインターフェースを管理するクラス
    /// </summary>
    public class MainInterface
    {
        /// <summary>
        /// Pending request raised by a button press. DrawSystemWaku sets TITLE, SAVE or LOAD;
        /// DrawMainButton sets the others, depending on the screen Type. MoveToOtherMode acts on it
        /// and puts it back to NO.
        /// </summary>
        public enum BUTTON_ORDER
        {
            NO,
            TITLE,
            SAVE,
            LOAD,
            STATUS,
            SELECT_SYAHON,
            UNIT,
            TURNEND,
            GOTO_SLG
        }

        /// <summary>
        /// Animation phase. IN slides the bar up until Move reaches 0; the OUT_ phases slide it
        /// down to 50. The unit window runs OUT_TO_UNITWINDOW, UNITWINDOW_IN, UNITWINDOW,
        /// UNITWINDOW_OUT, IN_FROM_UNITWINDOW and then returns to NORMAL.
        /// </summary>
        public enum Mode
        {
            NO,
            IN,
            NORMAL,
            OUT_ONLY_SWITCH, //切り替えスイッチのみの出力
            OUT_ALL,
            OUT_TO_UNITWINDOW,
            UNITWINDOW_IN,
            UNITWINDOW,
            UNITWINDOW_OUT,
            IN_FROM_UNITWINDOW
        }

        /// <summary>
        /// Chooses the layout the draw helpers use: frame position, which main buttons appear,
        /// their labels and what a press requests.
        /// </summary>
        public enum Type
        {
            OTHERS,
            COFFEE,
            EVENT,
            SLG,
            SELECT_SYAHON,
            SELECT_SEIRYOKU
        }

        /// <summary>
        /// Draw_CoffeeBreak and Draw_Event compare against the previous value to notice a switch
        /// between the two screens and restart the slide.
        /// </summary>
        public Type CurType = Type.OTHERS;
        /// <summary>
        /// Starts at NO, so nothing slides until an InitSet method or a coffee-break or event
        /// switch sets a phase.
        /// </summary>
        public Mode CurMode = Mode.NO;
        /// <summary>
        /// Click sound in DrawMainButton plays only when this changes away from NO during that
        /// call.
        /// </summary>
        public BUTTON_ORDER B_Order = BUTTON_ORDER.NO;

        Tex2D InfoWakuTex = null;
        Tex2D SystemWakuTex = null;

        Tex2D SeiryokuInfoBackTex = null;
        /// <summary>
        /// Each faction name is split into two strips of one 20-pixel row of the sheet: index 0 is
        /// the upper 16 pixels and index 1 the 4 pixels below, drawn 16 pixels lower.
        /// </summary>
        Tex2D[] SeiryokuNameTex = null;
        /// <summary>
        /// Digits 0 to 9 for the regional number after a faction name, split into 16- and 4-pixel
        /// strips like the name textures.
        /// </summary>
        Tex2D[] TihouSeiryokuNameNumTex = null;

        /// <summary>
        /// Index 0 requests TITLE, 1 SAVE and 2 LOAD when pressed.
        /// </summary>
        CobjButton[] SystemButton = null;
        CobjOrgTextDraw TextDraw = null;

        /// <summary>
        /// All three share one image; their meaning and label depend on the screen Type.
        /// </summary>
        CobjButton[] MainButton = null;
        /// <summary>
        /// Six label cells overlaid on the main buttons; DrawMainButton picks the cell by index.
        /// </summary>
        Tex2D MainButtonTextTex = null;

        Tex2D SelectSeiryokuInfoTex = null;
        Tex2D UnitSelectWindowTex = null;
        Tex2D UnitSelectWidnowPartTex = null;   
        /// <summary>
        /// Digit sheets with 12 cells each: 0 to 9 are digits, 10 and 11 are the marks around the
        /// second number in slash mode. DrawSuujiForSeiryokuWaku uses index 0, or index 2 when
        /// is_seishin.
        /// </summary>
        Tex2D[] SeiryokuWakuSuuji = null;

        /// <summary>
        /// Downward offset of the bar in pixels: 0 is fully shown, 50 is fully lowered; slides move
        /// it about 300 pixels per second.
        /// </summary>
        int Move = 0;
        /// <summary>
        /// Vertical offset of the message frame: 0 is hidden, -50 shows one line, and Draw_Event
        /// raises it to -73 for multi-line text.
        /// </summary>
        int InfoMove = 0;
        /// <summary>
        /// Message frame state: -1 hidden, 0 rising, 1 shown with InfoTimer counting down, 2
        /// falling back to hidden.
        /// </summary>
        int InfoMoveStatus = -1;
        string InfoWakuMessage = "";
        /// <summary>
        /// Seconds left while the frame is shown (state 1); set to 3 or 5 by SetInfoWakuMessage.
        /// </summary>
        float InfoTimer = 0;
        /// <summary>
        /// Upward offset of the faction box; 0 is fully shown. While it moves it is derived as Move
        /// times 1.3.
        /// </summary>
        int SeiryokuInfoMove = 0;
        /// <summary>
        /// Downward offset of the unit window: 85 is fully hidden, which IsDrawUnitWindow relies
        /// on, and 0 is fully shown.
        /// </summary>
        int UnitWindowMove = 85;

        /// <summary>
        /// Set by the SLG unit button; Draw_SLG waits until the message frame is hidden (state -1)
        /// before starting the unit window sequence, then clears it.
        /// </summary>
        bool IsChangeToUnitWindow = false;

        /// <summary>
        /// Builds each texture and button from fixed cells of shared sprite sheets; SetTexUV gives
        /// a cell's index, then its sheet position and size.
        /// </summary>
        public MainInterface()
        {
            SystemWakuTex = new Tex2D(2, 1, 0, 0, 256, 64);
            SystemWakuTex.SetTexUV(0, 512, 0, 256, 64);
            InfoWakuTex = new Tex2D(2, 1, 0, 0, 512, 128);
            InfoWakuTex.SetTexUV(0, 0, 0, 512, 128);

            TextDraw = new CobjOrgTextDraw(CL15G.FontData, 0, 0, Color.White, 20);

            SystemButton = new CobjButton[3];
            // Button i takes the column at 768 + 64*i, with rows 0, 32 and 64 for normal, cursor
            // and pressed; RESTED reuses the pressed row. For i = 2 the column is 896.
            for (int i = 0; i < 3; i++)
            {
                SystemButton[i] = new CobjButton(2, 0, 0, 64, 32, 61, 25, null);
                SystemButton[i].SetTexUV(CobjButton.ButtonStatus.NORMAL, 768 + 64 * i, 0);
                SystemButton[i].SetTexUV(CobjButton.ButtonStatus.CURSOL, 768 + 64 * i, 32);
                SystemButton[i].SetTexUV(CobjButton.ButtonStatus.PRESSED, 768 + 64 * i, 64);
                SystemButton[i].SetTexUV(CobjButton.ButtonStatus.RESTED, 768 + 64 * i, 64);
            }

            MainButton = new CobjButton[3];
            // Every main button uses the same frame image; the label is drawn separately from
            // MainButtonTextTex.
            for (int i = 0; i < 3; i++)
            {
                MainButton[i] = new CobjButton(2, 0, 0, 128, 32, 128 - 6, 30, null);
                MainButton[i].SetTexUV(CobjButton.ButtonStatus.NORMAL, 512, 32);
                MainButton[i].SetTexUV(CobjButton.ButtonStatus.CURSOL, 512 + 128, 32);
                MainButton[i].SetTexUV(CobjButton.ButtonStatus.PRESSED, 512, 64);
                MainButton[i].SetTexUV(CobjButton.ButtonStatus.RESTED, 512, 64);
                MainButton[i].SetTexUV(CobjButton.ButtonStatus.NO, 512, 32);
            }
            // Labels sit in two rows of 128x32 cells: indices 0 to 3 at row 128, 4 and 5 at row
            // 160.
            MainButtonTextTex = new Tex2D(2, 6, 0, 0, 128, 32);
            MainButtonTextTex.SetTexUV(0, 0, 128, 128, 32);
            MainButtonTextTex.SetTexUV(1, 128, 128, 128, 32);
            MainButtonTextTex.SetTexUV(2, 256, 128, 128, 32);
            MainButtonTextTex.SetTexUV(3, 384, 128, 128, 32);
            MainButtonTextTex.SetTexUV(4, 0, 128 + 32, 128, 32);
            MainButtonTextTex.SetTexUV(5, 128, 128 + 32, 128, 32);

            SelectSeiryokuInfoTex = new Tex2D(2, 1, 0, 0, 1024, 32);
            SelectSeiryokuInfoTex.SetTexUV(0, 0, 256, 1024, 32);

            SeiryokuInfoBackTex = new Tex2D(2, 1, 0, 0, 256, 64);
            SeiryokuInfoBackTex.SetTexUV(0, 0, 3 * 96, 256, 64);
            SeiryokuNameTex = new Tex2D[2];
            SeiryokuNameTex[0] = new Tex2D(15, CL15C.NUM_SEIRYOKU + 2, 0, 0, 256, 16);
            SeiryokuNameTex[1] = new Tex2D(15, CL15C.NUM_SEIRYOKU + 2, 0, 0, 256, 4);
            // NUM_SEIRYOKU + 2 entries, entry i at sheet row 20*i. DrawSeiryokuInfoWaku uses entry
            // NUM_SEIRYOKU for both the -1 case and regional numbers.
            for (int i = 0; i < CL15C.NUM_SEIRYOKU + 2; i++)
            {
                SeiryokuNameTex[0].SetTexUV(i, 128, 20 * i, 256, 16);
                SeiryokuNameTex[1].SetTexUV(i, 128, 20 * i + 16, 256, 4);
            }

            TihouSeiryokuNameNumTex = new Tex2D[2];
            TihouSeiryokuNameNumTex[0] = new Tex2D(15, 10, 0, 0, 16, 16);
            TihouSeiryokuNameNumTex[1] = new Tex2D(15, 10, 0, 0, 16, 4);
            // Digit i sits at column i % 5 and row i / 5 of a 5x2 grid; for 7 the upper strip is
            // at u = 32, v = 16*51 + 20.
            for (int i = 0; i < 10; i++)
            {
                TihouSeiryokuNameNumTex[0].SetTexUV(i, 16 * (i % 5), 16 * 51 + 20 * (i / 5), 16, 16);
                TihouSeiryokuNameNumTex[1].SetTexUV(i, 16 * (i % 5), 16 * 51 + 20 * (i / 5) + 16, 16, 4);
            }

            SeiryokuWakuSuuji = new Tex2D[3];
            // Sheets 0 and 1 are on row 384, sheet i shifted 192 pixels right (3*64*i); sheet 2 is
            // on row 448.
            for (int i = 0; i < 2; i++)
            {
                SeiryokuWakuSuuji[i] = new Tex2D(8, 12, 0, 0, 16, 32);
                for (int j = 0; j < 12; j++)
                    SeiryokuWakuSuuji[i].SetTexUV(j, 320 + 16 * j + 3 * 64 * i, 16 * 24, 16, 32);
            }
            SeiryokuWakuSuuji[2] = new Tex2D(8, 12, 0, 0, 16, 32);
            for (int i = 0; i < 12; i++)
                SeiryokuWakuSuuji[2].SetTexUV(i, 320 + 16 * i, 16 * 28, 16, 32);
            
            UnitSelectWindowTex = new Tex2D(2, 1, 0, 0, 512, 128);
            UnitSelectWindowTex.SetTexUV(0, 256, 16*18, 512, 128);
            UnitSelectWidnowPartTex = new Tex2D(2, 6, 0, 0, 64, 128);
            // Six 64-pixel pieces from x 627: 0 to 2 are the left, middle and right pieces of the
            // static strip and 3 to 5 of the variable strip, as chosen by DrawUnitWindowPart.
            for (int i = 0; i < 6; i++)
                UnitSelectWidnowPartTex.SetTexUV(i, 627 + 64 * i, 549, 64, 128);
        }

        public void Draw_SyahonChoise()
        {
        }

        /// <summary>
        /// Lowers the bar to 50 and sets IN so the next Draw_SeiryokuChoise slides it up. When the
        /// flag is true the faction box also starts hidden and follows the bar in.
        /// </summary>
        public void InitSetForSeiryokuChoise(bool ismove_seiryokuinfo)
        {
            if (ismove_seiryokuinfo) SeiryokuInfoMove = 50;
            Move = 50;
            CurMode = Mode.IN;
        }

        /// <summary>
        /// 呪術陣営の情報を入れる前に呼ぼう
        /// </summary>
        public void InitSetForSLG()
        {
            // Starts the bar fully lowered so Draw_SLG's IN phase slides it up; the faction box
            // offset is left as it is.
            Move = 50;
            CurMode = Mode.IN;
        }

        /// <summary>
        /// Returns true when no slide is running: in NORMAL, and on the IN call that reaches 0. OUT
        /// phases always return false, and while isout_swtiches stays true every call forces an OUT
        /// phase again. onlydraw true draws the main buttons without reading input.
        /// </summary>
        public bool Draw_SeiryokuChoise(bool onlydraw,
            bool isout_swtiches, int seiryoku, bool isout_seiryokuinfo)
        {
            bool draw = onlydraw;
            if (isout_swtiches)
            {
                if (isout_seiryokuinfo) CurMode = Mode.OUT_ALL;
                else CurMode = Mode.OUT_ONLY_SWITCH;
            }

            bool ret = true;//動いていないならtrue

            switch (CurMode)
            {
                case Mode.IN:
                    // The step is truncated to int: at 1/60 s per call it is 5, so 50 reaches 0 in
                    // 10 calls, and a delta under 1/300 s moves nothing.
                    Move = Move - (int)(GV.P_Timer.GetDeltaTime() * 300.0f);
                    if (Move <= 0)
                    {
                        Move = 0;
                        ret = true;
                        CurMode = Mode.NORMAL;
                    }
                    else ret = false;
                    // The faction box moves only if InitSetForSeiryokuChoise displaced it; for
                    // Move 40 it is at 52, and at Move 0 it lands on 0 and stays.
                    if (SeiryokuInfoMove != 0) SeiryokuInfoMove = (int)(Move * 1.3f);
                    break;
                case Mode.NORMAL:
                    switch (B_Order)
                    {
                        case BUTTON_ORDER.SELECT_SYAHON:
                            break;
                        case BUTTON_ORDER.STATUS:
                            break;
                    }
                    break;
                case Mode.OUT_ONLY_SWITCH:
                    // Sets ret false even on the call that clamps to 50; true comes only once the
                    // mode is NORMAL.
                    Move = Move + (int)(GV.P_Timer.GetDeltaTime() * 300.0f);
                    if (Move >= 50)
                    {
                        Move = 50;
                        CurMode = Mode.NORMAL;
                    }
                    ret = false;
                    break;
                case Mode.OUT_ALL:
                    Move = Move + (int)(GV.P_Timer.GetDeltaTime() * 300.0f);
                    if (Move >= 50)
                    {
                        Move = 50;
                        CurMode = Mode.NORMAL;
                    }
                    // Drags the faction box out with the bar: Move 50 gives an offset of 65.
                    SeiryokuInfoMove = (int)(Move * 1.3f);
                    ret = false;
                    break;
            }
            // This screen draws no system buttons; the message frame slot shows a fixed banner
            // instead of text.
            DrawInfoWaku(Type.SELECT_SEIRYOKU, Move);
            DrawMainButton(Type.SELECT_SEIRYOKU, Move, draw);
            DrawSeiryokuInfoWaku(Type.SELECT_SEIRYOKU, seiryoku, SeiryokuInfoMove);

            return ret;
        }

        /// <summary>
        /// Returns the unit window result: own-unit list index, 10 plus the slot offset for a
        /// makousyou unit, or -1. cursol_unit is the current selection, drawn green, and while it
        /// is not -1 no new clicks are accepted.
        /// </summary>
        public int Draw_SLG(bool onlydraw, int seiryoku, List<SeiryokuParam> slist, int cursol_unit,
            int money)
        {
            bool draw = onlydraw;

            switch (CurMode)
            {
                case Mode.IN:
                    Move = Move - (int)(GV.P_Timer.GetDeltaTime() * 300.0f);
                    if (Move <= 0)
                    {
                        Move = 0;
                        CurMode = Mode.NORMAL;
                    }
                    // Forcing draw true while sliding draws the buttons without reading input, so
                    // nothing is pressed mid-slide.
                    draw = true;
                    break;
                case Mode.NORMAL:
                    // Same message frame state machine as Draw_Event, except the frame always
                    // rises to -50.
                    switch (InfoMoveStatus)
                    {
                        case 0:
                            InfoMove = InfoMove - (int)(GV.P_Timer.GetDeltaTime() * 300.0f);
                            if (InfoMove <= -50)
                            {
                                InfoMove = -50;
                                InfoMoveStatus = 1;
                            }
                            break;
                        case 1:
                            InfoTimer -= GV.P_Timer.GetDeltaTime();
                            if (InfoTimer <= 0.0f)
                            {
                                // Switches to state 2 so the frame starts falling on the next
                                // call.
                                CloseInfoWaku();
                            }
                            break;
                        case 2:
                            InfoMove = InfoMove + (int)(GV.P_Timer.GetDeltaTime() * 300.0f);
                            if (InfoMove >= 0)
                            {
                                InfoMove = 0;
                                InfoMoveStatus = -1;
                            }
                            break;
                    }
                    // The switch waits for state -1 so the bar and unit window never slide while a
                    // message is showing.
                    if (IsChangeToUnitWindow)
                    {
                        if (InfoMoveStatus == -1)
                        {
                            CurMode = Mode.OUT_TO_UNITWINDOW;
                            IsChangeToUnitWindow = false;
                        }
                    }
                    break;

                case Mode.OUT_TO_UNITWINDOW:
                    Move = Move + (int)(GV.P_Timer.GetDeltaTime() * 300.0f);
                    // Compares with > 50, so it moves on to UNITWINDOW_IN one call after Move
                    // reaches 50.
                    if (Move > 50)
                    {
                        Move = 50;
                        CurMode = Mode.UNITWINDOW_IN;
                    }
                    draw = true;
                    break;

                case Mode.UNITWINDOW_IN:
                    // Slides at 400 pixels per second, so 85 to 0 takes about 0.21 s.
                    UnitWindowMove = UnitWindowMove - (int)(GV.P_Timer.GetDeltaTime() * 400.0f);
                    if (UnitWindowMove < 0)
                    {
                        UnitWindowMove = 0;
                        CurMode = Mode.UNITWINDOW;
                    }
                    draw = true;
                    break;

                case Mode.UNITWINDOW:
                    // Right mouse button closes the window; draw true blocks bar input on that
                    // call.
                    if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.LEFT)
                    {
                        CurMode = Mode.UNITWINDOW_OUT;
                        draw = true;
                    }
                    break;

                case Mode.UNITWINDOW_OUT:
                    UnitWindowMove = UnitWindowMove + (int)(GV.P_Timer.GetDeltaTime() * 400.0f);
                    if (UnitWindowMove > 85)
                    {
                        UnitWindowMove = 85;
                        CurMode = Mode.IN_FROM_UNITWINDOW;
                    }
                    draw = true;
                    break;

                // After the window is hidden the bar slides back up and normal play resumes.
                case Mode.IN_FROM_UNITWINDOW:
                    Move = Move - (int)(GV.P_Timer.GetDeltaTime() * 300.0f);
                    if (Move < 0)
                    {
                        Move = 0;
                        CurMode = Mode.NORMAL;
                    }
                    draw = true;
                    break;
            }
            // Draws the faction box at whatever offset earlier screens left; this method never
            // changes SeiryokuInfoMove.
            DrawSeiryokuInfoWaku(Type.SLG, seiryoku, SeiryokuInfoMove);
            DrawInfoWaku(Type.SLG, InfoMove);
            DrawSystemWaku(Type.SLG, Move, draw);
            DrawMainButton(Type.SLG, Move, draw);

            // The unit window is drawn on every call, even hidden at offset 85. seiryoku must be a
            // valid SeiryokuList index.
            return DrawUnitWindow(UnitWindowMove, draw, cursol_unit, money, GameG_CL15.SeiryokuList[seiryoku]);
        }

        public bool IsDrawUnitWindow()
        {
            // True during the slides as well, not only when the window is fully open.
            if (UnitWindowMove == 85) return false;
            else return true;
        }


        /// <summary>
        /// onlydraw true shows the buttons without taking input. The message frame is drawn here,
        /// but its state is not advanced.
        /// </summary>
        public void Draw_CoffeeBreak(bool onlydraw)
        {
            bool draw = onlydraw;
            // Coming from an event screen restarts IN from the current Move, so the lowered bar
            // slides back up.
            if (CurType == Type.EVENT) CurMode = Mode.IN;
            CurType = Type.COFFEE;

            switch (CurMode)
            {
                case Mode.IN:
                    draw = true;
                    Move = Move - (int)(GV.P_Timer.GetDeltaTime() * 300.0f);
                    if (Move <= 0)
                    {
                        Move = 0;
                        CurMode = Mode.NORMAL;
                    }
                    break;
                case Mode.NORMAL:
                    // Once a request is pending, further presses are blocked until MoveToOtherMode
                    // clears B_Order.
                    if (B_Order != BUTTON_ORDER.NO) draw = true;
                    break;
            }
            
            DrawInfoWaku(Type.COFFEE, InfoMove);
            DrawSystemWaku(Type.COFFEE, Move, draw);
            DrawMainButton(Type.COFFEE, Move, draw);
        }

        public void Draw_Event()
        {
            bool draw = false;
            // Coming from the coffee break slides the bar down; once past 50 the mode becomes NO
            // and the bar is no longer drawn.
            if (CurType == Type.COFFEE) CurMode = Mode.OUT_ONLY_SWITCH;
            CurType = Type.EVENT;

            switch (CurMode)
            {
                case Mode.OUT_ONLY_SWITCH:
                    draw = true;
                    Move = Move + (int)(GV.P_Timer.GetDeltaTime() * 300.0f);
                    if (Move > 50)
                    {
                        Move = 50;
                        CurMode = Mode.NO;
                    }
                    break;
                    
            }

            // Counts lines by splitting on '\n'; "a\nb" gives 2, so the frame rises to -73 to fit
            // the extra line.
            int num_line = InfoWakuMessage.Split('\n').Length;

            switch (InfoMoveStatus)
            {
                case 0:
                    InfoMove = InfoMove - (int)(GV.P_Timer.GetDeltaTime() * 300.0f);
                    if (InfoMove <= -50 && num_line==1)
                    {
                        InfoMove = -50;
                        InfoMoveStatus = 1;
                    }
                    else if (InfoMove <= -73 && num_line != 1)
                    {
                        InfoMove = -73;
                        InfoMoveStatus = 1;
                    }
                    break;
                case 1:
                    InfoTimer -= GV.P_Timer.GetDeltaTime();
                    if (InfoTimer <= 0.0f)
                    {
                        CloseInfoWaku();
                    }
                    break;
                case 2:
                    InfoMove = InfoMove + (int)(GV.P_Timer.GetDeltaTime() * 300.0f);
                    if (InfoMove >= 0)
                    {
                        InfoMove = 0;
                        InfoMoveStatus = -1;
                    }
                    break;
            }

            // Checked after the switch, so on the call where Move passes 50 and the mode becomes
            // NO the bar is already left out.
            if (CurMode == Mode.OUT_ONLY_SWITCH)
            {
                DrawSystemWaku(Type.EVENT, Move, draw);
                DrawMainButton(Type.EVENT, Move, draw);
            }
            
            DrawInfoWaku(Type.EVENT, InfoMove);
        }

        /// <summary>
        /// curmode tells the target screen where it came from: for STATUS, 1 means coffee break and
        /// 2 means faction selection; save and load receive it unchanged.
        /// </summary>
        public void MoveToOtherMode(int curmode)
        {
            switch (B_Order)
            {
                case BUTTON_ORDER.TITLE:
                    CL15G.Title_Ref.MoveToTitle();
                    break;
                case BUTTON_ORDER.SAVE:
                    CL15G.DataSelect_Ref.MoveToSaveLoad(false, curmode);
                    break;
                case BUTTON_ORDER.LOAD:
                    CL15G.DataSelect_Ref.MoveToSaveLoad(true, curmode);
                    break;
                case BUTTON_ORDER.STATUS:
                    switch (curmode)
                    {
                        case 1: CL15G.StatusMode_Ref.
                                MoveToStatusMode(StatusMode.PrevGameMode.COFFEE_BREAK); break;
                        case 2: CL15G.StatusMode_Ref.
                                MoveToStatusMode(StatusMode.PrevGameMode.SELECT_SEIRYOKU); break;
                        default: MsgBox.Show("未実装です：MoveToOtherMode"); break;
                    }
                    break;
                case BUTTON_ORDER.GOTO_SLG:
                    CL15G.SLG_Main_Ref.MoveToSLG(SLG_MainTask.MODE_MOVE_TO_SLG.SELECT_SYAHON, 0, true, true);
                    break;
            }
            // Cleared whatever the request was, so UNIT, TURNEND and SELECT_SYAHON are dropped if
            // they reach this method.
            B_Order = BUTTON_ORDER.NO;
        }

        public bool IsCanInput()
        {
            // Input is allowed only when the bar is fully raised.
            if (Move == 0) return true;
            else return false;
        }

        public bool IsMove()
        {
            // False at both rest positions, 0 and 50; the message frame and unit window offsets
            // are not considered.
            if (Move == 0) return false;
            else if (Move == 50) return false;
            else return true;
        }



        public int GetInfoWakuStatus()
        {
            return InfoMoveStatus;
        }

        public void SetInfoWakuMessage(string mes,bool waitlong)
        {
            // Text changes at once, even while the frame is visible.
            InfoWakuMessage = mes;
            if (waitlong)  InfoTimer = 5.0f;
            else InfoTimer = 3.0f;
            // A hidden or falling frame starts rising again from its current offset. A rising or
            // shown frame keeps its state, so a shown message simply stays 3 or 5 s longer with
            // the new text.
            switch (InfoMoveStatus)
            {
                case -1:
                    InfoMoveStatus = 0;
                    break;
                case 2:
                    InfoMoveStatus = 0;
                    break;
            }
        }

        public void CloseInfoWaku()
        {
            // From any state; when called while hidden, InfoMove is already 0, so the next update
            // returns straight to -1.
            InfoMoveStatus = 2;
        }

        public void End()
        {
            // Releases every texture, button array and the text drawer created in the constructor.
            JalvirixFunc.End(UnitSelectWindowTex);
            JalvirixFunc.End(UnitSelectWidnowPartTex);
            JalvirixFunc.End(SeiryokuWakuSuuji);
            JalvirixFunc.End(SeiryokuNameTex);
            JalvirixFunc.End(TihouSeiryokuNameNumTex);
            JalvirixFunc.End(SeiryokuInfoBackTex);
            JalvirixFunc.End(SelectSeiryokuInfoTex);
            JalvirixFunc.End(MainButton);
            JalvirixFunc.End(SystemButton);
            JalvirixFunc.End(SystemWakuTex);
            JalvirixFunc.End(TextDraw);
            JalvirixFunc.End(InfoWakuTex);
            JalvirixFunc.End(MainButtonTextTex);
        }


        /// <summary>
        /// Draws num_unit cells 43 pixels apart (pieces are 64 wide, so they overlap): the first
        /// uses the left piece, the last the right piece, the rest the middle. isvariable 1 adds 3
        /// to use the other strip; for 4 cells that gives pieces 3, 4, 4, 5. One cell draws only
        /// the left piece, and zero draws nothing.
        /// </summary>
        public void DrawUnitWindowPart(int x,int y,int num_unit,int isvariable)
        {
            int add = isvariable * 3;
            for (int i = 0; i < num_unit; i++)
            {
                if (i == 0) UnitSelectWidnowPartTex.ChangeUseVertexNum(0 + add);
                else if (i == num_unit - 1) UnitSelectWidnowPartTex.ChangeUseVertexNum(2 + add);
                else UnitSelectWidnowPartTex.ChangeUseVertexNum(1 + add);
                UnitSelectWidnowPartTex.Draw(x + 43 * i, y, 255);
            }
        }

        /// <summary>
        /// Works in two passes: hit-tests own units and then makousyou units, then draws strips,
        /// marks and costs. It returns the clicked own-unit index, 10 plus the makousyou slot
        /// offset, or -1.
        /// </summary>
        public int DrawUnitWindow(int y_move,bool isonlydraw,int cursel_listnum,
            int money,SeiryokuParam sparam)
        {
            int ret = -1;
            int ret2 = -1;

            int defx = 99;
            // y_move 0 puts the window top at 577; the hidden offset 85 puts it at 662.
            int defy = 577 + y_move;
            List<UnitParam> unitlist = sparam.UnitList;
            UnitParam[] MasterunitList = GameG_CL15.UnitList;
            int posx = 0;
            int cursol_unit = -1; //カーソルがあるユニット
            int cursol_mak_unit = -1;
            Point curpoint = GV.P_Input.GetCurPoint();

            for (int i = 0; i < unitlist.Count; i++)
            {
                // Empty slots are skipped, but positions still use i, so they leave a gap.
                if (unitlist[i].BaseUnitNum == CL15C.NOUNIT) continue;
                int addx = 0;
                // Variable-unit slots move 15 pixels left to match the variable strip drawn from
                // defx - 15.
                if (i < sparam.NumVariableUnit) addx = -15;
                posx = defx + 7 + 43 * i + addx;
                // Any result other than -1 counts as a hit for clicking; only 0 counts as the
                // cursor hovering.
                int cursolstatus = CL15G.UMark.GetCursolStatus(curpoint.X, curpoint.Y, posx, defy + 6);
                // A click counts only with input enabled, the left button ON and nothing already
                // selected; if several marks register, the last one wins.
                if (!isonlydraw && cursolstatus != -1 && GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT)==BUTTONSTATUS.ON && 
                    cursel_listnum == -1)
                {
                    ret = i;
                }
                if (cursolstatus == 0)
                {
                    cursol_unit = i;
                }
            }
            // Makousyou slots are tested only when the cursor is not over an own unit.
            if (cursol_unit == -1)
            {
                for (int i = CL15C.UNIT_MAKOUSYOU_START; i < CL15C.UNIT_MAKOUSYOU_END + 1; i++)
                {
                    // Makousyou slots start 445 pixels right of the own-unit strip, 43 pixels per
                    // slot.
                    posx = defx + 445 + 7 + 43 * (i - CL15C.UNIT_MAKOUSYOU_START);
                    // A slot is skipped when it has no HP_Up, costs more seishin than
                    // GameG_CL15.Seishin, or the map check refuses it.
                    if (MasterunitList[i].HP_Up == 0) continue;
                    if (MasterunitList[i].CurSeishinCost > GameG_CL15.Seishin) continue;
                    if (CL15G.MapPoCont.CheckCanSelectMakousyouForList(i) == false) continue;
                    int cursolstatus = CL15G.UMark.GetCursolStatus(curpoint.X, curpoint.Y, posx, defy + 6);
                    if (!isonlydraw && cursolstatus != -1 && GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.ON &&
                        cursel_listnum == -1)
                    {
                        ret2 = i;
                    }
                    if (cursolstatus == 0) cursol_mak_unit = i;
                }
            }
            
            // The static strip starts right after the variable one: with 2 variable units it
            // begins at defx + 86.
            DrawUnitWindowPart(defx - 15, defy, sparam.NumVariableUnit, 1); //動的
            DrawUnitWindowPart(defx + 43 * sparam.NumVariableUnit, defy, sparam.NumStaticUnit, 0); //静的

            UnitSelectWindowTex.Draw(defx + 445, defy, 255);
            // Frame colour: green for the selected index, yellow for the hovered unit only when
            // nothing is selected and it is affordable, otherwise black. Unaffordable units get a
            // black overlay.
            for (int i = 0; i < unitlist.Count; i++)
            {
                if (unitlist[i].BaseUnitNum == CL15C.NOUNIT) continue;
                int addx = 0;
                if (i < sparam.NumVariableUnit) addx = -15;
                bool ismoney = true;
                if (unitlist[i].CurCost > money) ismoney = false;
                posx = defx + 7 + 43 * i + addx;
                UnitMark.WAKU_TYPE wakutype = UnitMark.WAKU_TYPE.TWO_BLACK;
                if (i == cursel_listnum) wakutype = UnitMark.WAKU_TYPE.TWO_GREEN;
                else if (cursel_listnum == -1 && i == cursol_unit && ismoney==true)
                    wakutype = UnitMark.WAKU_TYPE.TWO_YELLOW;
                // The displayed value is the unit's Koyou_HP_Base plus the master entry's HP_Up
                // for its current unit number.
                int epow = MasterunitList[unitlist[i].CurUnitNum].HP_Up;
                CL15G.UMark.Draw(unitlist[i].CurUnitNum, wakutype, posx, defy + 6, unitlist[i].Koyou_HP_Base + epow, 255.0f);
                if (ismoney == false) CL15G.UMark.DrawFront(posx + 1, defy + 7, UnitMark.FRONT_TEX.BLACK, 255.0f);

            }

            for (int i = CL15C.UNIT_MAKOUSYOU_START; i < CL15C.UNIT_MAKOUSYOU_END + 1; i++)
            {
                int addx = 0;
                bool ismoney = true;
                if (CL15G.MapPoCont.CheckCanSelectMakousyouForList(i) == false) ismoney = false;
                if (MasterunitList[i].CurSeishinCost > GameG_CL15.Seishin) ismoney = false;
                if (i < sparam.NumVariableUnit) addx = -15;
                posx = defx + 445 + 7 + 43 * (i - CL15C.UNIT_MAKOUSYOU_START) + addx;
                UnitMark.WAKU_TYPE wakutype = UnitMark.WAKU_TYPE.TWO_BLACK;
                // The selected makousyou slot is matched with cursel_listnum - 10, the same
                // encoding as the return value.
                if (i - CL15C.UNIT_MAKOUSYOU_START == cursel_listnum - 10) wakutype = UnitMark.WAKU_TYPE.TWO_GREEN;
                else if (cursel_listnum == -1 && i == cursol_mak_unit)
                    wakutype = UnitMark.WAKU_TYPE.TWO_YELLOW;
                int epow = MasterunitList[i].HP_Up;
                // Slots with no positive HP_Up pass -1 as the value and also get the black overlay
                // below.
                if (epow > 0) CL15G.UMark.Draw(MasterunitList[i].BaseUnitNum, wakutype, posx, defy + 6, epow, 255.0f);
                else CL15G.UMark.Draw(MasterunitList[i].BaseUnitNum, wakutype, posx, defy + 6, -1, 255.0f);

                if (ismoney == false ||  epow <= 0) CL15G.UMark.DrawFront(posx + 1, defy + 7, UnitMark.FRONT_TEX.BLACK, 255.0f);
            }

            //呪術編成のコスト
            for (int i = 0; i < unitlist.Count; i++)
            {
                if (unitlist[i].BaseUnitNum == CL15C.NOUNIT) continue;
                int addx = 0;
                if (i < sparam.NumVariableUnit) addx = -15;
                posx = defx + 7 + 43 * i + addx;
                // Cost digits are centred 20 pixels into the mark and 65 pixels below the window
                // top.
                DrawSuujiForSeiryokuWaku(posx + 20, 59 + defy + 6, unitlist[i].CurCost, -1,false,false);
            }

            for (int i = CL15C.UNIT_MAKOUSYOU_START; i < CL15C.UNIT_MAKOUSYOU_END + 1; i++)
            {
                int addx = 0;
                if (i < sparam.NumVariableUnit) addx = -15;
                if (MasterunitList[i].HP_Up == 0) continue;
                posx = defx + 445 + 7 + 43 * (i - CL15C.UNIT_MAKOUSYOU_START) + addx;
                // is_seishin true draws these costs with digit sheet 2.
                DrawSuujiForSeiryokuWaku(posx + 20, 59 + defy + 6, 
                    MasterunitList[i].CurSeishinCost, -1, false, true);
            }

            //戻す
            if (ret != -1)
            {
                // A hit on an unaffordable own unit returns -1. A makousyou hit is encoded
                // relative to the range start: UNIT_MAKOUSYOU_START + 1 returns 11.
                if (unitlist[ret].CurCost > money) return -1;
                return ret;
            }
            else if (ret2 != -1) return 10+ret2-CL15C.UNIT_MAKOUSYOU_START;
            else return -1;
        }

        public void DrawSystemWaku(Type type, int y_move, bool isonlydraw)
        {
            int x_move = 0;
            // Coffee break and event screens shift the system buttons 130 pixels right.
            if (type == Type.COFFEE || type==Type.EVENT) x_move = 130;

            SystemWakuTex.Draw(406 + x_move , 633 + y_move , 255);

            
            for (int i = 0; i < SystemButton.Length; i++)
            {
                SystemButton[i].ChangePosition(408 + i * 64 + x_move, 635 + y_move);

                // With input enabled each button draws and reports its state; a press records the
                // request. Otherwise it only draws.
                if (isonlydraw == false)
                {
                    if (SystemButton[i].GetButtonStatusAndDraw(255.0f) == CobjButton.ButtonStatus.PRESSED)
                    {
                        switch (i)
                        {
                            case 0:
                                B_Order = BUTTON_ORDER.TITLE;
                                break;
                            case 1:
                                B_Order = BUTTON_ORDER.SAVE;
                                break;
                            case 2:
                                B_Order = BUTTON_ORDER.LOAD;
                                break;
                        }
                    }
                }
                else SystemButton[i].OnlyDraw();
            }
        }

        /// <summary>
        /// Negative move raises the frame: text is drawn 25 pixels below the frame top at 687 +
        /// move. SELECT_SEIRYOKU draws a fixed banner without message text; other types draw
        /// nothing.
        /// </summary>
        public void DrawInfoWaku(Type type,int move)
        {
            switch (type)
            {
                case Type.EVENT:
                    InfoWakuTex.Draw(5, 662 + move, 255);
                    TextDraw.Draw(InfoWakuMessage, 10, 687 + move);
                    break;
                case Type.COFFEE:
                    InfoWakuTex.Draw(5, 662 + move, 255);
                    TextDraw.Draw(InfoWakuMessage, 10, 687 + move);
                    break;
                case Type.SELECT_SEIRYOKU:
                    SelectSeiryokuInfoTex.Draw(0, 632 + move, 255);
                    break;
                case Type.SLG:
                    InfoWakuTex.Draw(5, 662 + move, 255);
                    TextDraw.Draw(InfoWakuMessage, 10, 687 + move);
                    break;
            }
        }

        public void DrawSeiryokuInfoWaku(Type type, int seiryoku_num, int move)
        {
            // The box sits at x 766 and moves up by move.
            SeiryokuInfoBackTex.Draw(766, 0 - move, 255);

            int seiryoku = seiryoku_num;
            int tihou = -1;

            // Numbers from NUM_SEIRYOKU up are regional: they use name slot NUM_SEIRYOKU plus a
            // region number, so NUM_SEIRYOKU + 11 shows region 12. -1 shows that name slot with no
            // number and no money.
            if (seiryoku >= CL15C.NUM_SEIRYOKU)
            {
                seiryoku = CL15C.NUM_SEIRYOKU;
                tihou = seiryoku_num - CL15C.NUM_SEIRYOKU + 1;
            }
            else if (seiryoku == -1) seiryoku = CL15C.NUM_SEIRYOKU;

            for (int j = 0; j < 2; j++)
            {
                SeiryokuNameTex[j].ChangeUseVertexNum(seiryoku);
                SeiryokuNameTex[j].Draw(804, 6 - move + j * 16, 255);
            }

            //地方（土地など）
            if (tihou != -1)
            {
                // Up to two digits: for 12 the tens digit 1 is drawn at 905 and the units digit 2
                // at 919. Region numbers of 100 or more are not handled.
                int c1 = tihou % 10;
                int c2 = tihou / 10;
                int movex = 0;
                if (tihou >= 10)
                {
                    movex = 14;
                    for (int j = 0; j < 2; j++)
                    {
                        TihouSeiryokuNameNumTex[j].ChangeUseVertexNum(c2);
                        TihouSeiryokuNameNumTex[j].Draw(905, 6 - move + j * 16);
                    }
                }
                for (int j = 0; j < 2; j++)
                {
                    TihouSeiryokuNameNumTex[j].ChangeUseVertexNum(c1);
                    TihouSeiryokuNameNumTex[j].Draw(905 + movex, 6 - move + j * 16);
                }
            }

            if (seiryoku_num != -1)
            {
                // An index of -1 skips the money figure.
                DrawSuujiForSeiryokuWaku(810, 43 - move, GameG_CL15.SeiryokuList[seiryoku_num].Money, -1, false,false);
            }
            // Seishin is always shown; the last figure is remaining turns over remaining total
            // turns in slash mode.
            DrawSuujiForSeiryokuWaku(882, 43 - move, GameG_CL15.Seishin, -1, false,false);
            DrawSuujiForSeiryokuWaku(954, 43 - move, 
                GameG_CL15.MaxTurn-GameG_CL15.CurTurn, 
                CL15C.LIMIT_MAXTURN-GameG_CL15.CurTotalTurn, true,false);
        }



        /// <summary>
        /// Draws num1 as up to four digits without leading zeros and, when is_slash, the marks with
        /// num2 of up to three digits, centred on x at 9 pixels per cell. For num1 = 305: digits 3,
        /// 0, 5, w = 3, so tpx = x - 13 (9*3/2 truncated). Adding slash and num2 = 12 makes w = 6
        /// and tpx = x - 27.
        /// </summary>
        public void DrawSuujiForSeiryokuWaku(int x,int y,int num1,int num2,bool is_slash,bool is_seishin)
        {
            int add = 0;
            if (is_seishin) add = 2;
            int w = 0;

            int c1 = num1 / 1000;
            int c2 = (num1 - c1 * 1000) / 100;
            int c3 = (num1 - c1 * 1000 - c2 * 100) / 10;
            int c4 = num1 % 10;
            if (c1 != 0) w = 4;
            else if (c2 != 0) w = 3;
            else if (c3 != 0) w = 2;
            else w = 1;

            int n1 = 0;
            int n2 = 0;
            int n3 = 0;
            if (is_slash)
            {
                // One extra cell for the opening mark (cell 10).
                w++;
                n1 = num2 / 100;
                n2 = (num2 - n1 * 100) / 10;
                n3 = num2 % 10;
                if (n1 != 0) w += 3;
                else if (n2 != 0) w += 2;
                else w += 1;
            }

            int tpx = x - 9 * w / 2;
            int rw = 0;

            //残りターン
            if (c1 != 0)
            {
                SeiryokuWakuSuuji[0 + add].ChangeUseVertexNum(c1);
                SeiryokuWakuSuuji[0 + add].Draw(tpx, y);
                rw++;
            }
            if (c1 != 0 || c2 != 0)
            {
                SeiryokuWakuSuuji[0 + add].ChangeUseVertexNum(c2);
                SeiryokuWakuSuuji[0 + add].Draw(tpx + 9 * rw, y);
                rw++;
            }
            if (c1 != 0 || c2 != 0 || c3 !=0)
            {
                SeiryokuWakuSuuji[0 + add].ChangeUseVertexNum(c3);
                SeiryokuWakuSuuji[0 + add].Draw(tpx + 9 * rw, y);
                rw++;
            }
            SeiryokuWakuSuuji[0 + add].ChangeUseVertexNum(c4);
            SeiryokuWakuSuuji[0 + add].Draw(tpx + 9 * rw, y);
            rw++;

            // The second number always uses sheet 0, even when is_seishin.
            int add2 = 0;
            //最大ターン数
            if (is_slash)
            {
                SeiryokuWakuSuuji[0 + add].ChangeUseVertexNum(10);
                // Both marks are drawn 1 pixel right of their cell.
                SeiryokuWakuSuuji[0 + add].Draw(tpx + 9 * rw + 1, y);
                rw++;
                if (n1 != 0)
                {
                    SeiryokuWakuSuuji[add2].ChangeUseVertexNum(n1);
                    SeiryokuWakuSuuji[add2].Draw(tpx + 9 * rw, y);
                    rw++;
                }
                if (n1 != 0 || n2 != 0)
                {
                    SeiryokuWakuSuuji[add2].ChangeUseVertexNum(n2);
                    SeiryokuWakuSuuji[add2].Draw(tpx + 9 * rw, y);
                    rw++;
                }
                SeiryokuWakuSuuji[add2].ChangeUseVertexNum(n3);
                SeiryokuWakuSuuji[add2].Draw(tpx + 9 * rw, y);
                rw++;
                SeiryokuWakuSuuji[0 + add].ChangeUseVertexNum(11);
                SeiryokuWakuSuuji[0 + add].Draw(tpx + 9 * rw + 1, y);
            }
        }

        /// <summary>
        /// COFFEE, EVENT and SELECT_SEIRYOKU hide the left button entirely. Presses map as follows:
        /// COFFEE 1 STATUS, 2 GOTO_SLG; SELECT_SEIRYOKU 1 SELECT_SYAHON, 2 STATUS; SLG 0 STATUS, 1
        /// UNIT, 2 TURNEND; EVENT records nothing.
        /// </summary>
        public void DrawMainButton(Type type, int y_move, bool isonlydraw)
        {
            BUTTON_ORDER befor = this.B_Order;

            for (int i = 0; i < 3; i++)
            {
                switch (type)
                {
                    case Type.COFFEE:
                    case Type.EVENT:
                    case Type.SELECT_SEIRYOKU:
                        if (i == 0) continue;
                        break;
                }

                MainButton[i].ChangePosition(608 + 127 * i, 629 + y_move);

                if (isonlydraw == false)
                {
                    if (MainButton[i].GetButtonStatusAndDraw() == CobjButton.ButtonStatus.PRESSED)
                    {
                        switch (type)
                        {
                            case Type.COFFEE:
                                switch (i)
                                {
                                    case 1:
                                        B_Order = BUTTON_ORDER.STATUS;
                                        break;
                                    case 2:
                                        B_Order = BUTTON_ORDER.GOTO_SLG;
                                        break;
                                }
                                break;
                            case Type.SELECT_SEIRYOKU:
                                switch (i)
                                {
                                    case 1:
                                        B_Order = BUTTON_ORDER.SELECT_SYAHON;
                                        break;
                                    case 2:
                                        B_Order = BUTTON_ORDER.STATUS;
                                        break;
                                }
                                break;
                            case Type.SLG:
                                switch (i)
                                {
                                    case 0: B_Order = BUTTON_ORDER.STATUS;
                                        break;
                                    case 1: 
                                        B_Order = BUTTON_ORDER.UNIT;
                                        // Draw_SLG reads this flag to start the unit window
                                        // sequence once the message frame is hidden.
                                        IsChangeToUnitWindow = true;
                                        break;
                                    case 2: B_Order = BUTTON_ORDER.TURNEND;
                                        break;
                                }
                                
                                break;
                        }
                    }
                }
                else MainButton[i].OnlyDraw();
            }

            // Label cells per button: COFFEE and EVENT use 0 and 2, SELECT_SEIRYOKU 4 and 0, SLG
            // 0, 1 and 3. Label 0 is on every button that requests STATUS.
            for (int i = 0; i < 3; i++)
            {
                int num = -1;
                switch (type)
                {
                    case Type.COFFEE:
                        switch (i)
                        {
                            case 0: break;
                            case 1: num = 0; break;
                            case 2: num = 2; break;
                        }
                        break;
                    case Type.EVENT:
                        switch (i)
                        {
                            case 0: break;
                            case 1: num = 0; break;
                            case 2: num = 2; break;
                        }
                        break;
                    case Type.SELECT_SEIRYOKU:
                        switch (i)
                        {
                            case 0: break;
                            case 1: num = 4; break;
                            case 2: num = 0; break;
                        }
                        break;
                    case Type.SLG:
                        switch (i)
                        {
                            case 0: num = 0; break;
                            case 1: num = 1; break;
                            case 2: num = 3; break;
                        }
                        break;
                }

                if (num != -1)
                {
                    MainButtonTextTex.ChangeUseVertexNum(num);
                    MainButtonTextTex.Draw(607 + 127 * i, 630 + y_move);
                }
                
            }

            // The click plays only when a press in this call moved B_Order off NO; a request
            // already pending, such as one from a system button earlier in the same call, plays
            // nothing here.
            if (this.B_Order != BUTTON_ORDER.NO && befor==BUTTON_ORDER.NO)
                CL15G.Sound.Play_SystemSound(CL15SoundControler.SYSTEM_SOUND.INTERFACE_CLICK);
        }
    }
}
