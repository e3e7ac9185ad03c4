using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

[ExecuteInEditMode]
public class GridGeneration : MonoBehaviour {

   
    #region Grid Values
    public Transform Parent;
    public float Rows, Columns;
    public float CellOffset;
    public GameObject Cell;
    public Material TeamAM1,TeamAM2;
    #endregion

	
   void GenerateGrid(Transform ParentObj,bool isPlayer,Material M1, Material M2)
    {
        float CellSumRows = 0;
        float CellSumColumn;

        // Counted by row and column, as a running sum of a fractional offset can fall short of
        // the limit.
        for (float row = 0; row < Rows; row++)
        {
            CellSumColumn = 0;
            for (float column = 0; column < Columns; column++)
            {
                GameObject newCell = Instantiate(Cell, Vector3.zero, ParentObj.rotation);
                newCell.tag = ParentObj.tag;

                if (((int)row + (int)column) % 2 == 1)
                {
                     newCell.GetComponent<MeshRenderer>().material = M1;
                }

                else
                {
                    newCell.GetComponent<MeshRenderer>().material = M2;
                }

                newCell.transform.SetParent(ParentObj);
                newCell.transform.localPosition = new Vector3(CellSumRows, 0, CellSumColumn);
                CellSumColumn += CellOffset;
            }
            CellSumRows += CellOffset;
        }

    }

    public void GenerateGrid()
    {

        GenerateGrid(Parent,true,TeamAM1,TeamAM2  );

    }
   

}
