// Stand-in for UnityEngine's Canvas and GUITexture and UnityEngine.UI's Image: they keep their values; nothing is drawn.
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}
