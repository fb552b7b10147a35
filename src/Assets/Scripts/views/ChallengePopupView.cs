/*
 * Drives the level popup, which shows one of three things: a nightmare notice, a best-distance
 * record, or up to three challenge lines with stars. Initialize must run first: it caches the
 * buttons and groups, hooks the click handlers, and blanks every star container, label and
 * indicator. A caller then picks the mode with EnableChallenges, fills lines with UpdateDistance,
 * UpdateCollect and UpdateCheckPoint, and sets stars with RefreshStars, which reads
 * ChallengeCountByLevel. Close destroys the parent object, and Play dispatches Continue to the
 * popup's owner. Clear removes the click handlers.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using Branono;
using Branono.Services;
using System;

public class ChallengePopupView : EventView {
  /// <summary>
  /// Child indexes of the star sprites inside each star container; star 1 is the first child.
  /// </summary>
  private const int INDEX_STAR1 = 0;
  private const int INDEX_STAR2 = 1;
  private const int INDEX_STAR3 = 2;
  private const string INDEX_CONTENER_ONE_STAR = "ContenerOneStar";
  private const string INDEX_CONTENER_TWO_STARS = "ContenerTwoStars";
  private const string INDEX_CONTENER_THREE_STARS = "ContenerThreeStars";
  /// <summary>
  /// Sprite names swapped onto a state indicator: the star pair marks a challenge done or not, and
  /// the bar pair goes on the indicator's first child.
  /// </summary>
  private const string NAME_STARCHALL_EMPTY = "hvbih-04";
  private const string NAME_STARCHALL = "hvbih-03";
  private const string NAME_BARRE_SUCCESS = "hvbih-06";
  private const string NAME_BARRE = "hvbih-05";
  private const string NAME_LEVEL_ID = "Level";
  private const string GROUP_NIGHTMARE = "NightmareGroup";
  private const string GROUP_CHALLENGE = "ChallengeGroup";
  private const string GROUP_RECORD = "RecordGroup";
  private const string NAME_LABEL_RECORD = "Record";
  /// <summary>
  /// Labels blanked by Initialize; the Update methods take the label name from their caller
  /// instead.
  /// </summary>
  private const string CHALLENGE1 = "Challenge1";
  private const string CHALLENGE2 = "Challenge2";
  private const string CHALLENGE3 = "Challenge3";
  /// <summary>
  /// Per-kind indicators: State1 is always driven by UpdateDistance, State2 by UpdateCollect and
  /// State3 by UpdateCheckPoint, whatever label name those methods receive.
  /// </summary>
  private const string NAME_STATE1 = "State1";
  private const string NAME_STATE2 = "State2";
  private const string NAME_STATE3 = "State3";
  /// <summary>
  /// Label tints given as 0–255 Color32 values and stored as Color, which scales them to 0–1. Blue
  /// marks an unfinished challenge and orange a finished one.
  /// </summary>
  private Color BLUECOLOR = new Color32(90,202,210,255);
  private Color ORANGECOLOR = new Color32(238,113,2,255);
  private GameObject groupNightmare;
  private GameObject groupChallenge;
  private GameObject groupRecord;
  private GameObject closeButton;
  private GameObject playButton;

  /// <summary>
  /// Set by the caller before RefreshStars. A value of 3 or more picks the three-star container, 2
  /// picks the two-star one and 1 the one-star one; 0 or less shows none.
  /// </summary>
  public int ChallengeCountByLevel;

  /// <summary>
  /// Set only by EnableChallenges when challenges are off. While it is true, RefreshStars hides
  /// every star container, and Play may also post the Open Graph event.
  /// </summary>
  private bool isNightmareEnabled;

  #region Initialize

  /// <summary>
  /// FindChild returns null for a missing child, so each name used here must exist under this
  /// transform or the .gameObject access throws.
  /// </summary>
  public void Initialize() {    
    
    // Initialize UIEventListener items
    closeButton = this.transform.FindChild("CloseButton").gameObject;
    UIEventListener.Get (closeButton).onClick +=	this.OnCloseButtonClick;
    playButton = this.transform.FindChild("PlayButton").gameObject;
    UIEventListener.Get (playButton).onClick += this.OnPlayButtonClick;

    // All three star containers start hidden; RefreshStars later activates the one matching
    // ChallengeCountByLevel.
    this.transform.FindChild (INDEX_CONTENER_ONE_STAR).gameObject.SetActive (false);
    this.transform.FindChild (INDEX_CONTENER_TWO_STARS).gameObject.SetActive (false);
    this.transform.FindChild (INDEX_CONTENER_THREE_STARS).gameObject.SetActive (false);

    #region boolean

    this.groupRecord = this.transform.FindChild (GROUP_RECORD).gameObject;
    this.groupNightmare = this.transform.FindChild (GROUP_NIGHTMARE).gameObject;
    this.groupChallenge = this.transform.FindChild (GROUP_CHALLENGE).gameObject;
    // Lines and indicators start empty and hidden, so a line appears only once an Update method
    // fills it.
    groupChallenge.transform.FindChild (CHALLENGE1).GetComponent<UILabel> ().text = string.Empty;
    groupChallenge.transform.FindChild (CHALLENGE2).GetComponent<UILabel> ().text = string.Empty;
    groupChallenge.transform.FindChild (CHALLENGE3).GetComponent<UILabel> ().text = string.Empty;
    groupChallenge.transform.FindChild (NAME_STATE1).gameObject.SetActive (false);
    groupChallenge.transform.FindChild (NAME_STATE2).gameObject.SetActive (false);
    groupChallenge.transform.FindChild (NAME_STATE3).gameObject.SetActive (false);
    #endregion

  }

  #endregion

  #region Methods

  //Call when close popup
  private void OnCloseButtonClick(GameObject go) {
    // Logs the close to analytics before teardown. Destroying the parent removes the whole popup,
    // this view included.
    ServiceLocator.Instance.Insights.TrackEvent(150048, null, -1);
    GameObject.Destroy(this.transform.parent.gameObject);
  }

  //Call when click is made on the PlayButton
  private void OnPlayButtonClick(GameObject go) {
    // The Open Graph story is posted only for a logged-in player in nightmare mode. Its title and
    // description are localized, and it carries the current user's id.
    if (ServiceLocator.Instance.Facebook.IsLoggedIn && isNightmareEnabled) {
      this.dispatcher.Dispatch(FBEvent.OG, new FacebookOpenGraphData(
        ServiceLocator.Instance.Localization.Get("New nightmare!"),
          ServiceLocator.Instance.Localization.Get("Achieve the nightmare level everyday to win extra bonuses!"),
          "//game.example/spacedog3/images/opengraph/OG_UNLOCK_NIGHTMARE.png",
          "//appcenter.example/links/go/id/62",
          ServiceLocator.Instance.Facebook.UserId,
          FBSettings.AppId,
          "spacedogjourney",
          "unlock",
          "nightmare",
          TranslationUtils.GetLocale(),
          false,
          null,
          null));
    }
    // Sent in every case, after any Open Graph event.
    this.dispatcher.Dispatch(PopupEvents.Continue);
  }

  #endregion

  #region RefreshStars

  /// <summary>
  /// Fonction qui affiche les étoils d'un catchall accomplit
  /// </summary>
  /// <param name="value"> Nombre de catchall acomplis dans ce niveau</param>
  public void RefreshStars(int value) {
    // Nightmare mode shows no stars at all, whatever value or challenge count is given.
    if (this.isNightmareEnabled) {
      this.transform.FindChild (INDEX_CONTENER_ONE_STAR).gameObject.SetActive (false);
      this.transform.FindChild (INDEX_CONTENER_TWO_STARS).gameObject.SetActive (false);
      this.transform.FindChild (INDEX_CONTENER_THREE_STARS).gameObject.SetActive (false);
      return;
    }
    // Each branch first clears every star of its container, then lights the first stars up to
    // value. Example: ChallengeCountByLevel 3 with value 2 turns on stars 1 and 2 and leaves star
    // 3 off; value 0 leaves all three off.
    if (this.ChallengeCountByLevel > 2) {
      Transform contenerStars = this.transform.FindChild (INDEX_CONTENER_THREE_STARS);
      contenerStars.gameObject.SetActive (true);
      contenerStars.GetChild (INDEX_STAR3).GetComponent<UISprite>().enabled=false;
      contenerStars.GetChild (INDEX_STAR2).GetComponent<UISprite>().enabled=false;
      contenerStars.GetChild (INDEX_STAR1).GetComponent<UISprite>().enabled=false;

      if(value >= 1){
        contenerStars.GetChild(INDEX_STAR1).GetComponent<UISprite>().enabled = true;
      }
      if(value >=2){
        contenerStars.GetChild(INDEX_STAR2).GetComponent<UISprite>().enabled = true;
      }
      if(value >= 3){
        contenerStars.GetChild(INDEX_STAR3).GetComponent<UISprite>().enabled = true;
      }
    } else if (this.ChallengeCountByLevel > 1) {
      Transform contenerStars = this.transform.FindChild (INDEX_CONTENER_TWO_STARS);
      contenerStars.gameObject.SetActive (true);
      contenerStars.GetChild (INDEX_STAR2).GetComponent<UISprite>().enabled=false;
      contenerStars.GetChild (INDEX_STAR1).GetComponent<UISprite>().enabled=false;

      if(value >= 1){
        contenerStars.GetChild(INDEX_STAR1).GetComponent<UISprite>().enabled = true;
      }
      if(value >= 2){
        contenerStars.GetChild(INDEX_STAR2).GetComponent<UISprite>().enabled = true;
      }
    } else if (this.ChallengeCountByLevel > 0) {
      Transform contenerStars = this.transform.FindChild (INDEX_CONTENER_ONE_STAR);
      contenerStars.gameObject.SetActive (true);
      contenerStars.GetChild (INDEX_STAR1).GetComponent<UISprite>().enabled=false;
      if(value >= 1){
        contenerStars.GetChild(INDEX_STAR1).GetComponent<UISprite>().enabled = true;
      }
      if(value >= 2){
        contenerStars.GetChild(INDEX_STAR2).GetComponent<UISprite>().enabled = true;
      }
    }
  }
  #endregion

  #region methods for challenges
  public void UpdateDistance(int distance, string nameLabel, bool isSuccess) {
    // The text goes to the label the caller names, but the indicator is always State1. The same
    // label is looked up again below to set its colour.
    UILabel distanceLabel = this.groupChallenge.transform.FindChild (nameLabel).GetComponent<UILabel> ();
    distanceLabel.text = string.Format(ServiceLocator.Instance.Localization.Get("Reach {0} m"), distance);
    this.groupChallenge.transform.FindChild (NAME_STATE1).gameObject.SetActive (true);
    // Both branches set the colour and both sprites, so a later call with the other outcome fully
    // replaces the earlier look.
    if(isSuccess) {
      this.groupChallenge.transform.FindChild (nameLabel).GetComponent<UILabel> ().color = ORANGECOLOR;
      this.groupChallenge.transform.FindChild (NAME_STATE1).GetComponent<UISprite> ().spriteName = NAME_STARCHALL;
      this.groupChallenge.transform.FindChild (NAME_STATE1).GetChild(0).GetComponent<UISprite> ().spriteName = NAME_BARRE_SUCCESS;
    } else {
      this.groupChallenge.transform.FindChild (nameLabel).GetComponent<UILabel> ().color = BLUECOLOR;
      this.groupChallenge.transform.FindChild (NAME_STATE1).GetComponent<UISprite> ().spriteName = NAME_STARCHALL_EMPTY;
      this.groupChallenge.transform.FindChild (NAME_STATE1).GetChild(0).GetComponent<UISprite> ().spriteName = NAME_BARRE;
    }
  }

  public void UpdateIDLevel(int idLevel) {
    // Fills the title from the localized pattern; for example, idLevel 12 yields the localized
    // form of "Level 12".
    this.transform.FindChild (NAME_LEVEL_ID).GetComponent<UILabel> ().text =string.Format(ServiceLocator.Instance.Localization.Get("Level {0}"), idLevel);
  }

  public void UpdateCheckPoint(int checkpoint, string nameLabel, bool isSuccess) {
    UILabel checkpointLabel = this.groupChallenge.transform.FindChild (nameLabel).GetComponent<UILabel> ();
    // One fixed localized sentence with no number in it; State3 is this challenge kind's
    // indicator.
    checkpointLabel.text = ServiceLocator.Instance.Localization.Get("Pass through all the checkpoints");
    this.groupChallenge.transform.FindChild (NAME_STATE3).gameObject.SetActive (true);
    if(isSuccess) {
      this.groupChallenge.transform.FindChild (nameLabel).GetComponent<UILabel> ().color = ORANGECOLOR;
      this.groupChallenge.transform.FindChild (NAME_STATE3).GetComponent<UISprite> ().spriteName = NAME_STARCHALL;
      this.groupChallenge.transform.FindChild (NAME_STATE3).GetChild(0).GetComponent<UISprite> ().spriteName = NAME_BARRE_SUCCESS;
    } else {
      this.groupChallenge.transform.FindChild (nameLabel).GetComponent<UILabel> ().color = BLUECOLOR;
      this.groupChallenge.transform.FindChild (NAME_STATE3).GetComponent<UISprite> ().spriteName = NAME_STARCHALL_EMPTY;
      this.groupChallenge.transform.FindChild (NAME_STATE3).GetChild(0).GetComponent<UISprite> ().spriteName = NAME_BARRE;
    }

  }
  public void UpdateCollect(int collect, string nameLabel, bool isSuccess) {
    UILabel collectLabel = this.groupChallenge.transform.FindChild (nameLabel).GetComponent<UILabel> ();

    // For example, collect 20 yields the localized "Gather 20 birds"; State2 holds this
    // challenge's indicator.
    collectLabel.text = string.Format(ServiceLocator.Instance.Localization.Get("Gather {0} birds"), collect);
    this.groupChallenge.transform.FindChild (NAME_STATE2).gameObject.SetActive (true);
    if(isSuccess) {
      this.groupChallenge.transform.FindChild (nameLabel).GetComponent<UILabel> ().color = ORANGECOLOR;
      this.groupChallenge.transform.FindChild (NAME_STATE2).GetComponent<UISprite> ().spriteName = NAME_STARCHALL;
      this.groupChallenge.transform.FindChild (NAME_STATE2).GetChild(0).GetComponent<UISprite> ().spriteName = NAME_BARRE_SUCCESS;
    } else {
      this.groupChallenge.transform.FindChild (nameLabel).GetComponent<UILabel> ().color = BLUECOLOR;
      this.groupChallenge.transform.FindChild (NAME_STATE2).GetComponent<UISprite> ().spriteName = NAME_STARCHALL_EMPTY;
      this.groupChallenge.transform.FindChild (NAME_STATE2).GetChild(0).GetComponent<UISprite> ().spriteName = NAME_BARRE;
    }

  }
  /// <summary>
  /// Hides all three groups, then shows exactly one of them. Nightmare shows when challenges are
  /// off; record shows when challenges are on and enableRecord is true; otherwise the challenge
  /// list shows.
  /// </summary>
  public void EnableChallenges(bool enableChallenges, bool enableRecord) {
    groupChallenge.SetActive (false);
    groupNightmare.SetActive (false);
    groupRecord.SetActive (false);
    if (!enableChallenges) {
      groupNightmare.SetActive (true);
      // In this branch the flag always becomes true, so the RefreshStars call below hides every
      // star container.
      isNightmareEnabled = !enableChallenges;
      RefreshStars (0);
      return;
    } else if (enableRecord) {
      groupRecord.SetActive (true);
      return;
    } else {
      groupChallenge.SetActive (true);
    }
  }
  public void DisplayRecord(int value) {
    // Appends M to the number; for example, 1250 becomes "1250M".
    groupRecord.transform.FindChild (NAME_LABEL_RECORD).GetComponent<UILabel> ().text = value.ToString () + "M";
  }
  #endregion

  private void OnCloseTweenFinished(UITweener tween) {
    // Same teardown as the close button, without the analytics event.
    GameObject.Destroy(this.transform.parent.gameObject);
  }

  #region Clear
  /// <summary>
  /// Undoes the subscriptions made in Initialize, relying on the button references cached there.
  /// </summary>
  public void Clear() {
    // Delegate listeners
    UIEventListener.Get (playButton).onClick -= this.OnPlayButtonClick;
    UIEventListener.Get (closeButton).onClick -=	this.OnCloseButtonClick;

  }
  #endregion

}
