/*
 * Loads the scene named FTUScene when this object is clicked.
 */
using UnityEngine;

public class LaunchFTU : MonoBehaviour {
	
	void OnMouseDown(){
		Application.LoadLevel ("FTUScene");
	}
}
