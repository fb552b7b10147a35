/*
 * String keys naming the ambiance and menu music tracks.
 */
using UnityEngine;

public class Musics
{
	public const string AMBIANCE = "ambianceTheme";
	public const string MENU = "menuTheme";
}
