/*
 * Base for form panels: Activate and Deactivate show or hide a root object, and IDStringValidator
 * filters ID input. Subclasses store a submit callback in Initial, check their fields in
 * IsReadyForSubmit and run the callback from SubmitButtonClickHandler.
 */
using System;
using UnityEngine;

public abstract class BaseSubmitForm : MonoBehaviour
{
    [SerializeField] GameObject _goRoot;

    public abstract void Initial(Action submitCallback);
    public abstract bool IsReadyForSubmit();
    public abstract void SubmitButtonClickHandler();

    public virtual void Activate()
    {
        _goRoot.SetActive(true);
    }

    public virtual void Deactivate()
    {
        _goRoot.SetActive(false);
    }

    /// <summary>
    /// Keeps at most 10 chars: a leading letter, then digits up to the first non-digit. If char 0
    /// is not a letter the result is empty, and if char 1 is not '1' or '2' only the letter is
    /// kept. Example: "A12x45" gives "A12" and "A3" gives "A".
    /// </summary>
    protected string IDStringValidator(string source)
    {
        string result = string.Empty;
        if(source.Length >= 1)
        {
            if(!Char.IsLetter(source[0]))
            {
                return result;
            }
            result += source[0];
        }
        if(source.Length >= 2)
        {
            if(!Char.IsDigit(source[1]))
            {
                return result;
            }
            if(source[1] != '1' && source[1] != '2')
            {
                return result;
            }
        }

        result = string.Empty;
        for(int i=0; i<10; ++i)
        {
            if(i < source.Length)
            {
                if(i >= 1 && !Char.IsDigit(source[i]))
                {
                    break;
                }

                result += source[i];
            }
        }

        return result;
    }
}
