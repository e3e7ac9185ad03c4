/*
 * Drives one unit button. Start fills its image, price, health and name from the meta for
 * characterId and UpgradeId, which must be set before Start runs. Pressing toggles the spawner UI
 * once, selects this unit for placement in GameManager and highlights it while clearing its
 * siblings' highlights. Releasing toggles the UI again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShowImageOnButtons : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public NPCTeams Team = NPCTeams.TeamA;

    public Sprite picture;
    public Image img;

    public int characterId;
    public int UpgradeId;
    public int x;

    public GameObject Locked;

    public Text PriceTextBox;
    public Text Health;
    public Text Name;
    public GameObject Highlighter;
    public List<GameObject> Siblings;

    bool _pressed;
    /// <summary>
    /// Set by each pointer event and cleared by Update after it reacts, so each press and each
    /// release is handled on one frame only.
    /// </summary>
    bool Once = false;

    // Use this for initialization
    void Start()
    {
        img.sprite = picture;

        PriceTextBox.text = GameMeta.GetCharacterMeta(characterId, UpgradeId).CharacterAttributes.CoinsPrice.ToString();
        Health.text = GameMeta.GetCharacterMeta(characterId, UpgradeId).CharacterAttributes.Health.ToString();
        Name.text = (GameMeta.GetCharacterMeta(characterId, UpgradeId).CharacterName).ToString();


    }

    //Instantiating the object on button..
    public void Onclick()
    {
        // Prefab comes from the base meta entry, while MetaOfPlayer uses the chosen upgrade.
        GameManager.Instance.Prefab_to_Instantiate = GameMeta.GetMetaList()[characterId].Prefab;
        GameManager.Instance.MetaOfPlayer = GameMeta.GetCharacterMeta(characterId, UpgradeId );
        GameManager.Instance.PlacingTeam = Team;

        foreach(var gm in Siblings)
        {
            gm.GetComponent<ShowImageOnButtons>().Highlighter.SetActive(false);
        }
        Highlighter.SetActive(true);

    }
    public void ToogleUI()
    {
        NPCSpawner.Instance.ToggleUI(); 

    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Once = true;
        _pressed = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Once = true;
        _pressed = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (_pressed)
        {
            if(Once == true)
            {
                ToogleUI();
                Onclick();
                Once = false;
            }
       
        }

        else if (!_pressed && Once == true)
        {
                ToogleUI();
                Once = false;

            
        }
    }



}
