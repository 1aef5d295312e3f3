/*
 * Runs two overlay windows for the strategy map: a turn-end summary of counts, and a final result
 * window whose message is revealed block by block. A caller starts a window with StartWindowDraw,
 * calls DrawWindow every frame to advance the Mode state machine and draw, asks it to close with
 * EndWindowDraw, and polls IsWindowDraw for progress. Reset returns to the idle mode. The result
 * window wraps its own fade in a black backdrop fade. For end types other than TURN_ZERO it
 * finishes by fading the black away over a full white layer. LastMessageClass draws the result
 * message from the global game counters and bonus calculations.
 */
using GARVALIX;
using TELLAREN;
using System;
using System.Text;
using Microsoft.Xna.Framework;

namespace CL15
{
  public class SLG_InfoWindow : IDisposable
  {
    public enum WindowType
    {
      NO,
      TURNEND,
      SYAHON_LAST
    };

    /// <summary>
    /// The declaration order matters, because FADE_OUT treats every value after TURN_ZERO as one
    /// group.
    /// </summary>
    public enum EndType
    {
      TURN_ZERO,  // 総ターンが0になって次のターンに行く場合
      ALLTURN_ZERO, // 最終総ターンが0になって終了する場合（行先は写本クリア画
      BOSS_CLEAR, // ボスを撃破してクリアした場合
      NO,         // コーヒーブレイクに行く場合
    };

    /// <summary>
    /// The result window runs BLACK_FADE_IN, FADE_IN, DRAW and FADE_OUT, then either BLACK_FADE_OUT
    /// for TURN_ZERO or FADE_OUT_WAIT_FORLOOP followed by BLACK_FADE_OUT_FORLOOP. The turn-end
    /// window uses only FADE_IN, DRAW and FADE_OUT before returning to NO_DRAW.
    /// </summary>
    enum Mode
    {
      NO_DRAW,
      BLACK_FADE_IN,
      FADE_IN,
      DRAW,
      FADE_OUT,
      FADE_OUT_WAIT_FORLOOP,
      BLACK_FADE_OUT,
      BLACK_FADE_OUT_FORLOOP,
    };
    private Mode CurMode = Mode.NO_DRAW;
    private WindowType CurWindowType = WindowType.NO;
    public EndType End_Type = EndType.TURN_ZERO;
    /// <summary>
    /// Alphas are kept as floats from 0 to 255 and cast to int when drawn.
    /// </summary>
    private float BlackBackAlpha = 0f;
    public float WhiteBackAlpha = 0f;
    /// <summary>
    /// Timer built up from frame deltas by the two waiting stages, and zeroed on entering them.
    /// </summary>
    private float Black_Wait = 0f;
    private float Alpha = 0f;


    /// <summary>
    /// Counts the clicks accepted in DRAW, which is also the number of message blocks
    /// LastMessageClass shows. It can grow past 3, and every value of 3 or more shows all blocks.
    /// </summary>
    private int CurLastWindowMesNum = 0;    // 現在の応答数
    /// <summary>
    /// Fade of the newest message block, from 0 to 1.
    /// </summary>
    private float CurLastWindowAlpha = 0f;

    private Tex2D TurnEndWindowTex = null;
    private Tex2D[] LastWindowTex = null;
    private Tex2D BlackBackTex = null;
    private Tex2D WhiteBackTex = null;
    private CosSuuji[] Suuji = null;
    private LastMessageClass LastMessageCont = null;
    SLG_MainTask MainTask_Ref = null; 

