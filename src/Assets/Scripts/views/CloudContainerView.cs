/*
 * Plays a first-launch reveal of the menu clouds and keeps the scroll view on the pulsing cloud.
 * In the wake-up state, Initialize shrinks the non-pulsing clouds, sets the state to its end value
 * and starts DisplayCloud, which grows the clouds one at a time in id order. Every Initialize call
 * also hooks OnCloudSelect to each cloud.
 */
using UnityEngine;
using System.Collections;
using strange.extensions.mediation.impl;
using Holoville.HOTween;
using System.Collections.Generic;
using Branono;

public class CloudContainerView : EventView {
  private const string SCROLLVIEW = "ScrollView";
  private int levelsCount;
  private int compteur;
  private float timeCloudAppears = 0.3f;
  
  [Inject]
  public IPlayerData Data {get;set;}

  #region Constructor
  /// <summary>
  /// Constructor
  /// </summary>
  public CloudContainerView() {
  }

  #endregion


  public void Initialize() {
    compteur = 1;
    if(Data.CurrentStateFTU == FTUState.StateWakeUP) {
      ServiceLocator.Instance.Insights.TrackEvent(30010, null, -1);
      for(int i = 0 ; i < this.transform.childCount ; i++) {
        MenuCloudView menuCloudView = this.transform.GetChild(i).GetComponent<MenuCloudView>();
        if (menuCloudView != null && !menuCloudView.IsPulsing ) {
          this.transform.GetChild(i).localScale = Vector3.zero;
        }
        levelsCount++;
      }
      // Switched before the reveal starts, so later Initialize calls skip it.
      Data.CurrentStateFTU = FTUState.StateEND;
      StartCoroutine("DisplayCloud");
    } 
    for(int i = 0 ; i < this.transform.childCount ; i++) {
      MenuCloudView menuCloudView = this.transform.GetChild(i).GetComponent<MenuCloudView>();

      if(menuCloudView != null && menuCloudView.IsPulsing) {
        OnCloudSelect(menuCloudView.transform.localPosition.x);
      }
      if (menuCloudView!=null) {
        menuCloudView.OnCloudSelect += OnCloudSelect;
      }
    }
	}


  private void OnCloudSelect(float position) {
    // Converts local x to the parent's space. For example, x 200 at scale 0.5 gives a clip offset
    // of 100 and moves the scroll view to -100.
    position *= transform.localScale.x;
    UIScrollView scrollView = 	this.transform.parent.GetComponent<UIScrollView> ();
    UIPanel panel = this.transform.parent.GetComponent<UIPanel> ();
    panel.clipOffset = new Vector2 (position, panel.clipOffset.y);
    scrollView.transform.localPosition = new Vector3 (-position, panel.transform.localPosition.y, panel.transform.localPosition.z);
  }

  private IEnumerator DisplayCloud() {
    // Each pass tweens the cloud whose id equals compteur to scale (3,3,0) over 0.4 s, then waits
    // timeCloudAppears.
    while (compteur <= levelsCount) {
      foreach(Transform child in transform) {
        if (child.GetComponent<MenuCloudView>() != null && child.GetComponent<MenuCloudView>().id == compteur) {
          HOTween.To(child , 0.4f , new TweenParms().Prop( "localScale" , new Vector3( 3 , 3 , 0 ) )  );
          compteur++;
          break;
        }
      }
      yield return new WaitForSeconds(timeCloudAppears);
    } 
    StopCoroutine("DisplayCloud");
  }

  void OnDisable() {
    // Restores the reveal's final scale, so disabling mid-reveal leaves no cloud shrunk.
    foreach(Transform child in transform) {
      child.localScale = new Vector3( 3 , 3 , 0 );
      levelsCount++;
    }
  }

  public void Clear() {
  }
}
