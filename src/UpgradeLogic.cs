using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Buys a character's next upgrade with gems and refreshes the row that asked for it.
/// </summary>
public class UpgradeLogic : MonoBehaviour
{
    /// <summary>
    /// UpgradeID is the level the row showed when its listener was set; the saved level is used
    /// instead, so pressing again buys the level after. Too few gems changes nothing.
    /// </summary>
    public void Upgrade(int CharacterID, int UpgradeID, Text GemsText, Button UpgradeButton)
    {
        SavedCharacter Saved = SaveData.Instance.CharacterIDs.Find(c => c.CharacterID == CharacterID);
        if (Saved == null || !GameMeta.IsUpgradeAvailable(CharacterID))
        {
            return;
        }

        int Price = GameMeta.GetCharacterMeta(CharacterID, Saved.UpgradeID + 1).CharacterAttributes.GemsPrice;
        if (SaveData.Instance.Gems < Price)
        {
            Debug.Log("Not enough gems: " + Price + " needed, " + SaveData.Instance.Gems + " held");
            return;
        }

        SaveData.Instance.Gems -= Price;
        Saved.UpgradeID += 1;
        GSF_SaveLoad.SaveProgress();

        GemsText.text = SaveData.Instance.Gems.ToString();

        UpgradeInfo Info = UpgradeButton.GetComponentInParent<UpgradeInfo>();
        if (Info != null)
        {
            Info.upgradeid = Saved.UpgradeID;
        }

        // The button shows the next price, or MAX once the last level is bought, as UpgradeCharacters does.
        if (GameMeta.IsUpgradeAvailable(CharacterID))
        {
            UpgradeButton.GetComponentInChildren<Text>().text = GameMeta.GetCharacterMeta(CharacterID, Saved.UpgradeID + 1).CharacterAttributes.GemsPrice.ToString();
        }
        else
        {
            UpgradeButton.interactable = false;
            UpgradeButton.GetComponentInChildren<Text>().text = "MAX";
        }
    }
}
