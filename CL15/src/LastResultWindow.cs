/*
 * Runs a four-panel result screen that fades the panels in one at a time, waits for left mouse
 * clicks between them, and then fades all of them out together. Draw must be called once per
 * frame. Each call first advances the stage in CurStatus and the per-panel alphas in WakuAlpha. It
 * then draws the black backdrop, each panel texture and that panel's fixed text lines at the
 * panel's alpha. End releases every texture and text drawer the constructor creates.
 */
using GARVALIX;
using Microsoft.Xna.Framework;

namespace CL15
{
  public class LastResultWindow
  {
    /// <summary>
    /// Stages in the order Draw steps through them; each stage after the first is entered only from
    /// the one before it.
    /// </summary>
    enum DRAW_STATUS
    {
      ZENTEI_FADEIN_0,
      RESULT_FADEIN_1,
      RESULT_2,
      OTHERS_3,
      HANTEI_4,
      FADEOUT_5,
    }
    DRAW_STATUS CurStatus = DRAW_STATUS.ZENTEI_FADEIN_0;

    /// <summary>
    /// One alpha per panel, from 0 to 255: index 0 for ZenteiWaku, 1 for ResultBonusWaku, 2 for
    /// OthersWaku and 3 for HanteiWaku. Index 0 also drives the black backdrop.
    /// </summary>
    float[] WakuAlpha = null;

    CobjOrgTextDraw BlackText = null;
    CobjOrgTextDraw RedText = null;
    CobjOrgTextDraw BlueText = null;

    Tex2D BlackBackTex = null;

    Tex2D ZenteiWakuTex = null;
    Tex2D ResultBonusWakuTex = null;
    Tex2D OthersWakuTex = null;
    Tex2D HanteiWakuTex = null;

    /// コンストラクタ
    public LastResultWindow()
    {
      WakuAlpha = new float[4];
      for (int i = 0; i < WakuAlpha.Length; i++) WakuAlpha[i] = 0f;

      BlackText = new CobjOrgTextDraw(CL15G.PFontData, 0, 0, Color.Black, 100);
      RedText = new CobjOrgTextDraw(CL15G.PFontData, 0, 0, Color.Red, 100);
      BlueText = new CobjOrgTextDraw(CL15G.PFontData, 0, 0, Color.Blue, 100);

      // The four panel textures are 512 by 256 cells taken from the four quadrants of one source
      // texture, at (0,0), (512,0), (0,256) and (512,256).
      ZenteiWakuTex = new Tex2D(13, 1, 0, 0, 512, 256);
      ZenteiWakuTex.SetTexUV(0, 0, 0, 512, 256);

      ResultBonusWakuTex = new Tex2D(13, 1, 0, 0, 512, 256);
      ResultBonusWakuTex.SetTexUV(0, 512, 0, 512, 256);

      OthersWakuTex = new Tex2D(13, 1, 0, 0, 512, 256);
      OthersWakuTex.SetTexUV(0, 0, 256, 512, 256);

      HanteiWakuTex = new Tex2D(13, 1, 0, 0, 512, 256);
      HanteiWakuTex.SetTexUV(0, 512, 256, 512, 256);

      BlackBackTex = new Tex2D(0, 1, 0, 0, 1024, 1024);
      BlackBackTex.SetTexUV(0, 0, 907, 8, 8);
    }

