using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GameMetaData
{
	public string CharacterName;
	public ArmyType Army;
	public CharacterTypes CharacterType;
	public PurchaseTypes PurchaseType;
	public PlayerRanks RequiredRank;
	public Sprite IconA;
	public Sprite IconB;
	public GameObject Prefab; //The character's model
	public Material TeamA; //Material to apply when Team A
	public Material TeamB; //Material to apply when Team B
	/// <summary>
	/// One entry per upgrade level, which the demo lists by index from 0.
	/// </summary>
	public List<CharacterAttribute> CharacterAttributes;
}
