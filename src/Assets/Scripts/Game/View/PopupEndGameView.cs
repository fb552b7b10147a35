/*
 * Drives the end-of-game popup. It switches between five containers (normal win, normal lose,
 * nightmare win, record win, record lose), fills each challenge row with its goal text and success
 * state, animates earned stars, and turns button clicks into sounds, tracking calls, dispatched
 * events or the continue event. Initialize must run first: it caches the buttons, subscribes their
 * handlers and resets the rows and stars. DisplayContainer should run before the Update* challenge
 * methods, because they pick the win or lose layout by checking whether containerWin is active.
 * Clear undoes the subscriptions and kills all tweens.
 */
using UnityEngine;
using System;

using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

using strange.extensions.mediation.impl;

/// <summary>
/// An injectable view whose scene children are all found by name with FindChild. If a child is
/// renamed in the scene but the matching constant is not, FindChild returns null and the next
/// GetComponent call fails.
/// </summary>
public class PopupEndGameView : EventView
{
    /// <summary>
    /// Label children for the three challenge rows. The same names exist under both containerWin
    /// and containerLose.
    /// </summary>
    private const string NAME_CHALLENGE1 = "Challenge1";
    private const string NAME_CHALLENGE2 = "Challenge2";
    private const string NAME_CHALLENGE3 = "Challenge3";

    /// <summary>
    /// Alternative star containers under this view's own transform. RefreshStars picks one of them
    /// from ChallengeCountByLevel.
    /// </summary>
    private const string NAME_CONTENER_ONE_STAR = "ContenerOneStar";
    private const string NAME_CONTENER_TWO_STARS = "ContenerTwoStars";
    private const string NAME_CONTENER_THREE_STARS = "ContenerThreeStars";

    /// <summary>
    /// State rows: UpdateDistance uses State1, UpdateCollect uses State2 and UpdateCheckPoint uses
    /// State3. Each row's child 0 is a bar sprite and child 1 is a star overlay.
    /// </summary>
    private const string NAME_STATE1 = "State1";
    private const string NAME_STATE2 = "State2";
    private const string NAME_STATE3 = "State3";

    /// <summary>
    /// Filled stars, which are moved onto the matching StarEmpty slot positions by DisplayStars and
    /// AnimationStars.
    /// </summary>
    private const string NAME_STAR1 = "Star1";
    private const string NAME_STAR2 = "Star2";
    private const string NAME_STAR3 = "Star3";

    private const string NAME_STAR_EMPTY1 = "Star1Empty";
    private const string NAME_STAR_EMPTY2 = "Star2Empty";
    private const string NAME_STAR_EMPTY3 = "Star3Empty";

    private const string NAME_SOFT_CREDIT = "SoftCredit";
    private const string NAME_HARD_CREDIT = "HardCredit";
    /// <summary>
    /// Sprite names swapped onto a state row's own UISprite: NAME_STARCHALL on success,
    /// NAME_STARCHALL_EMPTY on failure.
    /// </summary>
    private const string NAME_STARCHALL_EMPTY = "hvbih-04";
    private const string NAME_STARCHALL = "hvbih-03";

    /// <summary>
    /// Sprite names for a state row's child 0 bar: NAME_BARRE_SUCCESS on success, NAME_BARRE on
    /// failure.
    /// </summary>
    private const string NAME_BARRE_SUCCESS = "hvbih-06";
    private const string NAME_BARRE = "hvbih-05";

    /// <summary>
    /// Button child names. In both record containers the home-style button is looked up under
    /// NAME_CONTINUE, not NAME_HOME.
    /// </summary>
    private const string NAME_SURVIVE = "SurviveButton";
    private const string NAME_HOME = "HomeButton";
    private const string NAME_CONTINUE = "PlayButton";
    private const string NAME_REPLAY = "ReplayButton";
    private const string NAME_SHARE = "Share";
    private const string NAME_REWARD = "Reward";

    /// <summary>
    /// The value label inside each Reward child of the record containers, written by
    /// RefreshRewardRecord.
    /// </summary>
    private const string NAME_VALUE_REWARD = "ValueReward";
    private const string NAME_LABEL_INFO = "Text";
    private const string NAME_TITLE = "Title";
    private const string NAME_SCORE_RECORD = "Distance";

    /// <summary>
    /// Layout roots assigned in the scene. DisplayContainer activates and deactivates them, and the
    /// Update* methods read containerWin.activeSelf to choose a layout.
    /// </summary>
    public Transform containerWin;
    public Transform containerLose;
    public Transform nightmareContainer;
    public Transform containerRecordWin;
    public Transform containerRecordLose;
    public UILabel costBone;

    /// <summary>
    /// Button objects are cached so that Clear can remove exactly the handlers Initialize added.
    /// </summary>
    private GameObject playButton;
    private GameObject shareButtonWin;
    private GameObject playButtonReward;
    private GameObject replayButtonLose;
    private GameObject replayButtonWin;
    private GameObject homeButtonLose;
    private GameObject nightmarePlayButton;
    private GameObject nightmareReplayButtonWin;
    private GameObject shareButtonRecordWin;
    private GameObject homeButtonRecordWin;
    private GameObject replayButtonRecordWin;
    private GameObject homeButtonRecordLose;
    private GameObject replayButtonRecordLose;

    /// <summary>
    /// Number of challenges in the level. RefreshStars uses more than 2, more than 1 and more than
    /// 0 to choose the three-, two- or one-star container. It must be set before Initialize,
    /// because Initialize already calls RefreshStars.
    /// </summary>
    public int ChallengeCountByLevel ;
    /// <summary>
    /// Accumulated start delay for animated successes. UpdateCheckPoint and UpdateCollect wait
    /// timeWaitAnimation + 1 s. Each animated success adds 1.4 s, so later rows play one after
    /// another.
    /// </summary>
    private float timeWaitAnimation;

    /// <summary>
    /// Stars already earned when RefreshStars last ran. AnimationStars starts numbering new stars
    /// after this count.
    /// </summary>
    private int nbChallAlreadySuccess;

