/*
 * Each frame recomputes how far the main camera's centre may travel over a map sized from
 * GameController's block size, columns and rows. It then centres the camera on the player at z
 * -100, clamped to those limits.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {


    // 地图的边界
    public float Left;
    public float Right;
    public float Up;
    public float Down;

    Transform _cam;
    Vector3 newPos;

    // Use this for initialization
    void Start () {
        newPos.z = -100;
        _cam = Camera.main.transform;
    }

    // Update is called once per frame
    void Update () {

        var mapRight = GameController.Instance.BlockSize * GameController.Instance.NumCol;
        var mapBottom = -GameController.Instance.BlockSize * GameController.Instance.NumRow;
        // The map grows rightwards from x 0 and downwards from y 0. With orthographic size 5,
        // aspect 1.6, block 1, 20 columns and 12 rows, this gives Left 7, Right 13, Up -4 and Down
        // -8.
        Up = -Camera.main.orthographicSize + GameController.Instance.BlockSize;
        Down = mapBottom + Camera.main.orthographicSize - GameController.Instance.BlockSize;
        Left = Camera.main.orthographicSize * Camera.main.aspect - GameController.Instance.BlockSize;
        Right = mapRight - Camera.main.orthographicSize * Camera.main.aspect + GameController.Instance.BlockSize;


        MoveCamera(1);
    }
    
    //移动摄像头
    public void MoveCamera(int direct)
    {
        newPos = GameController.Instance.Player.transform.position;
        newPos.z = -100;
        

        //不要超出界限
        //左右界限
        if (newPos.x < Left)
        {
            newPos.x = Left;
        }
        // Right is checked after Left, so when the map is narrower than the view, x ends at Right.
        if (newPos.x > Right)
        {
            newPos.x = Right;
        }

        //上下界限
        if (newPos.y > Up)
        {
            newPos.y = Up;
        }
        if (newPos.y < Down)
        {
            newPos.y = Down;
        }

        _cam.position = newPos;

    }
}
