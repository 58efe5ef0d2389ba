/*
 * Shows and switches between two player styles stored in the "PlayerStyle" preference: 0 shows the
 * first sprite and name, and any other value shows the second.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerStyle : MonoBehaviour
{
    public Sprite ImgStyle1;
    public Sprite ImgStyle2;
    public Image CharView;
    public Text CharacterName;

    void Start()
    {
        if (PlayerPrefs.GetInt("PlayerStyle") == 0)
        {
            CharView.sprite = ImgStyle1;
            CharacterName.text = "海盗国王";
        }
        else if (PlayerPrefs.GetInt("PlayerStyle") != 0)
        {
            CharView.sprite = ImgStyle2;
            CharacterName.text = "番茄男孩";
        }
        CharView.SetNativeSize();
    }

    public void ButtonBack()
    {
        // Flips the stored style between 0 and 1 and updates the preview to match; SetNativeSize
        // then resizes the image to the new sprite.
        if (PlayerPrefs.GetInt("PlayerStyle") == 0)
        {
            PlayerPrefs.SetInt("PlayerStyle", 1);
            CharacterName.text = "番茄男孩";
            CharView.sprite = ImgStyle2;
        }
        else
        {
            PlayerPrefs.SetInt("PlayerStyle", 0);
            CharView.sprite = ImgStyle1;
            CharacterName.text = "海盗国王";
        }
        CharView.SetNativeSize();
    }
}
