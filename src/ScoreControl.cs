/*
 * Keeps the score in one static instance and copies it into the first child Text on each Reset or
 * Add. Awake sets the instance and starts the score at zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreControl : MonoBehaviour
{
    public int score;
    Text text;
    public static ScoreControl instance;

    private void Awake()
    {
        // create score instance

        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        text = GetComponentInChildren<Text>();
        Reset();
    }

    public void Reset()
    {
        score = 0;
        text.text = score.ToString();
    }

    public void Add(int val)
    {
        score += val;
        text.text = score.ToString();
    }
}
