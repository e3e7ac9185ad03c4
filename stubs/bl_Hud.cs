// Stand-in for the bl_Hud HUD package (bl_Hud per unit, bl_HudManager drawing them): plain
// components holding what the game sets; nothing is drawn.
using System;
using UnityEngine;

// One unit's HUD entry.
public class bl_Hud : MonoBehaviour
{
    public bl_HudInfo HudInfo = new bl_HudInfo();
}

[Serializable]
public class bl_HudInfo
{
    // The unit the HUD follows and the upgrade number it shows.
    public Transform m_Target;
    public int m_UpgradeNumber;
}

// The scene's HUD renderer; the game only turns it off.
public class bl_HudManager : MonoBehaviour
{
}
