/*
 * Loads a level layout from a JSON map in Resources and hands it to GameController.Instance. Read
 * fills the LevelConfigs list on its first call and turns the zero-based level and map into a
 * resource path. It then walks the map's layers. The "Bg" layer's flat tile array becomes a height
 * by width matrix passed to InitMap, and the first object in the "Player" layer sets the player's
 * start cell.
 */
using SimpleJSON;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ReadTiledMap : MonoBehaviour
{
    /// <summary>
    /// Filled once by SetConfig with one entry per ';'-separated record; Read fills it only while
    /// it is empty.
    /// </summary>
    public static List<LevelConfig> LevelConfigs = new List<LevelConfig>();
    static string _config;
    public static void Read(int level = 0, int map = 0)
    {
        if (LevelConfigs.Count == 0)
        {
            SetConfig();
        }
        // Resource names count from 1 and put the map number first, so Read(2, 0) loads
        // "Maps/level1-3".
        level += 1;
        map += 1;
        // A missing file leaves mapAsset null, and reading its text then throws.
        TextAsset mapAsset = Resources.Load(string.Format("Maps/level{0}-{1}", map, level)) as TextAsset;
        JSONNode root = JSON.Parse(mapAsset.text);
        int height = root["height"].AsInt;
        int width = root["width"].AsInt;

        JSONArray layers = root["layers"].AsArray;

        for (int i = 0; i < layers.Count; i++)
        {
            if (layers[i]["name"].Value == "Bg")
            {
                JSONArray data = layers[i]["data"].AsArray;
                // Row-major copy: cell (y, x) reads data[y * width + x], so with width 15 row 2,
                // column 3 takes index 33.
                int[,] matrix = new int[height, width];
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        matrix[y, x] = data[y * width + x];
                    }
                }
                // InitMap runs before SetPlayerStartPos only when "Bg" comes before "Player" in
                // the layers array.
                GameController.Instance.InitMap(height, width, matrix);
            }
            else if (layers[i]["name"].Value == "Player")
            {
                // Object coordinates are in pixels and are divided by 64 into cells, with y passed
                // first as the row: y 128 and x 192 give row 2, column 3. Only the first object of
                // the layer is read.
                GameController.Instance.SetPlayerStartPos(layers[i]["objects"][0]["y"].AsInt / 64, layers[i]["objects"][0]["x"].AsInt / 64);
            }
        }
    }

    /// <summary>
    /// Builds LevelConfigs from a text table of 100 records, one per line. Each record has three
    /// '-'-separated fields: a comma list added to Gifts, a comma list added to Monsters, and an
    /// integer parsed into Time. The first record gives Gifts 0,0,2,3,2, Monsters 0,1,2 and Time
    /// 240.
    /// </summary>
    private static void SetConfig()
    {
        _config = "0,0,2,3,2-0,1,2-240;";  //1
        _config += "0,0,1,0,2,2,5-0,0,1,2-240;"; //2
        _config += "0,0,1,1,2,2,3,5-0,1,1,2,2-240;"; //3
        _config += "0,5,5,2,1,5-0,0,1,1,2,2,1-240;"; //4 
        _config += "0,1,2,2,0,3,4,5-0,0,1,1,2,2-240;"; //5
        _config += "0,1,2,3,4,5-0,0,1,1,2,2-240;"; //6
        _config += "0,1,2,3,4,5-0,0,1,1,2,2-240;"; //7
        _config += "0,1,2,3,4,5,5,5,5-0,0,1,1,2,2,2,2-240;"; //8
        _config += "0,1,2,3,4,5-0,0,1,1,2,2-240;"; //9
        _config += "0,1,2,3,2,4,5-0,0,1,1,2,2,2-240;"; //10
        _config += "0,1,2,3,2,4,5-0,0,1,1,2,2,2-240;"; //11
        _config += "0,1,2,2,3,4,5-0,0,1,1,2,2,2-240;"; //12
        _config += "0,1,2,3,4,3,5-0,0,2,1,1,2,2,2-240;"; //13
        _config += "0,1,2,3,4,3,5-0,0,0,1,1,2,2,2-240;"; //14
        _config += "0,1,2,3,3,4,5-0,0,1,1,1,2,2,2-240;"; //15
        _config += "0,1,2,2,2,3,3,5,5-0,0,1,1,1,1,1,2,2,2-300;"; //16
        _config += "0,1,1,4,4,3,3,5,5-1,1,2,2,2,1,1,2,2,2-300;"; //17
        _config += "3,3,0,1,1,2,2,3,3,5,5-0,0,1,1,2,2,1,1,1,2,2,2-300;"; //18
        _config += "0,1,2,5,5,1,2,2,3,3,5,5-0,0,1,1,2,0,2,1,1,1,2,2,2-300;"; //19
        _config += "0,1,1,5,5,2,2,4,4,2,3,3,5,5-0,0,1,1,1,1,1,2,2,2-300;"; //20
        _config += "0,1,0,0,2,2,2,2,3,4,5-0,0,1,1,2,2-240;"; //21
        _config += "0,0,1,1,1,2,3,4,5-0,0,1,1,1,1,2,2-240;"; //22
        _config += "0,1,2,2,2,2,5,5,2,3,4,5-0,0,1,1,2,2,2,2-240;"; //23
        _config += "0,0,0,1,2,3,4,5-0,0,1,1,2,2-240;"; //24
        _config += "0,0,0,1,2,3,4,5-0,0,1,1,1,1,2,2-240;"; //25
        _config += "0,1,2,2,2,3,4,5-0,0,0,0,1,1,2,2-240;"; //26
        _config += "0,1,1,1,2,2,2,3,4,5-0,0,1,1,1,1,2,2-240;"; //27
        _config += "0,1,2,2,2,0,0,3,2,0,2,0,4,5-0,0,1,1,1,1,1,2,2-240;"; //28
        _config += "0,0,0,0,2,1,2,3,4,5-0,0,1,1,1,1,1,2,2-240;"; //29
        _config += "0,0,0,1,2,2,2,3,4,5-0,0,1,1,2,2,2,0,1-240;"; //30
        _config += "0,0,0,2,2,1,2,3,4,5-0,0,1,1,2,2,0,1,1-240;"; //31
        _config += "0,2,2,1,2,3,4,5-0,0,1,1,1,1,2,2-240;"; //32
        _config += "0,1,2,3,4,5,5,5,2,2-0,0,0,0,1,1,2,2-240;"; //33
        _config += "0,0,1,2,1,2,3,4,5-0,0,1,1,1,2,2,2-240;"; //34
        _config += "0,1,2,3,4,5-0,0,1,1,2,2,2,1,1-240;"; //35
        _config += "0,1,2,2,2,3,3,5,5-0,0,1,1,1,1,1,2,2,2-300;"; //36
        _config += "0,1,1,4,4,3,3,5,5-1,1,2,2,2,1,1,2,2,2-300;"; //37
        _config += "3,3,0,1,1,2,2,3,3,5,5-0,0,1,1,2,2,1,1,1,2,2,2-300;"; //38
        _config += "0,1,2,5,5,1,2,2,3,3,5,5-0,0,1,1,2,0,2,1,1,1,2,2,2-300;"; //39
        _config += "0,1,1,5,5,2,2,4,4,2,3,3,5,5-0,0,1,1,1,1,1,2,2,2-300;"; //40
        _config += "0,0,1,2,3,4,5-0,0,1,1,2,2,2-240;"; //41
        _config += "0,0,1,2,3,4,5-0,0,1,1,2,2,1-240;"; //42
        _config += "0,0,1,2,3,4,5-0,0,1,1,2,2,1-240;"; //43
        _config += "0,0,1,2,3,4,5-0,0,1,1,2,2,1-240;"; //44
        _config += "0,0,1,2,3,4,5-0,0,1,1,2,2,1-240;"; //45
        _config += "0,0,1,2,3,4,5-0,0,1,1,2,2,1-240;"; //46
        _config += "0,0,1,2,3,4,5-0,0,1,1,2,2,1-240;"; //47
        _config += "0,1,2,2,3,4,5-0,0,1,1,2,2,0-240;";   //48
        _config += "0,1,2,2,3,4,5-0,0,1,1,2,2-240;"; //49
        _config += "0,1,2,2,3,4,5-0,0,1,0,1,2,2-240;"; //50
        _config += "0,1,2,2,3,4,5-0,0,1,1,0,2,2-240;"; //51
        _config += "0,1,2,2,3,4,5-0,0,1,1,0,2,2-240;"; //52
        _config += "0,1,2,2,3,4,5-0,0,1,1,2,0,2-240;"; //53
        _config += "0,1,2,2,3,4,5-0,0,1,1,2,2,0-240;"; //54
        _config += "0,0,0,1,2,4,4,4,2,2,3,4,5-0,0,0,0,1,1,1,2,2,2-240;"; // 55
        _config += "0,1,2,2,2,3,3,5,5-0,0,1,1,1,1,1,2,2,2-300;"; //56
        _config += "0,1,1,4,4,3,3,5,5-1,1,2,2,2,1,1,2,2,2-300;"; //57
        _config += "3,3,0,1,1,2,2,3,3,5,5-0,0,1,1,2,2,1,1,1,2,2,2-300;"; //58
        _config += "0,1,2,5,5,1,2,2,3,3,5,5-0,0,1,1,2,0,2,1,1,1,2,2,2-300;"; //59
        _config += "0,1,1,5,5,2,2,4,4,2,3,3,5,5-0,0,1,1,1,1,1,2,2,2-300;"; //60
        _config += "0,1,0,0,2,2,2,2,3,4,5-0,0,1,1,2,2-240;"; //61
        _config += "0,0,1,1,1,2,3,4,5-0,0,1,1,1,1,2,2-240;"; //62
        _config += "0,1,2,2,2,2,5,5,2,3,4,5-0,0,1,1,2,2,2,2-240;"; //63
        _config += "0,0,0,1,2,3,4,5-0,0,1,1,2,2-240;"; //64
        _config += "0,0,0,1,2,3,4,5-0,0,1,1,1,1,2,2-240;"; //65
        _config += "0,1,2,2,2,3,4,5-0,0,0,0,1,1,2,2-240;"; //66
        _config += "0,1,1,1,2,2,2,3,4,5-0,0,1,1,1,1,2,2-240;"; //67
        _config += "0,1,2,2,2,0,0,3,2,0,2,0,4,5-0,0,1,1,1,1,1,2,2-240;"; //68
        _config += "0,0,0,0,2,1,2,3,4,5-0,0,1,1,1,1,1,2,2-240;"; //69
        _config += "0,0,0,1,2,2,2,3,4,5-0,0,1,1,2,2,2,0,1-240;"; //70
        _config += "0,0,0,2,2,1,2,3,4,5-0,0,1,1,2,2,0,1,1-240;"; //71
        _config += "0,2,2,1,2,3,4,5-0,0,1,1,1,1,2,2-240;"; //72
        _config += "0,1,2,3,4,5,5,5,2,2-0,0,0,0,1,1,2,2-240;"; //73
        _config += "0,0,1,2,1,2,3,4,5-0,0,1,1,1,2,2,2-240;"; //74
        _config += "0,1,2,3,4,5-0,0,1,1,2,2,2,1,1-240;"; //75
        _config += "0,1,2,2,2,3,3,5,5-0,0,1,1,1,1,1,2,2,2-300;"; //76
        _config += "0,1,1,4,4,3,3,5,5-1,1,2,2,2,1,1,2,2,2-300;"; //77
        _config += "3,3,0,1,1,2,2,3,3,5,5-0,0,1,1,2,2,1,1,1,2,2,2-300;"; //78
        _config += "0,1,2,5,5,1,2,2,3,3,5,5-0,0,1,1,2,0,2,1,1,1,2,2,2-300;"; //79
        _config += "0,1,1,5,5,2,2,4,4,2,3,3,5,5-0,0,1,1,1,1,1,2,2,2-300;"; //80
        _config += "0,1,0,0,2,2,2,2,3,4,5-0,0,1,1,2,2-240;"; //81
        _config += "0,0,1,1,1,2,3,4,5-0,0,1,1,1,1,2,2-240;"; //82
        _config += "0,1,2,2,2,2,5,5,2,3,4,5-0,0,1,1,2,2,2,2-240;"; //83
        _config += "0,0,0,1,2,3,4,5-0,0,1,1,2,2-240;"; //84
        _config += "0,0,0,1,2,3,4,5-0,0,1,1,1,1,2,2-240;"; //85
        _config += "0,1,2,2,2,3,4,5-0,0,0,0,1,1,2,2-240;"; //86
        _config += "0,1,1,1,2,2,2,3,4,5-0,0,1,1,1,1,2,2-240;"; //87
        _config += "0,1,2,2,2,0,0,3,2,0,2,0,4,5-0,0,1,1,1,1,1,2,2-240;"; //88
        _config += "0,0,0,0,2,1,2,3,4,5-0,0,1,1,1,1,1,2,2-240;"; //89
        _config += "0,0,0,1,2,2,2,3,4,5-0,0,1,1,2,2,2,0,1-240;"; //90
        _config += "0,0,0,2,2,1,2,3,4,5-0,0,1,1,2,2,0,1,1-240;"; //91
        _config += "0,2,2,1,2,3,4,5-0,0,1,1,1,1,2,2-240;"; //92
        _config += "0,1,2,3,4,5,5,5,2,2-0,0,0,0,1,1,2,2-240;"; //93
        _config += "0,0,1,2,1,2,3,4,5-0,0,1,1,1,2,2,2-240;"; //94
        _config += "0,1,2,3,4,5-0,0,1,1,2,2,2,1,1-240;"; //95
        _config += "0,1,2,2,2,3,3,5,5-0,0,1,1,1,1,1,2,2,2-300;"; //96
        _config += "0,1,1,4,4,3,3,5,5-1,1,2,2,2,1,1,2,2,2-300;"; //97
        _config += "3,3,0,1,1,2,2,3,3,5,5-0,0,1,1,2,2,1,1,1,2,2,2-300;"; //98
        _config += "0,1,2,5,5,1,2,2,3,3,5,5-0,0,1,1,2,0,2,1,1,1,2,2,2-300;"; //99
        // This last record has no trailing ';', so the split yields exactly 100 records. An empty
        // record would lack fields[1] and throw.
        _config += "0,1,1,5,5,2,2,4,4,2,3,3,5,5-0,0,1,1,1,1,1,2,2,2-300"; //100
        string[] split = _config.Split(';');
        foreach (var item in split)
        {
            string[] fields = item.Split('-');
            LevelConfig levelConfig = new LevelConfig();
            levelConfig.Gifts.AddRange(fields[0].Split(','));
            levelConfig.Monsters.AddRange(fields[1].Split(','));
            // Convert.ToInt32 throws if the third field is not a whole number.
            levelConfig.Time = Convert.ToInt32(fields[2]);
            LevelConfigs.Add(levelConfig);
        }
    }
}
