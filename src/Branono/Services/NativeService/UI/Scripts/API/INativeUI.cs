/*
 * Declares native alert and confirm views, each with a settable delegate, plus spinners shown and
 * hidden by id. The three Did methods mark alert dismissal, confirm and cancel.
 */
using UnityEngine;

namespace Branono.Views
{
	public interface INativeUI
	{	
		IAlertViewDelegate AlertViewDelegate{ get; set; }
		IConfirmViewDelegate ConfirmViewDelegate{ get; set; }
		
		void ShowAlertView( string title, string message, string buttonLabel );
		void ShowConfirmView( string title, string message, string confirmButtonLabel, string cancelButtonLabel );
		void ShowSpinner( string spinnerId );
		void HideSpinner( string spinnerId );
		void AlertViewDidDismiss();
		void ConfirmViewDidConfirm();
		void ConfirmViewDidCancel();
	}
}
