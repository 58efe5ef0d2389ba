/*
 * A shop button that buys one consumable for 200 coins. SingleUseType picks the PlayerPrefs key
 * for the item's stock count, which the label shows; spending goes through ShopController and a
 * shortfall shows WarningScript.
 */
using UnityEngine;
using UnityEngine.UI;

public class SingleUseItem : MonoBehaviour
{
    public SingleUseTypes SingleUseType;
    public Button ButtonCong;
    public Text View;
    // Start is called before the first frame update
    void Start()
    {
        if (SingleUseType == SingleUseTypes.NhinXuyen)
        {
            View.text = PlayerPrefs.GetInt("XuyenThau").ToString();
        }
        else if (SingleUseType == SingleUseTypes.DongBang)
        {
            View.text = PlayerPrefs.GetInt("DongBang").ToString();
        }

        ButtonCong.onClick.AddListener(ButtonCongClick);
    }

    private void ButtonCongClick()
    {
        SoundController.Ins.PlaySoundEffect(0);
        // Price check and deduction use ShopController, so its instance must exist in the scene
        // before the button is clicked.
        if (ShopController.Instance.GetTotalCoin() >= 200)
        {
            if (SingleUseType == SingleUseTypes.NhinXuyen)
            {
                ShopController.Instance.AddToTotalCoin(-200);

                // Stock is stored as an int under this key and increased by one per purchase.
                PlayerPrefs.SetInt("XuyenThau", PlayerPrefs.GetInt("XuyenThau") + 1);
                View.text = PlayerPrefs.GetInt("XuyenThau").ToString();
                ShopController.Instance.UpdateTotalCoin();
            }
            else if (SingleUseType == SingleUseTypes.DongBang)
            {
                ShopController.Instance.AddToTotalCoin(-200);

                PlayerPrefs.SetInt("DongBang", PlayerPrefs.GetInt("DongBang") + 1);
                View.text = PlayerPrefs.GetInt("DongBang").ToString();
                ShopController.Instance.UpdateTotalCoin();
            }
        }
        else { WarningScript.Instance.Show("金币不足!"); }
       
    }
}
