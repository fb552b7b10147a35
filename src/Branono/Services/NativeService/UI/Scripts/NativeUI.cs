// Stand-in for the device's native alert, confirm and spinner views behind INativeUI: nothing is drawn; the answers go to the delegates.
namespace Branono.Views
{
	/// <summary>
	/// Each call builds a new NativeUI, so delegates set on one instance are not seen by another.
	/// </summary>
	public static class NativeUIFactory
	{
		public static INativeUI createAlertViewUtils()
		{
			return new NativeUI();
		}
	}

	public class NativeUI : INativeUI
	{
		public IAlertViewDelegate AlertViewDelegate { get; set; }
		public IConfirmViewDelegate ConfirmViewDelegate { get; set; }

		/// <summary>
		/// Results come back only through the DidDismiss, DidConfirm and DidCancel methods below,
		/// which hand them to the delegates.
		/// </summary>
		public void ShowAlertView(string title, string message, string buttonLabel)
		{
		}

		public void ShowConfirmView(string title, string message, string confirmButtonLabel, string cancelButtonLabel)
		{
		}

		public void ShowSpinner(string spinnerId)
		{
		}

		public void HideSpinner(string spinnerId)
		{
		}

		/// <summary>
		/// With no AlertViewDelegate set, the dismissal is dropped without error.
		/// </summary>
		public void AlertViewDidDismiss()
		{
			if (AlertViewDelegate != null)
			{
				AlertViewDelegate.AlertViewDidDismiss();
			}
		}

		/// <summary>
		/// Confirm and cancel both go to ConfirmViewDelegate, and each is dropped when no delegate
		/// is set.
		/// </summary>
		public void ConfirmViewDidConfirm()
		{
			if (ConfirmViewDelegate != null)
			{
				ConfirmViewDelegate.ConfirmViewDidConfirm();
			}
		}

		public void ConfirmViewDidCancel()
		{
			if (ConfirmViewDelegate != null)
			{
				ConfirmViewDelegate.ConfirmViewDidCancel();
			}
		}
	}
}
