/*
 * Handles the plus and minus buttons for one shop upgrade, selected by PowerType. Each press plays
 * a click sound and changes the matching level stored in ShopController.Instance. It charges or
 * refunds that level's price against the coin total and updates the row of PowerImg slots. Levels
 * rise to at most 5; BombSize and NumBomb cannot drop below 1, and Speed and Time cannot drop
 * below 0. The coin display is refreshed after every press, even when a WarningScript message
 * blocks the change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PowerScript : MonoBehaviour
{
    public PowerTypes PowerType;
    /// <summary>
    /// Slot i shows OnImg while the level is above i, so at least five slots are indexed.
    /// </summary>
    public List<Image> PowerImg;
    public Button ButtonSub;
    public Button ButtonAdd;
    public Sprite OnImg;
    public Sprite OffImg;

    private void Start()
    {
        ButtonSub.onClick.AddListener(ButtonSubClicked);
        ButtonAdd.onClick.AddListener(ButtonAddClicked);
    }

    /// <summary>
    /// Lights the slot at the current level before incrementing: at level 2, PowerImg[2] turns on
    /// and the level becomes 3. A purchase needs the price to be no more than GetTotalCoin().
    /// </summary>
    private void ButtonAddClicked()
    {
        SoundController.Ins.PlaySoundEffect(0);
        switch (PowerType)
        {
            case PowerTypes.BombSize:
                // The cap is checked before the coins, so a maxed level shows the cap warning even
                // when coins are short.
                if (ShopController.Instance.BombSize < 5)
                {
                    if (ShopController.Instance.BombSizePrice <= ShopController.Instance.GetTotalCoin())
                    {
                        ShopController.Instance.AddToTotalCoin(-ShopController.Instance.BombSizePrice);
                        PowerImg[ShopController.Instance.BombSize].sprite = OnImg;
                        ShopController.Instance.BombSize++;
                    }
                    else
                    {
                        WarningScript.Instance.Show("金币不足!");
                    }
                }
                else
                {
                    WarningScript.Instance.Show("不能再高了!");
                }
                break;
            case PowerTypes.Speed:
                if (ShopController.Instance.Speed < 5)
                {
                    if (ShopController.Instance.SpeedPrice <= ShopController.Instance.GetTotalCoin())
                    {
                        ShopController.Instance.AddToTotalCoin(-ShopController.Instance.SpeedPrice);
                        PowerImg[ShopController.Instance.Speed].sprite = OnImg;
                        ShopController.Instance.Speed++;
                    }
                    else
                    {
                        WarningScript.Instance.Show("金币不足!");
                    }
                }
                else
                {
                    WarningScript.Instance.Show("不能再高了!");
                }
                break;

            case PowerTypes.Time:
                if (ShopController.Instance.Time < 5)
                {
                    if (ShopController.Instance.TimePrice <= ShopController.Instance.GetTotalCoin())
                    {
                        ShopController.Instance.AddToTotalCoin(-ShopController.Instance.TimePrice);
                        PowerImg[ShopController.Instance.Time].sprite = OnImg;
                        ShopController.Instance.Time++;
                    }
                    else
                    {
                        WarningScript.Instance.Show("金币不足!");
                    }
                }
                else
                {
                    WarningScript.Instance.Show("不能再高了!");
                }
                break;

            case PowerTypes.NumBom:
                if (ShopController.Instance.NumBomb < 5)
                {
                    if (ShopController.Instance.NumBombPrice <= ShopController.Instance.GetTotalCoin())
                    {
                        ShopController.Instance.AddToTotalCoin(-ShopController.Instance.NumBombPrice);
                        PowerImg[ShopController.Instance.NumBomb].sprite = OnImg;
                        ShopController.Instance.NumBomb++;
                    }
                    else
                    {
                        WarningScript.Instance.Show("金币不足!");
                    }
                }
                else
                {
                    WarningScript.Instance.Show("不能再高了!");
                }
                break;
        }
        // Runs after every case, so the coin text is refreshed even when the purchase was refused.
        ShopController.Instance.UpdateTotalCoin();
    }

    /// <summary>
    /// Mirrors ButtonAddClicked but decrements first and then dims the slot at the new level. From
    /// level 3 the level drops to 2 and PowerImg[2] turns off, and the current price is refunded in
    /// full.
    /// </summary>
    private void ButtonSubClicked()
    {
        SoundController.Ins.PlaySoundEffect(0);
        switch (PowerType)
        {
            case PowerTypes.BombSize:
                // BombSize keeps a floor of 1, unlike Speed and Time, which may reach 0.
                if (ShopController.Instance.BombSize > 1)
                {
                    ShopController.Instance.AddToTotalCoin(ShopController.Instance.BombSizePrice);
                    ShopController.Instance.BombSize--;
                    PowerImg[ShopController.Instance.BombSize].sprite = OffImg;
                }
                else
                {
                    WarningScript.Instance.Show("不能再低了!");
                }
                break;
            case PowerTypes.Speed:
                if (ShopController.Instance.Speed > 0)
                {
                    ShopController.Instance.AddToTotalCoin(ShopController.Instance.SpeedPrice);
                    ShopController.Instance.Speed--;
                    PowerImg[ShopController.Instance.Speed].sprite = OffImg;
                }
                else
                {
                    WarningScript.Instance.Show("不能再低了!");
                }
                break;
            case PowerTypes.Time:
                if (ShopController.Instance.Time > 0)
                {
                    ShopController.Instance.AddToTotalCoin(ShopController.Instance.TimePrice);
                    ShopController.Instance.Time--;
                    PowerImg[ShopController.Instance.Time].sprite = OffImg;
                }
                else
                {
                    WarningScript.Instance.Show("不能再低了!");
                }
                break;
            case PowerTypes.NumBom:
                // NumBomb also keeps a floor of 1.
                if (ShopController.Instance.NumBomb > 1)
                {
                    ShopController.Instance.AddToTotalCoin(ShopController.Instance.NumBombPrice);
                    ShopController.Instance.NumBomb--;
                    PowerImg[ShopController.Instance.NumBomb].sprite = OffImg;
                }
                else
                {
                    WarningScript.Instance.Show("不能再低了!");
                }
                break;
        }
        ShopController.Instance.UpdateTotalCoin();
    }
}
