/*
 * Receives an HTTP outcome: a result object on success, or an error string.
 */
namespace Branono
{
	public interface IHttpServiceDelegate
	{
		
		void OnSuccessH(object result);
		void OnErrorH(string error);
		
		string Name{get;set;}
	}
}
