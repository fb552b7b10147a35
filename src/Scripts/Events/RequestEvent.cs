/// <summary>
/// Names requests for products and packs, either as lists or as single items.
/// </summary>
public enum RequestEvent
{
	PRODUCTS_LIST,
	PRODUCT,
	
	PACKS_LIST,
	PACK
}
