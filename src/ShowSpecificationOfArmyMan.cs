/*
 * Displays a character's damage, speed and health for a given upgrade. It also makes that
 * character the one GameManager will place, together with its id, upgrade id and coin price.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowSpecificationOfArmyMan : MonoBehaviour {

    public Text damage;
    public Text speed;
    public Text health;
    public Text damageRate;
    public GameObject prefab_to_Instantiate;
	
	public void ShowSpecification(int characterid,int upgradeid){
        CharacterMeta meta = GameMeta.GetCharacterMeta(characterid, upgradeid);

        damage.text = meta.CharacterAttributes.Damage.ToString();
        speed.text = meta.CharacterAttributes.Speed.ToString();
        health.text = meta.CharacterAttributes.Health.ToString();
        prefab_to_Instantiate = GameMeta.GetMetaList()[characterid].Prefab;

        GameManager.Instance.Prefab_to_Instantiate = prefab_to_Instantiate;
        GameManager.Instance.MetaOfPlayer = meta;
        GameManager.Instance.characterId = characterid;
        GameManager.Instance.PriceOfObjectToInstantiate = meta.CharacterAttributes.CoinsPrice;
        GameManager.Instance.UpgradeId = upgradeid;

    }
	
	/// <summary>
	/// The overload without ids only writes a log message and leaves GameManager unchanged.
	/// </summary>
	public void ShowSpecification(){
		Debug.Log("Unlock First");
    }
}
