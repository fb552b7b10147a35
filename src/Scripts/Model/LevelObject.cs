/*
 * Value type grouping an id, a name and a 2D position.
 */
using UnityEngine;

public struct LevelObject
{
	public int Id
	{
		get;
		set;
	}

	public string Name
	{
		get;
		set;
	}

	public Vector2 Position
	{
		get;
		set;
	}
}
