/*
 * Logs the parent InAppController's offer on click, using a value copy of it taken in Start.
 */
using UnityEngine;

public class OnClickBtnScript : MonoBehaviour
{
	InAppParams inAppParams;

	void Start()
	{
		inAppParams = transform.parent.GetComponent<InAppController>().GetInAppParams();
	}

	void OnClick()
	{
		Debug.Log(inAppParams.Id + " : " + inAppParams.Label + " price :" + inAppParams.Price);
	}
}
