/*
 * A two-button confirmation dialog: setters fill the localized title and message and store one
 * handler per button, each returning this for chaining.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TwoButtonsDialogController: DialogController {

	[SerializeField] 
	LocalizedText _txtTitle;

	[SerializeField] 
	LocalizedText _txtMessage;

	public TwoButtonsDialogController SetTitle(string textKey) {
		_txtTitle.SetText(textKey);
		return this;
	}

	public TwoButtonsDialogController SetTitle(string textKey, params object[] args) {
		_txtTitle.SetText(textKey, args);
		return this;
	}

	public TwoButtonsDialogController SetMessage(string textKey) {
		_txtMessage.SetText(textKey);
		return this;
	}

	public TwoButtonsDialogController SetMessage(string textKey, params object[] args) {
		_txtMessage.SetText(textKey, args);
		return this;
	}

	public delegate void PositiveHandler();

	public delegate void NegativeHandler();

	private PositiveHandler _positiveHandler;

	private NegativeHandler _negativeHandler;


	/// <summary>
	/// Each setter replaces any earlier handler instead of adding to it.
	/// </summary>
	public TwoButtonsDialogController SetPositiveHandler(PositiveHandler positiveHandler) {
		_positiveHandler = positiveHandler;
		return this;
	}

	public TwoButtonsDialogController SetNegativeHandler(NegativeHandler negativeHandler) {
		_negativeHandler = negativeHandler;
		return this;
	}


	/// <summary>
	/// The dialog hides, which also destroys it, before the handler runs; a missing handler just
	/// closes the dialog.
	/// </summary>
	public void OnPositiveClicked() {
		Hide();
		if (_positiveHandler != null) {
			_positiveHandler();
		}
	}

	public void OnNegativeClicked() {
		Hide();
		if (_negativeHandler != null) {
			_negativeHandler();
		}
	}
	
}
