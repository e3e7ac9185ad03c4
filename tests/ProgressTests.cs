/*
 * Checks settings and progress across runs that share a data folder. NewRun starts a run on that
 * folder, loads the first scene and runs 2.5 s so the main menu is up, so two NewRun calls on one
 * folder act like a quit and a relaunch. A random temp folder gives each test an empty save.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ProgressTests
{
    static void NewRun(string dataPath)
    {
        TestWorld.NewRun(dataPath);
        SceneManager.LoadScene(0);
        Engine.Run(2.5f);
    }

    static string NewFolder() { return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()); }
    static Slider QualitySlider() { return GameObject.Find("QualitySlider").GetComponent<Slider>(); }
    static Toggle PostProcessing() { return GameObject.Find("PostProcessingToggle").GetComponent<Toggle>(); }

    [Fact]
    public void SettingsSavedInOneRunAreShownInTheNext()
    {
        string folder = NewFolder();
        NewRun(folder);
        GameObject.Find("SettingsButton").GetComponent<Button>().Press();
        Assert.Equal(1, QualitySlider().value);
        Assert.True(PostProcessing().isOn);
        QualitySlider().value = 2;
        PostProcessing().isOn = false;

        NewRun(folder);
        GameObject.Find("SettingsButton").GetComponent<Button>().Press();
        Assert.Equal(2, QualitySlider().value);
        // Slider step 2 sets quality level 4, and the start-up applies the saved step again.
        Assert.Equal(4, QualitySettings.Level);
        Assert.False(PostProcessing().isOn);
        Assert.False(SaveData.Instance.Postprocessing);
    }

    [Fact]
    public void QualitySliderStepsSetLevelsAndSaveTheStep()
    {
        NewRun(NewFolder());
        GameObject.Find("SettingsButton").GetComponent<Button>().Press();
        // The default step 1 gives level 2, so each step sets twice its value as the level.
        Assert.Equal(2, QualitySettings.Level);
        QualitySlider().value = 0;
        Assert.Equal(0, QualitySettings.Level);
        Assert.Equal(0, SaveData.Instance.qualitysetting);
        QualitySlider().value = 2;
        Assert.Equal(4, QualitySettings.Level);
        Assert.Equal(2, SaveData.Instance.qualitysetting);
    }

    [Fact]
    public void MissingOrUnreadableSaveLeavesNewPlayerDefaults()
    {
        string folder = NewFolder();
        NewRun(folder);
        Assert.Equal(1000, SaveData.Instance.Coins);
        Assert.Equal(1, SaveData.Instance.qualitysetting);

        Directory.CreateDirectory(folder);
        // A cut-off XML file cannot be parsed, and the run falls back to new-player defaults: 1000
        // coins, post-processing on and 14 character entries.
        File.WriteAllText(Path.Combine(folder, "SaveData.xml"), "<SaveData><Coins>lots");
        NewRun(folder);
        Assert.Equal(1000, SaveData.Instance.Coins);
        Assert.True(SaveData.Instance.Postprocessing);
        Assert.Equal(14, SaveData.Instance.CharacterIDs.Count);
    }
}
