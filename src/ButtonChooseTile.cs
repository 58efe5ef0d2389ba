using UnityEngine;
using UnityEngine.UI;

public class ButtonChooseTile : MonoBehaviour {
    public string TileName;
    /// <summary>
    /// Saves this button's TileName under "Tile" in PlayerPrefs on click.
    /// </summary>
    void Start() {
        GetComponent<Button>().onClick.AddListener(ButtonClick);
    }

    private void ButtonClick() {
        PlayerPrefs.SetString("Tile",TileName);
    }
}
