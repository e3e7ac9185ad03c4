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
        for (float i = 0, row = 0; row < Rows; i+=CellOffset, row++)
        {
            CellSumColumn = 0;
            for (float j = 0, column = 0; column < Columns; j+=CellOffset, column++)
            {
                GameObject main = Instantiate(Cell, Vector3.zero, ParentObj.rotation) as GameObject;
                main.tag = ParentObj.tag;

                if (((int)row + (int)column) % 2 == 1)
                {
                     main.GetComponent<MeshRenderer>().material = M1;
                }

                else
                {
                    main.GetComponent<MeshRenderer>().material = M2;
                }

                main.transform.SetParent(ParentObj);
                main.transform.localPosition = new Vector3(CellSumRows, 0, CellSumColumn);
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
