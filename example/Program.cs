// The example host: plays the engine's part for the game's scripts. It builds the scenes the game
// loads (Scenes.cs), drives frames and reads commands from a file named on the command line or from
// standard input.
using System;
using System.IO;
using System.Linq;
using CnControls;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const string Usage = "commands: scene NAME | press OBJECT | tap X Z | pinch FROM TO | axis NAME VALUE | wait SECONDS | show [PART] | "
        + "sandbox on|off | level N | army N | pause | resume | quit";

    public static int Main(string[] args)
    {
        TextReader input = Console.In;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--account" && i + 1 < args.Length) GooglePlayGames.PlayGamesPlatform.SignedInAccount = args[++i];
            else if (args[i] == "--data" && i + 1 < args.Length) Application.persistentDataPath = args[++i];
            else input = new StreamReader(args[i]);
        }
        SceneBuilder.Install();
        SceneManager.LoadScene(0);
        Engine.Step();
        string line;
        while ((line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            if (!Run(line.Split(new[] { ' ' }, 2))) break;
        }
        return 0;
    }

    static bool Run(string[] cmd)
    {
        string arg = cmd.Length > 1 ? cmd[1].Trim() : "";
        switch (cmd[0])
        {
            case "scene": SceneManager.LoadScene(arg); Engine.Step(); break;
            case "press": Press(arg); break;
            case "tap": Tap(arg.Split(' ').Select(float.Parse).ToArray()); break;
            case "pinch": Pinch(arg.Split(' ').Select(float.Parse).ToArray()); break;
            case "axis":
                string[] a = arg.Split(' ');
                CnInputManager.SetAxis(string.Join(" ", a.Take(a.Length - 1)), float.Parse(a.Last()));
                break;
            case "set": Set(arg); break;
            case "wait": Engine.Run(float.Parse(arg)); break;
            case "show": Show(arg); break;
            case "sandbox": GameManager.Instance.Sandbox = arg == "on"; break;
            case "level": GameManager.Instance.CurrentLevel = int.Parse(arg); break;
            case "army": GameManager.Instance.SelectedArmy = int.Parse(arg); break;
            case "pause": Engine.Pause(true); Engine.Step(); break;
            case "resume": Engine.Pause(false); Engine.Step(); break;
            case "quit": Engine.Quit(); return false;
            default: Console.WriteLine(Usage); break;
        }
        return true;
    }

    // a tap on a Button by its object name or path, or by its label under a named object
    // ("RosterA/Archer"); pointer handlers on it get the touch down and, a frame later, up
    public static void Press(string name)
    {
        GameObject go = name.Contains("#") ? Nth(name) : GameObject.Find(name) ?? ByLabel(name);
        Button button = go == null ? null : go.GetComponent<Button>();
        if (button == null) { Console.WriteLine("no button " + name); return; }
        if (!button.interactable || !button.isActiveAndEnabled) Console.WriteLine(name + " is not interactable");
        button.Press();
        IPointerDownHandler[] down = go.GetComponents<IPointerDownHandler>();
        foreach (IPointerDownHandler h in down) h.OnPointerDown(new PointerEventData());
        Engine.Step();
        if (down.Length == 0) return;
        foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(new PointerEventData());
        Engine.Step();
    }

    // "NAME#k": the k-th (from 1) active object of that name, in the order they were made
    static GameObject Nth(string name)
    {
        string[] parts = name.Split('#');
        return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == parts[0])
            .Skip(int.Parse(parts[1]) - 1).FirstOrDefault();
    }

    static GameObject ByLabel(string path)
    {
        int cut = path.LastIndexOf('/');
        GameObject scope = cut < 0 ? null : GameObject.Find(path.Substring(0, cut));
        string label = path.Substring(cut + 1);
        if (cut >= 0 && scope == null) return null;
        return UnityEngine.Object.FindObjectsOfType<Button>().Select(b => b.gameObject).FirstOrDefault(b =>
            (scope == null || b.transform.IsChildOf(scope.transform)) && b.GetComponentsInChildren<Text>().Any(t => t.text == label));
    }

    // two fingers moving apart (or together) from FROM to TO screen units, for one frame
    public static void Pinch(float[] d)
    {
        Input.Touches.Add(new Touch { position = new Vector2(-d[1] / 2, 0), deltaPosition = new Vector2((d[0] - d[1]) / 2, 0) });
        Input.Touches.Add(new Touch { position = new Vector2(d[1] / 2, 0), deltaPosition = new Vector2((d[1] - d[0]) / 2, 0) });
        Engine.Step();
        Input.Touches.Clear();
        Engine.Step();
    }

    // the player moving the Slider on the named object to a value, or turning its Toggle on or off
    static void Set(string arg)
    {
        int space = arg.LastIndexOf(' ');
        GameObject go = GameObject.Find(arg.Substring(0, Math.Max(space, 0)));
        string value = arg.Substring(space + 1);
        if (go != null && go.GetComponent<Slider>() != null) go.GetComponent<Slider>().value = float.Parse(value);
        else if (go != null && go.GetComponent<Toggle>() != null) go.GetComponent<Toggle>().isOn = value == "on";
        else { Console.WriteLine("no slider or toggle " + arg); return; }
        Engine.Step();
    }

    // a tap on the ground map at world x, z: held for one frame, then released
    public static void Tap(float[] xz)
    {
        Input.mousePosition = new Vector3(xz[0], xz[1], 0);
        Input.MouseButtons[0] = true;
        Engine.Step();
        Input.MouseButtons[0] = false;
        Engine.Step();
    }

    // every active UI text, or those whose path has the given part
    public static void Show(string part = "")
    {
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
            if (PathOf(t.transform).Contains(part)) Console.WriteLine(PathOf(t.transform) + ": " + t.text);
    }

    static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }
}
