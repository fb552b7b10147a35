/*
 * Callbacks for a confirm view's confirm and cancel outcomes.
 */
using UnityEngine;

namespace Branono.Views
{
	public interface IConfirmViewDelegate
	{
		void ConfirmViewDidConfirm();
		void ConfirmViewDidCancel();
	}
}
