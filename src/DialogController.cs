/*
 * Base class for dialogs: Show reparents under the given transform, activates the object and
 * raises the shown callbacks; Hide deactivates it, raises the hidden callbacks and destroys it.
 * _visible makes repeated Show or Hide calls do nothing.
 */
using UnityEngine;

public abstract class DialogController : MonoBehaviour {
	
	public delegate void OnDialogShown(GameObject dialog);
	public delegate void OnDialogHidden(GameObject dialog);

	private OnDialogShown _onDialogShown;
	private OnDialogHidden _onDialogHidden;

	private bool _visible = false;
	

	protected virtual void Start() {}


	/// <summary>
	/// Returns this so registrations can be chained before Show, as DialogContainer does.
	/// </summary>
	public DialogController AddShownDelegate(OnDialogShown onDialogShown) {
		if (_onDialogShown != null) {
			_onDialogShown += onDialogShown;
		} else {
			_onDialogShown = onDialogShown;
		}
		return this;
	} 

	public DialogController AddHiddenDelegate(OnDialogHidden onDialogHidden) {
		if (_onDialogHidden != null) {
			_onDialogHidden += onDialogHidden;
		} else {
			_onDialogHidden = onDialogHidden;
		}
		return this;
	}

	public virtual void Show(RectTransform parentTransform) {
		if (!_visible){
			gameObject.GetComponent<RectTransform>().SetParent(parentTransform);
			gameObject.SetActive(true);
			_visible = true;
			NotifyListeners();
			SoundPlayer.Instance.PlaySound("sound_dialog", 0.3f);
		}
	}

	public virtual void Hide() {
		if (_visible){
			gameObject.SetActive(false);
			_visible = false;
			NotifyListeners();
			Destroy(gameObject);
			SoundPlayer.Instance.PlaySound("sound_dialog", 0.3f);
		}
	}

	/// <summary>
	/// Picks the callback from _visible, so it must run after the flag changes; both callbacks are
	/// invoked directly and must be registered first.
	/// </summary>
	protected void NotifyListeners() {
		if (_visible) {
			_onDialogShown(gameObject);
		} else {
			_onDialogHidden(gameObject);
		}
	}

}
