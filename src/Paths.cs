/*
 * Sends target around five fixed waypoints on a closed curve every four seconds, looping forever
 * at constant speed and turning to face along the path.
 */
using DG.Tweening;
using UnityEngine;

public class Paths : MonoBehaviour
{
    public Vector3[] waypoints = new Vector3[]
    {
        new Vector3(4,2,6),
        new Vector3(8,6,14),
        new Vector3(4,6,14),
        new Vector3(0, 6, 6),
        new Vector3(-3, 0, 0),
    };



    public PathType pathType = PathType.CatmullRom;

    public Transform target;
    void Start()
    {
        target.DOPath(waypoints, 4f, pathType)
            .SetLoops(-1)
            .SetOptions(true)
            .SetEase(Ease.Linear)
            .SetLookAt(0.001f);
    }

}
