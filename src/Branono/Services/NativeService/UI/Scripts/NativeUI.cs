// Stand-in for the device's native alert, confirm and spinner views behind INativeUI: it keeps what is on screen until a test answers it.
using System.Collections.Generic;

namespace Branono.Views
{
	public static class NativeUIFactory
	{
		public static INativeUI createAlertViewUtils()
		{
			return new NativeUI();
		}
	}

	public class NativeUI : INativeUI
	{
		public readonly List<string> Spinners = new List<string>();

		public IAlertViewDelegate AlertViewDelegate { get; set; }
		public IConfirmViewDelegate ConfirmViewDelegate { get; set; }
		public string Shown { get; private set; }

		public void ShowAlertView(string title, string message, string buttonLabel)
		{
			Shown = title;
		}

		public void ShowConfirmView(string title, string message, string confirmButtonLabel, string cancelButtonLabel)
		{
			Shown = title;
		}

		public void ShowSpinner(string spinnerId)
		{
			Spinners.Add(spinnerId);
		}

		public void HideSpinner(string spinnerId)
		{
			Spinners.Remove(spinnerId);
		}

		public void AlertViewDidDismiss()
		{
			Shown = null;
			if (AlertViewDelegate != null)
			{
				AlertViewDelegate.AlertViewDidDismiss();
			}
		}

		public void ConfirmViewDidConfirm()
		{
			Shown = null;
			if (ConfirmViewDelegate != null)
			{
				ConfirmViewDelegate.ConfirmViewDidConfirm();
			}
		}

		public void ConfirmViewDidCancel()
		{
			Shown = null;
			if (ConfirmViewDelegate != null)
			{
				ConfirmViewDelegate.ConfirmViewDidCancel();
			}
		}
	}
}
