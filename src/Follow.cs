/*
 * Eases this object toward the target over two seconds with one tween that is kept alive after
 * finishing and retargeted whenever the target moves.
 */
using DG.Tweening;
using UnityEngine;

public class Follow : MonoBehaviour {

    public Transform target;
    Vector3 targetLastPos = Vector3.zero;

    Tweener tween;

    // Use this for initialization
    void Start () {

        tween = transform.DOMove(target.position, 2f).SetAutoKill(false);
        targetLastPos = target.position;
    }

    // Update is called once per frame
    void Update () {

        if (targetLastPos == target.position)
            return;

        // Restarts the tween from the current position with a fresh two seconds.
        tween.ChangeEndValue(target.position, true).Restart();
        targetLastPos = target.position;
    }
}
