using strange.extensions.mediation.impl;

public class MenuFTUMediator : EventMediator
{
    [Inject]
    public MenuFTUView View { get; set; }

    public MenuFTUMediator()
    {

    }

    // This is run for all mediators when the context builds!!
    public override void OnRegister()
    {
        base.OnRegister();
        View.Initialize();
    }

    public override void OnRemove()
    {
        View.Clear();
        base.OnRemove();
    }

}
