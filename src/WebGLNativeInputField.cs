/*
 * Extends InputField with public settings for a dialog: its title, its OK and Cancel button texts,
 * and its type, which defaults to the HTML overlay.
 */
using UnityEngine.Events;
using UnityEngine.UI;

public class WebGLNativeInputField : InputField
{
    public enum EDialogType
    {
        PromptPopup,
        OverlayHtml,
    }

    #region InputField title and button texts

    public string m_DialogTitle = "Input Text";
    public string m_DialogOkBtn = "OK";
    public string m_DialogCancelBtn = "Cancel";
    public EDialogType m_DialogType = EDialogType.OverlayHtml;

    #endregion
}
