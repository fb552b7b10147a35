/*
 * Describes an HTTP request as settable string fields and two string-to-string dictionaries, with
 * AddParameter and AddVariable adding one entry at a time.
 */
using System.Collections.Generic;

namespace Branono
{
	public interface IHttpRequest{
		
		string Url{get;set;}
		string XPublic{get;set;}
		string Authorization{get;set;}
		string Method{get;set;}
		string Accept{get;set;}
		string ContentType{get;set;}
		string Language{get;set;}
		Dictionary<string, string> Parameters{get;set;}
		void AddParameter(string key,string value);
		Dictionary<string, string> Variables{get;set;}
		void AddVariable(string key,string value);
		string Body{get;set;}
		
	}
}
