using UnityEngine;

public class Game2PageControl : MonoBehaviour
{
    public static Game2PageControl instance;

    public bool isGameover;
    public bool isPerfect = true;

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
}
