/*
 * Builds one shared AppExitManager on first access, together with a new scene object that carries
 * the ModalDialog it exposes.
 */
using UnityEngine;

public class AppExitManager
{
	private static AppExitManager mInstance;
	public ModalDialog ModalDialog;

	public static AppExitManager Instance {
		get {
			if (mInstance == null) {
				mInstance = new AppExitManager ();
				mInstance.ModalDialog = new GameObject ("ModalDialog").AddComponent<ModalDialog> ();
			}
			return mInstance;
		}
	}
}
