// Stand-in for the Unity engine: a blank 2D texture (no pixels are stored).
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            name = "";
        }
    }
}
