/*
 * Declares objects that expose an OnActivation event.
 */
using System;

public interface IObject
{
	event EventHandler OnActivation;
}
