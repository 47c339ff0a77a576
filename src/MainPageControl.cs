/*
 * Handles the main menu. On enable it waits half a second and then plays BGM track 6. Each role
 * button stores the role in PlayerPrefs and Global, then either goes straight to the game 1 page
 * or, when online, first runs the matching submit forms.
 */
using System.Collections;
using UnityEngine;

public class MainPageControl : MonoBehaviour
{
    private void OnEnable()
    {
        StartCoroutine(WaitAndPlay());
    }

    private IEnumerator WaitAndPlay()
    {
        yield return new WaitForSeconds(0.5f);
        BGMControl.instance.Play(6);
    }

    public void OnStudentButton()
    {
        PlayerPrefs.SetInt("IS_STUDENT", 1);
        Global.playerType = ePlayerType.STUDENT;
        // When online, the page change waits until both the role form and its privacy form have
        // been submitted.
        if(Global.IS_ONLINE)
        {
            MonoSingleton<SubmitFormControl>.Get().DoStudentSubmit(()=>
            {
                PagesControl.instance.GoToGame1Page();
            });
            return;
        }

        PagesControl.instance.GoToGame1Page();
    }

    public void OnSocialButton()
    {
        PlayerPrefs.SetInt("IS_STUDENT", 0);
        Global.playerType = ePlayerType.SOCIETY;
        if(Global.IS_ONLINE)
        {
            MonoSingleton<SubmitFormControl>.Get().DoSocietySubmit(()=>
            {
                PagesControl.instance.GoToGame1Page();
            });
            return;
        }

        PagesControl.instance.GoToGame1Page();
    }

    public void OnKnowlageButton()
    {
        MonoSingleton<KnowledgeBaseControl>.Get().Activate();
    }
}
