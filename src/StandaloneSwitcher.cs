using UnityEngine;

public class StandaloneSwitcher : MonoBehaviour
{
    [SerializeField]
    private bool _activateWhenStandalone = true;

    void Start()
    {
        #if UNITY_EDITOR
        gameObject.SetActive(!Global.IS_ONLINE);
        #else
        if(_activateWhenStandalone)
        {
            gameObject.SetActive(!Global.IS_ONLINE);
        }
        else
        {
            gameObject.SetActive(Global.IS_ONLINE);
        }
        #endif
    }
}
