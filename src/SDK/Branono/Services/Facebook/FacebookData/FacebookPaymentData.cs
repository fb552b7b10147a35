/*
 * Holds a payment dialog request: the product id, a quantity that defaults to 1, and an optional
 * request id and callback. The web adapter turns ProductId into the product URL.
 */
namespace Branono.Services
{
	using Facebook;

	public class FacebookPaymentData : IFacebookData
	{
		private string productId;
	
		public FacebookPaymentData(string productId, int quantity = 1, string requestId = null, FacebookDelegate callback = null)
		{
			ProductId = productId;
			Quantity = quantity;
			RequestId = requestId;
			Callback = callback;
		}
		
		public FacebookDelegate Callback { get; set; }
		
		public string ProductId
		{
			get { return productId; }
			set { productId = value; }
		}
		
		public int Quantity { get; set; }
		public string RequestId { get; set; }
	}
}
