/*
 * Form with no fields: it is always ready, so a submit click only runs the callback saved by the
 * latest Initial.
 */
using System;
using UnityEngine;

public class PrivacySubmitForm : BaseSubmitForm
{
    private Action _submitCallback;

    public override void Initial(Action submitCallback)
    {
        _submitCallback = submitCallback;
    }

    public override bool IsReadyForSubmit()
    {
        return true;
    }

    public override void SubmitButtonClickHandler()
    {
        if(!IsReadyForSubmit())
        {
            return;
        }

        _submitCallback.TryInvoke();
    }
}
