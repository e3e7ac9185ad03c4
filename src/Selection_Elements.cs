/*
 * Serializable group of selection-screen UI references: a loading screen with its fill slider,
 * three stat bar images, info text, and play, next and previous controls.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Selection_Elements
{
	public GameObject LoadingScreen;
	public Slider FillBar;
	
	[Header("Player Attributes")]
	public Image Speed_Bar;
	public Image Handling_Bar;
	public Image Acceleration_Bar;
	public Text InfoText;
	
	[Header("UI Buttons")]
	public Button PlayBtn;
	public GameObject NextBtn;
	public GameObject PrevBtn;

}
