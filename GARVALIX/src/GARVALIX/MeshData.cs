/*
 * Defines plain vertex structs and an integer 3D vector. Each vertex holds a position and a
 * normal, plus either one int colour or two texture coordinate pairs.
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
    public struct NormalMeshShadow
    {
        public Vector3 p;
        public Vector3 n;
        
        public int col;
    }

    public struct NormalMesh
    {
        public Vector3 p;
        public Vector3 n;

        public Vector2 tex1;
        public Vector2 tex2;
    }

    public struct IntVector3
    {
        public int X;
        public int Y;
        public int Z;
    }
}
