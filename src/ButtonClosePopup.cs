/*
 * Closing the popup loads the "Home" scene, replacing the current one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonClosePopup : MonoBehaviour {
    public void ButtonCloseClick() {
        SceneManager.LoadScene("Home");
    }
}
