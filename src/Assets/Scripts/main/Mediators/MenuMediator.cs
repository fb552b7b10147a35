/*
 * On registration, initializes the menu view and fires a fixed series of events: five popup
 * commands, menu music with the track name as data, then saving game data and sending the level.
 */
using strange.extensions.mediation.impl;

public class MenuMediator : EventMediator
{
    [Inject]
    public MenuView View { get; set; }

    public MenuMediator()
    {

    }

    // This is run for all mediators when the context builds!!
    public override void OnRegister()
    {
        base.OnRegister();
        View.Initialize();
        dispatcher.Dispatch(PopupEvents.NewChallengeInfoCommand);
        dispatcher.Dispatch(PopupEvents.NewItemCommand);
        dispatcher.Dispatch(PopupEvents.pushFBCommand);
        dispatcher.Dispatch(PopupEvents.LikeOrRateCommand);
        dispatcher.Dispatch(PopupEvents.FirstConnexionFBCommand);
        dispatcher.Dispatch(SoundEvents.PLAY_MUSIC, "menuTheme");
        dispatcher.Dispatch(DataEvents.SaveGameDatas);
        dispatcher.Dispatch(DataEvents.SendLevel);
    }

    public override void OnRemove()
    {
        // The view is cleared before base removal.
        View.Clear();
        base.OnRemove();
    }

}
