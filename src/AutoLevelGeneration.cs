/*
 * Populates the opponent side of a level with randomly chosen, randomly upgraded NPCs when not in
 * sandbox mode. Start maps the grid's first 24×18 children into Childs in row-major order and
 * collects the indices inside the MinX/MinY bounds. It then picks cells until the current level's
 * numberOfNPC are placed. Each placement adds the character's coin price to
 * GameManager.placedAmount, which Start resets to zero first.
 */
using System.Collections.Generic;
using UnityEngine;

public class AutoLevelGeneration : MonoBehaviour {

    [System.Serializable]
    public struct Levels{
        public int numberOfNPC;
        public int minimumRangeOfUpgrade;
        public int maximumRangeOfUpgrade;
        [Range(5,50)]public int RangeOfNPCToSpawnInLevelFromMeta;

    }

    public List<Levels> Level = new List<Levels>();
    List<int> usedCells = new List<int>();
    List<int> MetaNumber = new List<int>();

    /// <summary>
    /// x and y hold the inclusive lowest and highest row index of the restricted area; MinY does
    /// the same for columns.
    /// </summary>
    public Vector2 MinX;
    public Vector2 MinY;

    public NPCTeams Team = NPCTeams.TeamA; 
    public GameObject Grid;
    public Transform OponentTeamNPCGameObject;
    private GameObject Obj;
    GameObject[,] Childs = new GameObject[24, 18];
    List<int> LimitData = new List<int>();
    

    // Use this for initialization
    void Start()
    {
        GameManager.Instance.placedAmount = 0;
        if (!GameManager.Instance.Sandbox)
        {
            int Count = Grid.transform.childCount;
            int childIndex = 0;
            for (int i = 0; i < 24; i++)
            {
                for (int j = 0; j < 18; j++)
                {
                    Childs[i, j] = Grid.transform.GetChild(childIndex).gameObject;
                    // Example: MinX (2,5) and MinY (0,3) keep rows 2 to 5 and columns 0 to 3,
                    // whose indices are i*18+j, such as 36 for row 2, column 0.
                    if (i >= MinX.x && i <= MinX.y && j >= MinY.x && j <= MinY.y)
                    {
                        LimitData.Add(childIndex);

                    }
                    childIndex++;
                }
            }
            
            // To Keep Track Of Number of units,
            int n = 0;

            //To Keep Track Of number of units to place,
            int numberToPlace = Level[GameManager.Instance.CurrentLevel - 1].numberOfNPC;

            //To Set Upgrade Limits,
            int upgradeAvailable_startRange = Level [GameManager.Instance.CurrentLevel - 1].minimumRangeOfUpgrade;
            int upgradeAvailable_endRange = Level[GameManager.Instance.CurrentLevel - 1].maximumRangeOfUpgrade;
            int MetaRange = Level [GameManager.Instance.CurrentLevel - 1].RangeOfNPCToSpawnInLevelFromMeta;

            while (n < numberToPlace)
            {
                int GridNumber;
                // Levels 1 to 5 draw only from the restricted cells; later levels draw from every
                // child of Grid.
                if (GameManager.Instance.CurrentLevel - 1 < 5)
                {
                    int limitIndex = Random.Range(0, LimitData.Count);
                    GridNumber = LimitData[limitIndex];
                }
                else
                {
                    GridNumber = Random.Range(0, Count);
                }

                // A used cell is skipped without counting, so the loop repeats until enough
                // distinct cells are found and needs at least numberToPlace candidate cells to
                // finish.
                if (!usedCells.Contains(GridNumber))
                {
                    int TotalNumberOfNPC = GameMeta.GetMetaList().Count;
                    int characterIndex = Random.Range(0, TotalNumberOfNPC);

                    // Integer Random.Range excludes its upper bound, so characterIndex runs 0 to
                    // count-1 and is kept only when at most MetaRange; MetaRange 5 accepts indices
                    // 0 to 5.
                    if(characterIndex <= MetaRange)
                    {
                        n++;
                        usedCells.Add(GridNumber);
                        MetaNumber.Add(characterIndex);
                        // The integer overload excludes maximumRangeOfUpgrade itself, so min 0 and
                        // max 3 give upgrade 0, 1 or 2.
                        int RandomNumberOfUpgradeNumber = Random.Range(upgradeAvailable_startRange, upgradeAvailable_endRange);
                        GameManager.Instance.placedAmount += GameMeta.GetCharacterMeta(characterIndex, RandomNumberOfUpgradeNumber).CharacterAttributes.CoinsPrice;
                        Obj = Instantiate(GameMeta.GetCharacterMeta(characterIndex, RandomNumberOfUpgradeNumber).Prefab, Grid.transform.GetChild(GridNumber).position, Quaternion.identity, OponentTeamNPCGameObject);
                        
                        NPCBehaviour behaviour = Obj.GetComponent<NPCBehaviour>();
                        behaviour.CharacterId = characterIndex;
                        behaviour.UpgradeId = RandomNumberOfUpgradeNumber;

                        foreach (NPCBehaviour npc in Obj.GetComponentsInChildren<NPCBehaviour>()) npc.Team = Team;
                    }
                    
                }
            }
        }

    }

}
