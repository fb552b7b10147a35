namespace NativeDialogModes
{
	/** Enumarator that is used to define the different native modes.
 	*/
    public enum eModes
    {
		WEBVIEW_DIALOG_MODE,//!< Mode which indicates that the native documents will be presented in a webview dialog.
		FAST_APP_SWITCH_SHARE_DIALOG//!< Mode which indicates that the native documents will be presented in the native twitter or facebook app.
    }

	
}
