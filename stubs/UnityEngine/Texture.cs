// Stand-in for the Unity engine: a blank texture with a size.
namespace UnityEngine
{
    public class Texture : Object
    {
        private int texWidth;
        private int texHeight;

        public virtual int width
        {
            get { return texWidth; }
            set { texWidth = value; }
        }

        public virtual int height
        {
            get { return texHeight; }
            set { texHeight = value; }
        }
    }
}
