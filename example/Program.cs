/*
 * Builds the scenes, loads the first one, prints a text dump of every active object, and then
 * reads commands from standard input until end of input or "quit". Run handles each command. It
 * takes a text snapshot of the screen before and after the command and returns only the lines that
 * differ, plus a line when the current scene name changes. Screen and Describe make those
 * snapshots by walking each root's transform tree. Each active object becomes one indented line.
 * Find and Click turn a slash path into an object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main (string[] args)
	{
		Scenes.Register ();
		Engine.LoadFirstScene (Scenes.First);
		Console.WriteLine (string.Join ("\n", Screen ("")));
		string line;
		while ((line = Console.ReadLine ()) != null) {
			line = line.Trim ();
			if (line == "quit")
				break;
			if (line.Length == 0)
				continue;
			Console.WriteLine ("> " + line);
			try {
				// A failing command, such as a bad number or an unknown path, is printed as
				// "error:" and the loop goes on.
				Console.WriteLine (Run (line));
			} catch (Exception e) {
				Console.WriteLine ("error: " + e.Message);
			}
		}
	}

	public static string Run (string line)
	{
		// Main only passes trimmed, non-empty lines, so words always has a first element there.
		// The limit of 2 keeps the whole rest of the line, spaces included, as one argument, for
		// example "click UI Root/Camera".
		string[] words = line.Split (new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		string arg = words.Length > 1 ? words [1].Trim () : "";
		// "show" returns straight away, so it runs no frames and reports no changes.
		if (words [0] == "show")
			return string.Join ("\n", Screen (arg));
		string scene = Engine.CurrentScene;
		List<string> before = Screen ("");
		switch (words [0]) {
		case "frames":
			Engine.Frames (int.Parse (arg));
			break;
		case "click":
			Click (arg);
			Engine.Frames (1);
			break;
		case "touch":
			// Splitting on single spaces means "touch 10 20" gives x 10 and y 20, but a doubled
			// space yields an empty part that float.Parse rejects.
			string[] xy = arg.Split (' ');
			Engine.Touch (float.Parse (xy [0]), float.Parse (xy [1]));
			Engine.Frames (1);
			break;
		case "release":
			Engine.Release ();
			Engine.Frames (1);
			break;
		default:
			throw new ArgumentException ("unknown command " + words [0] + " (frames N, click PATH, touch X Y, release, show [PATH], quit)");
		}
		List<string> after = Screen ("");
		List<string> changes = new List<string> ();
		if (scene != Engine.CurrentScene)
			changes.Add ("scene: " + Engine.CurrentScene);
		// Except works on sets, so duplicate lines count once. A label edit such as Score "0"
		// becoming Score "5" shows as one "-" line and one "+" line, and Trim drops the
		// indentation.
		changes.AddRange (before.Except (after).Select (s => "- " + s.Trim ()));
		changes.AddRange (after.Except (before).Select (s => "+ " + s.Trim ()));
		return changes.Count == 0 ? "(no change)" : string.Join ("\n", changes);
	}

	public static GameObject Find (string path)
	{
		// GameObject.Find only returns active objects, hence the wording of the error.
		GameObject go = GameObject.Find (path);
		if (go == null)
			throw new ArgumentException ("no active object " + path);
		return go;
	}

	public static void Click (string path)
	{
		// DontRequireReceiver lets a click on an object without OnClick pass silently, and Run
		// still runs one frame.
		Find (path).SendMessage ("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	public static List<string> Screen (string path)
	{
		List<string> lines = new List<string> ();
		// For an explicit path, the root line shows only that object's own name, not the full path
		// given.
		IEnumerable<GameObject> roots = path.Length == 0 ? Engine.Objects : new[] { Find (path) };
		foreach (GameObject root in roots)
			Describe (root.transform, root.name, 0, lines);
		return lines;
	}

	static void Describe (Transform t, string path, int depth, List<string> lines)
	{
		// Returning here skips the whole subtree, so children of an inactive object never appear
		// even if they are active themselves.
		if (!t.gameObject.activeSelf)
			return;
		string text = new string (' ', depth * 2) + path;
		UILabel label = t.GetComponents<UILabel> ().FirstOrDefault ();
		if (label != null && !string.IsNullOrEmpty (label.text))
			text += " \"" + label.text.Replace ("\n", "\\n") + "\"";
		UISprite sprite = t.GetComponents<UISprite> ().FirstOrDefault ();
		if (sprite != null && !string.IsNullOrEmpty (sprite.spriteName))
			text += " [" + sprite.spriteName + "]";
		if (t.GetComponents<UIWidget> ().Any (w => !w.enabled))
			text += " (hidden)";
		lines.Add (text);
		for (int i = 0; i < t.childCount; i++) {
			Transform child = t.GetChild (i);
			// Child paths use the same slash form that click and show pass to Find.
			Describe (child, path + "/" + child.name, depth + 1, lines);
		}
	}
}
