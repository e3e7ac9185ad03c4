/*
 * Connects each class button to show the specification of the SaveData character at the same
 * index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ClassContainer : MonoBehaviour {
    [Header("Class Buttons")]
    public List<Button> ClassButtons;
    [Header("")]
    public ShowSpecificationOfArmyMan specification;

    public void SetListener()
    {
        for (int i = 0; i < ClassButtons.Count; i++)
        {
            // Declared inside the loop, so each delegate captures its own pair instead of the last
            // iteration's values.
            int id;
            int upgradeid;

            id = SaveData.Instance.CharacterIDs[i].CharacterID;
            upgradeid = SaveData.Instance.CharacterIDs[i].UpgradeID;

            ClassButtons[i].onClick.AddListener(delegate { specification.ShowSpecification(id, upgradeid); });
        }   
    }
}
