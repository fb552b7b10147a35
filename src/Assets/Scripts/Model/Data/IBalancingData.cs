/*
 * Read-only tuning values for credit costs and rewards, player movement, input timing, and
 * reward-wheel odds and amounts. Fill and SaveDatas each take a JSONArray.
 */
using Boomlagoon.JSON;

public interface IBalancingData
{
	bool IsFilled { get; }
	void Fill(JSONArray json);
	void SaveDatas(JSONArray json);

	int FirstGateSoftCreditCost { get; }
	int CommonGateSoftCreditCost { get; }
	float GateReducePrice { get; }
	int ChallengeSoftCreditReward { get; }
	int NightmareSoftCreditReward { get; }
	int RecordSoftCreditReward { get; }
	int ContinueHardCreditCost { get; }
	/// <summary>
	/// RewardPopupView shows this value on the spin button and subtracts it from hard credit on
	/// each spin; when the player cannot pay, the purchase popup opens instead.
	/// </summary>
	int WheelHardCreditCost { get; }

	float PlayerGroundFrictionValue { get; }
	float PlayerAirFrictionValue { get; }
	float PlayerAirFrictionSpeed { get; }
	float PlayerGameOverSpeed { get; }
	float PlayerLowGaugeValue { get; }
	int PlayerCollectiblesDeltaOnCrash { get; }
	float PlayerCrashAngle { get; }
	float PlayerTargetGlidingAngle { get; }
	float PlayerRotationFactor { get; }

	float InputLongTapInterval { get; }

	int WheelItemPercentage { get; }
	int WheelSmallSoftCreditPercentage { get; }
	int WheelMediumSoftCreditPercentage { get; }
	int WheelHighSoftCreditPercentage { get; }
	int WheelSmallHardCreditPercentage { get; }
	int WheelHighHardCreditPercentage { get; }
	int WheelSmallSoftCreditReward { get; }
	int WheelMediumSoftCreditReward { get; }
	int WheelHighSoftCreditReward { get; }
	int WheelSmallHardCreditReward { get; }
	int WheelHighHardCreditReward { get; }
}
