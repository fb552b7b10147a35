/*
 * Shows the menu's popups one at a time under the view's transform, in response to display events
 * on the shared dispatcher. Each display handler first calls ClearPopup to remove whatever is
 * showing, then instantiates its prefab, parents it to the view and usually records a name in
 * popupInstantiated. Most prefabs are loaded synchronously when needed. The challenge, garage and
 * in-app prefabs are loaded by a coroutine started in OnRegister, and their handlers do nothing
 * until that prefab has arrived. The garage is only deactivated, never destroyed, so its state
 * survives between openings. Each frame, Update reads HasChild and popupInstantiated to toggle the
 * underlying menu's visibility and colliders.
 */
using System;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using System.Collections.Generic;
using strange.extensions.mediation;
using Branono;
using UnityEngine;

public class MenuPopupContainerMediator : EventMediator {
  private const string NAME_UIROOT = "UI Root";
  private const string NAME_SCROLL_VIEW = "ScrollView";
  private const string NAME_LEVELS_CONTAINER = "Levels";
  private const string NAME_SETTING_POPUP = "settings";
  private const string NAME_GARAGE_POPUP = "garage";
  private const string NAME_CHALLENGE_POPUP = "challenge";
  private const string NAME_UNLOCK_GATE_POPUP = "unlockGate";
  private const string NAME_INVITE_POPUP = "invite";
  private const string NAME_OPENED_GATE_POPUP = "openedGate";
  private const string NAME_NEW_NIGHTMARE_INFO_POPUP = "newNightmareInfo";
  private const string NAME_NEW_CHALLENGE_INFO_POPUP = "newChallengeInfo";
  private const string NAME_NEW_ITEM_INFO_POPUP = "newItemInfo";
  private const string NAME_LIKE_PAF_POPUP = "likePafPopup";
  private const string NAME_TIPS_POPUP = "TipsPopup";
  private const string NAME_PUSH_FACEBOOK_POPUP = "pushFBPopup";
  private const string NAME_FIRST_CONNECTION_FACEBOOK = "firstConnexionFBPopup";
  /// <summary>
  /// Filled by PopupLoading, and null until their asynchronous loads finish, which the challenge,
  /// garage and in-app handlers check before instantiating.
  /// </summary>
  private UnityEngine.Object challengePopupPrefab;
  private UnityEngine.Object garagePopupPrefab;
  private UnityEngine.Object inAppPrefab;
  private GameObject challengePopup;
  private GameObject garagePopup;
  private GameObject settingsPopup;
  private GameObject inAppPopup;
  private GameObject unlockGatePopup;
  private GameObject invitePopup;
  private GameObject openedGatePopup;
  private GameObject newNightmareInfoPopup;
  private GameObject newChallengeInfoPopup;
  private GameObject newItemPopup;
  private GameObject likePafPopup;
  private GameObject tipsPopup;
  private GameObject pushFBPopup;
  private GameObject firstConnexionFBPopup;
  /// <summary>
  /// Name of the last popup opened, compared in OnCloseInAppPopup and Update; the in-app handler
  /// leaves it untouched, so it still names the popup shown before the in-app popup.
  /// </summary>
  private string popupInstantiated;
  /// <summary>
  /// Kept between calls so that reopening the unlock popup with a null event reuses the last gate
  /// id received.
  /// </summary>
  private int currentGateId;
  private bool stateBtnGarage;

  [Inject]
  public MenuPopupContainerView View { get; set; }

  [Inject]
  public ISoundManager Sound { get; set; }

  [Inject]
  public ILevelList LevelList { get; set; }

