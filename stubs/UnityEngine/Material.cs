// Stand-in for the Unity engine: a material that stores the shader properties it is given.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material()
        {
            name = "Default-Material";
            // Fixed at 3000 in this stub; in Unity a material's render queue comes from its shader
            // unless it is set.
            renderQueue = 3000;
        }

        public Material(Material source)
        {
            name = source.name;
            renderQueue = source.renderQueue;
            foreach (KeyValuePair<string, float> kv in source.floats)
            {
                floats[kv.Key] = kv.Value;
            }
            foreach (KeyValuePair<string, Color> kv in source.colors)
            {
                colors[kv.Key] = kv.Value;
            }
        }

        public int renderQueue { get; set; }

        // The "_Color" property.
        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void SetFloat(string propertyName, float value)
        {
            floats[propertyName] = value;
        }

        public float GetFloat(string propertyName)
        {
            float v;
            return floats.TryGetValue(propertyName, out v) ? v : 0f;
        }

        public void SetColor(string propertyName, Color value)
        {
            colors[propertyName] = value;
        }

        public Color GetColor(string propertyName)
        {
            Color c;
            return colors.TryGetValue(propertyName, out c) ? c : Color.white;
        }
    }
}