    public void Draw()
    {
      switch (CurStatus)
      {
        // 全体枠のフェードイン
        case DRAW_STATUS.ZENTEI_FADEIN_0:
          // Alpha rises by 500 times the frame delta. With a delta of 0.016 that is 8 per call, so
          // about 32 calls reach 255. The click is checked only after the clamp, so a click during
          // the fade does nothing.
          WakuAlpha[0] += GV.P_Timer.GetDeltaTime() * 500f;
          if (WakuAlpha[0] > 255f)
          {
            WakuAlpha[0] = 255f;
            if (GV.P_Input.GetButtonData(GARVALIX.BUTTONDATA.MOUSELEFT) == GARVALIX.BUTTONSTATUS.ON)
              CurStatus = DRAW_STATUS.RESULT_FADEIN_1;
          }
          break;

        // リザルトボーナス枠のフェードイン
        case DRAW_STATUS.RESULT_FADEIN_1:
          // This panel moves on without a click once it is fully shown, and RESULT_2 then waits
          // for the click.
          WakuAlpha[1] += GV.P_Timer.GetDeltaTime() * 500f;
          if (WakuAlpha[1] > 255f)
          {
            WakuAlpha[1] = 255f;
            CurStatus = DRAW_STATUS.RESULT_2;
          }
          break;

        case DRAW_STATUS.RESULT_2:
          if (GV.P_Input.GetButtonData(GARVALIX.BUTTONDATA.MOUSELEFT) == GARVALIX.BUTTONSTATUS.ON)
            CurStatus = DRAW_STATUS.OTHERS_3;
          break;

        // その他枠のフェードイン
        case DRAW_STATUS.OTHERS_3:
          WakuAlpha[2] += GV.P_Timer.GetDeltaTime() * 500f;
          if (WakuAlpha[2] > 255f)
          {
            WakuAlpha[2] = 255f;
            if (GV.P_Input.GetButtonData(GARVALIX.BUTTONDATA.MOUSELEFT) == GARVALIX.BUTTONSTATUS.ON)
              CurStatus = DRAW_STATUS.HANTEI_4;
          }
          break;

        // 判定枠のフェードイン
        case DRAW_STATUS.HANTEI_4:
          WakuAlpha[3] += GV.P_Timer.GetDeltaTime() * 500f;
          if (WakuAlpha[3] > 255f)
          {
            WakuAlpha[3] = 255f;
            if (GV.P_Input.GetButtonData(GARVALIX.BUTTONDATA.MOUSELEFT) == GARVALIX.BUTTONSTATUS.ON)
              CurStatus = DRAW_STATUS.FADEOUT_5;
          }
          break;

        case DRAW_STATUS.FADEOUT_5:
          // Only WakuAlpha[0] is decremented, and copying it into all four entries makes every
          // panel and the backdrop fade in step. Once it reaches 0 it stays clamped there while
          // Draw keeps running.
          WakuAlpha[0] -= GV.P_Timer.GetDeltaTime() * 500f;
          if (WakuAlpha[0] < 0f)
          {
            WakuAlpha[0] = 0f;
          }

          for (int i = 0; i < WakuAlpha.Length; i++) WakuAlpha[i] = WakuAlpha[0];
          break;
      
      }

      // Drawn first so that panels and text lie on top of it; a panel whose alpha is still 0 is
      // drawn invisibly.
      BlackBackTex.Draw( 0, 0, (int)WakuAlpha[0] );

      // 全体枠
      ZenteiWakuTex.Draw(250, 33, (int)WakuAlpha[0]);
      BlackText.Draw("リーブル写本", 400, 120, (int)WakuAlpha[0]);
      BlackText.Draw("ブラーメン騎士団", 400, 140, (int)WakuAlpha[0]);
      BlackText.Draw("カタンの書", 400, 160, (int)WakuAlpha[0]);
      BlueText.Draw("魔力×２倍", 610, 120, (int)WakuAlpha[0]);
      BlueText.Draw("魔力×２倍", 610, 140, (int)WakuAlpha[0]);
      BlueText.Draw("魔力×２倍", 610, 160, (int)WakuAlpha[0]);

      // リザルトボーナス枠
      ResultBonusWakuTex.Draw(250, 201, (int)WakuAlpha[1]);
      BlackText.Draw("３４５", 440, 247, (int)WakuAlpha[1]);
      BlackText.Draw("３４５", 440, 267, (int)WakuAlpha[1]);
      BlackText.Draw("３４５", 440, 287, (int)WakuAlpha[1]);
      BlackText.Draw("３４５", 440, 307, (int)WakuAlpha[1]);
      BlackText.Draw("３４５", 440, 327, (int)WakuAlpha[1]);
      RedText.Draw("魔力＋２３", 610, 247, (int)WakuAlpha[1]);
      RedText.Draw("魔力＋２３", 610, 267, (int)WakuAlpha[1]);
      RedText.Draw("魔力＋２３", 610, 287, (int)WakuAlpha[1]);
      RedText.Draw("魔力＋２３", 610, 307, (int)WakuAlpha[1]);
      RedText.Draw("魔力＋２３", 610, 327, (int)WakuAlpha[1]);

      // その他枠
      OthersWakuTex.Draw(250, 368, (int)WakuAlpha[2]);
      BlackText.Draw("・黒の霧を撃破。", 260, 397, (int)WakuAlpha[2]);
      BlackText.Draw("・黒の霧を撃破。", 260, 417, (int)WakuAlpha[2]);

      // 判定枠
      HanteiWakuTex.Draw(250, 485, (int)WakuAlpha[3]);
      BlackText.Draw("・魔力値　あと３４", 525, 529, (int)WakuAlpha[3]);
      BlackText.Draw("・魔力値　あと３４", 525, 549, (int)WakuAlpha[3]);
    }

    
    /// <summary>
    /// Releases all eight resources and is meant to be called once, after the last Draw.
    /// </summary>
    public void End()
    {
      JalvirixFunc.End(ZenteiWakuTex);
      JalvirixFunc.End(ResultBonusWakuTex);
      JalvirixFunc.End(OthersWakuTex);
      JalvirixFunc.End(HanteiWakuTex);
      JalvirixFunc.End(BlackBackTex);
      JalvirixFunc.End(BlackText);
      JalvirixFunc.End(RedText);
      JalvirixFunc.End(BlueText);
    }
  }

}
