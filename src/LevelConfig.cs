/*
 * Holds plain per-level data: a time value plus string lists of gifts and monsters.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelConfig
{
	public int Time;

	public List<string> Gifts= new List<string>();

	public List<string> Monsters = new List<string>();

}