  /// <summary>
  /// The hidden garage stays a child, so it is discounted when inactive: hidden garage plus a
  /// settings popup gives 2 &gt; 1, true; hidden garage alone gives 1 &gt; 1, false.
  /// </summary>
  private bool HasChild {
    get {
      return View.transform.childCount > (garagePopup != null && !garagePopup.activeSelf ? 1 : 0);
    }
  }
  public override void OnRegister() {
    base.OnRegister();

      dispatcher.AddListener(PopupEvents.DisplayChallengePopup, OnDisplayChallengePopup);
      dispatcher.AddListener(PopupEvents.DisplayGaragePopup, OnDisplayGaragePopup);
      dispatcher.AddListener(PopupEvents.DisplayGaragePopupAndItem, OnDisplayGaragePopupAndItem);
      dispatcher.AddListener(PopupEvents.DisplaySettingsPopup, OnDisplaySettingPopup);
      dispatcher.AddListener(PopupEvents.DisplayInAppPopup, OnDisplayInAppPopup);

      dispatcher.AddListener(PopupEvents.DisplayUnlockPopup, OnDisplayUnlockPopup);
      dispatcher.AddListener(PopupEvents.DisplayInvitePopup, OnDisplayInvitePopup);
      dispatcher.AddListener(PopupEvents.DisplayOpenedGatePopup, OnDisplayOpenedGatePopup);
      dispatcher.AddListener(PopupEvents.DisplayNewNightmareInfoPopup, OnDisplayNewNightmareInfoPopup);
      dispatcher.AddListener(PopupEvents.DisplayNewChallengeInfoPopup, OnDisplayNewChallengeInfoPopup);
      dispatcher.AddListener(PopupEvents.DisplayNewItemPopup, OnDisplayNewItemPopup);
      dispatcher.AddListener(PopupEvents.CloseInAppPopup, OnCloseInAppPopup);
      dispatcher.AddListener(PopupEvents.DisplayLikeOrRatePopup, OnDisplayLikePafPopup);
      dispatcher.AddListener(PopupEvents.DisplayTipsPopup, OnDisplayTipsPopup);
      dispatcher.AddListener(PopupEvents.DisplayPushFBPopup, OnDisplayPushFBPopup);
      dispatcher.AddListener(PopupEvents.DisplayFirstConnexionFacebook, OnDisplayFirstConnectionFBPopup);
      dispatcher.AddListener(InboxEvents.Updated, OnInboxUpdated);


    // Runs after the listeners are added, so a challenge, garage or in-app request that arrives
    // before its prefab has loaded is silently ignored.
    StartCoroutine(PopupLoading());
  }

  /// <summary>
  /// The popup fields are never reset to null after Destroy. The `== null` guard still lets a popup
  /// reopen, because Unity's overloaded equality treats a destroyed object as null.
  /// </summary>
  private void OnDisplayFirstConnectionFBPopup(IEvent evt) {
    if (firstConnexionFBPopup == null) {
      ClearPopup();
      popupInstantiated = NAME_FIRST_CONNECTION_FACEBOOK;
      Sound.PlaySoundFX("btnPlay", false);
      // The `as GameObject` cast yields null if the resource is missing or is not a GameObject,
      // and the next line would then throw.
      firstConnexionFBPopup = Instantiate(Resources.Load("Prefabs/Popups/FacebookSuccessPopup")) as GameObject;
      firstConnexionFBPopup.transform.parent = View.transform;
    }
  }  
  
  private void OnDisplayPushFBPopup(IEvent evt) {
    if(pushFBPopup == null) {
      ClearPopup();
      popupInstantiated = NAME_PUSH_FACEBOOK_POPUP;
      Sound.PlaySoundFX("btnPlay", false);
      pushFBPopup = Instantiate(Resources.Load("Prefabs/Popups/PushFBPopup")) as GameObject;
      pushFBPopup.transform.parent = View.transform;
    }
  }

  private void OnDisplayTipsPopup(IEvent evt) {
    if(tipsPopup == null) {
      ClearPopup();
      popupInstantiated = NAME_TIPS_POPUP;
      Sound.PlaySoundFX("btnPlay", false);
      tipsPopup = Instantiate(Resources.Load("Prefabs/Popups/TipPopup")) as GameObject;
      tipsPopup.transform.parent = View.transform;
    }
  }

  private void OnDisplayLikePafPopup(IEvent evt) {
    if(likePafPopup == null) {
      ClearPopup();
      popupInstantiated = NAME_LIKE_PAF_POPUP;
      Sound.PlaySoundFX("btnPlay", false);
      likePafPopup = Instantiate(Resources.Load("Prefabs/Popups/RatePafPopup")) as GameObject;
      likePafPopup.transform.parent = View.transform;
    }
  }

  /// <summary>
  /// evt.data must be an Item. The cast happens before any check, so a payload of another type
  /// throws even when no popup is shown.
  /// </summary>
  private void OnDisplayNewItemPopup(IEvent evt) {
    Item item = (Item)evt.data;

    if(newItemPopup == null) {
      bool garageShowingPopup = false;

      if (garagePopup != null)
        garageShowingPopup = garagePopup.activeSelf;

      // A new-item notice is dropped, not queued, while the garage is visible, and it is also
      // dropped for an item whose Id is 0.
      if(!garageShowingPopup)
      {
        if (item.Id != 0)
        {
          ClearPopup();
          popupInstantiated = NAME_NEW_ITEM_INFO_POPUP;
          Sound.PlaySoundFX("btnPlay", false);
          newItemPopup = Instantiate(Resources.Load("Prefabs/Popups/NewItemPopup")) as GameObject;
          newItemPopup.transform.parent = View.transform;
          // The NewItemPopupView sits on the prefab's first child, and it receives the item after
          // parenting so that its mediator can read it.
          newItemPopup.transform.GetChild(0).GetComponent<NewItemPopupView>().Item = item;
        }
      }
    }
  }

