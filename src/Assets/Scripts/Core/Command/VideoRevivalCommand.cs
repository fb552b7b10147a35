using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.command.impl;

/// <summary>
/// Unlike the other commands here, this derives from MonoBehaviour, not EventCommand.
/// </summary>
public class VideoRevivalCommand : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
