/*
 * Runs the two-step sign-up: a role form, then its privacy form, then the caller's callback. Each
 * step activates a form and calls Initial with a callback that hides that form and opens the next,
 * so only one form of a pair is shown at a time.
 */
using System;
using UnityEngine;

public class SubmitFormControl : MonoSingleton<SubmitFormControl>
{
    [SerializeField] BaseSubmitForm _studentSubmitForm;
    [SerializeField] BaseSubmitForm _soceitySubmitForm;
    [SerializeField] BaseSubmitForm _studentPrivacySubmitForm;
    [SerializeField] BaseSubmitForm _societyPrivacySubmitForm;

    protected override void Initial()
    {

    }

    protected override void Destroy()
    {
        
    }

    public void DoStudentSubmit(Action completeCallback)
    {
        _studentSubmitForm.Activate();
        // Initial runs on every call and replaces the stored callback, so a repeated call rebinds
        // to the newest completeCallback.
        _studentSubmitForm.Initial(()=>
        {
            _studentSubmitForm.Deactivate();
            _studentPrivacySubmitForm.Activate();
            _studentPrivacySubmitForm.Initial(()=>
            {
                _studentPrivacySubmitForm.Deactivate();
                completeCallback.TryInvoke();
            });
        });
    }

    public void DoSocietySubmit(Action completeCallback)
    {
        _soceitySubmitForm.Activate();
        _soceitySubmitForm.Initial(()=>
        {
            _soceitySubmitForm.Deactivate();
            _societyPrivacySubmitForm.Activate();
            _societyPrivacySubmitForm.Initial(()=>
            {
                _societyPrivacySubmitForm.Deactivate();
                completeCallback.TryInvoke();
            });
        });
    }

    /// <summary>
    /// Once the first scene has loaded, Get finds or creates the singleton instance.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    static private void OnLoad()
    {
        Get();
    }
}