  /// <summary>
  /// StrangeIoC's dispatcher also accepts parameterless callbacks, which is why several handlers
  /// here take no IEvent.
  /// </summary>
  private void OnDisplayNewNightmareInfoPopup() {
    Debug.Log("uihuihuih");
    if(newNightmareInfoPopup == null) {
      ClearPopup();
      popupInstantiated = NAME_NEW_NIGHTMARE_INFO_POPUP;
      Sound.PlaySoundFX("btnPlay", false);
      newNightmareInfoPopup = Instantiate(Resources.Load("Prefabs/Popups/NewNightmareInfoPopup")) as GameObject;
      newNightmareInfoPopup.transform.parent = View.transform;
    }
  }

  private void OnDisplayNewChallengeInfoPopup() {
    // A new-challenge notice is suppressed while the nightmare notice still exists, so the
    // nightmare notice takes precedence.
    if(newNightmareInfoPopup == null && newChallengeInfoPopup == null) {
      ClearPopup();
      popupInstantiated = NAME_NEW_CHALLENGE_INFO_POPUP;
      Sound.PlaySoundFX("btnPlay", false);
      newChallengeInfoPopup = Instantiate(Resources.Load("Prefabs/Popups/NewChallengeInfoPopup")) as GameObject;
      newChallengeInfoPopup.transform.parent = View.transform;
    }
  }

  private void OnInboxUpdated(IEvent evt) {
    // Any inbox update is relayed as a request to auto-unlock a gate, with no payload.
    this.dispatcher.Dispatch(DataEvents.AutoUnlockGate);
  }

  protected void OnDisplayOpenedGatePopup(IEvent evt) {
    if (openedGatePopup == null) {
      ClearPopup();
      popupInstantiated = NAME_OPENED_GATE_POPUP;
      Sound.PlaySoundFX("btnPlay", false);
      openedGatePopup = Instantiate(Resources.Load("Prefabs/Popups/GatePopup")) as GameObject;
      // evt.data must be a boxed int gate id. It is assigned before parenting, directly on the
      // GatePopupView of the prefab's first child.
      openedGatePopup.transform.GetChild(0).GetComponent<GatePopupView>().idGate = (int)evt.data;
      openedGatePopup.transform.parent = View.transform;
    }
  }

  /// <summary>
  /// popupInstantiated is not set here, so OnCloseInAppPopup can still see which popup the in-app
  /// popup replaced. Nothing appears if the in-app prefab has not loaded yet.
  /// </summary>
  protected void OnDisplayInAppPopup() {
    if (inAppPopup == null) {
      ClearPopup();
      if (inAppPrefab != null) {
        inAppPopup = Instantiate(inAppPrefab) as GameObject;
        inAppPopup.transform.parent = View.transform;
      }
    }
  }

  protected void OnCloseInAppPopup() {

    // Restores the popup the in-app popup replaced, for settings, garage, challenge and unlock
    // gate only. Any other name, or an empty one, leaves nothing open. The credit refresh
    // dispatches run in every case.
    switch (popupInstantiated) {
      case NAME_SETTING_POPUP:
        OnDisplaySettingPopup();
        break;
      case NAME_GARAGE_POPUP:
        DisplayGaragePopup();
        break;
      case NAME_CHALLENGE_POPUP:
        OnDisplayChallengePopup();
        break;
      case NAME_UNLOCK_GATE_POPUP:
        // Passing null keeps the stored currentGateId, so the restored popup shows the same gate
        // as before.
        OnDisplayUnlockPopup(null);
        break;
    }
    this.dispatcher.Dispatch(DataEvents.GetSoftCredit);
    this.dispatcher.Dispatch(DataEvents.GetHardCredit);
  }

