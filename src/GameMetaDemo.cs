/*
 * Demo behaviour that replaces the save data and loads progress, writes each entry of GameMeta's
 * list into a UI Text, and offers public methods that log meta lookups by character ID.
 * GetCompleteMeta runs before GameMeta.InitializeMetaList in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameMetaDemo : MonoBehaviour
{

	public Text LogText;
	// Use this for initialization
	void Start ()
	{
		
		InitializeGame();
		
		GetCompleteMeta();
		
		GameMeta.InitializeMetaList();
		
	}
	
	/// <summary>
	/// Unlike the splash screen's version, this sets no initialized flag, so each Start makes a new
	/// SaveData and reloads progress.
	/// </summary>
	void InitializeGame(){ //First load
		
		SaveData.Instance = new SaveData();

		GSF_SaveLoad.LoadProgress();
		
	}
	
	public void IsUpgradeAvailable(int CharID){
		Debug.Log(GameMeta.IsUpgradeAvailable(CharID));
	}
	

	
	public void GetSpecificCharacterMeta(int CharID){
		// The second argument is fixed at 1, and only the returned name is logged.
		CharacterMeta meta = GameMeta.GetCharacterMeta(CharID, 1);
		Debug.Log(meta.CharacterName);
	}


	
	/// <summary>
	/// Appends one rich-text block per list entry, so earlier LogText content is kept. Each block
	/// holds the index, name, types and rank, then the stats and prices for each attribute index j.
	/// For example, an entry with two attribute sets yields Upgrade Level (0) and Upgrade Level
	/// (1), then a closing brace and a blank line.
	/// </summary>
	void GetCompleteMeta ()
	{
		for (int i = 0; i < GameMeta.GetMetaList().Count; i++) {
			LogText.text += "{" ;
			LogText.text += "("+"<color=black>"+i+"</color>"+")" + " Name : " + "<color=black>"+ GameMeta.GetMetaList()[i].CharacterName + "</color>" + ", ";
			LogText.text += "Character Type : " + "<color=black>" + GameMeta.GetMetaList()[i].CharacterType + "</color>" + ", ";
			LogText.text += "Purchase Type : " + "<color=black>" + GameMeta.GetMetaList()[i].PurchaseType + "</color>" + ", ";
			LogText.text += "Required Rank : " + "<color=black>" + GameMeta.GetMetaList()[i].RequiredRank + "</color>" + ", ";
			
			
			for (int j = 0; j < GameMeta.GetMetaList()[i].CharacterAttributes.Count; j++) {
				LogText.text += "Upgrade Level (" + "<color=black>" + j + "</color>" + ")";
				LogText.text += "Health : " + "<color=black>" + GameMeta.GetMetaList()[i].CharacterAttributes[j].Health + "</color>" + ", ";
				LogText.text += "Damage : " + "<color=black>" + GameMeta.GetMetaList()[i].CharacterAttributes[j].Damage + "</color>" + ", ";
				LogText.text += "Speed : " + "<color=black>" + GameMeta.GetMetaList()[i].CharacterAttributes[j].Speed + "</color>" + ", ";
				LogText.text += "Coins Price : " + "<color=black>" + GameMeta.GetMetaList()[i].CharacterAttributes[j].CoinsPrice + "</color>" + ", ";
				LogText.text += "Gems Price : " + "<color=black>" + GameMeta.GetMetaList()[i].CharacterAttributes[j].GemsPrice + "</color>" + ", ";
				
				
			}
			LogText.text += "}\n\n";
		}
	}
}
