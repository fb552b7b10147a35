/*
 * Drives the life icons in the home HUD. Clicking the child "UpgradeLife" dispatches a buy-life
 * event, and SetLifeCount toggles full and empty sprites by child index.
 */
using Branono;
using UnityEngine;
using strange.extensions.mediation.impl;

public class HUDHomeLifeView : EventView
{	
	private const int INDEX_FIRST_LIFE = 7;	
	private const int NB_LIFE_MAX = 5;
	private const int INDEX_FIRST_EMPTYLIFE = 2;
		
	private GameObject life;

	public void Initialize()
	{	
		life = transform.FindChild("UpgradeLife").gameObject;
		UIEventListener.Get(life).onClick += OnClickLife;
		SetLifeCount(INDEX_FIRST_EMPTYLIFE);
	}	

	/// <summary>
	/// Child i (7 to 11) is a full life and child 2+j (2 to 6) is its empty slot. The first value
	/// slots show full. With the 2 passed from Initialize, children 7 and 8 show full, and the
	/// empty sprites 4, 5 and 6 show for the rest.
	/// </summary>
	private void SetLifeCount(int value)
	{
		int j = 0;
		for (int i = INDEX_FIRST_LIFE; i < (INDEX_FIRST_LIFE + NB_LIFE_MAX); i++)
		{
			if (i <= (INDEX_FIRST_LIFE - 1) + value)
			{
				transform.GetChild(INDEX_FIRST_EMPTYLIFE + j).GetComponent<UISprite>().enabled = false;
				transform.GetChild(i).GetComponent<UISprite>().enabled = true;
			}
			else 
			{
				transform.GetChild(INDEX_FIRST_EMPTYLIFE + j).GetComponent<UISprite>().enabled = true;
				transform.GetChild(i).GetComponent<UISprite>().enabled = false;
			}
			j++;
		}
	}

	void OnClickLife(GameObject go)
	{
		dispatcher.Dispatch(DataEvents.BuyLife);
    }
	
	public void Clear()
	{
		UIEventListener.Get(life).onClick -= OnClickLife;
	}
}