    //Color
    private Color BLUECOLOR = new Color32(90, 202, 210, 255);
    /// <summary>
    /// Label tints: ORANGECOLOR marks a succeeded challenge and BLUECOLOR a failed one, in both
    /// layouts.
    /// </summary>
    private Color ORANGECOLOR = new Color32(238, 113, 2, 255);

    /// <summary>
    /// Star container in use, chosen by RefreshStars and read by DisplayStars and AnimationStars.
    /// It stays null until RefreshStars finds ChallengeCountByLevel above 0.
    /// </summary>
    private Transform CurrentContenerStar;

    /// <summary>
    /// These [Inject] properties are filled by the injection framework before the view is used.
    /// </summary>
    [Inject]
    public IGameController Game { get; set; }
    [Inject]
    public ISoundManager Sound { get; set; }
    [Inject]
    public ILevelData LevelData { get; set; }
    [Inject]
    public IParseTracker ParseTracker { get; set; }

    /// <summary>
    /// Last value given to RefreshScoreRecord. It is sent with SendOGRecord and used in the record
    /// share text.
    /// </summary>
    private int record;

    /// <summary>
    /// Raised by the continue and home paths (OnLosePlayButtonClick and OnWinPlayButtonClick) so
    /// the owner can move on.
    /// </summary>
    public event EventHandler OnContinueButtonClicked;

    // INIT DIALOG
    public void Initialize()
    {
        // The nightmare layout reuses the normal win handlers, so its buttons behave like the win
        // buttons.
        nightmarePlayButton = nightmareContainer.FindChild(NAME_CONTINUE).gameObject;
        UIEventListener.Get(nightmarePlayButton).onClick += OnWinPlayButtonClick;

        nightmareReplayButtonWin = nightmareContainer.FindChild(NAME_REPLAY).gameObject;
        UIEventListener.Get(nightmareReplayButtonWin).onClick += OnWinReplayButtonClick;

        // The win layout has continue, replay and share buttons. Share also continues, through
        // OnWinPlayButtonClick.
        playButton = containerWin.FindChild(NAME_CONTINUE).gameObject;
        UIEventListener.Get(playButton).onClick += OnWinPlayButtonClick;

        replayButtonWin = containerWin.FindChild(NAME_REPLAY).gameObject;
        UIEventListener.Get(replayButtonWin).onClick += OnWinReplayButtonClick;

        shareButtonWin = containerWin.FindChild(NAME_SHARE).gameObject;
        UIEventListener.Get(shareButtonWin).onClick += OnShareWinButtonClick;

        // The lose layout's replay and home buttons. Home goes through OnLosePlayButtonClick,
        // which raises the continue event.
        replayButtonLose = containerLose.FindChild(NAME_REPLAY).gameObject;
        UIEventListener.Get(replayButtonLose).onClick += OnLoseReplayButtonClick;

        homeButtonLose = containerLose.FindChild(NAME_HOME).gameObject;
        UIEventListener.Get(homeButtonLose).onClick += OnLosePlayButtonClick;

        //RECORD
        homeButtonRecordWin = containerRecordWin.FindChild(NAME_CONTINUE).gameObject;
        // Record home buttons go through OnHomeRecordButtonClick, which sends the record before
        // running the lose continue path.
        UIEventListener.Get(homeButtonRecordWin).onClick += OnHomeRecordButtonClick;

        replayButtonRecordWin = containerRecordWin.FindChild(NAME_REPLAY).gameObject;
        // Replay in both record layouts uses the lose replay handler, so it is tracked with the
        // lose event id.
        UIEventListener.Get(replayButtonRecordWin).onClick += OnLoseReplayButtonClick;

        shareButtonRecordWin = containerRecordWin.FindChild(NAME_SHARE).gameObject;
        UIEventListener.Get(shareButtonRecordWin).onClick += OnShareRecordButtonClick;

        replayButtonRecordLose = containerRecordLose.FindChild(NAME_REPLAY).gameObject;
        UIEventListener.Get(replayButtonRecordLose).onClick += OnLoseReplayButtonClick;

        homeButtonRecordLose = containerRecordLose.FindChild(NAME_CONTINUE).gameObject;
        UIEventListener.Get(homeButtonRecordLose).onClick += OnHomeRecordButtonClick;

        // Resets the rows and stars after the buttons are wired, so a reused popup starts blank.
        initContainer();
    }

    public void initContainer()
    {
        // In the win layout, each row's label text is cleared and its state sprite is both
        // disabled and deactivated. The Update* methods turn both back on.
        containerWin.FindChild(NAME_CHALLENGE1).GetComponent<UILabel>().text = string.Empty;
        containerWin.FindChild(NAME_STATE1).GetComponent<UISprite>().enabled = false;

        containerWin.FindChild(NAME_CHALLENGE2).GetComponent<UILabel>().text = string.Empty;
        containerWin.FindChild(NAME_STATE2).GetComponent<UISprite>().enabled = false;

        containerWin.FindChild(NAME_CHALLENGE3).GetComponent<UILabel>().text = string.Empty;
        containerWin.FindChild(NAME_STATE3).GetComponent<UISprite>().enabled = false;

        containerWin.FindChild(NAME_STATE1).gameObject.SetActive(false);
        containerWin.FindChild(NAME_STATE2).gameObject.SetActive(false);
        containerWin.FindChild(NAME_STATE3).gameObject.SetActive(false);

        // The lose layout only clears labels and deactivates its state rows. Its sprites stay
        // enabled because the lose path never disables them.
        containerLose.FindChild(NAME_CHALLENGE1).GetComponent<UILabel>().text = string.Empty;
        containerLose.FindChild(NAME_CHALLENGE3).GetComponent<UILabel>().text = string.Empty;
        containerLose.FindChild(NAME_CHALLENGE2).GetComponent<UILabel>().text = string.Empty;

        containerLose.FindChild(NAME_STATE1).gameObject.SetActive(false);
        containerLose.FindChild(NAME_STATE2).gameObject.SetActive(false);
        containerLose.FindChild(NAME_STATE3).gameObject.SetActive(false);

        // Selects the star container for ChallengeCountByLevel, shows no filled stars and resets
        // nbChallAlreadySuccess to 0.
        RefreshStars(0);
    }

