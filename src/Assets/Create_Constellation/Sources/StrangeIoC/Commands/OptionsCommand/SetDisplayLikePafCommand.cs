/*
 * Flips the player's setting that disables the like popup, with no save or event.
 */
using UnityEngine;

public class SetDisplayLikePafCommand : strange.extensions.command.impl.EventCommand
{
	[Inject]
	public IPlayerData Data{ get; set; }

	public override void Execute ()
	{
		Data.DisableLikePafPopup = !Data.DisableLikePafPopup;
	}

}
