/*
 * Declares enums for button states, the two mouse buttons, a set of keyboard keys starting at UP
 * as 0, and cursor-check results.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using System.Windows.Forms;

namespace GARVALIX
{
    //基本情報
    public enum BUTTONSTATUS { OFF = 0, ON, PUSH, LEFT, }
    public enum BUTTONDATA { MOUSELEFT = 0, MOUSERIGHT, }
    public enum KEYBOARDDATA
    {
        UP = 0, DOWN, RIGHT, LEFT,
        BACK_SPACE,SPACE, Z, X, C, A, B, D, E, F, S, Q, W, V, F1,
    }
    public enum CURSOL_HANTEI { NO = 0, ABOVE, RIGHT_KEEP, RIGHT_UP, LEFT_KEEP, LEFT_UP }
}
