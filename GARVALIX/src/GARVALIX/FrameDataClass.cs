/*
 * Declares enums for the shader kind, NORMAL or SKIN, and for frame kinds, with NORMAL as 0 in
 * both.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace GARVALIX
{
    public enum SHADER_TYPE { NORMAL=0, SKIN }
    public enum FrameType { NORMAL = 0, ANIMATION, SKINNNEDMESH, SIB_NORMAL }
}
