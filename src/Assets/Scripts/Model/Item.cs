/*
 * Holds one item's static data, along with the price for finishing its build early.
 */
using UnityEngine;

public struct Item
{
	public int Id { get; set; }
	public ItemType Type { get; set; }
	public string Name { get; set; }
	public string Key { get; set; }
	public int Upgrade { get; set; }
	public string SlotName { get; set; }
	public int TicksPerSecond { get; set; }
	public Vector2 Vector1 { get; set; }
	public Vector2 Vector2 { get; set; }
	public float Consumption { get; set; }
	public float Solidity { get; set; }
	public int Weight { get; set; }
	public float Lift { get; set; }
	public int Stars {get; set;}
	public int SoftCredits { get; set; }
	public int HardCredits { get; set; }
	public int BuildTime { get; set; }
	public int BuildValue { get; set; }
	public int Order { get; set; }
    public string Description { get; set; }
	
	public int GetAcceleratePrice (int timeLeft)
    {
        // Uses integer division: with BuildTime 100, BuildValue 20 and 30 left, the price is 1 +
        // 600/100 = 7. With no build time, it is 1.
        return 1 + (BuildTime > 0 ? (timeLeft * BuildValue) / BuildTime : 0);
    }
}
