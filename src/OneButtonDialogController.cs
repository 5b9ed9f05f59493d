/*
 * Runs a dialog with a title, a message and one button. Each setter returns the dialog itself, so
 * the calls can be chained. A click hides the dialog and then calls the stored handler.
 */
using UnityEngine;

public class OneButtonDialogController : DialogController {
    [SerializeField]
    private LocalizedText _txtTitle;

    [SerializeField]
    private LocalizedText _txtMessage;

    private Handler _handler;

    public delegate void Handler();

    public OneButtonDialogController SetTitle(string textKey) {
        _txtTitle.SetText(textKey);
        return this;
    }

    public OneButtonDialogController SetTitle(string textKey, params object[] args) {
        _txtTitle.SetText(textKey, args);
        return this;
    }

    public OneButtonDialogController SetMessage(string textKey) {
        _txtMessage.SetText(textKey);
        return this;
    }

    public OneButtonDialogController SetMessage(string textKey, params object[] args) {
        _txtMessage.SetText(textKey, args);
        return this;
    }

    /// <summary>
    /// A new handler replaces the previous one. Passing null leaves the button with nothing to do
    /// beyond hiding the dialog.
    /// </summary>
    public OneButtonDialogController SetPositiveHandler(Handler handler) {
        _handler = handler;
        return this;
    }

    /// <summary>
    /// The dialog is hidden first, and the handler runs only after that.
    /// </summary>
    public void OnClicked() {
        Hide();
        if (_handler != null)
            _handler();
    }
}
