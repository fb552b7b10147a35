/*
 * Draws an arrow sprite that points from the moving player toward the next checkpoint. Initialize
 * must run before the first Update, because it sets the sprite, the level view and the first
 * target. A zero vector from GetNextCheckpoint means no checkpoint remains, and the object is then
 * deactivated, so Update stops running. Player stop and start events hide and re-show the sprite,
 * and Clear unsubscribes them.
 */
using System;
using UnityEngine;
using strange.extensions.mediation.impl;

public class CursorView : EventView
{
	const String SPRITE_CURSOR = "Sprite";
	
	private LevelView levelController;
	private UISprite sprite;
	public float minSize = 0.4F;
	public float maxDistance = 50F;
	private float angle = 0F;
	private float offset = 0F;
	private Rect viewport = new Rect(0, 0, 1, 1);
	[Inject]
	public IMovable Movable { get; set; }

	[Inject]
	public IGamePlayer GamePlayer { get; set; }
	
	[Inject]
	public IPlayerData Player { get; set; }
	
	public float distance = 0;
	private Vector2 target = default(Vector2);
	
	public void Initialize()
	{
		sprite = GetComponent<UISprite>();
		offset = sprite.transform.localPosition.x;
		levelController = GameObject.Find("Level").GetComponent<LevelView>();
		target = levelController.GetNextCheckpoint(0);
		
		gameObject.SetActive(target != Vector2.zero);
		
		GamePlayer.OnStop += OnPlayerStop;
		GamePlayer.OnImmobility += OnPlayerStop;
		GamePlayer.OnLaunch += OnPlayerStart;
		GamePlayer.OnRestart += OnPlayerStart;
	}
	
	void OnPlayerStop()
	{
		sprite.enabled = false;
	}
	
	void OnPlayerStart()
	{
		sprite.enabled = target != Vector2.zero;
	}

	void Update()
	{
		Vector3 viewPoint = Camera.main.WorldToViewportPoint(target);
		// A target already on screen inside the full viewport needs no arrow, so the sprite is
		// hidden.
		if(viewport.Contains(viewPoint)) {
			sprite.enabled = false;
		}
		
		if (Movable.Position.x > target.x)
		{
			target = levelController.GetNextCheckpoint(Movable.Position.x);
				
			if(target == Vector2.zero)
			{
				// The activeSelf check counts the final checkpoint only once, on the frame before
				// the object deactivates.
				if(gameObject.activeSelf)
				{
					Player.CheckpointPassed += 1;
					dispatcher.Dispatch(HUDGameEvent.PassCheckpoint);
				}
				gameObject.SetActive(false);
			}
			else {
				sprite.enabled = true;
				Player.CheckpointPassed += 1;
				dispatcher.Dispatch(HUDGameEvent.PassCheckpoint);
			}
		}
			
		angle = Mathf.Atan2(target.y - Movable.Position.y, target.x - Movable.Position.x);
		sprite.transform.localPosition = new Vector2(offset + (Mathf.Cos(angle)*distance), Mathf.Sin(angle)*distance);
		sprite.transform.rotation = Quaternion.Euler(0,0,angle*180/Mathf.PI);
			
		// Scale shrinks linearly with distance and is clamped at minSize. With the defaults, a
		// distance of 25 gives 0.8, and from 75 onward the scale stays at 0.4.
		float scaleVar = 1f - minSize * ((Vector3)target - Movable.Position).magnitude / maxDistance;
		if(scaleVar < minSize) scaleVar = minSize;
		sprite.transform.localScale = new Vector3(scaleVar,scaleVar,scaleVar);
	}

	public void Clear()
	{
		GamePlayer.OnStop -= OnPlayerStop;
		GamePlayer.OnImmobility -= OnPlayerStop;
		GamePlayer.OnLaunch -= OnPlayerStart;
		GamePlayer.OnRestart -= OnPlayerStart;
	}

}
