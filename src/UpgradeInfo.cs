using UnityEngine;

/// <summary>
/// Sits on an upgrade row and remembers which character, at which saved upgrade, the row shows.
/// </summary>
public class UpgradeInfo : MonoBehaviour
{
    public int characterId;
    public int upgradeid;
}
