using UnityEngine;

public class Game3PageControl : MonoBehaviour
{
    private static readonly float MOVE_STEP = 5f;

    public static Game3PageControl instance;

    [SerializeField] RectTransform _player;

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

    public void OnLeftButton()
    {
        _player.anchoredPosition += new Vector2(-MOVE_STEP, 0f);
    }

    public void OnRightButton()
    {
        _player.anchoredPosition += new Vector2(MOVE_STEP, 0f);
    }
}
