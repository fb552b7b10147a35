/*
 * Reward wheel that starts spinning on the first touch and picks its reward by weighted chance
 * before it moves. It eases into a rotation that ends on the chosen sector and then passes the
 * reward type and value to OnActivation. Initialize fills three parallel per-sector arrays of
 * types, values and weights and must run before Update. Clear stops the wheel and drops
 * subscribers.
 */
using UnityEngine;
using System.Collections.Generic;
using strange.extensions.mediation.impl;

public class WheelView : EventView
{
	private const float SPIN_DURATION = 3f;
	private const int SPIN_TURNS = 3;

	public event WheelActivationEventHandler OnActivation;

	[Inject]
	public IBalancingData Balancing { get; set; }

	[Inject]
	public IPlayerData Data { get; set; }

	[Inject]
	public IItemList ItemList { get; set; }

	[Inject]
	public IInputController InputController { get; set; }

	[Inject]
	public ISoundManager Sound { get; set; }

	private RewardType[] rewardTypes;
	private int[] rewardValues;
	private int[] percentages;

	private bool isWaiting;
	private bool isSpinning;
	private float spinTime;
	private float angleTraveled;
	private float targetAngle;
	private int picked;

	public void Initialize()
	{
		List<int> items = Data.GetPurchasableItems(ItemList);

		rewardTypes = new RewardType[] { RewardType.ITEM, RewardType.SOFTCREDIT, RewardType.SOFTCREDIT, RewardType.SOFTCREDIT, RewardType.HARDCREDIT, RewardType.HARDCREDIT };
		// Sector 0 holds a random purchasable item id. With no items it holds 0 and gets weight 0
		// below, so Pick can never land on it.
		rewardValues = new int[] { items.Count > 0 ? items[Random.Range(0, items.Count)] : 0,
			Balancing.WheelSmallSoftCreditReward, Balancing.WheelMediumSoftCreditReward, Balancing.WheelHighSoftCreditReward,
			Balancing.WheelSmallHardCreditReward, Balancing.WheelHighHardCreditReward };
		percentages = new int[] { items.Count > 0 ? Balancing.WheelItemPercentage : 0,
			Balancing.WheelSmallSoftCreditPercentage, Balancing.WheelMediumSoftCreditPercentage, Balancing.WheelHighSoftCreditPercentage,
			Balancing.WheelSmallHardCreditPercentage, Balancing.WheelHighHardCreditPercentage };

		angleTraveled = 0;
		isWaiting = true;
	}

	void Update()
	{
		if (isWaiting && InputController.IsTouching) {
			Spin();
		}

		if (!isSpinning) {
			return;
		}

		spinTime = Mathf.Min(spinTime + Time.deltaTime, SPIN_DURATION);
		float progress = 1f - spinTime / SPIN_DURATION;
		// This is a quadratic ease-out. With SPIN_DURATION 3, after 1.5 s progress is 0.5 and the
		// wheel has covered 75% of targetAngle; at 3 s it has covered all of it.
		angleTraveled = targetAngle * (1f - progress * progress);
		transform.localRotation = Quaternion.Euler(0, 0, -angleTraveled);

		if (spinTime >= SPIN_DURATION) {
			isSpinning = false;
			Sound.PlaySoundFX("stopWheel");
			if (OnActivation != null) {
				OnActivation(picked < 0 ? RewardType.NONE : rewardTypes[picked], picked < 0 ? 0 : rewardValues[picked]);
			}
		}
	}

	private void Spin()
	{
		isWaiting = false;
		isSpinning = true;
		spinTime = 0;
		picked = Pick();
		float sector = 360f / percentages.Length;
		// Six sectors make 60 degrees each. For example, picked 2 gives 3*360 + 120 + 30 = 1230
		// degrees: three full turns that end mid-sector. Picked -1 ends on 1080.
		targetAngle = SPIN_TURNS * 360f + (picked < 0 ? 0 : picked * sector + sector / 2);
	}

	/// <summary>
	/// Weighted draw: with weights 10,20,20,10,30,10, a roll of 35 passes sector 0 (25 left) and
	/// sector 1 (5 left) and stops at 2. If every weight is 0 the roll is 0 and nothing matches, so
	/// -1 comes back, which Update reports as NONE with value 0.
	/// </summary>
	private int Pick()
	{
		int total = 0;
		foreach (int percentage in percentages) {
			total += percentage;
		}

		int roll = Random.Range(0, total);
		for (int i = 0; i < percentages.Length; i++) {
			if (roll < percentages[i]) {
				return i;
			}
			roll -= percentages[i];
		}
		return -1;
	}

	public float GetAngleTraveled()
	{
		return angleTraveled;
	}

	public void Clear()
	{
		isWaiting = false;
		isSpinning = false;
		OnActivation = null;
	}
}