    public SLG_InfoWindow( SLG_MainTask m_task )
    {
      MainTask_Ref = m_task;

      TurnEndWindowTex = new Tex2D(2, 1, 0, 0, 512, 256);
      TurnEndWindowTex.SetTexUV(0, 0, 600, 512, 256);

      // 写本終了ウインドウ
      LastWindowTex = new Tex2D[2];
      // Two pieces of one window: a 512 by 512 body and a 64-pixel-high strip drawn directly below
      // it.
      LastWindowTex[0] = new Tex2D(17, 1, 0, 0, 512, 512);
      LastWindowTex[0].SetTexUV(0, 0, 0, 512, 512);
      LastWindowTex[1] = new Tex2D(17, 1, 0, 0, 512, 64);
      LastWindowTex[1].SetTexUV(0, 0, 512, 512, 64);
      

      // 数字(0~9)
      Suuji = new CosSuuji[3];
      // Three digit sets, each made of ten 16 by 32 cells side by side. The strips start at x 512,
      // 672 and 832, exactly 160 (10 × 16) apart.
      Tex2D tex1 = new Tex2D(2, 10, 0, 0, 16, 32);
      for (int i = 0; i < 10; ++i) tex1.SetTexUV(i, 512 + 16 * i, 644 + 10, 16, 32);
      Suuji[0] = new CosSuuji(tex1, 12);

      Tex2D tex2 = new Tex2D(2, 10, 0, 0, 16, 32);
      for (int i = 0; i < 10; i++) tex2.SetTexUV(i, 672 + 16 * i, 644 + 10, 16, 32);
      Suuji[1] = new CosSuuji(tex2, 12);

      Tex2D tex3 = new Tex2D(2, 10, 0, 0, 16, 32);
      for (int i = 0; i < 10; i++) tex3.SetTexUV(i, 832 + 16 * i, 644 + 10, 16, 32);
      Suuji[2] = new CosSuuji(tex3, 12);

      
      BlackBackTex = new Tex2D(0, 1, 0, 0, 1024, 1024);
      BlackBackTex.SetTexUV(0, 0, 907, 4, 4);

      WhiteBackTex = new Tex2D(0, 1, 0, 0, 1024, 1024);
      WhiteBackTex.SetTexUV(0, 282, 0, 8, 8);


      LastMessageCont = new LastMessageClass();

     
      
    }

    // 写本終了ウインドウ表示中？
    public int IsWindowDraw()
    {
      // Return codes: -1 idle, 1 fully shown, 2 black fading out, 3 the white-layer fade has
      // finished, 4 it is still running, and 0 for any fade-in, fade-out or wait stage. After the
      // white-layer fade the mode stays where it is, so 3 keeps being returned until Reset.
      switch (CurMode)
      {
        case Mode.NO_DRAW: return -1;
        case Mode.DRAW: return 1;
        case Mode.BLACK_FADE_OUT: return 2;
        case Mode.BLACK_FADE_OUT_FORLOOP:
          if (BlackBackAlpha == 0f) return 3;
          return 4;
      }

      return 0;
    }

    public void Reset()
    {
      CurMode = Mode.NO_DRAW;
    }

    /// ウインドウ表示開始
    public void StartWindowDraw(WindowType type, EndType endtype)
    {
      // A NO type leaves the mode unchanged but still zeroes the fades. The turn-end window skips
      // the black backdrop and forces End_Type to NO. The result window keeps the given end type,
      // which later picks its fade-out path.
      CurWindowType = type;

      // ターンエンドか写本終了か
      switch (type)
      {
        case WindowType.TURNEND:
          CurMode = Mode.FADE_IN;
          End_Type = EndType.NO;
          break;

        case WindowType.SYAHON_LAST:
          CurMode = Mode.BLACK_FADE_IN;
          End_Type = endtype;
          break;
      }
      Alpha = 0f;
      BlackBackAlpha = 0f;
      Black_Wait = 0f;
    }

    // ウインドウ表示  終了
    public void EndWindowDraw()
    {
      // The result window closes only after three accepted clicks, that is once all three message
      // blocks are shown; earlier calls are ignored. The turn-end window closes from any stage.
      if (CurWindowType == WindowType.TURNEND) CurMode = Mode.FADE_OUT;
      else if (CurWindowType == WindowType.SYAHON_LAST && CurLastWindowMesNum >= 3)
      {
        CurMode = Mode.FADE_OUT;
      }
    }

