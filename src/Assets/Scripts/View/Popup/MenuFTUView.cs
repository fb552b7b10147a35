/*
 * Plays the first-time intro. Initialize queues two localized messages and starts DisplayMsg,
 * which shows each message for timeMessage seconds. When the queue is empty, it starts a screen
 * fade and an audio fade. When the fade-in finishes, MenuScene is loaded. Clear removes the fade
 * handler.
 */
using Branono;
using UnityEngine;
using System.Collections;
using strange.extensions.mediation.impl;

public class MenuFTUView : EventView
{
	[Inject]
	public ITransition Transition { get; set; }

	[Inject]
	public ISoundManager Sound { get; set; }

    
	Queue listMessages;
		public float timeMessage;
	public UILabel indicator;
	public void Initialize()
	{
		listMessages = new Queue();
        listMessages.Enqueue(ServiceLocator.Instance.Localization.Get("Spacedog has had a bad dream!"));
        listMessages.Enqueue(ServiceLocator.Instance.Localization.Get("Wait for his next nap, and help him fulfilling his goals in his dreams"));
		StartCoroutine("DisplayMsg");
    }		
	
	private IEnumerator DisplayMsg()
	{
		while(true)
		{
			// After the last message has shown for timeMessage seconds, the next pass finds the
			// queue empty and moves on to the menu.
			if(listMessages.Count != 0)						
				indicator.text = (string)listMessages.Dequeue();							
			else
			{
				LoadMenu();
				yield break;
			}
			yield return new WaitForSeconds(timeMessage);
		}
	}

	private void LoadMenu() 
    {
		Transition.FadeIn();
		Sound.FadeAudio(false, 1);
		Transition.OnFadeInFinished += OnFadeInFinished;          
    }

    private void OnFadeInFinished()
    {
		Application.LoadLevel("MenuScene");
    }
	
	public void Clear()
	{	
		Transition.OnFadeInFinished -= OnFadeInFinished;
	}
}
