// The splash scene: GSF_SplashScreen with its inspector values.
using UnityEngine;

public static partial class SceneBuilder
{
    static void BuildSplashScreen()
    {
        MakeCamera(new Vector3(0, 10, -10));
        var splash = Make<GSF_SplashScreen>("SplashScreen");
        splash.WaitTime = 2;
        splash.NextScene = Scenes.MainMenu;
    }
}