    #region UPDATE SCORE CHALLENGE

    private void StarAppears(TweenEvent e)
    {
        // Tween completion callback. parms[0] holds the state row name passed to OnComplete, and
        // that row's sprite switches to NAME_STARCHALL once its delay has elapsed.
        containerWin.FindChild(e.parms[0].ToString()).GetComponent<UISprite>().spriteName = NAME_STARCHALL;
    }

    private void RewardAppears(TweenEvent e)
    {
        // Tween completion callback that shows the Reward child of the state row named in
        // parms[0].
        Transform reward = containerWin.FindChild(e.parms[0].ToString()).FindChild(NAME_REWARD);
        Sound.PlaySoundFX("soundCoinReward");
        reward.gameObject.SetActive(true);
        // Game.ChallengeSoftCredits is read when the callback fires, not when the sequence was
        // scheduled.
        reward.GetChild(0).GetComponent<UILabel>().text = Game.ChallengeSoftCredits.ToString();

        reward.GetComponent<UISprite>().alpha = 0;
        // Alpha is forced to 0 first, so the tween to opaque white fades the reward in over 0.5 s.
        HOTween.To(reward.GetComponent<UISprite>(), 0.5f, new TweenParms().Prop("color", new Color(1, 1, 1, 1)));
    }

    /// <summary>
    /// Update the distance challenge
    /// </summary>
    /// <param name="distance">Distance.</param>
    /// <param name="nameLabel">Name label.</param>
    /// <param name="isSuccess">If set to <c>true</c> is success.</param>
    /// <param name="playAnimation">If set to <c>true</c> play animation.</param>
    public void UpdateDistance(int distance, string nameLabel, bool isSuccess, bool playAnimation , bool challengeRepeat = false)
    {
        // The active layout decides the path. Only the win layout animates or shows rewards, so
        // DisplayContainer has to have run already.
        if (containerWin.gameObject.activeSelf)
        {
            // The distance challenge always uses the State1 row, whatever nameLabel is passed.
            containerWin.FindChild(NAME_STATE1).gameObject.SetActive(true);
            containerWin.FindChild(nameLabel).GetComponent<UILabel>().text = string.Format(Branono.ServiceLocator.Instance.Localization.Get("Reach {0} m"), distance);
            containerWin.FindChild(NAME_STATE1).GetComponent<UISprite>().enabled = true;
            containerWin.FindChild(NAME_STATE1).gameObject.SetActive(true);

            if (isSuccess)
            {
                if (playAnimation)
                {
                    // Child 1 of the row is the star overlay. It is made transparent and active so
                    // it can fade in.
                    UISprite star = containerWin.FindChild(NAME_STATE1).GetChild(1).GetComponent<UISprite>();
                    star.alpha = 0;
                    star.gameObject.SetActive(true);
                    TweenDelegate.TweenCallbackWParms changeStar = StarAppears;
                    // This sequence holds only an interval. Its OnComplete swaps the row sprite to
                    // the filled star after 1 s.
                    Sequence seqStar = new Sequence(new SequenceParms().OnComplete(changeStar, NAME_STATE1));
                    // Unlike the checkpoint and collect rows, the delay here is a fixed 1 s rather
                    // than timeWaitAnimation + 1. The distance row therefore starts first no
                    // matter when it is called.
                    seqStar.AppendInterval(1);
                    seqStar.Play();

                    // Fades the star overlay to opaque white over 0.5 s after the same delay.
                    Sequence seqAnimStar = new Sequence(new SequenceParms().Loops(1));
                    seqAnimStar.AppendInterval(1);
                    seqAnimStar.Append(HOTween.To(star, 0.5f, new TweenParms().Prop("color", new Color(1, 1, 1, 1)).Ease(EaseType.Linear)));
                    seqAnimStar.Play();

                    TweenDelegate.TweenCallbackWParms callReward = RewardAppears;
                    // Tints the label orange over 0.5 s after the delay, then calls RewardAppears.
                    // The reward therefore appears at about 1.5 s.
                    Sequence seqReward = new Sequence(new SequenceParms().Loops(1).OnComplete(callReward, NAME_STATE1));
                    seqReward.AppendInterval(1);
                    seqReward.Append(HOTween.To(containerWin.FindChild(nameLabel).GetComponent<UILabel>(), 0.5f, new TweenParms().Prop("color", ORANGECOLOR).Ease(EaseType.Linear)));
                    seqReward.Play();

                    // Pushes back the next animated row. Example: distance is animated
                    // (timeWaitAnimation becomes 1.4), then collect waits 2.4 s (total 2.8), then
                    // checkpoint waits 3.8 s.
                    timeWaitAnimation += 1.4f;
                }
                else
                {
                    // Without animation, the success state is applied at once: orange label,
                    // filled star sprite and success bar.
                    containerWin.FindChild(nameLabel).GetComponent<UILabel>().color = ORANGECOLOR;
                    containerWin.FindChild(NAME_STATE1).GetComponent<UISprite>().spriteName = NAME_STARCHALL;
                    containerWin.FindChild(NAME_STATE1).GetChild(0).GetComponent<UISprite>().spriteName = NAME_BARRE_SUCCESS;

                    // For a repeated challenge, the reward shows a fixed "+1" instead of
                    // ChallengeSoftCredits, fading in over 0.5 s. No sound plays in this branch.
                    if (challengeRepeat)
                    {
                        Transform reward = containerWin.FindChild(NAME_STATE1).FindChild(NAME_REWARD);
                        reward.gameObject.SetActive(true);
                        reward.GetChild(0).GetComponent<UILabel>().text = "+1";
                        reward.GetComponent<UISprite>().alpha = 0;
                        HOTween.To(reward.GetComponent<UISprite>(), 0.5f, new TweenParms().Prop("color", new Color(1, 1, 1, 1)));
                    }
                }
            }
            else
            {
                // Failure shows the blue label, the empty star sprite and the plain bar, with no
                // reward.
                containerWin.FindChild(nameLabel).GetComponent<UILabel>().color = BLUECOLOR;
                containerWin.FindChild(NAME_STATE1).GetComponent<UISprite>().spriteName = NAME_STARCHALL_EMPTY;
                containerWin.FindChild(NAME_STATE1).GetChild(0).GetComponent<UISprite>().spriteName = NAME_BARRE;
            }

            
        }
        else
        {
            // The lose layout only sets text, colour and sprites. playAnimation and
            // challengeRepeat have no effect here.
            containerLose.FindChild(NAME_STATE1).gameObject.SetActive(true);
            containerLose.FindChild(nameLabel).GetComponent<UILabel>().text = string.Format(Branono.ServiceLocator.Instance.Localization.Get("Reach {0} m"), distance);

            if(isSuccess)
            {
                containerLose.FindChild(nameLabel).GetComponent<UILabel>().color = ORANGECOLOR;
                containerLose.FindChild(NAME_STATE1).GetComponent<UISprite>().spriteName = NAME_STARCHALL;
                containerLose.FindChild(NAME_STATE1).GetChild(0).GetComponent<UISprite>().spriteName = NAME_BARRE_SUCCESS;
            }else
            {
                containerLose.FindChild(nameLabel).GetComponent<UILabel>().color = BLUECOLOR;
                containerLose.FindChild(NAME_STATE1).GetComponent<UISprite>().spriteName = NAME_STARCHALL_EMPTY;
                containerLose.FindChild(NAME_STATE1).GetChild(0).GetComponent<UISprite>().spriteName = NAME_BARRE;
            }
        }
    }

