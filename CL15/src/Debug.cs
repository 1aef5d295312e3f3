/*
 * Keeps one shared red text drawer for on-screen debug messages. Init must run before SetMessage
 * or either DrawDebugMessage, and End releases the drawer. Setting and drawing do nothing once the
 * program status is GAME_EXIT.
 */
using GARVALIX;

namespace CL15
{
    public class Debug
    {
        static CobjOrgTextDraw DebugText = null;
        public static void Init()
        {
            DebugText = new CobjOrgTextDraw(CL15G.FontData, 0, 0, Microsoft.Xna.Framework.Color.Red, 100);
        }
        public static void SetMessage(string mes)
        {
            if (GV.G_Main.ProgStatus == CobjMain.STATUS_PROGRAM.GAME_EXIT) return;
            DebugText.SetMessage(mes);
        }
        public static void DrawDebugMessage()
        {
            if (GV.G_Main.ProgStatus == CobjMain.STATUS_PROGRAM.GAME_EXIT) return;
            // An empty stored message draws nothing, so clearing the message hides the text
            // without releasing anything.
            if (DebugText.Message != "") DebugText.Draw();
        }
        public static void DrawDebugMessage(int x,int y)
        {
            // The new position stays set, so later parameterless draws use it too.
            DebugText.X = x;
            DebugText.Y =y;
            DrawDebugMessage();
        }
        public static void End()
        {
            JalvirixFunc.End(DebugText);
        }
    }
}
