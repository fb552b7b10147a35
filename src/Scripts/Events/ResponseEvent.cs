/// <summary>
/// Has the same members in the same order as RequestEvent, so their int values line up.
/// </summary>
public enum ResponseEvent
{
	PRODUCTS_LIST,
	PRODUCT,
	
	PACKS_LIST,
	PACK
}