    /// <summary>
    /// Update the checkpoint challenge
    /// </summary>
    /// <param name="checkpoint">Checkpoint.</param>
    /// <param name="nameLabel">Name label.</param>
    /// <param name="isSuccess">If set to <c>true</c> is success.</param>
    /// <param name="playAnimation">If set to <c>true</c> play animation.</param>
    public void UpdateCheckPoint(int checkpoint, string nameLabel, bool isSuccess, bool playAnimation, bool challengeRepeat = false)
    {
        // The checkpoint text is a fixed localized sentence, so the checkpoint count does not
        // appear in it.
        if (containerWin.gameObject.activeSelf)
        {
            containerWin.FindChild(nameLabel).GetComponent<UILabel>().text = Branono.ServiceLocator.Instance.Localization.Get("Pass through all the checkpoints");
            containerWin.FindChild(NAME_STATE3).GetComponent<UISprite>().enabled = true;
            // The checkpoint row is State3.
            containerWin.FindChild(NAME_STATE3).gameObject.SetActive(true);
            if (isSuccess)
            {
                if (playAnimation)
                {
                    UISprite star = containerWin.FindChild(NAME_STATE3).GetChild(1).GetComponent<UISprite>();
                    star.alpha = 0;
                    star.gameObject.SetActive(true);
                    TweenDelegate.TweenCallbackWParms changeStar = StarAppears;
                    Sequence seqStar = new Sequence(new SequenceParms().OnComplete(changeStar, NAME_STATE3));
                    // Waits for earlier animated rows. If only distance had animated before,
                    // timeWaitAnimation is 1.4 and the star swaps at 2.4 s.
                    seqStar.AppendInterval(timeWaitAnimation + 1);
                    seqStar.Play();

                    Sequence seqAnimStar = new Sequence(new SequenceParms().Loops(1));
                    seqAnimStar.AppendInterval(timeWaitAnimation + 1);
                    seqAnimStar.Append(HOTween.To(star, 0.5f, new TweenParms().Prop("color", new Color(1, 1, 1, 1)).Ease(EaseType.Linear)));
                    seqAnimStar.Play();

                    TweenDelegate.TweenCallbackWParms callReward = RewardAppears;
                    // Same pattern as the distance row: the label tint ends at the delay plus 0.5
                    // s, then RewardAppears shows the credits for State3.
                    Sequence seqReward = new Sequence(new SequenceParms().Loops(1).OnComplete(callReward, NAME_STATE3));
                    seqReward.AppendInterval(timeWaitAnimation + 1);
                    seqReward.Append(HOTween.To(containerWin.FindChild(nameLabel).GetComponent<UILabel>(), 0.5f, new TweenParms().Prop("color", ORANGECOLOR).Ease(EaseType.Linear)));
                    seqReward.Play();

                    // Adds 1.4 s so any later animated row starts after this one.
                    timeWaitAnimation += 1.4f;
                }
                else
                {
                    // The immediate success state for the checkpoint row.
                    containerWin.FindChild(nameLabel).GetComponent<UILabel>().color = ORANGECOLOR;
                    containerWin.FindChild(NAME_STATE3).GetComponent<UISprite>().spriteName = NAME_STARCHALL;
                    containerWin.FindChild(NAME_STATE3).GetChild(0).GetComponent<UISprite>().spriteName = NAME_BARRE_SUCCESS;

                    // A repeated checkpoint challenge shows "+1" with a fade and no sound.
                    if (challengeRepeat)
                    {
                        Transform reward = containerWin.FindChild(NAME_STATE3).FindChild(NAME_REWARD);
                        reward.gameObject.SetActive(true);
                        reward.GetChild(0).GetComponent<UILabel>().text = "+1";
                        reward.GetComponent<UISprite>().alpha = 0;
                        HOTween.To(reward.GetComponent<UISprite>(), 0.5f, new TweenParms().Prop("color", new Color(1, 1, 1, 1)));
                    }
                }
            }
            else
            {
                // The failure state for the checkpoint row.
                containerWin.FindChild(nameLabel).GetComponent<UILabel>().color = BLUECOLOR;
                containerWin.FindChild(NAME_STATE3).GetComponent<UISprite>().spriteName = NAME_STARCHALL_EMPTY;
                containerWin.FindChild(NAME_STATE3).GetChild(0).GetComponent<UISprite>().spriteName = NAME_BARRE;
            }
        }
        else
        {
            // Lose layout: static state for the checkpoint row, with no animation or reward.
            containerLose.FindChild(NAME_STATE3).gameObject.SetActive(true);
            containerLose.FindChild(nameLabel).GetComponent<UILabel>().text = Branono.ServiceLocator.Instance.Localization.Get("Pass through all the checkpoints");

            if (isSuccess)
            {
                containerLose.FindChild(nameLabel).GetComponent<UILabel>().color = ORANGECOLOR;
                containerLose.FindChild(NAME_STATE3).GetComponent<UISprite>().spriteName = NAME_STARCHALL;
                containerLose.FindChild(NAME_STATE3).GetChild(0).GetComponent<UISprite>().spriteName = NAME_BARRE_SUCCESS;
            }
            else
            {
                containerLose.FindChild(nameLabel).GetComponent<UILabel>().color = BLUECOLOR;
                containerLose.FindChild(NAME_STATE3).GetComponent<UISprite>().spriteName = NAME_STARCHALL_EMPTY;
                containerLose.FindChild(NAME_STATE3).GetChild(0).GetComponent<UISprite>().spriteName = NAME_BARRE;
            }
        }
    }

