/*
 * Receives payment results as a comma-separated string and hands the third field to a one-shot
 * callback when the first field is "1". Awake stores the single instance and keeps it across scene
 * loads. SetCallback stores the handler; in debug mode it fires it at once with Evledex4Unity's
 * debugPayStr.
 */
using System;
using UnityEngine;

public class AdPayCallback : MonoBehaviour
{
	private Action<string> callback;
	
	private static AdPayCallback mInstance;

    public static AdPayCallback Instance
    {
        get
        {
            return mInstance;
        }
    }

    private void Awake()
    {
        Debug.Log("+++AdPayCallback Awake: ");
        mInstance = this;
        DontDestroyOnLoad (gameObject);
    }

    public void handleResult(string result)
    {
		Debug.Log ("+++AdPayCallback handleResult: "+result);
		if (!string.IsNullOrEmpty(result)) {
			// For example "1,7,abc" splits into three fields, and the callback receives "abc".
			string[] strArray = result.Split(new char[]{','});
			if (strArray [0].Equals ("1")) 
			{
				Debug.Log ("+++AdPayCallback payid : "+strArray [1]);
				Debug.Log ("+++AdPayCallback payStr : "+strArray [2]);
				if (callback != null) {
					callback (strArray[2]);
					// Cleared after one call, so a later result cannot reach the same handler
					// twice.
					callback = null;
				}
			}
		}
    }
	
	 public void SetCallback(Action<string> action) {
		callback = action;
		if (Evledex4Unity.Instance.isDebug) {
			// In debug mode the handler is not cleared after this call.
			callback (Evledex4Unity.Instance.debugPayStr);
		}
	}
}
