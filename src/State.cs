/*
 * Holds an integer index set in the inspector for other scripts to read.
 */
using UnityEngine;

public class State : MonoBehaviour
{
    public int IndexState;

}