    /// <summary>
    /// Update the collect challenge
    /// </summary>
    /// <param name="collect">Collect.</param>
    /// <param name="nameLabel">Name label.</param>
    /// <param name="isSuccess">If set to <c>true</c> is success.</param>
    /// <param name="playAnimation">If set to <c>true</c> play animation.</param>
    public void UpdateCollect(int collect, string nameLabel, bool isSuccess, bool playAnimation, bool challengeRepeat = false)
    {
        // The collect challenge formats the bird count into the label and uses the State2 row.
        if (containerWin.gameObject.activeSelf)
        {
            containerWin.FindChild(nameLabel).GetComponent<UILabel>().text = string.Format(Branono.ServiceLocator.Instance.Localization.Get("Gather {0} birds"), collect);
            containerWin.FindChild(NAME_STATE2).GetComponent<UISprite>().enabled = true;
            containerWin.FindChild(NAME_STATE2).gameObject.SetActive(true);
            if (isSuccess)
            {
                if (playAnimation)
                {
                    UISprite star = containerWin.FindChild(NAME_STATE2).GetChild(1).GetComponent<UISprite>();
                    star.alpha = 0;
                    star.gameObject.SetActive(true);
                    TweenDelegate.TweenCallbackWParms changeStar = StarAppears;
                    Sequence seqStar = new Sequence(new SequenceParms().OnComplete(changeStar, NAME_STATE2));
                    // The delay is timeWaitAnimation + 1. It depends on which animated rows were
                    // updated before this call.
                    seqStar.AppendInterval(timeWaitAnimation + 1);
                    seqStar.Play();

                    Sequence seqAnimStar = new Sequence(new SequenceParms().Loops(1));
                    seqAnimStar.AppendInterval(timeWaitAnimation + 1);
                    seqAnimStar.Append(HOTween.To(star, 0.5f, new TweenParms().Prop("color", new Color(1, 1, 1, 1)).Ease(EaseType.Linear)));
                    seqAnimStar.Play();

                    TweenDelegate.TweenCallbackWParms callReward = RewardAppears;
                    // RewardAppears receives NAME_STATE2, so it fills the Reward child under
                    // State2.
                    Sequence seqReward = new Sequence(new SequenceParms().Loops(1).OnComplete(callReward, NAME_STATE2));
                    seqReward.AppendInterval(timeWaitAnimation + 1);
                    seqReward.Append(HOTween.To(containerWin.FindChild(nameLabel).GetComponent<UILabel>(), 0.5f, new TweenParms().Prop("color", ORANGECOLOR).Ease(EaseType.Linear)));
                    seqReward.Play();

                    // Adds 1.4 s so any later animated row starts after this one.
                    timeWaitAnimation += 1.4f;
                }
                else
                {
                     containerWin.FindChild(nameLabel).GetComponent<UILabel>().color = ORANGECOLOR;
                     containerWin.FindChild(NAME_STATE2).GetComponent<UISprite>().spriteName = NAME_STARCHALL;
                     containerWin.FindChild(NAME_STATE2).GetChild(0).GetComponent<UISprite>().spriteName = NAME_BARRE_SUCCESS;

                    // In this repeat branch the coin sound plays before the "+1" reward fades in.
                    if (challengeRepeat)
                    {
                        Transform reward = containerWin.FindChild(NAME_STATE2).FindChild(NAME_REWARD);
                        reward.gameObject.SetActive(true);
                        // Of the three repeat branches, only this one plays the coin sound.
                        Sound.PlaySoundFX("soundCoinReward");
                        reward.GetChild(0).GetComponent<UILabel>().text = "+1";
                        reward.GetComponent<UISprite>().alpha = 0;
                        HOTween.To(reward.GetComponent<UISprite>(), 0.5f, new TweenParms().Prop("color", new Color(1, 1, 1, 1)));
                    }
                }
            }
            else
            {
                 // The failure state for the collect row.
                 containerWin.FindChild(nameLabel).GetComponent<UILabel>().color = BLUECOLOR;
                 containerWin.FindChild(NAME_STATE2).GetComponent<UISprite>().spriteName = NAME_STARCHALL_EMPTY;
                 containerWin.FindChild(NAME_STATE2).GetChild(0).GetComponent<UISprite>().spriteName = NAME_BARRE;
            }
        }
        else
        {
            // Lose layout: static state for the collect row.
            containerLose.FindChild(NAME_STATE2).gameObject.SetActive(true);
            containerLose.FindChild(nameLabel).GetComponent<UILabel>().text = string.Format(Branono.ServiceLocator.Instance.Localization.Get("Gather {0} birds"), collect);


            if (isSuccess)
            {
                containerLose.FindChild(nameLabel).GetComponent<UILabel>().color = ORANGECOLOR;
                containerLose.FindChild(NAME_STATE2).GetComponent<UISprite>().spriteName = NAME_STARCHALL;
                containerLose.FindChild(NAME_STATE2).GetChild(0).GetComponent<UISprite>().spriteName = NAME_BARRE_SUCCESS;
            }
            else
            {
                containerLose.FindChild(nameLabel).GetComponent<UILabel>().color = BLUECOLOR;
                containerLose.FindChild(NAME_STATE2).GetComponent<UISprite>().spriteName = NAME_STARCHALL_EMPTY;
                containerLose.FindChild(NAME_STATE2).GetChild(0).GetComponent<UISprite>().spriteName = NAME_BARRE;
            }
        }
    }

