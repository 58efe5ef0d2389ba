/*
 * Shows one reward offer in a popup list and adds coins to the stored "TotalCoin" value when its
 * button is pressed. The caller sets the properties and then starts Init as a coroutine. Init
 * hides the item if its ID is already in the stored "listrated" list; otherwise it fills the
 * texts, picks the button sprite by Type and downloads the icon. Type "2" or "3" opens Link once
 * and records the ID. Type "1" starts a cooldown and saves its start time under "GameID=" + ID, so
 * Init can resume it later and Countdown unlocks the button when it ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//Check expire when set time
public class PopupItem : MonoBehaviour
{

    TimeSpan timeSpan;
    /// <summary>
    /// Button sprites chosen in Init by Type: Share for "1", Rate for "2" and "3".
    /// </summary>
    public Sprite Share;
    public Sprite Rate;
    public Sprite Install;
    public string ID { get; set; }

    public string Type { get; set; }

    public string Name { get; set; }

    public string Link { get; set; }

    public string Icon { get; set; }

    public string Description { get; set; }

    public string Point { get; set; }

    /// <summary>
    /// Cooldown length in seconds, held as text and parsed with Convert.ToInt32 into _time.
    /// </summary>
    public string Time { get; set; }

    /// <summary>
    /// Seconds left in the current cooldown; Countdown decrements it and resets it to Time when it
    /// reaches zero.
    /// </summary>
    int _time;

    /// <summary>
    /// Lets one press pay out only once; cleared on press, set again when a cooldown ends or Init
    /// runs.
    /// </summary>
    bool _canClick;
    public Image Img;
    public Text Content, TimeView, PointView;

    void Start()
    {
        // Expects a child named "Button" that has both a Button and an Image; Init swaps the Image
        // sprite on the same child.
        transform.Find("Button").GetComponent<Button>().onClick.AddListener(ButtonClick);
    }

    /// <summary>
    /// Ticks once per second and decrements before displaying, so with 3726 left the first tick
    /// shows 1H2M5S.
    /// </summary>
    IEnumerator Countdown()
    {
        while (_time > 0)
        {
            _time--;
            timeSpan = TimeSpan.FromSeconds(_time);
            TimeView.text = timeSpan.Hours + "H" + timeSpan.Minutes + "M" + timeSpan.Seconds+ "S";
            Debug.Log(_time);
            // On expiry the saved start time is removed so Init won't resume a finished cooldown,
            // _time goes back to the full length for the next press, and the button unlocks. The
            // while condition stays true after that reset, so ending the loop is left to
            // StopCoroutine.
            if (_time <= 0)
            {
                PlayerPrefs.DeleteKey("GameID=" + ID);
                _time = Convert.ToInt32(Time);
                _canClick = true;
                StopCoroutine("Countdown");
                Debug.Log("Countdown Complete!");
                TimeView.gameObject.SetActive(false);
            }
            yield return new WaitForSeconds(1f);
        }
    }

    public IEnumerator Init()
    {
        _canClick = true;
        TimeView.gameObject.SetActive(false);
        // IDs already recorded by a Type "2" or "3" press are hidden instead of shown.
        if (!GetListId().Contains(ID))
        {
            _time = Convert.ToInt32(Time);
            Content.text = Description;
            PointView.text = "+" + Point;
            transform.localScale = new Vector3(1f, 1f);
            if (Type == "2" || Type == "3")
                transform.Find("Button").GetComponent<Image>().sprite = Rate;
            else if (Type == "1")
            {
                transform.Find("Button").GetComponent<Image>().sprite = Share;
                // A saved value means a Type "1" cooldown was started earlier; the part after ';'
                // is the start time that ButtonClick wrote.
                if (PlayerPrefs.GetString("GameID=" + ID) != string.Empty)
                {
                    print(PlayerPrefs.GetString("GameID=" + ID));
                    print(PlayerPrefs.GetString("GameID=" + ID).Split(';')[1]);
                    DateTime time = Convert.ToDateTime(PlayerPrefs.GetString("GameID=" + ID).Split(';')[1]);
                    print("Time = " + time);
                    print("Second = " + (System.DateTime.Now - time).TotalSeconds);
                    // Example: with Time "3600" and a start 600 seconds ago, _time becomes 3000
                    // and the countdown resumes from there. After more than 3600 seconds the key
                    // is dropped and the button stays clickable.
                    if ((System.DateTime.Now - time).TotalSeconds > _time)
                    {
                        print(time);
                        _canClick = true;
                        PlayerPrefs.DeleteKey("GameID=" + ID);
                    }
                    else
                    {
                        print(time);
                        _time -= (int)(System.DateTime.Now - time).TotalSeconds;
                        TimeView.gameObject.SetActive(true);
                        _canClick = false;
                        // Started by name so that StopCoroutine("Countdown") can stop it, because
                        // Unity stops a coroutine by name only if it was started by name.
                        StartCoroutine("Countdown", 1);
                    }
                }
            }

            using WWW www = new WWW(Icon);
            // Waits for the icon download, then builds a sprite from the whole texture with a
            // centred pivot.
            yield return www;
            Img.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
            Img.SetNativeSize();
        }
        else gameObject.SetActive(false);

    }

    public void ButtonClick()
    {
        // Coins are paid whenever _canClick was true, whichever branch below runs.
        if (_canClick)
        {
            _canClick = false;
            if (Type == "2" || Type == "3")
            {
                // Recording the ID in "listrated" keeps this offer hidden on later Init calls.
                if (!GetListId().Contains(ID))
                {
                    Application.OpenURL(Link);
                    List<string> ids = GetListId();
                    ids.Add(ID);
                    SetListId(ids);
                    gameObject.SetActive(false);
                }
            }
            else if (Type == "1")
            {
                StartCoroutine("Countdown", 1);
                TimeView.gameObject.SetActive(true);
                // Stores "ID;start time" so Init can work out the remaining cooldown after a
                // restart.
                PlayerPrefs.SetString("GameID=" + ID, ID + ";" + System.DateTime.Now);
            }
            Debug.Log("+ " + Point + " coin");
            PlayerPrefs.SetInt("TotalCoin", PlayerPrefs.GetInt("TotalCoin") + Convert.ToInt32(Point));
        }
    }


    /// <summary>
    /// An empty or missing value gives an empty list; "a;b" gives ["a", "b"].
    /// </summary>
    public List<string> GetListId()
    {
        List<string> ls = new List<string>();
        string s = PlayerPrefs.GetString("listrated");
        if (s != string.Empty)
        {
            string[] arr = s.Split(';');
            foreach (var item in arr)
            {
                ls.Add(item);
            }
        }
        return ls;
    }

    /// <summary>
    /// Joins with ';' and trims the trailing separator, so ["a", "b"] becomes "a;b". The trim needs
    /// at least one item, and ButtonClick adds one before calling.
    /// </summary>
    public void SetListId(List<string> list)
    {
        string s = string.Empty;
        foreach (var item in list)
        {
            s += item + ";";
        }
        s = s.Substring(0, s.Length - 1);
        PlayerPrefs.SetString("listrated", s);
    }
}
