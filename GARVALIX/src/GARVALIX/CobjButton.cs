/*
 * Draws a button from one Tex2D whose UV slots are indexed by the status value, and works out the
 * status from the mouse on each GetButtonStatusAndDraw call. A status with no UV set is drawn with
 * the NORMAL cut. PRESSED is cleared right after it is returned, so the caller must act on it in
 * the same call. RESTED and NO stay until SetButtonStatus changes them.
 */
using System;
using Microsoft.Xna.Framework;

namespace GARVALIX
{
    /// <summary>
    /// システムテクスチャから状態ごとの切り取り位置で描くボタン。当たり判定は左上から hitw x hith。
    /// </summary>
    public class CobjButton : IDisposable
    {
        /// <summary>
        /// ボタンの状態。画面ごとに呼び名が違うので、同じ状態の名前を同じ値にしている。
        /// </summary>
        public enum ButtonStatus
        {
            //通常
            NORMAL = 0, NONE = NORMAL,
            //カーソルが乗っている
            CURSOL, ON_MOUSE = CURSOL, ON = CURSOL, ON_CALC = CURSOL,
            //クリックされた(1回だけ返す)
            PRESSED, ON_PUSH = PRESSED, CLICK = PRESSED, OFF_CALC = PRESSED,
            //押したまま固定(当たり判定なし)
            RESTED, ON_LOCK = RESTED, BUTTONEFFECT = RESTED,
            //押せない(当たり判定なし)
            NO, CANNOT = NO, NG = NO,
        }

        private Tex2D ButtonTex = null;
        private ButtonStatus Status = ButtonStatus.NORMAL;
        /// <summary>
        /// There is one flag per distinct status value 0 to 4 (NORMAL, CURSOL, PRESSED, RESTED,
        /// NO). The array length also sets the Tex2D vertex count in the constructor.
        /// </summary>
        private bool[] IsSetUV = new bool[5];
        private int Posi_X = 0;
        private int Posi_Y = 0;
        private int Hit_W = 0;
        private int Hit_H = 0;

        public CobjButton(int systex, int x, int y, int w, int h, int hitw, int hith)
        {
            ButtonTex = new Tex2D(systex, IsSetUV.Length, x, y, w, h);
            Posi_X = x;
            Posi_Y = y;
            Hit_W = hitw;
            Hit_H = hith;
        }

        //option: 使われていない(常にnull)
        public CobjButton(int systex, int x, int y, int w, int h, int hitw, int hith, object option)
            : this(systex, x, y, w, h, hitw, hith)
        {
        }

        public void SetTexUV(ButtonStatus status, int u, int v)
        {
            // Every status cut uses the button's draw size, so only the corner (u, v) differs
            // between statuses.
            ButtonTex.SetTexUV((int)status, u, v, ButtonTex.Params.DrawArea.Width, ButtonTex.Params.DrawArea.Height);
            IsSetUV[(int)status] = true;
        }

        public void ChangePosition(int x, int y)
        {
            Posi_X = x;
            Posi_Y = y;
            ButtonTex.ChangePosition(x, y);
        }

        public void SetButtonStatus(ButtonStatus status)
        {
            Status = status;
        }

        public ButtonStatus GetButtonStatus()
        {
            return Status;
        }

        public ButtonStatus GetButtonStatusAndDraw()
        {
            return GetButtonStatusAndDraw(255f);
        }

        /// <summary>
        /// マウスで状態を決めて描く。クリック(ボタンを離したフレーム)は PRESSED を1回だけ返す。
        /// RESTED と NO は判定せずそのまま返す。
        /// </summary>
        public ButtonStatus GetButtonStatusAndDraw(float alpha)
        {
            if (Status != ButtonStatus.RESTED && Status != ButtonStatus.NO)
            {
                Point p = GV.P_Input.GetCurPoint();
                Status = ButtonStatus.NORMAL;
                // The left and top edges count as inside but the right and bottom edges do not.
                // For the back button at x 856 with hit width 128, p.X 983 hits and 984 misses.
                if (Posi_X <= p.X && p.X < Posi_X + Hit_W && Posi_Y <= p.Y && p.Y < Posi_Y + Hit_H)
                {
                    Status = ButtonStatus.CURSOL;
                    if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT) Status = ButtonStatus.PRESSED;
                }
            }
            // The cast truncates, so an alpha of 254.9f draws as 254.
            Draw((int)alpha);
            ButtonStatus ret = Status;
            // The reset comes after ret is taken, so GetButtonStatus and OnlyDraw called later see
            // NORMAL rather than PRESSED.
            if (Status == ButtonStatus.PRESSED) Status = ButtonStatus.NORMAL;
            return ret;
        }

        public void OnlyDraw()
        {
            // Draws the current status at full alpha without reading the mouse.
            Draw(255);
        }

        private void Draw(int alpha)
        {
            int uv = (int)Status;
            if (!IsSetUV[uv]) uv = (int)ButtonStatus.NORMAL;
            ButtonTex.ChangeUseVertexNum(uv);
            ButtonTex.Draw(alpha);
        }

        public void Dispose()
        {
        }

        public void End()
        {
            JalvirixFunc.End(ButtonTex);
            Dispose();
        }
    }
}
