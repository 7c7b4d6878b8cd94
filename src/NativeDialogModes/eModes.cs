namespace NativeDialogModes
{
	/// <summary>
	/// The different modes the plug-in can be used
	/// </summary>
	public enum eModes {
		WEBVIEW_DIALOG_MODE,
		FAST_APP_SWITCH_SHARE_DIALOG
	};
}
