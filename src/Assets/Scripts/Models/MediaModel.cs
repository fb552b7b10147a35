/*
 * Decides when interstitials, banners, videos and rating, like or Facebook prompts may be shown,
 * using tunable thresholds and persisted play counters. The constructor opens two persistent
 * stores, then loads the thresholds and then the counters. Thresholds come from the "media" store.
 * On first run they come from a bundled JSON resource instead, which is then saved to that store.
 * They are written onto the int properties by reflection on their names. The counters are distinct
 * levels played, games since the last interstitial, videos shown today and the time of the last
 * video. DidPlayLevel, AddGame, InterstitialDidDisplay and VideoDidDisplay save them after each
 * call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;

using Boomlagoon.JSON;
using Branono;

public class MediaModel : IMediaModel {

  protected IStorage MediaDataStorage;
  protected IStorage MediaStatesStorage;

  #region Constructeur

  public MediaModel() {
    this.MediaDataStorage = StorageFactory.createPersistentData( "media" , true );
    this.MediaStatesStorage = StorageFactory.createPersistentData( "mediastates" , true );

    // If no saved states exist, the counters keep their field defaults: an empty level list, zero
    // counts and DateTime's minimum value.
    this.LoadDatas ();
    this.LoadStates ();
  }

  #endregion

  #region Load & Save

  private void LoadDatas() {
    // Saved thresholds take priority over the bundled resource. The resource is read only when the
    // store has nothing to load.
    if (this.MediaDataStorage.Load ()) {
      this.Fill (this.MediaDataStorage.JsonData["datas"].Array);
    } else {
      TextAsset asset = Resources.Load<TextAsset> ("AppCenterLocalData/media.json");
      string jsonString = asset.text;
      
      JSONArray jsonArray = Boomlagoon.JSON.JSONArray.Parse (jsonString);
      this.SaveDatas (jsonArray);
      this.Fill (jsonArray);
    }
  }

  private void LoadStates() {
    if (this.MediaStatesStorage.Load ()) {
      JSONObject jsonObject = this.MediaStatesStorage.JsonData;

      // Each counter is stored as a string, which is how SaveStates writes it, and is parsed back
      // here.
      this.gamesCount = Convert.ToInt32 (jsonObject["gamesCount"].Str);

      // The last video time is kept as a Unix timestamp and turned back into a DateTime through
      // DateUtils.
      long lastShownTimestamp = Convert.ToInt64 (jsonObject["lastVideoDisplayTime"].Str);
      this.lastVideoDisplayTime = DateUtils.UnixTimeStampToDateTime (lastShownTimestamp);

      this.videoDisplayCountToday = Convert.ToInt32 (jsonObject["videoDisplayCountToday"].Str);

      JSONArray levelsArray = jsonObject["levelsPlayed"].Array;
      this.levelsPlayed = new List<int> ();
      foreach (JSONValue val in levelsArray) {
        this.levelsPlayed.Add (Convert.ToInt32 (val.Str));
      }
    }
  }

  private void SaveStates() {
    JSONObject jsonObject = new JSONObject ();

    jsonObject["gamesCount"] = gamesCount.ToString ();

    long lastShownTimestamp = DateUtils.TimeStamp (this.lastVideoDisplayTime);
    jsonObject["lastVideoDisplayTime"] = lastShownTimestamp.ToString ();

    jsonObject["videoDisplayCountToday"] = this.videoDisplayCountToday.ToString ();

    JSONArray levelsArray = new JSONArray ();
    foreach (int level in this.levelsPlayed) {
      levelsArray.Add (level.ToString());
    }
    jsonObject["levelsPlayed"] = levelsArray;
    
    this.MediaStatesStorage.Save (jsonObject);
  }

  #endregion
  
  #region IMediaModel implementation

  /// <summary>
  /// Each element is an object with "name" and "value". Names that match no property of this object
  /// are skipped, and only int properties are set. For example, {name: "NPULevel", value: "5"} sets
  /// NPULevel to 5.
  /// </summary>
  public void Fill(JSONArray json) {
    if( json == null ){
      throw new ArgumentNullException( "json" );
    }
    
    PropertyInfo property;
    
    foreach (JSONValue val in json) {
      string name = val.Obj["name"].Str;
      property = this.GetType ().GetProperty (name);
      
      if( property == null ){
        continue;
      }

      Type type = property.PropertyType;
      if (type == typeof(int)) {
        int value = Convert.ToInt32 (val.Obj["value"].Str);
        property.SetValue (this, value, null);
      }
    }
  }

  public void SaveDatas(JSONArray json) {
    JSONObject jsonObject = new JSONObject ();
    // Wrapped under "datas", the key LoadDatas reads back.
    jsonObject ["datas"] = json;
    this.MediaDataStorage.Save (jsonObject);
  }

  /// <summary>
  /// Refused for paying users, before the first-time flow is done, or below
  /// InterstitialDisplayLevel distinct levels. After that, gamesCount must reach the NPU threshold
  /// once NPULevel levels are played, and the normal threshold otherwise. Example: NPULevel 10, 12
  /// levels played and GamesCountForInterstitialDisplayNPU 3 give false for gamesCount 2 and true
  /// for 3.
  /// </summary>
  public bool CanDisplayInterstitial(bool isPayingUser, bool isFtuDone) {
    Debug.Log("Call CanDisplayInterstitial method\nisPayingUser:" + isPayingUser.ToString() + "\nlevelsPlayed:" + this.levelsPlayed.Count.ToString());
    if (isPayingUser || this.levelsPlayed.Count < this.InterstitialDisplayLevel || !isFtuDone) {
      return false;
    }
    Debug.Log("Chekc NPULevel");
    if (this.levelsPlayed.Count >= this.NPULevel) {
      // L'utilisateur a atteint son niveau nightmare
      if (gamesCount < this.GamesCountForInterstitialDisplayNPU) {
        return false;
      }
    } else {
      // L'utilisateur n'a pas atteint son niveau nightmare
      if (gamesCount < this.GamesCountForInterstitialDisplay) {
        return false;
      }
    }
    
    return true;
  }

  /// <summary>
  /// Same gate as the first interstitial check, using BannerDisplayLevel, with no game-count
  /// condition.
  /// </summary>
  public bool CanDisplayBanner(bool isPayingUser, bool isFtuDone) {
    // Le taux de ctr d'une banniere est plus intersant que son eCPM
    // Pour des raisons de monetisation, on n'affiche pas la banniere au joueur tant qu'il n'a pas
    // au moins essayer le jeu
    if (isPayingUser || this.levelsPlayed.Count < this.BannerDisplayLevel || !isFtuDone) {
      return false;
    }
    
    return true;
  }

  /// <summary>
  /// Allowed for non-paying users past VideoDisplayLevel while today's count is below the daily
  /// cap. The NPU cap applies once NPULevel levels are played.
  /// </summary>
  public bool CanDisplayVideo(bool isPayingUser) {
    if( isPayingUser || this.levelsPlayed.Count < this.VideoDisplayLevel ){
      return false;
    }
    
    //reset du compteur de video vues chaque jour
    if( DateTime.UtcNow.Date != lastVideoDisplayTime.Date ){
      videoDisplayCountToday = 0;
    }
    
    if (this.levelsPlayed.Count >= this.NPULevel) {
      // L'utilisateur a atteint son niveau nightmare
      if (videoDisplayCountToday >= this.MaxVideosWatchedPerDayNPU) {
        return false;
      }
    } else {
      // L'utilisateur n'a pas atteint son niveau nightmare
      if (videoDisplayCountToday >= this.MaxVideosWatchedPerDay) {
        return false;
      }
    }
    
    return true;
  }

  /// <summary>
  /// Rating, like and Facebook prompts check only the distinct level count against their level
  /// threshold.
  /// </summary>
  public bool CanDisplayRating() {
    if (this.levelsPlayed.Count < this.RatingGameLevel) {
      return false;
    }
    return true;
  }

  public bool CanDisplayLike() {
    if (this.levelsPlayed.Count < this.LikeGameLevel) {
      return false;
    }
    return true;
  }

  public bool CanDisplayPushFb() {
    if (this.levelsPlayed.Count < this.PushFbLevel) {
      return false;
    }
    return true;
  }

  /// <summary>
  /// Each call counts one game toward the interstitial counter. A level is added only the first
  /// time it is played, so replays do not raise the level count. States are saved either way.
  /// </summary>
  public void DidPlayLevel(int level) {
    Debug.Log("Did Play Level");
    if (this.levelsPlayed == null) {
      this.levelsPlayed = new List<int> ();
    }
    this.gamesCount++;

    if (this.levelsPlayed.Contains(level)) {
      this.SaveStates ();
      return;
    }
    
    this.levelsPlayed.Add(level);
    this.SaveStates ();
  }

  /// <summary>
  /// Stores the current counters without changing any of them.
  /// </summary>
  public void AddGame() {
    this.SaveStates ();
  }

  /// <summary>
  /// Resets the games counter, so the next interstitial needs the full threshold of games again.
  /// </summary>
  public void InterstitialDidDisplay() {
    this.gamesCount = 0;
    this.SaveStates ();
  }

  /// <summary>
  /// The UTC time is compared by date in CanDisplayVideo to reset the daily count.
  /// </summary>
  public void VideoDidDisplay() {
    this.videoDisplayCountToday++;
    this.lastVideoDisplayTime = DateTime.UtcNow;
    this.SaveStates ();
  }

  #endregion

  #region IMediaModelValue
  
  /// <summary>
  /// These thresholds are set only through Fill by exact, case-sensitive property name. Any left
  /// out of the JSON stay 0.
  /// </summary>
  public int InterstitialDisplayLevel {
    get;
    private set;
  }
  
  public int BannerDisplayLevel {
    get;
    private set;
  }
  
  public int VideoDisplayLevel {
    get;
    private set;
  }
  
  public int NPULevel {
    get;
    private set;
  }
  
  public int GamesCountForInterstitialDisplay {
    get;
    private set;
  }
  
  public int MaxVideosWatchedPerDay {
    get;
    private set;
  }
  
  public int GamesCountForInterstitialDisplayNPU {
    get;
    private set;
  }
  
  public int MaxVideosWatchedPerDayNPU {
    get;
    private set;
  }
  
  public int RatingGameLevel {
    get;
    private set;
  }
  
  public int RatingGameInterval {
    get;
    private set;
  }

  public int LikeGameLevel {
    get;
    private set;
  }

  public int LikeGameInterval {
    get;
    private set;
  }
  
  public int PushFbLevel {
    get;
    private set;
  }
  
  public int PushFbInterval {
    get;
    private set;
  }
  
  public int FacebookMaxVideosPerDay {
    get;
    private set;
  }
  
  public int SoftCreditPerVideo {
    get;
    private set;
  }
  
  public int HardCreditPerVideo {
    get;
    private set;
  }
  
  public int RewardFirstConnexionFB {
    get;
    private set;
  }
  
  #endregion

  #region properties

  // nombre de niveaux joues, ne comptant qu'une fois les niveaux rejoues
  private List<int> levelsPlayed = new List<int> ();

  // Date d'affichage de la derniere video
  private DateTime lastVideoDisplayTime;

  // Nombre de videos affichees depuis que lastVideoDisplayTime est a jour
  private int videoDisplayCountToday;

  // Nombre de parties depuis le dernier interstitiel display
  private int gamesCount;
  #endregion
}
