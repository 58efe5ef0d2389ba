/*
 * Rotates Trans about z to the given angle while Arrow eases from the pivot toward half a unit
 * along the rotated x axis, closing a fraction of 5 times deltaTime of the gap each frame.
 * StartMoveArrow shows and recentres it; EndMove hides it.
 */
using UnityEngine;

public class ArrowControl : MonoBehaviour {
    public Transform Trans;
    public Transform Arrow;
    public void StartMoveArrow(float angle) {
        Arrow.gameObject.SetActive(true);
        Trans.eulerAngles = new Vector3(0,0,angle);
        Arrow.localPosition = Vector2.zero;
    }

    public void MoveArrow(float angle) {
        Trans.eulerAngles = new Vector3(0, 0, angle);
        Arrow.localPosition = Vector3.Lerp(Arrow.localPosition, Vector3.right/2, Time.deltaTime*5.0f);
    }

    public void EndMove() {
        Arrow.gameObject.SetActive(false);
    }
}
