// The host's scene registry: the build's scenes are the game's Scenes enum in order, and each is built
// by the methods of SceneBuilder named Build + the scene name, and Build + scene + _Part
// (files under Scenes/).
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static partial class SceneBuilder
{
    public static void Install()
    {
        SceneManager.BuildScenes = Enum.GetNames(typeof(Scenes));
        SceneManager.Loader = Build;
        ImportMeta();
    }

    static void Build(string scene)
    {
        // Build<Scene>, then any Build<Scene>_<Part> in name order
        MethodInfo[] parts = typeof(SceneBuilder).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(m => m.Name == "Build" + scene || m.Name.StartsWith("Build" + scene + "_")).OrderBy(m => m.Name).ToArray();
        if (parts.Length == 0) Debug.Log("(the host has no objects for scene " + scene + ")");
        foreach (MethodInfo m in parts) m.Invoke(null, null);
    }

    // helpers the scene files share: objects, UI texts and buttons with their inspector values
    public static GameObject Make(string name, Transform parent = null, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }
    public static T Make<T>(string name, Transform parent = null) where T : Component
    {
        return Make(name, parent).AddComponent<T>();
    }
    public static Text MakeText(string name, Transform parent, string text = "")
    {
        Text t = Make<Text>(name, parent);
        t.text = text;
        return t;
    }
    public static Button MakeButton(string name, Transform parent, Action onClick = null)
    {
        Button b = Make<Button>(name, parent);
        b.gameObject.AddComponent<Image>();
        if (onClick != null) b.onClick.AddListener(() => onClick());
        return b;
    }
    // a UI text the host keeps showing a value read from the scene each frame
    public static Text Readout(string name, Transform parent, Func<string> read)
    {
        Text t = MakeText(name, parent);
        t.gameObject.AddComponent<ReadoutText>().Read = read;
        return t;
    }
    public static Transform MakeCanvas()
    {
        if (EventSystem.current == null) Make<EventSystem>("EventSystem");
        return Make("Canvas").transform;
    }
    public static Camera MakeCamera(Vector3 position)
    {
        Camera cam = Make<Camera>("Main Camera");
        cam.tag = "MainCamera";
        cam.transform.position = position;
        return cam;
    }
}

public class ReadoutText : MonoBehaviour
{
    public Func<string> Read;
    void LateUpdate() { GetComponent<Text>().text = Read(); }
}
