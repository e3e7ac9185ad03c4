/*
 * Builds the upgrade screen. Start creates one entry from Prefab under parent for each meta entry,
 * collects its button and UpgradeInfo, shows the gem count and then wires each button. Characters
 * that can still upgrade show the next level's gem price and call UpgradeLogic.Upgrade on click;
 * the rest are disabled and read MAX.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeCharacters : MonoBehaviour {

    [Header("Class Buttons")]
    public List<Button> ClassButtons;
    [Header("Info Setting")]
    public List<UpgradeInfo> Info;
    [Header("")]
    public UpgradeLogic upgrade;

    public Transform parent;

    public GameObject Prefab;
    public float offset;
    public Text GemsText;

    /// <summary>
    /// Set by the first Awake only; later instances leave it pointing at the first.
    /// </summary>
    public static UpgradeCharacters Instance { get; set; }
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    // Use this for initialization
    void Start () {
        for (int i = 0; i < GameMeta.GetMetaList().Count; i++)
        {
            if (i >= 1 )
            {
                // Placed at Info[i-1]'s position, which is the entry from the previous pass only
                // if Info starts empty.
                GameObject tmp = Instantiate(Prefab, Info [i-1].transform.position, Quaternion.identity, parent);
                ClassButtons.Add(tmp.GetComponentInChildren<Button>());
                Info.Add(tmp.GetComponent<UpgradeInfo>());
            }
            else
            {
                GameObject tmp = Instantiate(Prefab,  parent);
                ClassButtons.Add(tmp.GetComponentInChildren<Button>());
                Info.Add(tmp.GetComponent<UpgradeInfo>());
            }
        }

        GemsText.text = SaveData.Instance.Gems.ToString();
        SetListener();
    }

    void SetListener()
    {
        // Button i is tied to SaveData.CharacterIDs[i], so SaveData must hold at least as many
        // entries as there are buttons.
        for (int i = 0; i < ClassButtons.Count; i++)
        {
            int characterId = SaveData.Instance.CharacterIDs[i].CharacterID;
            int upgradeId = SaveData.Instance.CharacterIDs[i].UpgradeID;
            if (GameMeta.IsUpgradeAvailable(characterId) == true)
            {
                Button tmpButton = ClassButtons[i];
                // Shows the gem price of the next upgrade level, upgradeId + 1, and only does so when
                // an upgrade is available.
                ClassButtons[i].GetComponentInChildren<Text>().text = (GameMeta.GetCharacterMeta(characterId, upgradeId + 1).CharacterAttributes.GemsPrice).ToString();
                ClassButtons[i].onClick.AddListener(delegate { upgrade.Upgrade(characterId, upgradeId, GemsText, tmpButton); });
            }
            else
            {
                ClassButtons[i].interactable = false;
                ClassButtons[i].GetComponentInChildren<Text>().text = "MAX";
            }

            Info[i].characterId = characterId;
            Info[i].upgradeid = upgradeId;

        }
    }

}
