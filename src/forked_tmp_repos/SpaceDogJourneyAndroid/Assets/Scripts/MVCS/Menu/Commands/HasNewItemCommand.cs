using UnityEngine;

public class HasNewItemCommand : strange.extensions.command.impl.EventCommand 
{

	[Inject]
	public IItemList ItemList {get; set;}

    [Inject]
    public IPlayerData PlayerData { get; set; }
}
