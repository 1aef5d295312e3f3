/*
 * Turns raw XNA keyboard and mouse polling into per-frame button states, and moves the OS cursor
 * either instantly or in a glide spread over several frames. Each KeyDataParam keeps the current
 * and previous level of one key, so GetStatus can report either the plain level or an edge state
 * (just pressed, held, just released). INPUTSYSTEM.CheckInput must run once per frame before
 * anything reads input. It first updates every key slot, then either advances a pending cursor
 * glide or updates the left and right mouse button states. Those mouse steps go through the global
 * GV.P_Input instance and use a frame counter to suppress clicks for a short time after each
 * release.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System.Windows.Forms;

using static GARVALIX.TaskManager;


namespace GARVALIX
{
//-------------------------------------------------------------------------
//型定義
//-------------------------------------------------------------------------
    //キーボードの入力状況取得の実態
    public class KeyDataParam
    {
        /// <summary>
        /// Holds only ON or OFF; CalcData shifts the current level into BeforeStatus, and GetStatus
        /// derives PUSH and LEFT from the pair.
        /// </summary>
        private BUTTONSTATUS CurrentStatus = BUTTONSTATUS.OFF;
        private BUTTONSTATUS BeforeStatus = BUTTONSTATUS.OFF;

        /// <summary>
        /// Must be called once per poll: a second call in the same frame copies the fresh level
        /// into BeforeStatus, so a new press would read as PUSH at once.
        /// </summary>
        public void CalcData(bool currentinput)
        {
            BeforeStatus = CurrentStatus;

            if (currentinput)
            {
                CurrentStatus = BUTTONSTATUS.ON;
            }
            else
            {
                CurrentStatus = BUTTONSTATUS.OFF;
            }
        }

        /// <summary>
        /// With syuosai false, returns the plain level (ON or OFF). With true, returns an edge
        /// state from the last two polls.
        /// </summary>
        public BUTTONSTATUS GetStatus(bool syuosai)
        {
            BUTTONSTATUS ret = BUTTONSTATUS.OFF;

            if (!syuosai)
            {
                if (CurrentStatus == BUTTONSTATUS.ON) ret = BUTTONSTATUS.ON;
                else ret = BUTTONSTATUS.OFF;
                return ret;
            }

            // Example: polls OFF then ON give ON (just pressed); ON, ON give PUSH (held); ON, OFF
            // give LEFT (just released); OFF, OFF give OFF.
            if (CurrentStatus == BUTTONSTATUS.ON)
            {
                if (BeforeStatus == BUTTONSTATUS.ON) ret = BUTTONSTATUS.PUSH;
                else ret = BUTTONSTATUS.ON;
            }
            else
            {
                if (BeforeStatus == BUTTONSTATUS.OFF) ret = BUTTONSTATUS.OFF;
                else ret = BUTTONSTATUS.LEFT;
            }
            return ret;
        }

    }

    /// <summary>
    /// Mouse buttons here use a different scheme from keys: ON for every frame the button is held,
    /// LEFT for one CheckInput after release, and then a short wait during which clicks read OFF.
    /// </summary>
    public class INPUTSYSTEM
    {
//-------------------------------------------------------------------------
//クラス変数
//-------------------------------------------------------------------------     
        //XNAが変化およびアクセス対象としている奴(WOnだけでOK)
        private Point _BeforePoint = new Point();
        /// <summary>
        /// Scratch copy that the BeforePoint2 getter fills from _BeforePoint before returning it.
        /// </summary>
        private Point _BeforePoint2 = new Point();


        //XNAのために必要であってアクセス対象ではない奴

        //マウスカーソルの値

        private Point Cur_Posi = new Point();
        /// <summary>
        /// Target of a pending glide; CheckInput reads it through GetNextCurPosition and resets it
        /// to (0,0) on arrival.
        /// </summary>
        private Point NextCur_Posi = new Point();
        private KeyboardState OldKeyState;

        private Point CurrentPoint = new Point();//現在のマウス座標
        /// <summary>
        /// Holds CurrentPoint from the previous CheckInput, or the position read before an instant
        /// warp in SetCurPosition.
        /// </summary>
        private Point BeforePoint//マウスカーソルの前の値
        {
            get
            {
                return _BeforePoint;
            }
            set
            {
                _BeforePoint = value;
            }
        }

        /// <summary>
        /// The getter copies _BeforePoint and the setter writes into _BeforePoint, so this property
        /// and BeforePoint always carry the same coordinates.
        /// </summary>
        private Point BeforePoint2
        {
            get
            {
                _BeforePoint2.X = _BeforePoint.X;
                _BeforePoint2.Y = _BeforePoint.Y;
                return _BeforePoint2;
            }
            set
            {
                _BeforePoint.X = value.X;
                _BeforePoint.Y = value.Y;
            }
        }

        //カーソル制御のための値
        private int Prev_Point_X = 0;
        /// <summary>
        /// Records the position from the last public SetCurPosition call, so ReturnCurPosition can
        /// glide the cursor back to it.
        /// </summary>
        private int Prev_Point_Y = 0;
        /// <summary>
        /// True while a glide is in progress. SetCurPosition with ismove set turns it on, and
        /// CheckInput clears it once the cursor is within 50 pixels of the target.
        /// </summary>
        private bool IsCursolMove = false;
        private bool IsUseOrigCursol = false;
        //スタイラス使用だと、PCのマウス座標とMSのマウス座標は同じ
        private bool IsMouseButtonCricked = false;

        private bool IsMouseCurrentClicked = false;



        //マウスボタン
        private BUTTONSTATUS MouseLeftButton = BUTTONSTATUS.OFF;
        /// <summary>
        /// PUSH is never produced by CheckInput itself; it appears here only if a caller passes it
        /// to SetButtonData.
        /// </summary>
        private BUTTONSTATUS MouseRightButton = BUTTONSTATUS.OFF;
       
        //キー入力
        private KeyDataParam[] KeyBoardData = null;      

        /// <summary>
        /// Counts the remaining CheckInput calls, outside glides, during which mouse button input
        /// is forced to OFF.
        /// </summary>
        private int WaitFrame = 0;

        //--------------------------コンストラクタ-------------------------------
        public INPUTSYSTEM()
        {
            if (GetIsUseOrigCursol()) Cursor.Hide();

            // One slot per KEYBOARDDATA index, so every value of that enum cast to int must lie in
            // 0..18.
            KeyBoardData=new KeyDataParam[19];

            for(int i=0;i<KeyBoardData.Length;i++) KeyBoardData[i]=new KeyDataParam();

        }



        //---------------------------public クラスメソッド-----------------------------------------------------
        public void WaitButtonInput(int numframe)
        {
            // Only stores the count; CheckInput does the countdown and the suppression.
            WaitFrame = numframe;
        }

        /// <summary>
        /// Keyboard slots are updated first, then the mouse. The mouse part takes one of two
        /// branches: advance a glide, or update the button states.
        /// </summary>
        public void CheckInput()
        {
            //キーボードの入力は　dxlibと同じフォーマットで取得
            bool[] currkeyinput = new bool[19];//キーボードから入力されたそのままのを入れる
            for (int i = 0; i < currkeyinput.Length; i++) currkeyinput[i] = false;

            Microsoft.Xna.Framework.Input.KeyboardState Keystate = Keyboard.GetState();
            if (Keystate.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Up)) currkeyinput[(int)KEYBOARDDATA.UP] = true;
            if (Keystate.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Down)) currkeyinput[(int)KEYBOARDDATA.DOWN] = true;
            if (Keystate.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Right)) currkeyinput[(int)KEYBOARDDATA.RIGHT] = true;
            if (Keystate.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Left)) currkeyinput[(int)KEYBOARDDATA.LEFT] = true;
            if (Keystate.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Back)) currkeyinput[(int)KEYBOARDDATA.BACK_SPACE] = true;
            if (Keystate.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Space)) currkeyinput[(int)KEYBOARDDATA.SPACE] = true;
            if (Keystate.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Z)) currkeyinput[(int)KEYBOARDDATA.Z] = true;
            if (Keystate.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.X)) currkeyinput[(int)KEYBOARDDATA.X] = true;
            if (Keystate.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.A)) currkeyinput[(int)KEYBOARDDATA.A] = true;
            if (Keystate.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.B)) currkeyinput[(int)KEYBOARDDATA.B] = true;
            if (Keystate.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.C)) currkeyinput[(int)KEYBOARDDATA.C] = true;
            if (Keystate.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.D)) currkeyinput[(int)KEYBOARDDATA.D] = true;
            if (Keystate.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.E)) currkeyinput[(int)KEYBOARDDATA.E] = true;
            if (Keystate.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.F)) currkeyinput[(int)KEYBOARDDATA.F] = true;
            if (Keystate.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.S)) currkeyinput[(int)KEYBOARDDATA.S] = true;
            if (Keystate.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.Q)) currkeyinput[(int)KEYBOARDDATA.Q] = true;
            if (Keystate.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.W)) currkeyinput[(int)KEYBOARDDATA.W] = true;
            if (Keystate.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.E)) currkeyinput[(int)KEYBOARDDATA.E] = true;
            if (Keystate.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.V)) currkeyinput[(int)KEYBOARDDATA.V] = true;
            if (Keystate.IsKeyDown(Microsoft.Xna.Framework.Input.Keys.F1)) currkeyinput[(int)KEYBOARDDATA.F1] = true;
            // Every slot is updated on every call, pressed or not, so a release is still seen as
            // LEFT in edge mode.
            for(int i=0;i<currkeyinput.Length;i++) KeyBoardData[i].CalcData(currkeyinput[i]);

            //-----マウスクリックとマウスのボタンの分別
            Microsoft.Xna.Framework.Input.MouseState MouseState = Mouse.GetState();


            // XNA Point is a struct, so this copies last frame's coordinates before CurrentPoint
            // is overwritten.
            BeforePoint = CurrentPoint;
            CurrentPoint.X = MouseState.Position.X;
            CurrentPoint.Y = MouseState.Position.Y;

            // While a glide is pending, the cursor advances one step per call and buttons stay
            // OFF. WaitFrame is not counted down during these calls.
            if (GV.P_Input.GetIsCursolMove())
            {
                Point CurCur = CurrentPoint;
                int dx = GV.P_Input.GetNextCurPosition().X - CurCur.X;
                int dy = GV.P_Input.GetNextCurPosition().Y - CurCur.Y;
                // Straight-line distance, in pixels, from the cursor just read to the glide
                // target.
                double l = Math.Sqrt(dx * dx + dy * dy);
                Point NewPoint = new Point();
                // Close enough: the cursor jumps to the target, and the glide flag and target are
                // cleared, so the next call takes the button branch.
                if (l <= 50)	//50ドット以下なら一発で移動
                {
                    NewPoint = GV.P_Input.GetNextCurPosition();
                    GV.P_Input.SetIsCursolMove(false);
                    GV.P_Input.SetNextCurPosition(0, 0);
                }
                else
                {
                    // The cursor moves 30 pixels toward the target. Example: from (0,0) to
                    // (300,400), l = 500, the scale is 0.06, and the new point is (18,24).
                    l = 30 / l;
                    NewPoint.X = (int)(CurCur.X + dx * l);
                    NewPoint.Y = (int)(CurCur.Y + dy * l);
                }

                // Passing false warps the cursor at once and sets BeforePoint to this frame's
                // reading. This internal version leaves Prev_Point untouched, so the return point
                // is not overwritten while gliding.
                GV.P_Input.SetCurPosition_ForInternal(NewPoint, false);
                //XNAは1ステップで完全に移動してしまうようだが・・・たぶんウィンドウ内にいるってだけだ
                //だから、数ステップしないと実際の座標にならない
                Mouse.SetPosition(NewPoint.X, NewPoint.Y);
                // Clicks are dropped for the whole glide, so a button held during the glide only
                // registers after it ends.
                GV.P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.OFF);
                GV.P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.OFF);
            }
            else
            {
                GV.P_Input.SetIsMouseButtonCricked(false);
				// LEFT is turned back to OFF here, so a release is seen for exactly one
				// CheckInput.
				if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT) GV.P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.OFF);
				if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.LEFT) GV.P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.OFF);

                bool IsSetData = false;
                // Updates only when the button is pressed from OFF or ON, or released from ON or
                // PUSH. A release from OFF keeps OFF, and a held PUSH keeps PUSH.
                if (MouseLeftButton == BUTTONSTATUS.OFF && MouseState.LeftButton == Microsoft.Xna.Framework.Input.ButtonState.Pressed) IsSetData = true;
                else if (MouseLeftButton == BUTTONSTATUS.ON && MouseState.LeftButton == Microsoft.Xna.Framework.Input.ButtonState.Pressed) IsSetData = true;
                else if ((MouseLeftButton == BUTTONSTATUS.ON || MouseLeftButton == BUTTONSTATUS.PUSH) && MouseState.LeftButton == Microsoft.Xna.Framework.Input.ButtonState.Released) IsSetData = true;

                if (IsSetData)
                {
                    // Checked in this order: an active wait or a glide wins over the real button,
                    // then a release after ON gives LEFT, then a press gives ON. Anything else,
                    // such as a release from PUSH, gives OFF.
                    if (WaitFrame != 0) GV.P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.OFF);
                    else if (IsCursolMove) GV.P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.OFF);
                    else if (MouseState.LeftButton == Microsoft.Xna.Framework.Input.ButtonState.Released && GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.ON)
                    {
                        // The release is reported as LEFT, and a two-frame wait begins, so a fast
                        // follow-up press is ignored.
                        GV.P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.LEFT);
                        //ひたすら待つそして待ちを設定
                        GV.P_Input.WaitButtonInput(2);
                    }
                    else if (MouseState.LeftButton == Microsoft.Xna.Framework.Input.ButtonState.Pressed) GV.P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.ON);
                    else GV.P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.OFF);
                }

                IsSetData = false;
                if (MouseRightButton == BUTTONSTATUS.OFF && MouseState.RightButton == Microsoft.Xna.Framework.Input.ButtonState.Pressed) IsSetData = true;
                else if (MouseRightButton == BUTTONSTATUS.ON && MouseState.RightButton == Microsoft.Xna.Framework.Input.ButtonState.Pressed) IsSetData = true;
                else if ((MouseRightButton == BUTTONSTATUS.ON || MouseRightButton == BUTTONSTATUS.PUSH) && MouseState.RightButton == Microsoft.Xna.Framework.Input.ButtonState.Released) IsSetData = true;

                if (IsSetData)
                {
                    if (WaitFrame != 0) GV.P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.OFF);
                    else if (IsCursolMove) GV.P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.OFF);
                    else if (MouseState.RightButton == Microsoft.Xna.Framework.Input.ButtonState.Released && GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.ON)
                    {
                        GV.P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.LEFT);
                        //ひたすら待つそして待ちを設定
                        GV.P_Input.WaitButtonInput(2);
                    }
                    else if (MouseState.RightButton == Microsoft.Xna.Framework.Input.ButtonState.Pressed) GV.P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.ON);
                    else GV.P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.OFF);
                }


                // Counted down after the buttons are handled. If GV.P_Input is this instance,
                // WaitButtonInput(2) drops to 1 in the same call, suppresses the next call, and
                // frees the one after.
                if (WaitFrame != 0) WaitFrame--;
            }
        
    }

        public BUTTONSTATUS GetKeybordData(KEYBOARDDATA key, bool syousai)
        {
            // The key's int value indexes the 19-slot array; syousai picks plain or edge mode as
            // in KeyDataParam.GetStatus.
            return KeyBoardData[(int)key].GetStatus(syousai);
        }

        //--------------Public クラスメソッド 座標系--------------------------
        private void SetCurPosition_ForInternal(Point p,bool ismove)
        {
            if (ismove)
            {
                IsCursolMove = true;
                NextCur_Posi = p;
            }
            else
            {
                Mouse.SetPosition(p.X, p.Y);
                BeforePoint = CurrentPoint;
                Cur_Posi = p;
            }
        }


        public void SetCurPosition(Point p, bool ismove)
        {
            // Stores the cursor from the last CheckInput, not the live OS position, as the point
            // ReturnCurPosition goes back to.
            Prev_Point_X = CurrentPoint.X;
            Prev_Point_Y = CurrentPoint.Y;

            if (ismove)
            {
                IsCursolMove = true;
                NextCur_Posi = p;
            }
            else
            {
                Mouse.SetPosition(p.X, p.Y);
                BeforePoint = CurrentPoint;
                Cur_Posi = p;
            }
        }


        /// <summary>
        /// Same as the Point overload, with the point built from x and y.
        /// </summary>
        public void SetCurPosition(int x, int y, bool ismove)
        {
            Prev_Point_X = CurrentPoint.X;
            Prev_Point_Y = CurrentPoint.Y;
            Point p = new Point(x, y);

            if (ismove)
            {
                IsCursolMove = true;
                NextCur_Posi = p;
            }
            else
            {
                Mouse.SetPosition(p.X, p.Y);
                BeforePoint = CurrentPoint;
                Cur_Posi = p;
            }
        }

        public void ReturnCurPosition()
        {
            // Glides back rather than warping. Because SetCurPosition first records the current
            // point again, two calls in a row move the cursor back and forth.
            SetCurPosition(Prev_Point_X,Prev_Point_Y, true); 
        }

        //--------------Public クラスメソッド カーソル移動制御--------------------------
        public bool IsCurMove()
        {
            return IsCursolMove;
        }

        public Point GetNextCurPosition()
        {
            return NextCur_Posi;
        }

        /// <summary>
        /// Writes the fields of the stored struct in place; CheckInput sets (0,0) here once a glide
        /// completes.
        /// </summary>
        public void SetNextCurPosition(int x,int y)
        {
            NextCur_Posi.X = x;
            NextCur_Posi.Y =y;
        }

        public void SetIsCursolMove(bool move)
        {
            IsCursolMove = move;
        }

        public bool GetIsCursolMove()
        {
              return IsCursolMove;
        }

        public void SetIsUseOrogCursol(bool isuse)
        {
            IsUseOrigCursol = isuse;
            // Passing false shows the system cursor; passing true does not hide it.
            if (!IsUseOrigCursol) Cursor.Show();
        }

        public bool GetIsUseOrigCursol()
        {
            return IsUseOrigCursol;
        }


        //マウスクリックデータを外から制御
        public void SetIsMouseButtonCricked(bool iscrick)
        {
            IsMouseButtonCricked = iscrick;
        }

        //マウスボタン発動
        public void SetButtonData(BUTTONDATA button, BUTTONSTATUS status)
        {
            // Only the left and right mouse buttons are stored; any other value shows a message
            // box and changes nothing.
            switch (button)
            {
                case BUTTONDATA.MOUSELEFT:
                    MouseLeftButton = status;
                    break;
                case BUTTONDATA.MOUSERIGHT:
                    MouseRightButton = status;
                    break;
                default:
                    MsgBox.Show("この値は設定されていません INPUTSYSTEM:SetButtonData");
                    break;
            }
        }



        //XNA専用カーソル制御
        public Point GetBeforeCurPoint()
        {
            return BeforePoint;
        }

        public Point GetBeforeCurPointForXNAData()
        {
            // Returns the same coordinates as GetBeforeCurPoint, taken through the _BeforePoint2
            // copy.
            return BeforePoint2;
        }


        //デバッグ用のマウスカーソルゲット関数

        public Point GetCurPoint()
        {
            return CurrentPoint;
        }

        public Vector3 GetCursolVector3D()
        {
            //z軸はカメラから原点で中心の球として取る
            //マウスが当たると、そこからのＷはカメラの引きを考慮した値となる

            MsgBox.Show("未実装です：GetCursolVector3D()");
            Point cur = GetBeforeCurPointForXNAData();
            return new Vector3();
        }

        //3次元+カーソル用

        //平面を求める
        //vaは基準点　vbは aからbへのベクトル　vcはaからcへのベクトル
        private Plane CalcPlane(Vector3 va, Vector3 vb, Vector3 vc)
        {
            MsgBox.Show("未実装です：CalcPlane()");
            return  new  Plane();
        }

        //指定した３つの点から作られる三角形と、視点から伸びるカーソル位置へのベクトルが交差するかを評価
        public bool IsCursolCrossObject(Vector3[] vec)
        {
            MsgBox.Show("未実装です：IsCursolCrossObject()");
            return false;
        }

        public Vector3 GetCrossPointMouseAndObject(Vector3 v1, Vector3 v2, Vector3 v3)
        {
            MsgBox.Show("未実装です：GetCrossPointMouseAndObject()");
            return Vector3.Zero;
        }

        
        //（XW)カーソルが四角形の上にあるか
        //四角形の上にあった時の判定を呼び出し元に返す
        public bool IsCursolOnSquare(Vector3[] square, ref Vector3 point)
        {
            // p2p1
            //p4p3
            Vector3[] vec = new Vector3[3];
            // The quad is tested as two triangles, (0,1,2) then (1,3,2), following the corner
            // layout above; square needs at least four entries.
            vec[0] = square[0];
            vec[1] = square[1];
            vec[2] = square[2];
            if (IsCursolCrossObject(vec))
            {
                point = new Vector3();
                point = GetCrossPointMouseAndObject(vec[0], vec[1], vec[2]);
                return true;
            }

            vec[0] = square[1];
            vec[1] = square[3];
            vec[2] = square[2];
            if (IsCursolCrossObject(vec))
            {
                point = new Vector3();
                point = GetCrossPointMouseAndObject(vec[0], vec[1], vec[2]);
                return true;
            }
            // point is written only on a hit; on false the caller's value is left unchanged.
            return false;
        }
        //カーソル当たり判定
        public bool IsCursolOnCursol(Vector3 target, float range, ref Vector3 point)
        {
            MsgBox.Show("未実装です：IsCursolOnCursol()");

            return false;
        }

        //格フレームごとの視点、視野からカメラの四角錐を作成
        public void CalcViewVolume() {
            MsgBox.Show("未実装です：CalcViewVolume()");
        }

        private Vector3 Convert(Vector4 a)
        {
            // Drops W without dividing by it.
            return new Vector3(a.X, a.Y, a.Z);
        }
        //視野の四角錐（体積）にあたり判定で使う球が含まれているか
        public bool IsTargetSphereInView(Vector3 target, float range)
        {
            MsgBox.Show("未実装です：IsTargetSphereInView()");
            return false;
        }



        //---------------------------public クラスメソッド 座標系------------------

        //マウスボタンデータゲット
        public BUTTONSTATUS GetButtonData(BUTTONDATA button)
        {
            // Any other button shows a message box and reads as OFF.
            switch (button)
            {
                case BUTTONDATA.MOUSELEFT:
                    return MouseLeftButton;
                case BUTTONDATA.MOUSERIGHT:
                    return MouseRightButton;
                default:
                    MsgBox.Show("この値は設定されていません INPUTSYSTEM:GetButtonData");
                    break;
            }
            return BUTTONSTATUS.OFF;
        }

        public Vector2 GetScreenPosiFromWorldPosi(Vector3 worldposi)
        {
            MsgBox.Show("未実装です：GetScreenPosiFromWorldPosi()");
            return Vector2.Zero;
        }

    }

}
