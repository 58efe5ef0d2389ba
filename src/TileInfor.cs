/*
 * Pairs a tile sprite with its TileNames value; the attribute lets lists of it be edited in the
 * inspector.
 */
using UnityEngine;
[System.Serializable]
public class TileInfor
{
    public Sprite Img;
    public TileNames Name;
}
