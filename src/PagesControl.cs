using UnityEngine;

public class PagesControl : MonoBehaviour
{
    public static PagesControl instance;

    [SerializeField] GameObject _mainPage;
    [SerializeField] GameObject _game1Page;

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

    public void GoToGame1Page()
    {
        _mainPage.SetActive(false);
        _game1Page.SetActive(true);
    }
}
