using System;
using UnityEngine;
using UnityEngine.UI;

public class AlertControl : MonoBehaviour
{
    public static AlertControl instance;

    [SerializeField] GameObject _goRoot;
    [SerializeField] Text _messageText;

    private Action _okCallback;
    private Action _cancelCallback;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void Set(string message, Action okCallback, Action cancelCallback)
    {
        _messageText.text = message;
        _okCallback = okCallback;
        _cancelCallback = cancelCallback;
        _goRoot.SetActive(true);
    }

    public void OnOkButton()
    {
        _goRoot.SetActive(false);
        _okCallback.TryInvoke();
    }

    public void OnCancelButton()
    {
        _goRoot.SetActive(false);
        _cancelCallback.TryInvoke();
    }
}
