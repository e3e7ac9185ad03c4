// Stand-in for the Unity editor's AssetDatabase: an asset created under a Resources folder becomes
// loadable with Resources.Load by its name, as in the editor.
namespace UnityEditor
{
    public static class AssetDatabase
    {
        public static void CreateAsset(UnityEngine.Object asset, string path)
        {
            int at = path.LastIndexOf("Resources/");
            string name = path.Substring(at + "Resources/".Length);
            int dot = name.LastIndexOf('.');
            UnityEngine.Resources.Register(dot < 0 ? name : name.Substring(0, dot), asset);
        }
    }
}
