/*
 * Popup view that turns its two button callbacks into Continue and Close events on its own
 * dispatcher. Init does nothing.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

public class ContinueMiniPopupView : EventView
{
    public const string Continue = "Continue";
    public const string Close = "Close";

    public UILabel BoneCountLabel;

    public void Init()
    {
    }

    public void OnContinueButtonClick()
    {
        dispatcher.Dispatch(Continue);
    }

    public void OnCloseClick()
    {
        dispatcher.Dispatch(Close);
    }
}
