/*
 * Declares an object that exposes an IEnumerator coroutine, whose argument defaults to null, along
 * with a CoroutineParameter property.
 */
using System.Collections;

using UnityEngine;

namespace Branono
{
	public interface ICoroutineDelegate
	{
		object CoroutineParameter{ get; }
		
		IEnumerator CoroutineH( object o = null );
	}
}
