/*
 * Serializable per-player settings set in the Inspector: three stats limited to 0–100 by Range
 * sliders, a lock flag, and the level number tied to unlocking.
 */
using UnityEngine;

[System.Serializable]
public class PlayerAttributes
{
	public string Name;
	[Tooltip("Text to display when this Player is locked.")]
	[Multiline]
	public string Info;
	public GameObject PlayerObject;
	[Range(0,100)]
	public int Speed;
	[Range(0,100)]
	public int Handling;
	[Range(0,100)]
	public int Acceleration;
	public bool Locked;
	[Tooltip("Enter Level Number which must be unlocked to get this Player.")]
	public int LevelRequired;

}
