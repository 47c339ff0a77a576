/*
 * Student entry form. Initial fills the city dropdown from a JSON text asset, placing a
 * placeholder option first. IsReadyForSubmit checks every field, and a valid submit saves all
 * eight values to player prefs before running the callback from Initial. The ID input is filtered
 * by the shared IDStringValidator.
 */
using System;
using System.Net.Mail;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One entry of the city JSON array; only its name is read, and it becomes a dropdown label.
/// </summary>
[Serializable]
public class JsonCityObject
{
    public string name;
}

public class StudentSubmitForm : BaseSubmitForm
{
    private static readonly string DEFAULT_CITY_OPTION = "請選擇縣市";

    [SerializeField] Dropdown _cityDropDown;
    [SerializeField] Text _schoolText;
    [SerializeField] Text _schoolClassText;
    [SerializeField] Text _schoolNoText;
    [SerializeField] Text _nameText;
    [SerializeField] Text _idText;
    [SerializeField] Text _phoneText;
    [SerializeField] Text _emailText;

    [Space]
    [SerializeField] TextAsset _cityJson = default;

    private Action _submitCallback;

    public override void Initial(Action submitCallback)
    {
        _submitCallback = submitCallback;

        Global.playerType = ePlayerType.STUDENT;

        // load city options
        _cityDropDown.options.Clear();
        // The options are cleared just above, so each Initial rebuilds the list rather than
        // appending to it. The placeholder sits at index 0, and the cities follow in JSON order.
        _cityDropDown.options.Add(new Dropdown.OptionData(DEFAULT_CITY_OPTION));

        // The asset must hold a JSON array of objects with a name field; for example
        // [{"name":"X"}] adds option "X" at index 1.
        var cityObjects = JsonConvert.DeserializeObject<List<JsonCityObject>>(_cityJson.text);
        for (int i = 0; i < cityObjects.Count; ++i)
        {
            _cityDropDown.options.Add(new Dropdown.OptionData(cityObjects[i].name));
        }
    }

    public override bool IsReadyForSubmit()
    {
        bool result = 
            !string.IsNullOrEmpty(_schoolText.text) &&
            !string.IsNullOrEmpty(_schoolClassText.text) &&
            !string.IsNullOrEmpty(_schoolNoText.text) &&
            !string.IsNullOrEmpty(_nameText.text) &&
            !string.IsNullOrEmpty(_idText.text) &&
            !string.IsNullOrEmpty(_phoneText.text) &&
            !string.IsNullOrEmpty(_emailText.text);

        // The ID must be exactly 10 chars; IDStringValidator caps input at 10, so shorter entries
        // fail here.
        result = _idText.text.Length == 10? result : false;

        try
        {
            MailAddress m = new MailAddress(_emailText.text);
        }
        catch
        {
            result = false;
        }

        // A form is rejected while the dropdown still shows the placeholder, for example at value
        // 0.
        if(_cityDropDown.options[_cityDropDown.value].text == DEFAULT_CITY_OPTION)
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

        // The city is stored as its label text, not as its dropdown index.
        this.SetPlayerPrefsString(PlayerPrefKeys.CITY, _cityDropDown.options[_cityDropDown.value].text);
        this.SetPlayerPrefsString(PlayerPrefKeys.SCHOOL_CLASS, _schoolClassText.text);
        this.SetPlayerPrefsString(PlayerPrefKeys.SCHOOL, _schoolText.text);
        this.SetPlayerPrefsString(PlayerPrefKeys.SCHOOL_NO, _schoolNoText.text);
        this.SetPlayerPrefsString(PlayerPrefKeys.NAME, _nameText.text);
        this.SetPlayerPrefsString(PlayerPrefKeys.ID, _idText.text);
        this.SetPlayerPrefsString(PlayerPrefKeys.PHONE, _phoneText.text);
        this.SetPlayerPrefsString(PlayerPrefKeys.EMAIL, _emailText.text);

        _submitCallback.TryInvoke();
    }

    public void ID_OnValueChangedHandler(string endEditText)
    {
        _idText.GetComponentInParent<InputField>().SetTextWithoutNotify(IDStringValidator(endEditText));
    }
}
