/*
 * Shows the player's soft and hard credit balances in the home HUD and animates changes to them.
 * Initialize must run first: it finds the containers and labels and hooks the buy-credit sprite's
 * click, which dispatches the event that opens the in-app popup. The first value each currency
 * receives is written straight to its label. Later values start a coroutine that counts the label
 * up while the container pulses. The per-currency target field lets a newer change end an older
 * count, and Clear removes the click handler.
 */
using System.Collections;
using UnityEngine;
using Branono;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using strange.extensions.mediation.impl;

public class HUDHomeCreditView : EventView {

	private const float SOUND_DURATION = 0.05f;	
	private const string CONTAINER_SOFTCREDIT = "SoftCreditContainer";
	private const string CONTAINER_HARDCREDIT = "HardCreditContainer";	
	private const string LABEL_SOFTCREDIT = "SoftCreditLabel";	
	private const string LABEL_HARDCREDIT = "HardCreditLabel";	
	private const string SPRITE_BUYCREDIT = "BuyCreditSprite";

	private Transform softCreditContainer;
	private Transform hardCreditContainer;
	private UILabel softCreditLabel;
	private UILabel hardCreditLabel;
	private GameObject buyCreditObject;
    /// <summary>
    /// Adds up unscaled frame time across PlayCoinSound calls, so the coin sound is dispatched at
    /// most once per SOUND_DURATION.
    /// </summary>
    private float soundTimer = 0;

	/// <summary>
	/// Both flags start false, so the first value each currency receives is shown without any
	/// counting animation.
	/// </summary>
	private bool softCreditInitialized = false;
	private bool hardCreditInitialized = false;
	/// <summary>
	/// Holds the latest value requested for each currency. A running count compares its own target
	/// with this field and stops once a newer change has replaced it.
	/// </summary>
	private int softCreditTarget;
	private int hardCreditTarget;
	
	public void Initialize()
	{	
		buyCreditObject = transform.FindChild("BuyCreditSprite").gameObject;
		UIEventListener.Get(buyCreditObject).onClick += OnClickCredit;
		
		// SoftCredit
		softCreditContainer = transform.FindChild(CONTAINER_SOFTCREDIT);
		softCreditLabel = softCreditContainer.FindChild(LABEL_SOFTCREDIT).GetComponent<UILabel>();

		// HardCredit
		hardCreditContainer = transform.FindChild(CONTAINER_HARDCREDIT);
		hardCreditLabel = hardCreditContainer.FindChild(LABEL_HARDCREDIT).GetComponent<UILabel>();
	}

	public void OnSoftCreditChanged(int value)
	{
		if (softCreditInitialized == false)
		{						
			softCreditLabel.text = value.ToString();
			softCreditInitialized = true;
		}
		else
		{
			softCreditTarget = value;
			// The start value is read back from the label, so a count cut off midway resumes from
			// the number last shown.
			StartCoroutine(UpdateSoftCreditCoroutine(int.Parse(softCreditLabel.text), value));		
		}				
	}

	private IEnumerator UpdateSoftCreditCoroutine(int currentValue, int targetValue)
	{		
		// Loops(-1) repeats the scale tween without end; the Kill after the loop is what stops it.
		Sequence sequence = new Sequence(new SequenceParms().Loops(-1));
		sequence.Append(HOTween.To(softCreditContainer, 0.1f, new TweenParms().Prop("localScale", new Vector3(1.1f, 1.1f, 1.1f)).Ease(EaseType.Linear)));
		sequence.Play();
		// A decrease is not counted down. The label jumps to the new value, and the loop below
		// never runs.
		if(currentValue > targetValue)
		{
			softCreditLabel.text = targetValue.ToString();
		}
		while(currentValue < targetValue && targetValue == softCreditTarget)
		{			
			// Counts in steps of 17 every 0.01 s, clamped to the target; for example, going from
			// 100 to 150 shows 117, then 134, then 150.
			currentValue += 17;
			if(currentValue >= targetValue)
			{
				currentValue = targetValue;			
			}
			
			softCreditLabel.text = currentValue.ToString();			
			PlayCoinSound();			
			yield return new WaitForSeconds(0.01f);			
		}
		sequence.Kill();
	}

	public void OnHardCreditChanged(int value)
	{
		if (hardCreditInitialized == false)
		{
			hardCreditLabel.text = value.ToString();
			hardCreditInitialized = true;
		}
		else
		{
			hardCreditTarget = value;
			StartCoroutine(UpdateHardCreditCoroutine(int.Parse(hardCreditLabel.text), value));		
		}
	}
			
	private IEnumerator UpdateHardCreditCoroutine(int currentValue, int targetValue)
	{		
		Sequence sequence = new Sequence(new SequenceParms().Loops(-1));
		sequence.Append(HOTween.To(hardCreditContainer, 0.1f, new TweenParms().Prop("localScale", new Vector3(1.1f, 1.1f, 1.1f)).Ease(EaseType.Linear)));
		sequence.Play();
		if(currentValue > targetValue)
		{
			hardCreditLabel.text = targetValue.ToString();
		}
		while(currentValue < targetValue && targetValue == hardCreditTarget)
		{			
			currentValue += 17;
			if(currentValue >= targetValue)
			{
				currentValue = targetValue;			
			}

			hardCreditLabel.text = currentValue.ToString();
			PlayCoinSound();
			yield return new WaitForSeconds(0.01f);
		}
		sequence.Kill();
	}

	private void PlayCoinSound()
    {
        soundTimer = soundTimer + (Time.unscaledDeltaTime);
        if (soundTimer >= SOUND_DURATION)
        {
            soundTimer = 0f;
            dispatcher.Dispatch(SoundEvents.PLAY_SOUND, "soundCoinReward");
        }
	}

	void OnClickCredit(GameObject go)
	{
        dispatcher.Dispatch(PopupEvents.DisplayInAppPopup);
	}

	public void Clear()
	{
		UIEventListener.Get(buyCreditObject).onClick -= OnClickCredit;
	}
}
