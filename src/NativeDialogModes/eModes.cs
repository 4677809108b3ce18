namespace NativeDialogModes
{
	//Modes to use
	public enum eModes
	{
		/// <summary>
		/// Explicit values keep each mode's integer stable if entries are reordered.
		/// </summary>
		WEBVIEW_DIALOG_MODE = 0,			//Will open dialogs in a webview
		FAST_APP_SWITCH_SHARE_DIALOG = 1,	//Will open and close the native dialogs
	}
}
