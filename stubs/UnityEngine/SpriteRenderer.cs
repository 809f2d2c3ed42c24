// Stand-in for the Unity engine: draws a sprite (only its state is kept).
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        private Color spriteColor = Color.white;

        public Sprite sprite { get; set; }

        public Color color
        {
            get { return spriteColor; }
            set { spriteColor = value; }
        }

        public bool flipX { get; set; }

        internal override void CopyEngineState(Component source, Cloner cloner)
        {
            base.CopyEngineState(source, cloner);
            SpriteRenderer s = (SpriteRenderer)source;
            sprite = s.sprite;
            spriteColor = s.spriteColor;
            flipX = s.flipX;
        }
    }
}
