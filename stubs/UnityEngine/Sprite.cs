// Stand-in for the Unity engine: a blank sprite (a rectangle of a texture).
namespace UnityEngine
{
    public class Sprite : Object
    {
        private Texture2D spriteTexture;
        private Vector2 spritePivot;

        private Sprite()
        {
        }

        public Texture2D texture
        {
            get { return spriteTexture; }
        }

        // Pivot in pixels, from the normalised pivot given to Create.
        public Vector2 pivot
        {
            get { return spritePivot; }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite s = new Sprite();
            s.spriteTexture = texture;
            s.spritePivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            s.name = texture == null ? "" : texture.name;
            return s;
        }

        // For asset builders: a named blank sprite of the given pixel size.
        public static Sprite Create(string name, int width, int height)
        {
            Sprite s = Create(new Texture2D(width, height), new Rect(0f, 0f, width, height), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }
    }
}
