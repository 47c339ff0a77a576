/*
 * Runs one zombie target in a quiz game. On enable it shows the zombie and a random question. When
 * an apple hits it, the apple's id is checked against that question's answer. A correct hit swaps
 * the zombie for the girl and adds 60 points. A wrong hit subtracts 30, clears the perfect flag
 * and shows the bomb for one second.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ZombieControl : MonoBehaviour
{
    public GameObject zombieImg;
    public GameObject bombImg;
    public GameObject girlImg;
    public string[] questions;      //題目
    /// <summary>
    /// Parallel to questions: answers[i] is the apple id that is correct for questions[i].
    /// </summary>
    public int[] answers;           //答案

    public Text questionText;
    public int nowQuestionPos;

    private void OnEnable()
    {
        Reset();
    }

    public void Reset()
    {
        zombieImg.SetActive(true);
        bombImg.SetActive(false);
        girlImg.SetActive(false);
        // The integer overload excludes the upper bound, so the index stays within questions.
        nowQuestionPos = Random.Range(0, questions.Length);
        questionText.text = questions[nowQuestionPos];
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (Game2PageControl.instance.isGameover)
            return;
        // The zombie is hidden after the first hit, so each zombie scores only once per Reset.
        if (zombieImg.activeSelf == false)
            return;
        // The colliding object must carry an AppleControl.
        if (collision.GetComponent<AppleControl>().id == answers[nowQuestionPos])
        {
            zombieImg.SetActive(false);
            girlImg.SetActive(true);
            ScoreControl.instance.Add(60);
            SoundControl.instance.Play(0);
        }
        else
        {
            zombieImg.SetActive(false);
            StartCoroutine(WaitAndHideEffect());
            ScoreControl.instance.Add(-30);
            Game2PageControl.instance.isPerfect = false;
            SoundControl.instance.Play(4);
        }
    }

    IEnumerator WaitAndHideEffect()
    {
        bombImg.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        bombImg.SetActive(false);
    }
}
