/*
 * A reward popup that shows a localized coin offer and closes when its OK button is clicked; Clear
 * unhooks the handler that Initialize added.
 */
using Branono;
using strange.extensions.mediation.impl;
using UnityEngine;

public class FacebookSuccessView : EventView {

	private const string NAME_TITLE_LABEL = "Title";
	private const string NAME_LABEL = "Label";
	private const string NAME_BTN_OK = "BtnOk";

	private UILabel title;
	private UILabel label;
	private GameObject okButton;

	public void Initialize(int reward) {
		base.Start();

		label = transform.FindChild(NAME_LABEL).GetComponent<UILabel>();
		// A reward of 50 fills {0} with "50 " and {1} with the localized "Coins".
		label.text = string.Format(ServiceLocator.Instance.Localization.Get("We offer you {0} {1}!"), reward.ToString() + " ", ServiceLocator.Instance.Localization.Get("Coins"));

		okButton = transform.FindChild(NAME_BTN_OK).gameObject;
		UIEventListener.Get(okButton).onClick += OnClickOk;
	}

	private void OnClickOk(GameObject sender) {
		// Removes the parent container, taking this view with it.
		Destroy(transform.parent.gameObject);
	}

	public void Clear() {
		UIEventListener.Get(okButton).onClick -= OnClickOk;
	}

}
