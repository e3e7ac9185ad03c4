using UnityEngine;

/// <summary>
/// A character as GameMeta hands it out: its entry with the attributes of one upgrade level.
/// </summary>
public class CharacterMeta
{
    public string CharacterName;
    public CharacterAttribute CharacterAttributes;     //Stats of the requested upgrade level
    public GameObject Prefab;
    public Material TeamA; //Material to apply when Team A
    public Material TeamB; //Material to apply when Team B
}
