/*
 * Runs a looping DOTween animation on the cube one second after start. Because Start is a
 * coroutine, the wait delays building the Sequence.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>Sequences combine multiple animations to create complex ones</summary>
public class Sequences : MonoBehaviour
{
    public Transform cube;
    public float duration = 4.0f;

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(1f);

        // Build up a Sequence
        Sequence s = DOTween.Sequence();
        // With duration 4, the cube moves +6 on X from its current position over 4 seconds.
        s.Append(cube.DOMoveX(6f, duration).SetRelative().SetEase(Ease.InOutQuad));
        // Inserted at time 0, the rotation runs 2 seconds out and 2 seconds back through the yoyo
        // loop, spanning the same 4 seconds as the move.
        s.Insert(0f, cube.DORotate(new Vector3(0f, 45f, 0f), duration / 2).SetEase(Ease.InQuad).SetLoops(2, LoopType.Yoyo));
        // The colour change starts at 2 seconds and ends at 4, the end of the sequence.
        s.Insert(duration / 2, cube.GetComponent<Renderer>().material.DOColor(Color.yellow, duration / 2));
        // -1 loops forever, and yoyo plays each pass in reverse after the forward one.
        s.SetLoops(-1, LoopType.Yoyo);
    }
}
