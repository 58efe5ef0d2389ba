/*
 * A plain data record for a game entry; every field, including Point and Time, is a string.
 */
using System;



public class Game
{
    public string ID { get; set; }
    public string Type { get; set; }
    public string Name { get; set; }
    public string Icon { get; set; }
    public string Description { get; set; }
    public string Point { get; set; }
    public string Time { get; set; }
    
}
