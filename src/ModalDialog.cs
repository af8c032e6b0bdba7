/*
 * Logs the dialog's texts when shown and keeps both actions until either button is pressed.
 */
using System;
using UnityEngine;

// the game's modal yes/no dialog: each button runs its action once
public class ModalDialog : MonoBehaviour
{
	private Action yesAction;
	private Action noAction;

	public void Show (string title, string description, string yesText, string noText, Action yesAct, Action noAct)
	{
		Debug.Log ("+++ ModalDialog: " + title + " | " + description + " | [" + yesText + "] [" + noText + "]");
		yesAction = yesAct;
		noAction = noAct;
	}

	public void OnYesButton ()
	{
		Close (yesAction);
	}

	public void OnNoButton ()
	{
		Close (noAction);
	}

	private void Close (Action action)
	{
		// Both actions are cleared before the chosen one runs, so a second press does nothing
		// until Show is called again.
		yesAction = null;
		noAction = null;
		if (action != null) {
			action ();
		}
	}
}
