/*
 * Drives the in-game HUD labels for distance, collectibles and checkpoints, plus a short popup
 * label. Initialize must run first to find the child groups and labels by name. InitRecord and
 * InitLevelData then store the record and the level targets that the Update methods compare
 * against, turning a label yellow once its target is reached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class HUDGameView : EventView {

	private const string GROUP_DISTANCE = "DistanceGroup";
	private const string GROUP_COLLECTIBLE = "CollectibleGroup";
	private const string GROUP_CHECKPOINT = "CheckpointGroup";
	private const string LABEL_DISTANCE = "DistanceLabel";
	private const string LABEL_COLLECTIBLE = "CollectibleLabel";
	private const string LABEL_CHECKPOINT = "CheckpointLabel";
	private const string LABEl_RECORD = "PopLabel";

	private GameObject distanceGroup;
	private GameObject collectibleGroup;
	private GameObject checkpointGroup;
	private UILabel distanceLabel;
	private UILabel collectibleLabel;
	private UILabel checkpointLabel;
	private UILabel popLabel;
	private LevelConfig levelConfig;
	private bool hasNightmare;
	private int recordValue;

	public bool IsCheckpointDisplayVisible {
		get {
			return checkpointGroup.activeSelf;
		}
		set {
			checkpointGroup.SetActive(value);
		}
	}

	public bool IsCollectibleDisplayVisible {
		get {
			return collectibleGroup.activeSelf;
		}
		set {
			collectibleGroup.SetActive(value);
		}
	}

	public void Initialize() {
		distanceGroup = transform.FindChild(GROUP_DISTANCE).gameObject;
		distanceLabel = distanceGroup.transform.FindChild(LABEL_DISTANCE).GetComponent<UILabel>();

		collectibleGroup = transform.FindChild(GROUP_COLLECTIBLE).gameObject;
		collectibleLabel = collectibleGroup.transform.FindChild(LABEL_COLLECTIBLE).GetComponent<UILabel>();

		checkpointGroup = transform.FindChild(GROUP_CHECKPOINT).gameObject;
		checkpointLabel = checkpointGroup.transform.FindChild(LABEL_CHECKPOINT).GetComponent<UILabel>();

		// Looked up directly under this object, not inside a group.
		popLabel = transform.Find(LABEl_RECORD).GetComponent<UILabel>();
	}

	public void Clear() {
	}

	public void UpdateDistance(float distance) {
		// "F0" shows the float rounded to no decimals.
		distanceLabel.text = distance.ToString("F0");
		if(!hasNightmare){
			// Yellow marks passing the higher of record and level distance. With a level distance
			// of 500, a record of 800 turns the label yellow at 800, and a record of 300 turns it
			// yellow at 500. Nightmare levels leave the color unchanged.
			if(levelConfig.Distance <= recordValue)
				distanceLabel.color = distance < recordValue ? Color.white : Color.yellow;
			else
				distanceLabel.color = distance < levelConfig.Distance ? Color.white : Color.yellow;
		}
	}

	public void UpdateCollect(int collectibleCount) {
		collectibleLabel.text = string.Format("{0} / {1}", collectibleCount, levelConfig.Collectibles);
		// A target of 0 makes the label yellow from the start.
		collectibleLabel.color = collectibleCount < levelConfig.Collectibles ? Color.white : Color.yellow; 
	}

	public void UpdateCheckPoint(int checkpointCount) {
		checkpointLabel.text = string.Format("{0} / {1}", checkpointCount, levelConfig.Checkpoints);
		checkpointLabel.color = checkpointCount < levelConfig.Checkpoints ? Color.white : Color.yellow; 
	}

	public void InitLevelData(LevelData levelData, bool isRecordMode) {
		levelConfig = levelData.LevelConfig;
		hasNightmare = levelData.HasNightmare;
		// The distance color uses recordValue, so InitRecord should run first. Until then the
		// record is 0 and the level distance is the bar.
		UpdateDistance(0);
		UpdateCollect(0);
		UpdateCheckPoint(0);
		// Record mode and nightmare levels hide both counter groups, leaving only distance shown.
		IsCollectibleDisplayVisible = !hasNightmare && !isRecordMode;
		IsCheckpointDisplayVisible = !hasNightmare && !isRecordMode;
	}

	public void InitRecord(int record){
		recordValue = record;
	}

	public void ShowPopLabel(string text, Color32 color) {
		popLabel.color = color;
		popLabel.text = text;
		popLabel.gameObject.SetActive(true);
		// Scales the label up to 1.2 and back, over 0.1 second each.
		Sequence seq = new Sequence(new SequenceParms().Loops(1));
		seq.Append(HOTween.To(popLabel.transform, 0.1f, new TweenParms().Prop("localScale", new Vector3(1.2f, 1.2f, 1)).Ease(EaseType.Linear)));
		seq.Append(HOTween.To(popLabel.transform, 0.1f, new TweenParms().Prop("localScale", new Vector3(1, 1, 1)).Ease(EaseType.Linear)));
		seq.Play();
		StartCoroutine(HideRecordLabel());
	}

	private IEnumerator HideRecordLabel(){
		// WaitForSeconds uses scaled time, so the label stays up while timeScale is 0.
		yield return new WaitForSeconds(2f);
		popLabel.gameObject.SetActive(false);
	}
}
