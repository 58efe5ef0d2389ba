/*
 * Serializable container for a list of tile entries.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MapInfor
{
	public List<TileInfor> TilesImg;
}
