/*
 * Runs the XNA game loop: it sizes the window, starts the task manager with a first task, loads
 * system textures and shaders, and owns the camera matrices. Each Draw resets the camera, runs
 * TaskManager.Loop, then renders the queued DrawCall lists, 3D before 2D, and empties both lists.
 * A DrawCall holds either a textured sprite with its draw parameters or a 3D render parameter, and
 * releases it in End. GV is a static holder that Initialize fills with this game and the shader,
 * timer, input and music objects. Initialize must run before anything reads GV.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using static GARVALIX.TaskManager;

namespace GARVALIX
{
    public class CobjMain : Game
    {
        /// <summary>
        /// IsDebug returns true for every value except NORMAL.
        /// </summary>
        public enum STATUS_PROGRAM
        { 
            NORMAL,
            DEBUG,
            DEBUG_NO_SOUND,
            GAME_EXIT

        }


        /// <summary>
        /// One queued draw request. It lives for a single frame, because EndDrawCall ends and
        /// clears all queued calls after drawing.
        /// </summary>
        public class DrawCall : IDisposable
        {
            public enum DRAWCALL_TYPE
            {
                TEXTURE,
                TEXT,
                OBJECT_3D
            }
            public DRAWCALL_TYPE Type = DRAWCALL_TYPE.TEXTURE;
            private Tex2D Base_Tex2D = null;
            //基本描画の値とテキスト描画の値
            public Tex2D.DrawParam Params = null;
            //スキンメッシュ対応
            public ModelInstance.RenderParam RenderParam = null;

            public DrawCall(Tex2D base_tex2d)
            {
                Type = DRAWCALL_TYPE.TEXTURE;
                // The call gets its own DrawParam built from the texture's Params, and End is
                // later called on it.
                Base_Tex2D = base_tex2d; Params = new Tex2D.DrawParam(base_tex2d.Params);
            }

            public DrawCall(ModelInstance.RenderParam render_param) { Type = DRAWCALL_TYPE.OBJECT_3D; RenderParam = render_param; }

            public void Draw()
            {
                // TEXT has no branch of its own and ends in the default message box.
                switch (Type)
                {
                    case DRAWCALL_TYPE.TEXTURE:
                        Base_Tex2D.Render(this);
                        break;
                    case DRAWCALL_TYPE.OBJECT_3D:
                        RenderParam.Render();
                        break;
                    default:
                        MsgBox.Show("未実装の処理です");
                        break;
                }
            }

            public void Dispose()
            {
            }
            /// <summary>
            /// Ends whichever parameter object is set; Dispose is empty.
            /// </summary>
            public void End()
            {
                if (Params != null) Params.End();
                if (RenderParam != null) RenderParam.End();
                Dispose();
            }
        }

        //描画用
        public GraphicsDeviceManager GraphicManager;
        public SpriteBatch SpriteBatch;
        public Vector4 LightVec;

        //初期化動的に要素を追加
        private List<string> TexFileName = null;
        private List<int> TexFileSize = null;
        public TexData[] SystemTexture = null;

        /// <summary>
        /// These readonly fields are overwritten in the constructor, so 700 by 500 applies only if
        /// no other values are given.
        /// </summary>
        public readonly int Window_Width = 700; //メインのウィンドウサイズ
        public readonly int Window_Height = 500; //メインのウィンドウサイズ
        public Color BackGroundColor = Color.White;
        public List<DrawCall> DrawCallList_2D = null;
        public List<DrawCall> DrawCallList_3D = null;
        public bool IsCurDestDraw = false;
        public bool IsEnd = false;
        public STATUS_PROGRAM ProgStatus = STATUS_PROGRAM.NORMAL;

        //ワールド
        public Matrix MatWorld = Matrix.Identity;
        public Matrix MatView = Matrix.Identity;
        public Matrix MatProj = Matrix.Identity;
        /// <summary>
        /// Index 0 holds the camera position and index 1 the look-at target. Every camera setter
        /// rebuilds MatView from these two with Vector3.Up.
        /// </summary>
        public Vector3[] CameraParam = null;//0にカメラ座標 1にターゲット0のｔがｙが入る
        public Vector4 LightColor = Color.White.ToVector4();

        public CobjMain(Task first_task, int width, int height, List<string> texname, List<int> texsize, Color background_color, STATUS_PROGRAM status)
        {
            GraphicManager = new GraphicsDeviceManager(this);
            this.Content.RootDirectory = "Content";


            //画面幅指定
            Window_Width = width;
            Window_Height = height;
            // The back buffer is sized to the requested window size before the device is created.
            GraphicManager.PreferredBackBufferWidth = Window_Width;
            GraphicManager.PreferredBackBufferHeight = Window_Height;
            TexFileName = texname;
            TexFileSize = texsize;
            BackGroundColor = background_color;

            // XNA要素の初期化
            IsMouseVisible = true;


            ProgStatus = status;

            // タスク管理システムの初期化
            TaskManager.Init();
            // The first task is queued before XNA initializes, so TaskManager.Init must come
            // before Add.
            TaskManager.Add(first_task, TaskType.SYSTEM,(int)TaskPrio.SYSTEM_INIT);

        }


        protected override void Initialize()
        {
            // Must run before base.Initialize: it sets GV.G_Main to this game, which LoadContent
            // writes textures through, and it loads the shaders.
            GV.Init(this);

            //Camera初期化

            DrawCallList_2D = new List<DrawCall>();
            DrawCallList_3D = new List<DrawCall>();

            CameraParam = new Vector3[2];
            MatView = Matrix.CreateLookAt(CameraParam[0], CameraParam[1], Vector3.Up);
            // 45 degree field of view, viewport aspect ratio, and depth range 0.01 to 10000.
            MatProj = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(45.0f), GraphicManager.GraphicsDevice.Viewport.AspectRatio, 0.01f, 10000.0f);

            LightVec = new Vector4(1, -1, -1, 1);
            // Normalized as a 4D vector, so W counts: the length is 2, giving (0.5, -0.5, -0.5,
            // 0.5).
            LightVec.Normalize();

            base.Initialize();
        }

        protected override void LoadContent()
        {
            //133  スプライトを扱うには、SpriteBatchクラスが必要です（↓コンストラクタで生成）
            SpriteBatch = new SpriteBatch(GraphicsDevice);

            //テクスチャ
            if (TexFileName != null)
            {
                SystemTexture = new TexData[TexFileName.Count];
                for (int i = 0; i < TexFileName.Count; i++)
                {
                    // Each texture is loaded as a square of TexFileSize[i] on both sides; an empty
                    // name leaves a null slot. TexFileSize needs at least as many entries as
                    // TexFileName.
                    if (TexFileName[i] != "")
                       GV.G_Main.SystemTexture[i] = new TexData("data/tex/" + TexFileName[i], TexFileSize[i], TexFileSize[i]);
                    else
                        GV.G_Main.SystemTexture[i] = null;
                }
            }

            SpriteFont[] TextDisp = new SpriteFont[3];
            //  493   使いやすくするためのコレクションに退避させているだけなので、使わなくてもかまわない。
        }

        protected override void UnloadContent()
        {
        }


        protected override void Update(GameTime gameTime)
        {

            // IsEnd is checked in both Update and Draw, so an end request set during
            // TaskManager.Loop is acted on in the same frame.
            if (IsEnd) Exit();
            base.Update(gameTime);
        }


        protected override void Draw(GameTime gameTime)
        {
            // The camera is reset every frame before the tasks run, so a task must set its own
            // camera during Loop for the change to last.
            SetCameraParam(new Vector3(0.0f, 10.0f, 8.0f), Vector3.Zero);
            Matrix matview_proj=MatView* MatProj;

            // まず、３Ｄ描画から

            TaskManager.Loop();

            // ここで描画の指示を出す
            GraphicManager.GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            // Depth testing on, opaque blending and wrapping linear sampling for the 3D pass,
            // after the target is cleared to BackGroundColor.
            GraphicManager.GraphicsDevice.BlendState = BlendState.Opaque;
            GraphicManager.GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;
            GraphicsDevice.Clear(BackGroundColor);
            // 3D calls are drawn first; the 2D calls then draw over them with alpha blending.
            for (int i = 0; i < DrawCallList_3D.Count; i++) DrawCallList_3D[i].Draw();


            GraphicManager.GraphicsDevice.BlendState = BlendState.AlphaBlend;
            IsCurDestDraw = false;
            // Deferred mode batches sprites until SpriteBatch.End below.
            SpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null);   //ここにパラメータ付きの描画


            for (int i = 0; i < DrawCallList_2D.Count; i++) DrawCallList_2D[i].Draw();

            // Every queued call is ended and removed here, so tasks must queue their calls again
            // each frame.
            EndDrawCall();

            SpriteBatch.End();

            base.Draw(gameTime);

            if (IsEnd) Exit();
        }

        public void EndDrawCall()
        {
            // 3D calls are ended before 2D calls, and both lists are cleared only after every End
            // has run.
            for (int i = 0; i < DrawCallList_3D.Count; i++) DrawCallList_3D[i].End();
            for (int i = 0; i < DrawCallList_2D.Count; i++) DrawCallList_2D[i].End();
            DrawCallList_3D.Clear();
            DrawCallList_2D.Clear();
        }

        public void End()
        {
            // Shutdown order: pending draw calls, then all tasks, then system textures, then the
            // sprite batch and graphics manager.
            EndDrawCall();
            TaskManager.AllTaskKillAndDelete();
            if (SystemTexture != null)
                for (int i = 0; i < SystemTexture.Length; i++)
                    if (SystemTexture[i] != null) SystemTexture[i].End();
            SpriteBatch.Dispose();
            GraphicManager.Dispose();
        }
        public bool IsDebug()
        {
            if (ProgStatus == STATUS_PROGRAM.NORMAL) return false;
            return true;
        }


        //変更のない値はMain変数に明示的に、毎ループ変更する値は引数に


        //渡された値に沿ってカメラパラメータを計算 引数は0から１に
        public Vector3 GetCameraParam(CAMERADATA camera)
        {
            // Any other value shows a message box and falls back to the position.
            if (camera == CAMERADATA.POSITION) return CameraParam[0];
            else if (camera == CAMERADATA.TARGET) return CameraParam[1];
            MsgBox.Show("無効な値が入力されました:GetCameraParam");
            return CameraParam[0];
        }
        public void SetCameraParam(CAMERADATA camera, Vector3 vec)
        {
            switch (camera)
            {
                case CAMERADATA.POSITION:
                    CameraParam[0] = vec;
                    break;
                case CAMERADATA.TARGET:
                    CameraParam[1] = vec;
                    break;
                default:
                    MsgBox.Show("無効な値が入力されました:SetCameraParam");
                    break;

            }
            // Only the chosen vector changes; the view matrix is rebuilt in every case, including
            // the invalid one.
            MatView = Matrix.CreateLookAt(CameraParam[0], CameraParam[1], Vector3.Up);
        }
        public void SetCameraParam(Vector3 camera_posi, Vector3 target)
        {

            CameraParam[0] = camera_posi;
            CameraParam[1] = target;
            MatView = Matrix.CreateLookAt(CameraParam[0], CameraParam[1], Vector3.Up);
        }

       
        public void SetCameraParam(CAMERADATA camera, float x, float y, float z)
        {
            switch (camera)
            {
                case CAMERADATA.POSITION:
                    CameraParam[0].X = x;
                    CameraParam[0].Y = y;
                    CameraParam[0].Z = z;

                    break;
                case CAMERADATA.TARGET:
                    CameraParam[1].X = x;
                    CameraParam[1].Y = y;
                    CameraParam[1].Z = z;

                    break;
                default:
                    MsgBox.Show("無効な値が入力されました:SetCameraParam");
                    break;

            }

            MatView = Matrix.CreateLookAt(CameraParam[0], CameraParam[1], Vector3.Up);

        }

        /// <summary>
        /// Turns the target about the camera position by y radians around the Y axis, keeping its
        /// distance l.
        /// </summary>
        public void SetCameraAngleParam(float y)
        {
            // Camera position and target must differ: a zero length l makes the division below
            // produce NaN.
            Vector3 dist = CameraParam[1] - CameraParam[0];
            float l = dist.Length();

            // Example: with a direction of (0,0,-10) and y = pi/2, the unit vector (0,0,-1) turns
            // to (-1,0,0), so the target ends up 10 units along -X from the camera.
            Vector3 vec = Vector3.TransformNormal(dist / l, Matrix.CreateRotationY(y));

            vec.X *= l;
            vec.Y *= l;
            vec.Z *= l;

            CameraParam[1] = vec + CameraParam[0];

            MatView = Matrix.CreateLookAt(CameraParam[0], CameraParam[1], Vector3.Up);

        }

        public void SetCameraParamPlus(CAMERADATA camera, float dx, float dy, float dz)
        {
            switch (camera)
            {
                case CAMERADATA.POSITION:
                    CameraParam[0].X += dx;
                    CameraParam[0].Y += dy;
                    CameraParam[0].Z += dz;
                    break;
                case CAMERADATA.TARGET:
                    CameraParam[1].X += dx;
                    CameraParam[1].Y += dy;
                    CameraParam[1].Z += dz;
                    break;
                default:
                    MsgBox.Show("無効な値が入力されました:SetCameraParam");
                    break;
            }

            // Moves the chosen point by the given amounts rather than setting it.
            MatView = Matrix.CreateLookAt(CameraParam[0], CameraParam[1], Vector3.Up);

        }

        public Viewport GetViewPort()
        {
            return GraphicManager.GraphicsDevice.Viewport;
        }

        //カメラと視点の距離ー＞遠近法
        public Vector3 GetViewDistance() { return (CameraParam[0] - CameraParam[1]); }


        public void LoadShader()
        {
            // A new list replaces any earlier one, so shader index 0 is NormalMesh and index 1 is
            // SkinMesh.
            GV.P_Shader.EffectData = new List<Effect>();

            //シェーダー読み込み
            GV.P_Shader.EffectData.Add(Content.Load<Effect>("shade/NormalMesh"));
            GV.P_Shader.EffectData.Add(Content.Load<Effect>("shade/SkinMesh"));
        }
    }

    //ACCESSOR CLASS
    //CLASSのメンバの値を取るためのものがインスタンスに関係ないので、インスタンスは必要ないから、アクセス用のクラスを定義しよう
    public static class GV
    {
        /// <summary>
        /// The order matters: G_Main and P_Shader must be set before LoadShader, because LoadShader
        /// writes into GV.P_Shader.
        /// </summary>
        public static void Init(CobjMain base_cobjmain)
        {
            G_Main = base_cobjmain;
            P_Shader = new CobjShader();
            G_Main.LoadShader();
            P_Timer = new CobjTimeController(base_cobjmain);
            P_Input = new INPUTSYSTEM();
            P_Music = new MusicController();
        }

        public static void End()
        {
            // Of the objects created in Init, only the shader is ended here.
            P_Shader.End();
        }

        /// <summary>
        /// Filled by Init; every field stays null until CobjMain.Initialize has run.
        /// </summary>
        public static CobjMain G_Main = null;
        public static CobjTimeController P_Timer = null;
        public static INPUTSYSTEM P_Input = null;
        public static CobjShader P_Shader = null;
        public static MusicController P_Music = null;

    }



}
