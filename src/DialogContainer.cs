/*
 * Tracks which dialogs are open inside one container transform. ShowDialog registers this
 * container's callbacks on the dialog's controller and shows it there. The controller then reports
 * back through OnDialogShown and OnDialogHidden, which keep the active list and pass the new count
 * to subscribers.
 */
using UnityEngine;
using System.Collections.Generic;


public class DialogContainer {

	public delegate void ActiveDialogsCountChangeHandler(int count);

	private ActiveDialogsCountChangeHandler _countChangeHandler;

	
	private readonly RectTransform _containerTransform;

	/// <summary>
	/// Kept in show order, so the last entry is the topmost dialog.
	/// </summary>
	private readonly List<GameObject> _activeDialogs = new List<GameObject>();


	public DialogContainer(RectTransform containerTransform) {
		_containerTransform = containerTransform;
	}

	public void AddActiveDialogsCountChangeHandler(ActiveDialogsCountChangeHandler countChangeHandler) {
		_countChangeHandler += countChangeHandler;
	}

	public void RemoveActiveDialogsCountChangeHandler(ActiveDialogsCountChangeHandler countChangeHandler) {
		_countChangeHandler -= countChangeHandler;
	}


	public void ShowDialog(GameObject dialog) {
		dialog.GetComponent<DialogController>()
			.AddShownDelegate(OnDialogShown)
			.AddHiddenDelegate(OnDialogHidden)
			.Show(_containerTransform);
	}

	public bool HasActiveDialog() {
		return _activeDialogs.Count > 0;
	} 

	/// <summary>
	/// Precondition: at least one active dialog, as HasActiveDialog checks; on an empty list the
	/// index -1 throws.
	/// </summary>
	public void PopDialog() {
		_activeDialogs[_activeDialogs.Count - 1].GetComponent<DialogController>().Hide();
	}

	public void OnDialogShown(GameObject dialog) {
		_activeDialogs.Add(dialog);
		if (_countChangeHandler != null) {
			_countChangeHandler(_activeDialogs.Count);
		}
	}

	public void OnDialogHidden(GameObject dialog) {
		_activeDialogs.Remove(dialog);
		if (_countChangeHandler != null) {
			_countChangeHandler(_activeDialogs.Count);
		}
	}

}