  protected void OnDisplayUnlockPopup(IEvent evt) {
    if (unlockGatePopup == null) {
      // A null event comes only from OnCloseInAppPopup. Any other caller must supply a boxed int
      // gate id.
      if (evt != null) {
        currentGateId = (int)evt.data;
      }

      ClearPopup();
      popupInstantiated = NAME_UNLOCK_GATE_POPUP;
      Sound.PlaySoundFX("btnPlay", false);
      unlockGatePopup = Instantiate(Resources.Load("Prefabs/Popups/UnlockGatePopup")) as GameObject;
      unlockGatePopup.transform.parent = View.transform;

      // Stays -1 if no level qualifies. Otherwise it is the first level in list order whose Id
      // equals its IdGate; for example, a first entry with Id 1 and IdGate 1 gives 1.
      int firstLevelId = -1;

      foreach(LevelConfig level in LevelList)
      {
        if(level.Id == level.IdGate)
        {
          firstLevelId = level.Id;
          break;
        }
      }

      UnlockGatePopupView unlockGatePopupView = unlockGatePopup.transform.GetChild(0).GetComponent<UnlockGatePopupView>();
      unlockGatePopupView.CurrentGateId = currentGateId;
      unlockGatePopupView.FirstGateId = firstLevelId;
    }
  }

  protected void OnDisplaySettingPopup() {
    if (settingsPopup == null) {
      ClearPopup();
      popupInstantiated = NAME_SETTING_POPUP;
      Sound.PlaySoundFX("btnPlay", false);
      settingsPopup = Instantiate(Resources.Load("Prefabs/Popups/SettingPopup")) as GameObject;
      settingsPopup.transform.parent = View.transform;
    }
  }

  protected void OnDisplayChallengePopup() {
    if (challengePopup == null) {
      ClearPopup();
      if (challengePopupPrefab != null) {
        popupInstantiated = NAME_CHALLENGE_POPUP;
        challengePopup = Instantiate(challengePopupPrefab) as GameObject;
        challengePopup.transform.parent = View.transform;
      }
    }
  }

  /// <summary>
  /// The first call instantiates the garage and plays the button sound. Later calls reuse the same
  /// object: ClearPopup deactivates it along with the others, then it is reactivated without sound.
  /// </summary>
  protected void DisplayGaragePopup() {
    if (garagePopup == null) {
      ClearPopup();
      if (garagePopupPrefab != null) {
        popupInstantiated = NAME_GARAGE_POPUP;
        Sound.PlaySoundFX("btnPlay", false);
        garagePopup = Instantiate(garagePopupPrefab) as GameObject;
        garagePopup.transform.parent = View.transform;
      }
    }
    else {
      ClearPopup();
      popupInstantiated = NAME_GARAGE_POPUP;
      garagePopup.SetActive(true);
    }
  }

  protected void OnDisplayGaragePopupAndItem(IEvent evt) {
    // evt.data must be a boxed int, converted to ItemType.
    ItemType itemType = (ItemType)(int)evt.data;

    DisplayGaragePopup();
    // Null only when the garage has never been instantiated because its prefab is still loading.
    if (garagePopup == null)
      return;

    GarageView garageView = garagePopup.transform.GetChild(0).GetComponent<GarageView>();

    // Selects the tab named for the item type on the GarageView of the garage's first child. Any
    // other ItemType leaves the previously selected tab as it was.
    switch (itemType) {
      case ItemType.Cockpit:
        garageView.SelectedTabName = "CockpitTab";
        break;

      case ItemType.Booster:
        garageView.SelectedTabName = "BoosterTab";
        break;

      case ItemType.Glider:
        garageView.SelectedTabName = "GliderTab";
        break;

      case ItemType.Helmet:
        garageView.SelectedTabName = "HelmetTab";
        break;
    }
  }

  protected void OnDisplayGaragePopup(IEvent evt) {

    DisplayGaragePopup();
    if (garagePopup == null)
      return;

    GarageView garageView = garagePopup.transform.GetChild(0).GetComponent<GarageView>();
    // evt.data must be a boxed bool, which tells the garage whether to show its play button.
    garageView.HasPlayButton = (bool)evt.data;
  }

  protected void OnDisplayInvitePopup() {
    if (invitePopup == null) {
      ClearPopup();
      popupInstantiated = NAME_INVITE_POPUP;
      Sound.PlaySoundFX("btnPlay", false);
      invitePopup = Instantiate(Resources.Load("Prefabs/Popups/InviteFriendPopup")) as GameObject;
      invitePopup.transform.parent = View.transform;
    }
  }

