using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One roster entry: shows a character's stats, locks it by player rank outside sandbox, and stores
/// it as the current selection when clicked.
/// </summary>
public class CharacterButton : MonoBehaviour {
    BattlePlacement BP;                                         /* MAIN SCRIPT */
    public CharactersMeta CharacterProperties;                  /* CHARACTER PROPERTIES */

    public Text Name;                                           /* CHARACTER NAME */
    public Text Price;                                          /* CHARACTER PRICE IN COINS */
    public Text HP;                                             /* CHARACTER HEALTH */
    public Image Icon;                                          /* CHARACTER ICON */
    public GameObject LockedState;                              /* THIS OBJECT WILL BE ACTIVATED AND DEACTIVATED DEPENDS ON THE RANK OF THE PLAYER */
    public Image RankIcon;                                      /* RANK ICON */

    /// <summary>
    /// BP is found in Start, so SelectCharacter must not run before this button's Start.
    /// </summary>
    void Start() {

        BP = FindObjectOfType<BattlePlacement>();

    }


    /// <summary>        
    /// SetButtonProperties function to assign the character properties in the metadata asset to the inspector properties of the script
    /// </summary>
    public void SetButtonProperties(string Team) {

        // Relies on CharacterProperties having been filled by BattlePlacement before this call.
        Name.text = CharacterProperties.Name;
        Price.text = CharacterProperties.Price.ToString();
        HP.text = CharacterProperties.HP.ToString();

        // Team strings other than "TeamA" and "TeamB" leave the icon unchanged.
        switch (Team) {

            case "TeamA":
                Icon.sprite = CharacterProperties.IconA;
                break;
            case "TeamB":
                Icon.sprite = CharacterProperties.IconB;
                break;
        }

        /* These Conditions will decide if the current rank of the player resrticts the use of the units or not */

        if (GameManager.Instance.Sandbox) {

            LockedState.SetActive(false);
            gameObject.GetComponent<Button>().interactable = true;

        } else if (!GameManager.Instance.Sandbox) {

            // Ranks compare by their integer value; a unit is usable when its required rank is at
            // or below the player's current rank.
            if (CharacterProperties.RequiredRank <= SaveData.Instance.CurrentRank) {

                LockedState.SetActive(false);
                gameObject.GetComponent<Button>().interactable = true;

            } else {
                LockedState.SetActive(true);
                gameObject.GetComponent<Button>().interactable = false;
                RankIcon.sprite = MetaData.Instance.GetRankBadge(CharacterProperties.RequiredRank);

            }

        }

    }
    /// <summary>
    /// Selecting character units which can be dropped    
    /// </summary>
    public void SelectCharacter() {

        // The outline is reparented to this button and stretched 6 units wider and 8 taller on
        // each side to frame it.
        BP.OutlineObject.transform.SetParent(gameObject.transform);
        BP.OutlineObject.GetComponent<RectTransform>().offsetMin = new Vector2(-6,-8);
        BP.OutlineObject.GetComponent<RectTransform>().offsetMax = new Vector2(6, 8);
        BP.OutlineObject.SetActive(true);
        AddtoSelection();

    }
    /// <summary>
    /// Saving the selected unit properties for drop to the tempcharacter object in the meta data script
    /// </summary>
    private void AddtoSelection() {
        MetaData.Instance.TempCharacter.Price = CharacterProperties.Price;
        MetaData.Instance.TempCharacter.Icon = Icon.sprite;
        MetaData.Instance.TempCharacter.HP = CharacterProperties.HP;
        MetaData.Instance.TempCharacter.RewardXP = CharacterProperties.RewardXP;
        // ObjPrefab is set last; cells treat a non-null ObjPrefab as a live selection.
        MetaData.Instance.TempCharacter.ObjPrefab = CharacterProperties.Prefab;
    }
}
