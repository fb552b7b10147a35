/*
 * Shows or hides the inspector-assigned objects, and enables or disables the colliders on a second
 * array. Cached flags start true and skip the loops when the requested state already matches, so
 * both arrays are assumed active at start.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

public class MenuPopupContainerView : View
{	
	public GameObject[] objectsToHide;
	public GameObject[] objectsToDisable;
	
	private bool isUIVisible = true;
    private bool isUICollider = true;
    
    public void SetUIVisibility(bool status) {
       
        if(isUIVisible != status) {
            isUIVisible = status;
            for(int i = 0; i < objectsToHide.Length; i++) {
                objectsToHide[i].SetActive(isUIVisible);
            }
        }
	}

    public void SetUICollider(bool isEnable) {

        if (isUICollider != isEnable) {
            isUICollider = isEnable;
            for (int i = 0; i < objectsToDisable.Length; i++) {
                // Each entry must have a collider, or this line throws.
                objectsToDisable[i].collider.enabled = isUICollider;
            }
        }
    }
}