    #endregion

    /// <summary>
    /// Record-lose text: the reward is hidden and the title and info lines are set from localized
    /// strings.
    /// </summary>
    void DisplayRecordLose()
    {
        containerRecordLose.FindChild(NAME_REWARD).gameObject.SetActive(false);
        containerRecordLose.FindChild(NAME_TITLE).GetComponent<UILabel>().text = Branono.ServiceLocator.Instance.Localization.Get("Oh Nooo!!");
        containerRecordLose.FindChild(NAME_LABEL_INFO).GetComponent<UILabel>().text = Branono.ServiceLocator.Instance.Localization.Get("Try again and break your record:");
    }

    /// <summary>
    /// Writes the same "+value" into both record containers, so the value shows whichever one is
    /// active.
    /// </summary>
    public void RefreshRewardRecord(int value)
    {
        // Example: a value of 50 shows "+50".
        containerRecordWin.FindChild(NAME_REWARD).FindChild(NAME_VALUE_REWARD).GetComponent<UILabel>().text = "+" + value.ToString();
        containerRecordLose.FindChild(NAME_REWARD).FindChild(NAME_VALUE_REWARD).GetComponent<UILabel>().text = "+" + value.ToString();
    }

    /// <summary>
    /// Writes "value M" into both record containers and keeps the value for SendOGRecord and the
    /// record share text.
    /// </summary>
    public void RefreshScoreRecord(int value)
    {
        containerRecordWin.FindChild(NAME_SCORE_RECORD).GetComponent<UILabel>().text = value.ToString() + " M";
        containerRecordLose.FindChild(NAME_SCORE_RECORD).GetComponent<UILabel>().text = value.ToString() + " M";
        record = value;
    }

    /// <summary>
    /// Shows the container for the given result. The nightmare and normal cases set all five
    /// containers. The record-lose case leaves containerRecordWin as it was, and the record-win
    /// case leaves containerRecordLose as it was.
    /// </summary>
    public void DisplayContainer(GameResult gameResult)
    {
        switch (gameResult)
        {
            case GameResult.RECORD_LOSE:
                containerRecordLose.gameObject.SetActive(true);
                containerWin.gameObject.SetActive(false);
                containerLose.gameObject.SetActive(false);
                nightmareContainer.gameObject.SetActive(false);

                // Asks listeners for the score via GetScoreRecord. RefreshScoreRecord is the
                // public setter that fills this container and the record field.
                dispatcher.Dispatch(PopupEvents.GetScoreRecord);
                // DisplayRecordLose then hides the reward and sets this layout's text.
                DisplayRecordLose();
            break;
            case GameResult.RECORD_WIN:
                containerRecordWin.gameObject.SetActive(true);
                containerWin.gameObject.SetActive(false);
                containerLose.gameObject.SetActive(false);
                nightmareContainer.gameObject.SetActive(false);

                // Requests both the reward and the score, which RefreshRewardRecord and
                // RefreshScoreRecord display in the record containers.
                dispatcher.Dispatch(PopupEvents.GetRewardRecord);
                dispatcher.Dispatch(PopupEvents.GetScoreRecord);

                // The record-win title and info are localized here rather than in a separate
                // helper.
                containerRecordWin.FindChild(NAME_TITLE).GetComponent<UILabel>().text = Branono.ServiceLocator.Instance.Localization.Get("Congratulations!");
                containerRecordWin.FindChild(NAME_LABEL_INFO).GetComponent<UILabel>().text = Branono.ServiceLocator.Instance.Localization.Get("New Best Score!");
                break;
            // The nightmare win layout is shown alone and has only continue and replay buttons.
            case GameResult.NIGHTMARE_WIN:
                containerWin.gameObject.SetActive(false);
                containerLose.gameObject.SetActive(false);
                nightmareContainer.gameObject.SetActive(true);

                containerRecordWin.gameObject.SetActive(false);
                containerRecordLose.gameObject.SetActive(false);
                break;
            // The normal win layout. After this call, the Update* methods take their win paths.
            case GameResult.NORMAL_WIN:
                containerWin.gameObject.SetActive(true);
                containerLose.gameObject.SetActive(false);
                nightmareContainer.gameObject.SetActive(false);

                containerRecordWin.gameObject.SetActive(false);
                containerRecordLose.gameObject.SetActive(false);
                break;
            // The normal lose layout. After this call, the Update* methods take their static lose
            // paths.
            case GameResult.NORMAL_LOSE:
                containerWin.gameObject.SetActive(false);
                containerLose.gameObject.SetActive(true);
                nightmareContainer.gameObject.SetActive(false);

                containerRecordWin.gameObject.SetActive(false);
                containerRecordLose.gameObject.SetActive(false);
                break;
        }
    }


    /// <summary>
    /// Places the first value filled stars directly on their empty slots at unit scale, with no
    /// animation. Indices 0 to 2 map to Star1 to Star3.
    /// </summary>
    public void DisplayStars(int value)
    {
        for (int i = 0; i < value; ++i)
        {
            UISprite StarActive = null;
            Transform star = null;

            switch (i) {
                case 0:
                    StarActive = CurrentContenerStar.FindChild(NAME_STAR1).GetComponent<UISprite>();
                    star = CurrentContenerStar.FindChild(NAME_STAR_EMPTY1);
                    break;
                case 1:
                    StarActive = CurrentContenerStar.FindChild(NAME_STAR2).GetComponent<UISprite>();
                    star = CurrentContenerStar.FindChild(NAME_STAR_EMPTY2);
                    break;
                case 2:
                    StarActive = CurrentContenerStar.FindChild(NAME_STAR3).GetComponent<UISprite>();
                    star = CurrentContenerStar.FindChild(NAME_STAR_EMPTY3);
                    break;
            }
            // Snaps the filled star onto its slot so it looks earned without moving.
            StarActive.transform.localPosition = star.localPosition;
            StarActive.transform.localScale = Vector3.one;
        }

    }

