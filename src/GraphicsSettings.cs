/*
 * Maps a three-step slider to quality levels 0, 2 and 4. It saves the slider position and the
 * post-processing toggle through SaveData and GSF_SaveLoad.SaveProgress.
 */
using UnityEngine;
using UnityEngine.UI;

public class GraphicsSettings : MonoBehaviour {

    public void SetSliderValueToLastTime(Slider graphicsSlider)
    {
        // Restores the stored slider position, not the quality level it maps to.
        graphicsSlider.value = SaveData.Instance.qualitysetting;
    }

    public void ChangeQuality (int level)
    {

        QualitySettings.SetQualityLevel (level);
    }

	public void value(Slider slider){
		// Example: slider value 1.7 truncates to 1 and selects quality 2; values outside 0 to 2
		// change nothing.
		switch ((int)slider.value) {
		case 0: ChangeQuality (0);
			break;
		case 1: ChangeQuality (2);
			break;
		case 2: ChangeQuality (4);
			break;
		}
	}
	public void value(int value)
	{
		switch (value)
		{
			case 0: ChangeQuality(0);
				break;
			case 1: ChangeQuality(2);
				break;
			case 2: ChangeQuality(4);
				break;
		}
	}
		
	public void SaveQuality(Slider qualityslider){
        
		SaveData.Instance.qualitysetting = (int)qualityslider.value;
        GSF_SaveLoad.SaveProgress();

		}

    public void Toggle(Toggle toggle)
    {
        toggle.isOn = SaveData.Instance.Postprocessing;
    }

    public void ToggleChange(Toggle toggle)
    {
        SaveData.Instance.Postprocessing = toggle.isOn;
        GSF_SaveLoad.SaveProgress();
    }
}
