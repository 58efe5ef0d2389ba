/*
 * Holds a row, a column and an id on a scene object.
 */
using UnityEngine;

[System.Serializable]
public class CellInfor : MonoBehaviour
{
    public int Row;
    public int Coll;

    public int Id;
}
