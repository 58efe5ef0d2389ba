using UnityEngine;

public class Cell : MonoBehaviour
{

    //坐标转 行列
    ///<summary>
    ///行
    /// <summary>
    public int Row = 1;
    ///<summary>
    ///列
    /// <summary>
    public int Coll = 1;

    /// <summary>
    /// Assumes 0.64-unit cells with rows going down along negative y. Casting truncates toward
    /// zero, so y = -1.0 gives row 1.
    /// </summary>
    public void PosToRowColl()
    {
        
        //同时求片出行和列，防止出错
        Row = -(int)(transform.localPosition.y / MapController.BLOCK_SIZE);
        Coll = (int)(transform.localPosition.x / MapController.BLOCK_SIZE);
    }
}
