/*
 * Loads the rank and character tables from XML text assets once, keeps them in a single instance
 * that survives scene loads, and tracks the player's rank as XP is added. Awake registers
 * Instance; Start parses ranks and characters, then copies the saved rank. AddXp adds to SaveData,
 * promotes along the ordered Ranks list and saves. Pausing or quitting schedules one local
 * reminder six hours ahead, replacing the previous one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using VoxelBusters.NativePlugins;
using System;

public class MetaData : MonoBehaviour
{
    /// <summary>
    /// Filled by CacheRankData in file order; CalculateRank treats that order as the promotion
    /// ladder, each entry's RequiredXP being the cost of reaching it.
    /// </summary>
    [Header("Player Meta", order = 1)]
    public List<PlayerRanks> Ranks = new List<PlayerRanks>();
    public TextAsset RankData;

    /// <summary>
    /// Copy of SaveData.Instance.CurrentRank, refreshed by CachePlayerRank; CalculateRank and the
    /// getters compare against this copy.
    /// </summary>
    public Rank CurrentRank;

    [Header("Character Meta", order = 2)]
    [Header("Orcs", order = 3)]
    public List<CharactersMeta> Orcs = new List<CharactersMeta>();
    /// <summary>
    /// Each child node needs name, index, price, hp, xp and rank elements; the Knights and
    /// Skeletons assets share this layout.
    /// </summary>
    public TextAsset OrcsData;

    [Header("Knights Meta", order = 2)]
    [Header("Knights", order = 3)]
    public List<CharactersMeta> Knights = new List<CharactersMeta>();
    public TextAsset KnightsData;

    [Header("Skeletons Meta", order = 2)]
    [Header("Skeletons", order = 3)]
    public List<CharactersMeta> Skeletons = new List<CharactersMeta>();
    public TextAsset SkeletonsData;

    public CellProperties TempCharacter;

    /// <summary>
    /// Set by the first instance's Awake; later duplicates destroy themselves.
    /// </summary>
    public static MetaData Instance { get; private set; }

    #region Properties
    private NotificationType m_notificationType;
    private int NextRankXP;
    private string RankName;
    private Sprite Badge;
    #endregion

    /// <summary>
    /// Create Notification with required notifications.
    /// </summary>
    /// <returns>The notification.</returns>
    private CrossPlatformNotification CreateNotification(long _fireAfterSec, 
                                      eNotificationRepeatInterval _repeatInterval)
    {
        // Platform specific properties for both iOS and Android goes here.
        IDictionary _customProperties   = new Dictionary<string, string>
        {
            { "data", "reminder_orcs" },
        };

        CrossPlatformNotification.iOSSpecificProperties _iosOptions = new CrossPlatformNotification.iOSSpecificProperties
        {
            HasAction   = true,
            AlertAction = "Battle Now !"
        };

        CrossPlatformNotification.AndroidSpecificProperties _androidOptions = new CrossPlatformNotification.AndroidSpecificProperties
        {
            ContentTitle    = "Ultimate Epic Battle",
            TickerText      = "Hey Warlord ! Your army needs you !",
            LargeIcon       = "icon.png",
        };

        // Return cross platform notification
        return new CrossPlatformNotification
        {
            AlertBody           = "Hey Warlord ! Your army needs you !",
            FireDate            = DateTime.Now.AddSeconds(_fireAfterSec),
            RepeatInterval      = _repeatInterval,
            UserInfo            = _customProperties,
            SoundName           = "Sound.wav",

            iOSProperties       = _iosOptions,
            AndroidProperties   = _androidOptions,
        };
    }

    // The reminder scheduled last, replaced by the next one
    private string ReminderID;

    /// <summary>
    /// Unity passes true when the app goes to the background; only that case schedules a reminder.
    /// </summary>
    private void OnApplicationPause(bool pauseState)
    {
        if (pauseState)
        {
            // 6*60*60 seconds is six hours; FireDate is the local time now plus that.
            CrossPlatformNotification _notification = CreateNotification((6*60*60), eNotificationRepeatInterval.NONE);

            // Schedule notification
            if (ReminderID != null) NPBinding.NotificationService.CancelLocalNotification(ReminderID);
            // Keeps the service's ID so the next pause or quit cancels this reminder before
            // scheduling another.
            ReminderID = NPBinding.NotificationService.ScheduleLocalNotification(_notification); 
        }
    }

    private void OnApplicationQuit()
    {
        CrossPlatformNotification _notification = CreateNotification((6 * 60 * 60), eNotificationRepeatInterval.NONE);

        // Schedule notification
        if (ReminderID != null) NPBinding.NotificationService.CancelLocalNotification(ReminderID);
        ReminderID = NPBinding.NotificationService.ScheduleLocalNotification(_notification);
    }

    void Awake()
    {
        if (Instance != null) 
        { 
            // DestroyImmediate and return keep Instance pointing at the first copy, not this one.
            DestroyImmediate(gameObject); 
            return; 
        } 
        Instance = this; 
        DontDestroyOnLoad(gameObject); 
    }
     
	// Use this for initialization
	void Start ()
    {
        CacheRankData();
        // The identifier doubles as the folder under Database that this type's icons and prefabs
        // load from.
        CacheCharacterData(OrcsData, "Orcs", Orcs);
        CacheCharacterData(KnightsData, "Knights", Knights);
        CacheCharacterData(SkeletonsData, "Skeletons", Skeletons);
        CachePlayerRank();                  // promotion starts from the saved rank
	}

    /// <summary>
    /// Caches the name,id and prices of all the characters from XML file.
    /// </summary>
    /// <param name="File">File.</param>
    /// <param name="Identifier">Identifier.</param>
    /// <param name="Characters">Characters.</param>
    private void CacheCharacterData(TextAsset File, string Identifier, List<CharactersMeta> Characters)
    {
        XmlDocument _xmlDoc = new XmlDocument();
        // With no resolver, DTDs or external entities named in the text are not fetched.
        _xmlDoc.XmlResolver = null;
        _xmlDoc.LoadXml(File.text);

        // The last top-level node is the root, which skips a leading XML declaration; each of its
        // child nodes becomes one character.
        XmlNode xmlRoot = _xmlDoc.LastChild;
        for(int _inc = 0; _inc < xmlRoot.ChildNodes.Count; _inc++)
        {
            var xmlNode = xmlRoot.ChildNodes[_inc];

            // A missing element makes the indexer return null and InnerText throw; non-numeric
            // text fails int.Parse below.
            string _name = xmlNode["name"].InnerText;
            string _index = xmlNode["index"].InnerText;
            string _price = xmlNode["price"].InnerText;
            string _hp = xmlNode["hp"].InnerText;
            string _xp = xmlNode["xp"].InnerText;
            string _rank = xmlNode["rank"].InnerText;
            Rank _requiredRank = (Rank)System.Enum.Parse(typeof(Rank), _rank);

            // Assets load by path from identifier and index: Orcs with index 3 loads
            // Database/Orcs/3/Icon/A, Icon/B and Database/Orcs/3/Prefab/3; Resources.Load gives
            // null for a missing path.
            Characters.Add(new CharactersMeta(_name, int.Parse(_index), int.Parse(_price), int.Parse(_hp), int.Parse(_xp), 
                Resources.Load<Sprite>("Database/" + Identifier + "/" + _index + "/Icon/A"),
                Resources.Load<Sprite>("Database/" + Identifier + "/" + _index + "/Icon/B"),
                Resources.Load<GameObject>("Database/" + Identifier + "/" + _index + "/Prefab/" + _index),
                _requiredRank)
            );
        }
    }

    /// <summary>
    /// Caches the rank data.
    /// </summary>
    private void CacheRankData()
    {
        XmlDocument _xmlDoc = new XmlDocument();
        _xmlDoc.XmlResolver = null;
        _xmlDoc.LoadXml(RankData.text);

        XmlNode xmlRoot = _xmlDoc.LastChild;
        for(int _inc = 0; _inc < xmlRoot.ChildNodes.Count; _inc++)
        {
            var xmlNode = xmlRoot.ChildNodes[_inc];

            string indexNode = xmlNode["index"].InnerText;
            string nameNode = xmlNode["name"].InnerText;
            string requiredxpNode = xmlNode["requiredxp"].InnerText;
            string idNode = xmlNode["id"].InnerText;

            // id must name a Rank member, or Enum.Parse throws; index is stored and also picks the
            // icon path.
            Rank tempID = (Rank)System.Enum.Parse(typeof(Rank), idNode);

            Ranks.Add(new PlayerRanks(int.Parse(indexNode), nameNode, int.Parse(requiredxpNode), 
                Resources.Load<Sprite>("Database/RankSystem/Icons/" + indexNode), tempID));
        }
    }

    /// <summary>
    /// Called from other scripts to get the current rank.
    /// </summary>
    public void CachePlayerRank()
    {
        CurrentRank = SaveData.Instance.CurrentRank;
    }

    /// <summary>
    /// Adds the xp to the player to help in calculating the rank.
    /// </summary>
    /// <param name="Amount">Amount.</param>
    public void AddXp(int Amount)
    {
        // XP counts progress within the current rank: promotion subtracts the next rank's cost and
        // keeps the surplus.
        SaveData.Instance.XP += Amount;
        CalculateRank();
    }

    /// <summary>
    /// Calculates the rank.
    /// </summary>
    private void CalculateRank()
    {
        // Promotion can cascade in one call: CachePlayerRank moves CurrentRank up, so a later
        // iteration matches the new rank. With next costs 100 and 200 and 350 XP, the first step
        // leaves 250 and the second leaves 50.
        for (int _inc = 0; _inc < Ranks.Count; _inc++)
        {
            if(CurrentRank == Ranks[_inc].GameRank)
            {
                // Needs a next entry, so at the last rank XP just accumulates; an amount exactly
                // equal to the cost promotes with XP reset to 0.
                if(_inc + 1 < Ranks.Count && SaveData.Instance.XP > Ranks[_inc + 1].RequiredXP)
                {
                    SaveData.Instance.XP -= Ranks[_inc + 1].RequiredXP;
                    SaveData.Instance.CurrentRank = Ranks[_inc + 1].GameRank;
                }
                else if (_inc + 1 < Ranks.Count && SaveData.Instance.XP == Ranks[_inc + 1].RequiredXP)
                {
                    SaveData.Instance.XP = 0;
                    SaveData.Instance.CurrentRank = Ranks[_inc + 1].GameRank;
                }
                // Saves whenever the current rank is found, promoted or not.
                GSF_SaveLoad.SaveProgress();
                CachePlayerRank();
            }
        }
    }

    /// <summary>
    /// Gets the required XP for the next level.
    /// </summary>
    /// <returns>The required XP.</returns>
    public int GetRequiredXP()
    {
        
        for (int _inc = 0; _inc < Ranks.Count; _inc++)
        {
            if (CurrentRank == Ranks[_inc].GameRank)
            {
                // At the last rank there is no next entry, so NextRankXP keeps its earlier value.
                if(_inc != Ranks.Count - 1)
                {
                    NextRankXP = Ranks[_inc + 1].RequiredXP;
                }
            }
        }
        return NextRankXP;
    }

    /// <summary>
    /// Gets the name of the rank.
    /// </summary>
    /// <returns>The current rank name.</returns>
    public string GetCurrentRankName()
    {
        for (int _inc = 0; _inc < Ranks.Count; _inc++)
        {
            if (Ranks[_inc].GameRank == CurrentRank)
            {
                RankName = Ranks[_inc].RankName;
            }
        }
        return RankName;
    }

    public Sprite GetRankBadge(Rank rank)
    {
        for (int _inc = 0; _inc < Ranks.Count; _inc++)
        {
            if (Ranks[_inc].GameRank == rank)
            {
                Badge = Ranks[_inc].RankIcon;
            }
        }
        return Badge;
    }
}