    /// ======================================================
    /// ウインドウの設定/描画
    /// ======================================================
    public void DrawWindow(bool isgoto_coffee)
    {
      bool do_draw_whiteuback = false;

      // 描画のフェードイン/アウト
      switch (CurMode)
      {
        // 背景の黒を0から255
        case Mode.BLACK_FADE_IN:
          // On reaching full black the click count and block fade are reset, so each result window
          // starts with no blocks shown.
          BlackBackAlpha += GV.P_Timer.GetDeltaTime() * 800.0f;
          if (BlackBackAlpha >= 255f)
          {
            CurLastWindowMesNum = 0;
            CurLastWindowAlpha = 0f;
            BlackBackAlpha = 255f;
            CurMode = Mode.FADE_IN;
          }
          break;

        // ウインドウを0から255
        case Mode.FADE_IN:
          // At 2000 per unit of frame delta the turn-end window reaches 255 after about 0.13
          // units. The result window, at 800, needs about 0.32.
          if (CurWindowType == WindowType.TURNEND) Alpha += GV.P_Timer.GetDeltaTime() * 2000.0f;
          else Alpha += GV.P_Timer.GetDeltaTime() * 800.0f;

          if (Alpha >= 255f)
          {
            Alpha = 255f;
            CurMode = Mode.DRAW;
          }
          break;

        // 表示
        case Mode.DRAW:
          // 写本終了のみ
          if (CurWindowType == WindowType.SYAHON_LAST)
          {
            // At 5 per unit of delta a block goes from 0 to 1 in 0.2 units. A click counts only
            // when the block is fully shown, so clicks during its fade are dropped. Each accepted
            // click restarts the fade for the next block.
            CurLastWindowAlpha += GV.P_Timer.GetDeltaTime() * 5f;
            if (CurLastWindowAlpha > 1.0f) CurLastWindowAlpha = 1.0f;

            if (GV.P_Input.GetButtonData(GARVALIX.BUTTONDATA.MOUSELEFT) == GARVALIX.BUTTONSTATUS.LEFT)
            {
              if (CurLastWindowAlpha == 1.0f)
              {
                CurLastWindowMesNum++;      // 応答数を足す
                CurLastWindowAlpha = 0f;    // 透明度を0に
              }
            }
          }
          break;

        // ウインドウを255から0
        case Mode.FADE_OUT:
          // Because of the declaration order, ALLTURN_ZERO, BOSS_CLEAR and NO all take the slow
          // 300 rate; only TURN_ZERO uses 800.
          if (CurWindowType == WindowType.TURNEND) Alpha -= GV.P_Timer.GetDeltaTime() * 2000.0f;
          else if(End_Type > EndType.TURN_ZERO) Alpha -= GV.P_Timer.GetDeltaTime() * 300.0f;
          else Alpha -= GV.P_Timer.GetDeltaTime() * 800.0f;

          if (Alpha <= 0f)
          {
            Alpha = 0f;
            switch (CurWindowType)
            {
              case WindowType.TURNEND:
                CurMode = Mode.NO_DRAW; CurWindowType = WindowType.NO;
                break;
              case WindowType.SYAHON_LAST:
                // TURN_ZERO drops the black backdrop after a short pause. The other end types wait
                // 1.5 units and then take the white-layer path.
                if (End_Type == EndType.TURN_ZERO) CurMode = Mode.BLACK_FADE_OUT;
                else CurMode = Mode.FADE_OUT_WAIT_FORLOOP;
                Black_Wait = 0f;
                break;
            }
          }
          break;

        // 少し待機
        case Mode.FADE_OUT_WAIT_FORLOOP:
          Black_Wait += GV.P_Timer.GetDeltaTime();
          if (Black_Wait > 1.5f)
          {
            CurMode = Mode.BLACK_FADE_OUT_FORLOOP;
            Black_Wait = 0f;
          }
          break;

        // 背景の黒を255から0
        case Mode.BLACK_FADE_OUT:
          // Pauses 0.5 units before the black starts to fade.
          if (Black_Wait < 0.5f) Black_Wait += GV.P_Timer.GetDeltaTime();
          else
          {
            if (End_Type == EndType.TURN_ZERO) BlackBackAlpha -= GV.P_Timer.GetDeltaTime() * 800.0f;
            else BlackBackAlpha -= GV.P_Timer.GetDeltaTime() * 200.0f;

            if (BlackBackAlpha <= 0f)
            {
              BlackBackAlpha = 0f;

              CurMode = Mode.NO_DRAW; CurWindowType = WindowType.NO;
            }
          }
          break;

        // ループ用フェードアウト
        // 先に白を255にしてから黒を255から0に
        case Mode.BLACK_FADE_OUT_FORLOOP:
          // Set every frame so the white layer, which DrawLast draws beneath the black, stays
          // fully opaque while the black thins to reveal it. Starting from 255 at 200 per unit,
          // the black is gone after about 1.28 units.
          WhiteBackAlpha = 255f;

          BlackBackAlpha -= GV.P_Timer.GetDeltaTime() * 200.0f;
          if (BlackBackAlpha < 0f)
          {
            // Clearing the window type stops DrawLast, and the white texture is then drawn alone
            // with its default alpha. The mode is left unchanged, so every later frame repeats
            // this branch and keeps drawing white until Reset.
            BlackBackAlpha = 0f;
            WhiteBackAlpha = 0f;
            CurWindowType = WindowType.NO;
            do_draw_whiteuback = true;
          }
          break;
      }

      // Drawing follows the state update, so the frame shows the alphas just computed. A window
      // type cleared above draws nothing this frame.
      switch (CurWindowType)
      {
        case WindowType.TURNEND:
          DrawTurnEnd( (int)Alpha );
          break;

        case WindowType.SYAHON_LAST:
          DrawLast( (int)Alpha, CurLastWindowAlpha, isgoto_coffee);
          break;
      }

      if (do_draw_whiteuback) WhiteBackTex.Draw();

      // The alphas are zeroed after drawing, so while the flag is set every frame restarts the
      // window and black fades from 0.
      if (isgoto_coffee == true)
      {
        Alpha = 0f;
        BlackBackAlpha = 0f;
      } 
    }

