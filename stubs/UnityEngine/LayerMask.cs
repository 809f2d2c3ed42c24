// Stand-in for the Unity engine: a bit mask of layers, convertible to and from int.
namespace UnityEngine
{
    public struct LayerMask
    {
        private int mask;

        public int value
        {
            get { return mask; }
            set { mask = value; }
        }

        public static implicit operator int(LayerMask m)
        {
            return m.mask;
        }

        public static implicit operator LayerMask(int i)
        {
            LayerMask m = new LayerMask();
            m.mask = i;
            return m;
        }
    }
}