  /// <summary>
  /// The emptiness test runs before anything is destroyed. The name resets only when nothing is
  /// open, where a hidden garage counts as closed. Otherwise the old name survives, and most
  /// callers overwrite it right after.
  /// </summary>
  protected void ClearPopup() {
    if(challengePopup == null && settingsPopup == null && (garagePopup == null || (garagePopup != null && !garagePopup.activeSelf)) && inAppPopup == null
      && unlockGatePopup == null && invitePopup == null && openedGatePopup == null && newChallengeInfoPopup == null && newNightmareInfoPopup == null
      && newItemPopup == null && likePafPopup == null && tipsPopup == null && pushFBPopup == null && firstConnexionFBPopup == null){
      popupInstantiated = string.Empty;
    }
      if(likePafPopup != null)
        Destroy(likePafPopup);
      if(newItemPopup != null)
        Destroy(newItemPopup);
      if(challengePopup != null)
        Destroy(challengePopup);
      if(settingsPopup != null)
        Destroy(settingsPopup);
      // The garage is hidden rather than destroyed, so its object and selected tab persist for
      // DisplayGaragePopup to reactivate.
      if(garagePopup != null)
        garagePopup.SetActive(false);
      if(inAppPopup != null)
        Destroy(inAppPopup);
      if(unlockGatePopup != null)
        Destroy(unlockGatePopup);
      if(invitePopup != null)
        Destroy(invitePopup);
      if(openedGatePopup != null)
        Destroy(openedGatePopup);
      if(newChallengeInfoPopup != null)
        Destroy(newChallengeInfoPopup);
      if(newNightmareInfoPopup != null)
        Destroy(newNightmareInfoPopup);
      if(pushFBPopup != null)
        Destroy(pushFBPopup);
      if(firstConnexionFBPopup != null)
        Destroy(firstConnexionFBPopup);
      if(tipsPopup != null)
        Destroy(tipsPopup);
  }

  /// <summary>
  /// Removes exactly the listeners added in OnRegister, so that a destroyed mediator receives no
  /// further events.
  /// </summary>
  public override void OnRemove() {
    dispatcher.RemoveListener(PopupEvents.DisplayChallengePopup, OnDisplayChallengePopup);
    dispatcher.RemoveListener(PopupEvents.DisplayGaragePopup, OnDisplayGaragePopup);
    dispatcher.RemoveListener(PopupEvents.DisplayGaragePopupAndItem, OnDisplayGaragePopupAndItem);
    dispatcher.RemoveListener(PopupEvents.DisplaySettingsPopup, OnDisplaySettingPopup);
    dispatcher.RemoveListener(PopupEvents.DisplayInAppPopup, OnDisplayInAppPopup);
    dispatcher.RemoveListener(PopupEvents.DisplayUnlockPopup, OnDisplayUnlockPopup);
    dispatcher.RemoveListener(PopupEvents.DisplayInvitePopup, OnDisplayInvitePopup);
    dispatcher.RemoveListener(PopupEvents.DisplayOpenedGatePopup, OnDisplayOpenedGatePopup);
    dispatcher.RemoveListener(PopupEvents.DisplayNewNightmareInfoPopup, OnDisplayNewNightmareInfoPopup);
    dispatcher.RemoveListener(PopupEvents.DisplayNewChallengeInfoPopup, OnDisplayNewChallengeInfoPopup);
    dispatcher.RemoveListener(PopupEvents.DisplayNewItemPopup, OnDisplayNewItemPopup);
    dispatcher.RemoveListener(PopupEvents.CloseInAppPopup, OnCloseInAppPopup);
    dispatcher.RemoveListener(PopupEvents.DisplayLikeOrRatePopup, OnDisplayLikePafPopup);
    dispatcher.RemoveListener(PopupEvents.DisplayTipsPopup, OnDisplayTipsPopup);
    dispatcher.RemoveListener(PopupEvents.DisplayPushFBPopup, OnDisplayPushFBPopup);
    dispatcher.RemoveListener(PopupEvents.DisplayFirstConnexionFacebook, OnDisplayFirstConnectionFBPopup);
    dispatcher.RemoveListener(InboxEvents.Updated, OnInboxUpdated);
    base.OnRemove();
  }

  void Update() {
    // Any visible popup hides the underlying menu UI.
    View.SetUIVisibility(!HasChild);
    // Colliders stay enabled while the garage is the current popup, even though the menu UI is
    // hidden.
    View.SetUICollider(!HasChild || popupInstantiated == NAME_GARAGE_POPUP);
  }

  /// <summary>
  /// Loads the three prefabs one after another, each starting only when the previous one has
  /// completed. A failed load leaves its field null, which disables its handler.
  /// </summary>
  private System.Collections.IEnumerator PopupLoading() {
    ResourceRequest request = null;

    request = Resources.LoadAsync("Prefabs/Popups/ChallengePopup");
    yield return request;
    challengePopupPrefab = request.asset;

    request = Resources.LoadAsync("Prefabs/Popups/GaragePopup");
    yield return request;
    garagePopupPrefab = request.asset;

    request = Resources.LoadAsync("Prefabs/Popups/InAppPopup");
    yield return request;
    inAppPrefab = request.asset;
  }
}
