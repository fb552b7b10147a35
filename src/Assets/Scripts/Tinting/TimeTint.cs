/*
 * Value type pairing an id and name with a time period and a tint color.
 */
using UnityEngine;

public struct TimeTint
{

	public int Id {get;set;}
	public string Name {get;set;}
	public TimePeriod TimePeriod {get;set;}
	public Color Tint {get;set;}
}