    // ターン終了ウインドウの描画
    void DrawTurnEnd(int alpha)
    {
      // The four counts sit in one column, 20 pixels apart, all drawn at the window alpha.
      TurnEndWindowTex.Draw(312, 230, alpha);

      // 拠点数
      Suuji[0].Draw(605, 320, CL15G.SLG_Main_Ref.GetPointNum(GameG_CL15.PlayerSeiryoku), alpha, 2);

      // 撃破ユニット数
      Suuji[0].Draw(605, 340, GameG_CL15.Gekiha_Unit, alpha, 2);

      // 勢力数
      Suuji[0].Draw(605, 360, GameG_CL15.Gekiha_Seiryoku, alpha, 2);

      // 黒い霧数
      Suuji[0].Draw(605, 380, GameG_CL15.Gekiha_Kuroikiri, alpha, 2);
    }

    // 写本終了ウインドウの描画
    public void DrawLast(int alpha, float alpha_rate_mes, bool goto_coffee)
    {
      // White is drawn first and black on top, so the black alpha controls how much of the white
      // shows. With the coffee flag only these two layers are drawn.
      WhiteBackTex.Draw((int)WhiteBackAlpha);

      BlackBackTex.Draw((int)BlackBackAlpha);

      if (goto_coffee) return;

      // The body is drawn at y 33 and the strip at 33 + 512 = 545, directly below it.
      for (int i = 0; i < 2; i++) LastWindowTex[i].Draw(255, 33 + 512 * i, alpha);

      // 応答文
      LastMessageCont.Draw(CurLastWindowMesNum, 289, 118, alpha, alpha_rate_mes, End_Type);
    }

