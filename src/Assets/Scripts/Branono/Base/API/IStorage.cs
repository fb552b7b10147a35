/*
 * Declares named JSON storage that can load, save given JSON or save its current data, each
 * reporting a bool result.
 */
using System;
using Boomlagoon.JSON;

namespace Branono
{
	public interface IStorage
	{
		string Name{ get; set; }

		[ Obsolete( "Use string JsonData { get; } instead" ) ]
		object Data{ get; }
		
		JSONObject JsonData{ get; }

		bool Load();
		bool Save( JSONObject jsonData );

		bool Save();

	}
}
