/*
 * Relays the cursor view's own PassCheckpoint event onto the context dispatcher under the same
 * key, so context listeners hear each checkpoint pass.
 */
using strange.extensions.context.api;
using strange.extensions.mediation.impl;
using strange.extensions.mediation.api;
using UnityEngine;

public class CursorMediator : EventMediator
{
    [Inject]
    public CursorView View { get; set; }

    public override void OnRegister()
    {
        View.Initialize();

        View.dispatcher.AddListener(HUDGameEvent.PassCheckpoint, OnPassCheckpoint);
    }

    private void OnPassCheckpoint()
    {
        dispatcher.Dispatch(HUDGameEvent.PassCheckpoint);
    }

    public override void OnRemove()
    {
        // Detaching before Clear stops the relay from firing on a cleared view.
        View.dispatcher.RemoveListener(HUDGameEvent.PassCheckpoint, OnPassCheckpoint);
        
        View.Clear();
    }
}