    // 終了処理
    public void End()
    {
      // Releases every texture, the message drawer and the digit sets, checking each digit set for
      // null.
      JalvirixFunc.End(WhiteBackTex);
      JalvirixFunc.End(BlackBackTex);
      JalvirixFunc.End(TurnEndWindowTex);
      JalvirixFunc.End(LastWindowTex);
      LastMessageCont.End();

      // 数字
      if (Suuji != null) for (int i = 0; i < Suuji.Length; i++) if (Suuji[i] != null) Suuji[i].End();

      Dispose();
    }

    public void Dispose() { }



    // =============================================
    /// 最後のウインドウに表示する応答メッセージ
    /// =============================================
    class LastMessageClass : IDisposable
    {
      CobjOrgTextDraw TextDraw_Black = null;
      CobjOrgTextDraw TextDraw_Red = null;
      CobjOrgTextDraw TextDraw_Blue = null;

      Tex2D RankTex = null;

      public LastMessageClass()
      {
        // 黒の文字
        TextDraw_Black = new CobjOrgTextDraw(CL15G.PFontData, 0, 0, Color.Black, 30);
        // 赤の文字
        TextDraw_Red = new CobjOrgTextDraw(CL15G.PFontData, 0, 0, Color.Red, 30);
        // 青の文字
        TextDraw_Blue = new CobjOrgTextDraw(CL15G.PFontData, 0, 0, Color.Blue, 30);

        RankTex = new Tex2D(17, 8, 0, 0, 256, 128);
        
        // Eight 256 by 128 cells in a grid of 2 columns and 4 rows starting at x 512, with cell
        // index j + 2i. Index 5, for example, is column 1, row 2, at (768, 256).
        for (int i = 0; i < 4; i++)
        {
          for(int j = 0; j < 2; j++) RankTex.SetTexUV(j + i * 2, 512 + 256 * j, 128 * i, 256, 128);
        }
      }

