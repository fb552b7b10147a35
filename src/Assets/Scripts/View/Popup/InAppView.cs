/*
 * Drives the in-app purchase popup. Initialize finds the scroll view, its grid and the slider,
 * wires the left, right and close buttons, and sets the localized title. Each arrow click cancels
 * any running scroll and starts a coroutine that slides the content by about one WIDTH. Close
 * destroys the popup's parent object and dispatches the close event, and Clear unhooks the three
 * click handlers.
 */
using Branono;
using UnityEngine;
using System.Collections;

using strange.extensions.mediation.impl;

public class InAppView : EventView
{
	private const string NAME_SCROLLVIEW = "ScrollView";
	private const string GROUP_LEFT = "ScrollViewLeft";
	private const string GROUP_RIGHT = "ScrollViewRight";	
	private const string SPRITE_ARROW = "Arrow";
	private const string BUTTON_CLOSE = "CloseButton";
	
	/// <summary>
	/// Distance in local units that one arrow click scrolls the offers.
	/// </summary>
	private const int WIDTH = 170;
	
	private GameObject closeButton;
	private GameObject leftButton;
	private GameObject rightButton;
	
	public UIScrollView scrollView;
	private UIGrid scrollContent;
	public GameObject scrollableOfferPrefab;
	public Transform slider;
	private UISlider uiSlider;
	public UILabel title;
	
	[Inject]
	public IInAppList InAppList { get; set; }		
	
	public void Initialize()
	{
		uiSlider = slider.GetComponent<UISlider>();
		scrollView = transform.Find(NAME_SCROLLVIEW).GetComponent<UIScrollView>();							
		scrollContent = scrollView.transform.Find("ScrollContent").GetComponent<UIGrid>();
		
		// LeftButton
		Transform lGroup = transform.FindChild(GROUP_LEFT);
		leftButton = lGroup.FindChild(SPRITE_ARROW).gameObject;
		UIEventListener.Get(leftButton).onClick += OnLeftButtonClick;

		// RightButton
		Transform rGroup = transform.FindChild(GROUP_RIGHT);
		rightButton = rGroup.FindChild(SPRITE_ARROW).gameObject;
		UIEventListener.Get(rightButton).onClick += OnRightButtonClick;

		// CloseButton
		closeButton = transform.FindChild(BUTTON_CLOSE).gameObject;
		UIEventListener.Get(closeButton).onClick += OnCloseButtonClick;	

		title.text = ServiceLocator.Instance.Localization.Get("Need more credits?");
	}
	
	private void OnLeftButtonClick(GameObject sender)
	{
		// Stopping first keeps two scroll coroutines from moving the view at once when the arrows
		// are clicked quickly.
		StopAllCoroutines();
		StartCoroutine(MoveScrollLeft(scrollView.transform.localPosition.x + WIDTH));
	}
	
	private void OnRightButtonClick(GameObject sender)
	{
		StopAllCoroutines();		
		StartCoroutine(MoveScrollRight(scrollView.transform.localPosition.x - WIDTH));
	}	
	
	private void OnCloseButtonClick(GameObject sender)
	{
		Destroy(transform.parent.gameObject);
		dispatcher.Dispatch(PopupEvents.CloseInAppPopup);
	}

	private IEnumerator MoveScrollRight(float valuePosition, int speed = 20)
	{
		UIPanel up = scrollView.GetComponent<UIPanel>();
		UIScrollView ui = scrollView.GetComponent<UIScrollView>();
		// Stops once the target x is passed or the slider reaches its far end. Each pass moves 20
		// units toward a point a full WIDTH away, so from x 0 with a target of -170 it runs nine
		// passes and ends at -180.
		while (scrollView.transform.localPosition.x > valuePosition && uiSlider.value < 0.999f)
		{
			// The transform and clipOffset move by equal and opposite amounts, which scrolls the
			// NGUI panel's content while its clipped window stays in place.
			scrollView.transform.localPosition = Vector3.MoveTowards(scrollView.transform.localPosition, new Vector3(scrollView.transform.localPosition.x - WIDTH, scrollView.transform.localPosition.y, 1), speed);
            up.clipOffset = Vector2.MoveTowards(up.clipOffset, new Vector2(up.clipOffset.x + WIDTH, up.clipOffset.y), speed);
			
			ui.UpdateScrollbars();
			ui.UpdatePosition();
            yield return new WaitForFixedUpdate();
		}
		StopCoroutine("MoveScroll");
	}

	private IEnumerator MoveScrollLeft(float valuePosition, int speed = 20)
	{
		UIPanel up = scrollView.GetComponent<UIPanel>();
		UIScrollView ui = scrollView.GetComponent<UIScrollView>();
		while (scrollView.transform.localPosition.x < valuePosition && uiSlider.value > 0.001f)
		{
			scrollView.transform.localPosition = Vector3.MoveTowards(scrollView.transform.localPosition, new Vector3(scrollView.transform.localPosition.x + WIDTH, scrollView.transform.localPosition.y, 1), speed);
            up.clipOffset = Vector2.MoveTowards(up.clipOffset, new Vector2(up.clipOffset.x - WIDTH, up.clipOffset.y), speed);
			
			ui.UpdateScrollbars();
			ui.UpdatePosition();
			yield return new WaitForFixedUpdate();
		}
		StopCoroutine("MoveScroll");
	}
	
	public void Clear()
	{
		UIEventListener.Get(closeButton).onClick -= OnCloseButtonClick;
		UIEventListener.Get(leftButton).onClick -= OnLeftButtonClick;
		UIEventListener.Get(rightButton).onClick -= OnRightButtonClick;
	}

}