    /// <summary>
    /// Animates only the newly earned stars, numbered after those already shown. Example: with
    /// nbChallAlreadySuccess 1 and value 2, i runs over 2 and 3, so Star2 and Star3 animate.
    /// </summary>
    public void AnimationStars(int value)
    {
        for (int i = nbChallAlreadySuccess+1; i <= nbChallAlreadySuccess + value; ++i)
        {
            UISprite StarActive = null;
            Transform star = null;

            switch ( i ) {
                case 1:
                    StarActive = CurrentContenerStar.FindChild(NAME_STAR1).GetComponent<UISprite>();
                    star = CurrentContenerStar.FindChild(NAME_STAR_EMPTY1);
                    break;
                case 2:
                    StarActive = CurrentContenerStar.FindChild(NAME_STAR2).GetComponent<UISprite>();
                    star = CurrentContenerStar.FindChild(NAME_STAR_EMPTY2);
                    break;
                case 3:
                    StarActive = CurrentContenerStar.FindChild(NAME_STAR3).GetComponent<UISprite>();
                    star = CurrentContenerStar.FindChild(NAME_STAR_EMPTY3);
                    break;
            }

            // Turns the sprite on before the tween, because RefreshStars may have disabled it.
            StarActive.enabled = true;

            // After a 1 s wait, three 0.2 s steps run: move onto the slot at unit scale, hop 15
            // units up with a 0.7/1.3 squash, then land back. Each star takes 1.6 s in total.
            Sequence seq = new Sequence(new SequenceParms().Loops(1));
            seq.AppendInterval(1);
            seq.Append(HOTween.To(StarActive.transform, 0.2f, new TweenParms().Prop("localPosition", star.localPosition).Prop("localScale", new Vector3(1, 1, 0))));
            seq.Append(HOTween.To(StarActive.transform, 0.2f, new TweenParms().Prop("localPosition", new PlugVector3Y(star.localPosition.y + 15)).Prop("localScale", new Vector3(0.7f, 1.3f, 0))));
            seq.Append(HOTween.To(StarActive.transform, 0.2f, new TweenParms().Prop("localPosition", star.localPosition).Prop("localScale", new Vector3(1, 1, 0))));
            seq.Play();
        }
    }

    /// <summary>
    /// Chooses the star container, shows the first value stars as filled and records value as the
    /// base count for AnimationStars. Call it before AnimationStars.
    /// </summary>
    public void RefreshStars(int value)
    {
        // AnimationStars reads this stored count to decide which stars are new.
        nbChallAlreadySuccess = value;

        // More than two challenges uses the three-star container, two uses the two-star container
        // and one uses the one-star container. At 0 or below, no container is chosen and
        // CurrentContenerStar keeps its last value.
        if (ChallengeCountByLevel > 2)
        {
            CurrentContenerStar = transform.FindChild(NAME_CONTENER_THREE_STARS);
            CurrentContenerStar.gameObject.SetActive(true);
            CurrentContenerStar.FindChild(NAME_STAR1).GetComponent<UISprite>().enabled = false;
            CurrentContenerStar.FindChild(NAME_STAR2).GetComponent<UISprite>().enabled = false;
            CurrentContenerStar.FindChild(NAME_STAR3).GetComponent<UISprite>().enabled = false;

            // Example: value 2 in the three-star container enables Star1 and Star2 and leaves
            // Star3 off.
            if (value > 0)
                CurrentContenerStar.FindChild(NAME_STAR1).GetComponent<UISprite>().enabled = true;

            if (value > 1)
                CurrentContenerStar.FindChild(NAME_STAR2).GetComponent<UISprite>().enabled = true;

            if (value > 2)
                CurrentContenerStar.FindChild(NAME_STAR3).GetComponent<UISprite>().enabled = true;

        }
        else if (ChallengeCountByLevel > 1) {
            // The two-star container has only Star1 and Star2 to reset.
            CurrentContenerStar = transform.FindChild(NAME_CONTENER_TWO_STARS);
            CurrentContenerStar.gameObject.SetActive(true);
            CurrentContenerStar.FindChild(NAME_STAR1).GetComponent<UISprite>().enabled = false;
            CurrentContenerStar.FindChild(NAME_STAR2).GetComponent<UISprite>().enabled = false;

            if (value > 0)
                CurrentContenerStar.FindChild(NAME_STAR1).GetComponent<UISprite>().enabled = true;

            if (value > 1)
                CurrentContenerStar.FindChild(NAME_STAR2).GetComponent<UISprite>().enabled = true;
        }
        else if (ChallengeCountByLevel > 0)
        {
            // The one-star container resets only Star1.
            CurrentContenerStar = transform.FindChild(NAME_CONTENER_ONE_STAR);
            CurrentContenerStar.gameObject.SetActive(true);
            CurrentContenerStar.FindChild(NAME_STAR1).GetComponent<UISprite>().enabled = false;

            if (value > 0)
                CurrentContenerStar.FindChild(NAME_STAR1).GetComponent<UISprite>().enabled = true;

            if (value > 1)
                CurrentContenerStar.FindChild(NAME_STAR2).GetComponent<UISprite>().enabled = true;

        }
        // UPDATE STARS
        DisplayStars(value);
    }

    // EVENT

    void OnLosePlayButtonClick (GameObject go)
	{
        // Continue path for the lose and record layouts: plays the button sound, tracks the click
        // and raises OnContinueButtonClicked.
        Sound.PlaySoundFX("btnPlay");

        Branono.ServiceLocator.Instance.Insights.TrackEvent(150062);
        // With no subscriber, the click only plays the sound and tracks.
        if (OnContinueButtonClicked != null)
            OnContinueButtonClicked();
	}

