/*
 * Creates a tinted plane from a Resources prefab on Start, places it on the chosen layer, and ties
 * its active state and lifetime to this popup.
 */
using UnityEngine;

public class PopupBackground : MonoBehaviour {
    private const string PREFAB_PLANE = "Prefabs/ColoredPlane";
    public Color32 color = new Color32(30, 70, 95, 128);
    public string layerName = "Popup";

    private GameObject planeObject;

    void Start() {
        planeObject = Instantiate(Resources.Load(PREFAB_PLANE)) as GameObject;
        planeObject.GetComponent<ColoredPlane>().color = this.color;

        // Parents the plane to the grandparent, so it sits beside the popup's parent rather than
        // inside it.
        if(transform.parent != null && transform.parent.parent != null) {
            planeObject.transform.parent = transform.parent.parent;
        }

        planeObject.layer = LayerMask.NameToLayer(layerName);
    }

    /// <summary>
    /// OnEnable can run before Start, when the plane does not exist yet.
    /// </summary>
    void OnEnable() {
        if(planeObject != null)
            planeObject.SetActive(true);
    }

    void OnDisable() {
        if(planeObject != null)
            planeObject.SetActive(false);
    }

    void OnDestroy() {
        GameObject.Destroy(planeObject);
    }
}
