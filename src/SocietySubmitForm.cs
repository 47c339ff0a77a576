/*
 * Society entry form that checks name, ID, phone and email. On a valid submit it saves them to
 * player prefs and then runs the callback passed to Initial. The ID input is rewritten through
 * IDStringValidator by its change handler.
 */
using System;
using System.Net.Mail;
using UnityEngine;
using UnityEngine.UI;

public class SocietySubmitForm : BaseSubmitForm
{
    [SerializeField] Text _nameText;
    [SerializeField] Text _idText;
    [SerializeField] Text _phoneText;
    [SerializeField] Text _emailText;

    private Action _submitCallback;

    public override void Initial(Action submitCallback)
    {
        _submitCallback = submitCallback;

        Global.playerType = ePlayerType.SOCIETY;
    }

    /// <summary>
    /// All four fields must be non-empty, the ID must be exactly 10 chars, and the email must be
    /// accepted by the MailAddress constructor; its format exception is caught and turned into
    /// false.
    /// </summary>
    public override bool IsReadyForSubmit()
    {
        bool result = 
            !string.IsNullOrEmpty(_nameText.text) &&
            !string.IsNullOrEmpty(_idText.text) &&
            !string.IsNullOrEmpty(_phoneText.text) &&
            !string.IsNullOrEmpty(_emailText.text);

        result = _idText.text.Length == 10? result : false;

        try
        {
            MailAddress m = new MailAddress(_emailText.text);
        }
        catch
        {
            result = false;
        }

        return result;
    }

    public override void SubmitButtonClickHandler()
    {
        if(!IsReadyForSubmit())
        {
            AlertControl.instance.Set("請確實填妥所有資訊喔！", null, null);
            return;
        }

        this.SetPlayerPrefsString(PlayerPrefKeys.NAME, _nameText.text);
        this.SetPlayerPrefsString(PlayerPrefKeys.ID, _idText.text);
        this.SetPlayerPrefsString(PlayerPrefKeys.PHONE, _phoneText.text);
        this.SetPlayerPrefsString(PlayerPrefKeys.EMAIL, _emailText.text);

        _submitCallback.TryInvoke();
    }

    public void ID_OnValueChangedHandler(string endEditText)
    {
        // SetTextWithoutNotify writes the filtered text back without raising the change event
        // again, so this handler does not call itself.
        _idText.GetComponentInParent<InputField>().SetTextWithoutNotify(IDStringValidator(endEditText));
    }
}