    void OnHomeRecordButtonClick(GameObject go)
    {
        // Sends the stored record with SendOGRecord, then reuses the lose continue path.
        dispatcher.Dispatch(PopupEvents.SendOGRecord,record);
        OnLosePlayButtonClick(go);
    }

    void OnRevivalButtonClick(GameObject go)
    {
        // Plays the button sound, tracks the click and dispatches RevivalBoneClick.
        Sound.PlaySoundFX("btnPlay");

        Branono.ServiceLocator.Instance.Insights.TrackEvent(80002);
        dispatcher.Dispatch(PopupEvents.RevivalBoneClick);
    }

    void OnWinPlayButtonClick(GameObject go)
    {
        // Continue path for the win and nightmare layouts, also reached after either share. It
        // tracks with a different id from the lose path.
        Sound.PlaySoundFX("btnPlay");

        Branono.ServiceLocator.Instance.Insights.TrackEvent(150072);
        if(OnContinueButtonClicked != null)
            OnContinueButtonClicked();
    }

    void OnWinReplayButtonClick(GameObject go)
    {
        // Replay from the win and nightmare layouts. It dispatches RestartGame instead of raising
        // the continue event.
        Sound.PlaySoundFX("btnPlay");

        Branono.ServiceLocator.Instance.Insights.TrackEvent(150071);
        dispatcher.Dispatch(PopupEvents.RestartGame);
    }

    void OnLoseReplayButtonClick(GameObject go)
    {
        // Replay from the lose and record layouts. It dispatches the same RestartGame event but
        // tracks a different id.
        Sound.PlaySoundFX("btnPlay");

        Branono.ServiceLocator.Instance.Insights.TrackEvent(150061);
        dispatcher.Dispatch(PopupEvents.RestartGame);
    }

    void OnShareWinButtonClick(GameObject sender)
    {
        // The win share plays the sound and tracks before dispatching the share data.
        Sound.PlaySoundFX("btnPlay");

        Branono.ServiceLocator.Instance.Insights.TrackEvent(110000);

        // Builds Open Graph share data whose localized title includes the current level id, plus
        // the user id, app id, locale and the action and object names. The FBEvent.OG listener
        // does the posting.
        dispatcher.Dispatch(FBEvent.OG, new Branono.Services.FacebookOpenGraphData(
        string.Format(Branono.ServiceLocator.Instance.Localization.Get("Dream {0} completed"), LevelData.LevelConfig.Id),
        Branono.ServiceLocator.Instance.Localization.Get("Join me and try to beat me"),
        "//game.example/spacedog3/images/opengraph/OG_REACH_NEWDREAM.png",
        "//appcenter.example/links/go/id/62",
        Branono.ServiceLocator.Instance.Facebook.UserId,
        FBSettings.AppId,
        "spacedogjourney",
        "reach",
        "new_dream",
        TranslationUtils.GetLocale(),
        true));

        // Records the share with ParseTracker, then continues the flow, so sharing also leaves the
        // popup path.
        ParseTracker.TrackShareWin();
        OnWinPlayButtonClick(sender);
    }


    void OnShareRecordButtonClick(GameObject sender)
    {
        // The record share title fills in the stored record and the level id. For example, a
        // record of 1200 on level 4 reads "1200 meters in Level 4" in English.
        dispatcher.Dispatch(FBEvent.OG, new Branono.Services.FacebookOpenGraphData(
        string.Format(Branono.ServiceLocator.Instance.Localization.Get("{0} meters in Level {1}"), record, LevelData.LevelConfig.Id),
        Branono.ServiceLocator.Instance.Localization.Get("Beat your best score to win extra coins!"),
        "//game.example/spacedog3/images/opengraph/OG_REACH_HIGHSCORE.png",
        "//appcenter.example/links/go/id/62",
        Branono.ServiceLocator.Instance.Facebook.UserId,
        FBSettings.AppId,
        "spacedogjourney",
        "reach",
        "highscore",
        TranslationUtils.GetLocale(),
        true));

        // There is no sound call above. The button sound comes from OnWinPlayButtonClick, which
        // then raises the continue event.
        OnWinPlayButtonClick(sender);
    }

    public void ClosePopup()
    {
        // Destroys the parent object, removing the whole popup hierarchy, including this view.
        GameObject.Destroy(transform.parent.gameObject);
    }

    public void Clear()
    {
        // HOTween.Kill() with no target stops every running tween, including ones not started by
        // this popup. This also prevents pending StarAppears or RewardAppears callbacks from
        // firing afterwards.
        HOTween.Kill();

        // Each removal mirrors a subscription in Initialize. Calling Clear before Initialize would
        // pass null buttons to UIEventListener.Get.
        UIEventListener.Get(nightmarePlayButton).onClick -= OnWinPlayButtonClick;

        UIEventListener.Get(nightmareReplayButtonWin).onClick -= OnWinReplayButtonClick;

        UIEventListener.Get(playButton).onClick -= OnWinPlayButtonClick;

        UIEventListener.Get(replayButtonWin).onClick -= OnWinReplayButtonClick;

        UIEventListener.Get(shareButtonWin).onClick -= OnShareWinButtonClick;
        
        UIEventListener.Get(replayButtonLose).onClick -= OnLoseReplayButtonClick;
        
        UIEventListener.Get(homeButtonLose).onClick -= OnLosePlayButtonClick;

        UIEventListener.Get(homeButtonRecordWin).onClick -= OnHomeRecordButtonClick;
        
        UIEventListener.Get(replayButtonRecordWin).onClick -= OnLoseReplayButtonClick;
        
        UIEventListener.Get(shareButtonRecordWin).onClick -= OnShareRecordButtonClick;
        
        UIEventListener.Get(homeButtonRecordLose).onClick -= OnHomeRecordButtonClick;
        
        UIEventListener.Get(replayButtonRecordLose).onClick -= OnLoseReplayButtonClick;

        // Drops every subscriber so that later clicks cannot reach a handler from the previous
        // game.
        OnContinueButtonClicked = null;
    }
}
