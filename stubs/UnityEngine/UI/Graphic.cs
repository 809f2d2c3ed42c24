// Stand-in for the Unity engine: the base of UI graphics (a colour; nothing is drawn).
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        private Color graphicColor = Color.white;

        public Color color
        {
            get { return graphicColor; }
            set { graphicColor = value; }
        }

        internal override void CopyEngineState(Component source, Cloner cloner)
        {
            base.CopyEngineState(source, cloner);
            graphicColor = ((Graphic)source).graphicColor;
        }
    }
}
