/*
 * Forwards the game controller's current result to listeners as the payload of the GameResult
 * popup event.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.command.impl;

public class GameResultCommand : EventCommand {
    [Inject]
    public IGameController GameController { get; set; }

    public override void Execute()
    {
        dispatcher.Dispatch(PopupEvents.GameResult, GameController.Result);
    }
}
