// Stand-in for the Unity engine's UI, events, event system and scene management
// (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems, UnityEngine.SceneManagement).
// UI components hold their values; the host presses buttons and prints texts.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }
    [Serializable]
    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }
    public class Text : Graphic
    {
        public string text = "";
    }
    public class Image : Graphic
    {
        public Sprite sprite;
    }
    public class GridLayoutGroup : MonoBehaviour
    {
        public int constraintCount;
    }
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }
    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        // what a tap on the button does: nothing when it can't be pressed
        public void Press()
        {
            if (!interactable || !isActiveAndEnabled) return;
            EventSystems.EventSystem.current?.SetSelectedGameObject(gameObject);
            onClick.Invoke();
        }
    }
    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        float current;
        /// <summary>
        /// The setter stores any value and fires on every change. Unity's Slider clamps to its
        /// minValue..maxValue range, 0..1 by default, and rounds when wholeNumbers is set.
        /// </summary>
        public float value { get { return current; } set { if (current == value) return; current = value; onValueChanged.Invoke(value); } }
    }
    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;
        public bool isOn { get { return on; } set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
    }
}

namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }

    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;
        GameObject selected;
        public GameObject currentSelectedGameObject { get { return selected; } }
        public void SetSelectedGameObject(GameObject selection) { selected = selection; }
        void OnEnable() { current = this; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public bool IsValid() { return name != null; }
    }

    public static class SceneManager
    {
        // the scenes in the build (index -> name) and the host's scene builder
        public static string[] BuildScenes = new string[0];
        public static Action<string> Loader;
        internal static string pending;
        static string active;

        public static void LoadScene(string sceneName) { pending = sceneName; }
        public static void LoadScene(int sceneBuildIndex) { pending = BuildScenes[sceneBuildIndex]; }
        public static Scene GetActiveScene() { return new Scene { name = active }; }
        public static Scene GetSceneByName(string name) { return name == active ? new Scene { name = name } : new Scene(); }
        /// <summary>
        /// This changes nothing and reports true for any Scene that has a name. Unity makes a
        /// loaded scene the active one and returns false for a scene that is not loaded.
        /// </summary>
        public static bool SetActiveScene(Scene scene) { return scene.IsValid(); }

        // at the end of the frame: every object not kept is destroyed and the host builds the scene
        internal static void LoadPending()
        {
            if (pending == null) return;
            string name = pending;
            pending = null;
            foreach (GameObject go in Engine.AllObjects())
                if (go.transform.parent == null && !go.keepOnLoad) Engine.DestroyNow(go);
            active = name;
            Debug.Log("Scene loaded: " + name);
            if (Loader != null) Engine.Build(() => Loader(name));
        }
    }
}
