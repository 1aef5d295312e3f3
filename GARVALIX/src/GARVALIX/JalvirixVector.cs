using Microsoft.Xna.Framework;

namespace GARVALIX
{
    /// <summary>
    /// Pairs of independently keyed JalvirixFloat values. Each axis has its own timing.
    /// </summary>
    public class JalvirixVector2
    {
        public JalvirixFloat X = null;
        public JalvirixFloat Y = null;

        public JalvirixVector2()
        {
            X = new JalvirixFloat();
            Y = new JalvirixFloat();
        }
    }

    public class JalvirixVector3
    {
        public JalvirixFloat X = null;
        public JalvirixFloat Y = null;
        public JalvirixFloat Z = null;

        public JalvirixVector3()
        {
            X = new JalvirixFloat();
            Y = new JalvirixFloat();
            Z = new JalvirixFloat();
        }
    }

}
