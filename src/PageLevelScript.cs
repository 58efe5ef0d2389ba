/*
 * Drives the level-select screen, which has a map page and a level page. Map buttons open up to
 * the saved "MaxMapPlayed" index. Star data is kept in PlayerPrefs as one comma-separated string
 * per map under "Map0" to "Map4", and Start loads it into _starsInfor. Choosing an open map stores
 * "Map", refreshes the level buttons and swaps pages. Choosing an open level stores "Level" and
 * loads the gameplay scene. Escape and the back button both step back from levels to maps, then to
 * the Home scene.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PageLevelScript : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it refers to the last instance that ran Awake.
    /// </summary>
    public static PageLevelScript Instance;

    public GameObject LevelPage;
    public GameObject MapPage;
    public GameObject LoadingPage;
    public Sprite DotOn, DotOff;
    public Transform DotContain;
    public GameObject DotPrefab;

    public List<List<LevelInfor>> LevelsInfor;
    public List<Sprite> LevelImgs;
    public List<LevelItem> LevelsItem;
    public List<DotItem> DotsItem;
    public Transform ScrollRec;
    /// <summary>
    /// Star data indexed [map][level]: -1 marks a locked level, and 0 or more is the earned star
    /// count.
    /// </summary>
    private List<List<int>> _starsInfor;
    public List<MapItem> MapItems;
    public int _curMap;

    public Sprite StarOn;
    public Sprite StarOff;
    public Sprite LevelLock;
    public Sprite LevelOn2;

    public List<Sprite> LevelOn;
    public List<Sprite> LevelOff;

    private int _curDot;
    private int _totalCoin;
    int maxMapPlayed;

    void Awake() {
        Instance = this;

        // One-time save migration guarded by the "Version1" flag: it resets map progress to the
        // first map and drops stored star strings for maps 2 to 4, leaving Map0 and Map1 as they
        // were.
        if(PlayerPrefs.GetInt("Version1", 0) == 0) {
            PlayerPrefs.SetInt("Version1", 1);
            PlayerPrefs.SetInt("MaxMapPlayed", 0);
            PlayerPrefs.DeleteKey("Map2");
            PlayerPrefs.DeleteKey("Map3");
            PlayerPrefs.DeleteKey("Map4");
        }
    }

    void Start () {
        // A nonzero "Sound" preference pauses all audio through the listener.
        if (PlayerPrefs.GetInt("Sound") != 0)
        {
            AudioListener.pause = true;
        }
        maxMapPlayed = PlayerPrefs.GetInt("MaxMapPlayed");
        // Map i is open when i is at most the saved maximum; e.g. MaxMapPlayed 1 opens maps 0 and
        // 1 and locks the rest.
        for(int i=0; i<MapItems.Count; i++) {
            if(maxMapPlayed >= i) {
                MapItems[i].OpenMap();
            } else {
                MapItems[i].LockMap();
            }
        }

        // Default rows open only level 0, with 0 stars; the saved data read just below replaces
        // every row.
        _starsInfor = new List<List<int>>() {
            new List<int>() {0,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1},
            new List<int>() {0,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1},
            new List<int>() {0,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1},
            new List<int>() {0,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1},
            new List<int>() {0,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1},
        };

        _starsInfor[0] = ReadPlayerPrefsMap(0);
        _starsInfor[1] = ReadPlayerPrefsMap(1);
        _starsInfor[2] = ReadPlayerPrefsMap(2);
        _starsInfor[3] = ReadPlayerPrefsMap(3);
        _starsInfor[4] = ReadPlayerPrefsMap(4);
   
        // Init fills LevelsItem and DotsItem, which UpdateLevels, SetDot and LevelClicked index
        // later.
        Init();
        LevelPage.SetActive(false);
    }

    /// <summary>
    /// Starts from the 20-slot default row and overwrites it entry by entry from the saved string,
    /// so a shorter string keeps the defaults for the remaining slots. A missing key saves the
    /// default row, so later reads find it.
    /// </summary>
    public static List<int> ReadPlayerPrefsMap(int mapIndex) {
        List<int> listLevel = new List<int>() {0,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1};
        string levelInfor = PlayerPrefs.GetString("Map" + mapIndex);
        if(levelInfor != string.Empty) {
            string[] arrLevel = levelInfor.Split(',');
            for(int i = 0; i < arrLevel.Length; i++) {
                listLevel[i] = Convert.ToInt32(arrLevel[i]);
            }
        } else {
            SavePlayerPrefsMap(mapIndex, listLevel);
        }
        return listLevel;
    }

    /// <summary>
    /// Joins the values with commas and trims the trailing one; e.g. {3,0,-1} builds "3,0,-1," and
    /// stores "3,0,-1".
    /// </summary>
    public static void SavePlayerPrefsMap(int mapIndex, List<int> levels) {
        string levelInfor = string.Empty;
        for(int i = 0; i < levels.Count; i++) {
            levelInfor += levels[i] + ",";
            
        }
        levelInfor = levelInfor.Substring(0, levelInfor.Length - 1);
        PlayerPrefs.SetString("Map" + mapIndex, levelInfor);
    }

    void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Same back-stepping as ButtonBackClick, without the click sound.
            if (LevelPage.activeInHierarchy)
            {
                LevelPage.SetActive(false);
                MapPage.SetActive(true);
                return;
            }
            if (MapPage.activeInHierarchy)
            {
                SceneManager.LoadScene("Home");
            }
        }
    }

    void Init()
    {
        int i = 0;
        // Each child of ScrollRec is one page of level buttons, and i keeps counting across pages,
        // so every level gets one global index.
        foreach (Transform child in ScrollRec)
        {
            foreach (Transform dot in DotContain)
            {
                DotsItem.Add(dot.GetComponent<DotItem>());
            }
            foreach (Transform levelTransform in child)
            {
                LevelItem level = levelTransform.GetComponent<LevelItem>();
                // The object name becomes the level index that LevelClicked parses back; the label
                // is 1-based with two digits, e.g. i = 4 shows "05".
                level.name = i.ToString();
                level.transform.GetChild(0).GetComponent<Text>().text = (i + 1).ToString("00");
                LevelsItem.Add(level);
                i++;
            }
        }
        // Lights the first dot, matching the initial _curDot of 0.
        DotsItem[0].Img.sprite = DotOn;
    }

    public void UpdateLevels(int map)
    {
        // Expects _starsInfor[map] to have an entry for every level button.
        for (int i = 0; i < LevelsItem.Count; i++)
        {
            if (_starsInfor[map][i] >= 0)
            {
                LevelsItem[i].SetStar(_starsInfor[map][i]);
                LevelsItem[i].GetComponent<Image>().sprite = LevelOn[map];
                LevelsItem[i].transform.Find("Number").gameObject.SetActive(true);
            }
            else
            {
                LevelsItem[i].GetComponent<Image>().sprite = LevelOff[map];
                LevelsItem[i].HideStars();
                LevelsItem[i].transform.Find("Number").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Only the previously lit dot is switched off, so _curDot must always match the dot that is
    /// shown as on.
    /// </summary>
    public void SetDot(int id)
    {
        if (_curDot == id)
        {
            return;
        }
        DotsItem[_curDot].Img.sprite = DotOff;
        DotsItem[id].Img.sprite = DotOn;
        _curDot = id;
        return;
    }

    public void MapLevelClick(int map)
    {
        Debug.LogError("点击区域");
        SDKManager.GetInstance().AdShowRequest_Unity(3, 1001);
        SoundController.Ins.PlaySoundEffect(0);
        // A locked map does nothing beyond the ad request and the click sound.
        if (maxMapPlayed >= map)
        {
            _curMap = map;
            UpdateLevels(map);
            MapPage.SetActive(false);
            PlayerPrefs.SetInt("Map", map);
            LevelPage.SetActive(true);
        }
    }

    public void LevelClicked(GameObject obj)
    {
        Debug.LogError("点击关卡");
        SDKManager.GetInstance().AdShowRequest_Unity(3, 1001);
        SoundController.Ins.PlaySoundEffect(0);
        // The level index comes from the button name set in Init; a locked level (-1) ignores the
        // click.
        if (_starsInfor[_curMap][Convert.ToInt32(obj.name)] >= 0)
        {
            // isClick stays true after the first accepted click, so further taps before the scene
            // changes start no second load.
            if (!isClick)
            {
                isClick = true;
                PlayerPrefs.SetString("Level", obj.name);

                SceneManager.LoadScene("GamePlay1");
            }
        }
    }

    public void ButtonBackClick()
    {
        SoundController.Ins.PlaySoundEffect(0);
        if (LevelPage.activeInHierarchy)
        {
            LevelPage.SetActive(false);
            MapPage.SetActive(true);
            return;
        }
        if (MapPage.activeInHierarchy)
        {
            SceneManager.LoadScene("Home");
        }
    }

    /// <summary>
    /// Set by LevelClicked; nothing in this class clears it.
    /// </summary>
    public bool isClick;
}
