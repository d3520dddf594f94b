// Stand-in for UnityEngine's Light: keeps its values; nothing is lit.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float intensity = 1f;
        public Color color = Color.white;
    }
}