      /// 描画
      public void Draw(int block_num, int x, int y, int alpha, float alpharate_mes_last, EndType etype)
      {
        // Draws the three header lines at the window alpha for every block_num, including 0. It
        // then adds one block for each count from 1 to 3.
        string s = "";    // 文字
        int y_add = 128;        // 中央部分の出し方（y軸ずらす）
        int a = alpha;          // α値
        float magic_rate = 1f;

        
        
        // 共通
        TextDraw_Black.Draw("写本", x, y, alpha);
        s = CL15D.GetString(CL15D.FORMAT.MAPINFO, 0, DMAPINFO.NAME, GameG_CL15.CurSyahon);
        TextDraw_Black.Draw(s, x + 112, y, alpha);
        float syahon_magicrate = CL15D.GetFloat(CL15D.FORMAT.MAPINFO, 0, DMAPINFO.MARYOKU_BONUS, GameG_CL15.CurSyahon);
        s = "魔力値×" + syahon_magicrate;
        TextDraw_Blue.Draw(s, x + 300, y, alpha);

        TextDraw_Black.Draw("勢力", x, y + 20, alpha);
        s = CL15D.GetString(CL15D.FORMAT.SEIRYOKU, 0, DSEIRYOKU.NAME, GameG_CL15.PlayerSeiryoku);
        TextDraw_Black.Draw(s, x + 112, y + 20, alpha);
        float seiryoku_magicrate = CL15D.GetFloat(CL15D.FORMAT.SEIRYOKU, 0, DSEIRYOKU.MARYOKU_BONUS, GameG_CL15.PlayerSeiryoku);
        s = "魔力値×" + seiryoku_magicrate;
        TextDraw_Blue.Draw(s, x + 300, y + 20, alpha);

        // The two rates combine by adding their excess over 1: a map rate of 1.5 and a faction
        // rate of 1.2 give 1.7, not the product 1.8.
        syahon_magicrate += seiryoku_magicrate - 1.0f;

        TextDraw_Black.Draw("アイテム", x, y + 40, alpha);
        // 年季の入った笛の個数
        int item_num = (int)GameG_CL15.ItemList[(int)ItemParam.ITEM_NAME.Nenki_No_Haitta_Hue].ItemSyoriCalc();
        if (item_num != 0)
        {
          TextDraw_Black.Draw("年季の入った笛", x + 112, y + 40, alpha);
          // item_num * 3 is integer arithmetic before the float divide, so 2 items give 6 / 10 =
          // 1.6. Each bonus calculation receives the combined rate times this, for example 1.7 ×
          // 1.6 = 2.72. With no item the factor stays 1.
          magic_rate = 1.0f + item_num * 3 / 10f;
          TextDraw_Blue.Draw("魔力値×" + magic_rate.ToString(), x + 300, y + 40, alpha);
        }


        // 1Block目
        if (block_num >= 1)
        {
          string str = "";

          // Only the newest block fades with alpharate_mes_last; earlier blocks use the window
          // alpha.
          if (block_num == 1) a = (int)(alpha * alpharate_mes_last);

          // 拠点数
          TextDraw_Black.Draw("拠点数", x - 15, y + y_add, a);
          int kyoten_num = CL15G.SLG_Main_Ref.GetPointNum(GameG_CL15.PlayerSeiryoku);
          str = kyoten_num.ToString();
          // Counts are padded to three characters so the column lines up on the right: 7 gets two
          // leading spaces and 42 gets one, while three or more digits are left as they are.
          if (str.Length == 1) str = "  " + str;
          else if (str.Length == 2) str = " " + str;
          TextDraw_Black.Draw(str, x + 176, y + y_add, a);
          TextDraw_Red.Draw("魔力値＋" + GameG_CL15.CalcBonus_Kyoten(kyoten_num, syahon_magicrate * magic_rate), x + 296, y + y_add, a);

          // 撃破ユニット数
          TextDraw_Black.Draw("撃破ユニット", x - 15, y + y_add + 20, a);
          str = GameG_CL15.Gekiha_Unit.ToString();
          if (str.Length == 1) str = "  " + str;
          else if (str.Length == 2) str = " " + str;
          TextDraw_Black.Draw(str, x + 176, y + 20 + y_add, a);
          TextDraw_Red.Draw("魔力値＋" + GameG_CL15.CalcBonus_GekihaUnit(GameG_CL15.Gekiha_Unit, syahon_magicrate * magic_rate), x + 296, y + 20 + y_add, a);

          // 撃破勢力数
          TextDraw_Black.Draw("撃破勢力", x - 15, y + y_add + 40, a);
          str = GameG_CL15.Gekiha_Seiryoku.ToString();
          if (str.Length == 1) str = "  " + str;
          else if (str.Length == 2) str = " " + str;
          TextDraw_Black.Draw(str, x + 176, y + y_add + 40, a);
          TextDraw_Red.Draw("魔力値＋" + GameG_CL15.CalcBonus_GekihaSeiryoku(GameG_CL15.Gekiha_Seiryoku, syahon_magicrate * magic_rate), x + 296, y + y_add + 40, a);

          // 黒い霧数
          TextDraw_Black.Draw("撃破した黒い霧", x - 15, y + y_add + 60, a);
          str = GameG_CL15.Gekiha_Kuroikiri.ToString();
          if (str.Length == 1) str = "  " + str;
          else if (str.Length == 2) str = " " + str;
          TextDraw_Black.Draw(str, x + 176, y + y_add + 60, a);
          TextDraw_Red.Draw("魔力値＋" + GameG_CL15.CalcBonus_GekihaKuroikiri(GameG_CL15.Gekiha_Kuroikiri, syahon_magicrate * magic_rate), x + 296, y + y_add + 60, a);
        }

        // 2Block目
        if (block_num >= 2)
        {
          if (block_num == 2) a = (int)(alpha * alpharate_mes_last);
          else a = alpha;

          s = "";
          // An end type of NO matches no case and draws an empty line.
          switch (etype)
          {
            case EndType.TURN_ZERO:
              s = "現在の総ターンは" + GameG_CL15.CurTotalTurn.ToString() + "です。（残り" + (CL15C.LIMIT_MAXTURN - GameG_CL15.CurTotalTurn).ToString() + "ターン）";
              break;


            case EndType.BOSS_CLEAR:
              s = "リベヤーノの影を撃破しました！";
              break;
            case EndType.ALLTURN_ZERO:
              s = "総ターンが0になりました。";
              break;

          }
          TextDraw_Black.Draw(s, x - 15, y + 264, a);
        }

        // 3Block目
        if (block_num >= 3)
        {
          if(block_num == 3)
          {
            // While the window is fully shown this block fades in normally. Once the window fades
            // out, this block falls twice as fast: a window alpha of 200 gives 255 − 2 × 55 = 145,
            // and from about 127 down the result is clamped to 0.
            if( alpha == 255) a = (int)(alpha * alpharate_mes_last);
            else
            {
              int ato = 255 - alpha;
              a = 255 - ato * 2;
              if (a < 0) a = 0;
            }
          }
          else a = alpha;
          
          // どの評価か
          int current_rank = GameG_CL15.GetCurRank();
          // レベルアップまでのそれぞれの回数
          int get_rank1 = GameG_CL15.GetNextRank( 0, current_rank );
          int get_rank2 = GameG_CL15.GetNextRank( 1, current_rank );
          int get_rank3 = GameG_CL15.GetNextRank( 2, current_rank );
          
          y_add = 398;
          
          // The rank selects which of the eight cells set up in the constructor is drawn.
          RankTex.ChangeUseVertexNum(current_rank);
          RankTex.Draw(x - 10, y + y_add - 19, a);
          // Rank 0 shows only its image, without the remaining-count lines.
          if (current_rank == 0) return;

          int draw_num = 0;
          // A value of -1 skips its line, and draw_num moves the later lines up so the shown lines
          // stay packed without gaps.
          if (get_rank1 != -1)
          {
            TextDraw_Black.Draw("黒い霧撃破", x + 237, y + y_add + 20 * draw_num, a);
            TextDraw_Black.Draw("あと" + get_rank1.ToString(), x + 357, y + y_add + 20 * draw_num, a);
            draw_num++;
          }

          if (get_rank2 != -1)
          {
            TextDraw_Black.Draw("ユニット撃破", x + 237, y + y_add + 20 * draw_num, a);
            TextDraw_Black.Draw("あと" + get_rank2.ToString(), x + 357, y + y_add + 20 * draw_num, a);
            draw_num++;
          }

          if (get_rank3 != -1)
          {
            TextDraw_Black.Draw("勢力撃破", x + 237, y + y_add + 20 * draw_num, a);
            TextDraw_Black.Draw("あと" + get_rank3.ToString(), x + 357, y + y_add + 20 * draw_num, a);
            draw_num++;
          }
        }
      }

      public void Dispose() { }

      /// <summary>
      /// Releases the rank texture and the three text drawers; SLG_InfoWindow.End calls this.
      /// </summary>
      public void End()
      {
        JalvirixFunc.End(RankTex);
        JalvirixFunc.End(TextDraw_Black);
        JalvirixFunc.End(TextDraw_Red);
        JalvirixFunc.End(TextDraw_Blue);
        Dispose();
      }
    }
    
  }
}
