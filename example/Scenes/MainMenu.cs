// The main menu's settings: GraphicsSettings with the quality slider and the post-processing toggle,
// wired as in the menu's inspector; the settings button opens the panel and shows the saved values.
// Other parts of the menu are built by BuildMainMenu_<Part> methods in their own files.
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilder
{
    static void BuildMainMenu()
    {
        MakeCamera(new Vector3(0, 10, -10));
        Transform canvas = MakeCanvas();
        var graphics = Make<GraphicsSettings>("GraphicsSettings");
        GameObject panel = Make("SettingsPanel", canvas);
        var slider = Make<Slider>("QualitySlider", panel.transform);
        var toggle = Make<Toggle>("PostProcessingToggle", panel.transform);
        toggle.isOn = true;
        slider.onValueChanged.AddListener(v => graphics.value(slider));
        slider.onValueChanged.AddListener(v => graphics.SaveQuality(slider));
        toggle.onValueChanged.AddListener(on => graphics.ToggleChange(toggle));

        // what the player sees of the slider and the toggle (nothing is rendered)
        Text quality = MakeText("Value", slider.transform);
        Text post = MakeText("Value", toggle.transform);
        UnityEngine.Events.UnityAction show = () =>
        {
            quality.text = "step " + slider.value + ", quality level " + QualitySettings.Level;
            post.text = toggle.isOn ? "on" : "off";
        };
        show();
        slider.onValueChanged.AddListener(v => show());
        toggle.onValueChanged.AddListener(on => show());

        panel.SetActive(false);
        MakeButton("SettingsButton", canvas, () =>
        {
            panel.SetActive(true);
            graphics.SetSliderValueToLastTime(slider);
            graphics.Toggle(toggle);
        });
        MakeButton("CloseSettings", panel.transform, () => panel.SetActive(false));
    }
}
