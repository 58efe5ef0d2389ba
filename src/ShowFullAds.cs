/*
 * Logs a message and clears the Ischeck flag when ShowFull is called.
 */
using UnityEngine;

public class ShowFullAds : MonoBehaviour {
    public bool Ischeck;
    public void ShowFull()
    {

        print("Show full");
        Ischeck = false;
    }
}
