// Stand-in for UnityEngine.Resources: the game's art isn't here, so every load gives null.
namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path, System.Type systemTypeInstance) => null;
        public static T Load<T>(string path) where T : Object => null;
    }
}
