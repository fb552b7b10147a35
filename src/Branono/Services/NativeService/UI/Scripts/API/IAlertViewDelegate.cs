/*
 * Single callback invoked when an alert view is dismissed.
 */
using UnityEngine;

namespace Branono.Views
{
	public interface IAlertViewDelegate
	{
		void AlertViewDidDismiss();
	}
}
