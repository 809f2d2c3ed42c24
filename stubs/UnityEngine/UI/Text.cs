// Stand-in for the Unity engine: a UI text label.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        private string value = "";

        public string text
        {
            get { return value; }
            set { this.value = value; }
        }

        internal override void CopyEngineState(Component source, Cloner cloner)
        {
            base.CopyEngineState(source, cloner);
            value = ((Text)source).value;
        }
    }
}
