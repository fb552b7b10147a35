/*
 * Fills [Inject] members from the static binder, which must be set first.
 */
using UnityEngine;
using strange.extensions.injector.api;

public class EngineBehaviour : MonoBehaviour {
	
	
	public static ICrossContextInjectionBinder injectionBinder;
	
	protected virtual void Start () {
		injectionBinder.injector.Inject(this);
	}
}
