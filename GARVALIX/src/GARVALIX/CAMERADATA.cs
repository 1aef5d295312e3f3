/*
 * Names two camera values, TARGET as 0 and POSITION as 1.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GARVALIX
{
    public enum CAMERADATA { TARGET=0, POSITION }
    
}
