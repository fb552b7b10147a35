/*
 * Relays the like-or-rate popup's two button events from its view onto the application's event
 * bus, turning the "no longer ask" click into a SetDisplayLikePaf event.
 */
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

public class LikePafMediator : EventMediator
{
    [Inject]
    public LikePafView View { get; set; }

    public LikePafMediator()
    {

    }

    public override void OnRegister()
    {
        View.dispatcher.AddListener(PopupEvents.ClickNoLongerAskLikePaf, OnClickNoLongerAsk);

        View.dispatcher.AddListener(PopupEvents.FacebookLikeOrRateIt, OnClickFacebookLike);

        // Listeners are attached before base registration and view initialization; OnRemove
        // detaches the same two before clearing the view.
        base.OnRegister();

        View.Initialize();
    }

    private void OnClickFacebookLike()
    {
        dispatcher.Dispatch(PopupEvents.FacebookLikeOrRateIt);
    }
    private void OnClickNoLongerAsk()
    {
        dispatcher.Dispatch(PopupEvents.SetDisplayLikePaf);
    }

    public override void OnRemove()
    {
        View.dispatcher.RemoveListener(PopupEvents.ClickNoLongerAskLikePaf, OnClickNoLongerAsk);
        View.dispatcher.RemoveListener(PopupEvents.FacebookLikeOrRateIt, OnClickFacebookLike);

        View.Clear();

        base.OnRemove();
    }

}
