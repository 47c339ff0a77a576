/*
 * Plays the example's input lines against the scene, advances time with Engine.Run, then checks
 * objects found by name. It covers the zombie quiz's scoring and sounds, SoundControl's choice of
 * audio source, buttons held in Game3Page, the StandaloneSwitcher and the alert box's size.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary> The mini-games, sound, the standalone switcher and the alert's height. </summary>
public class GameTests : SceneTest
{
    [Fact]
    public void ZombieQuizScoresRightAndWrongApplesOnce()
    {
        Play("open Game2Page");
        ZombieControl zombie = Find("Zombie").GetComponent<ZombieControl>();
        Text score = Find("ScoreText").GetComponent<Text>();
        AudioSource[] sources = Find("SoundControl").transform.GetComponents<AudioSource>();
        int right = zombie.answers[zombie.nowQuestionPos];
        Assert.Equal(zombie.questions[zombie.nowQuestionPos], zombie.questionText.text);
        Assert.True(zombie.zombieImg.activeSelf);

        // A wrong hit right after the right one changes nothing, so the score and sounds show only
        // the right answer's effect.
        Play("hit Zombie Apple" + right, "hit Zombie Apple" + (3 - right));
        Assert.True(zombie.girlImg.activeSelf);
        Assert.Equal("60", score.text);
        Assert.Equal("Sound0", sources[0].clip.name);
        Assert.Null(sources[1].clip);

        zombie.Reset();
        right = zombie.answers[zombie.nowQuestionPos];
        Play("hit Zombie Apple" + (3 - right));
        Assert.True(zombie.bombImg.activeSelf);
        Assert.False(zombie.zombieImg.activeSelf);
        Assert.Equal("30", score.text);
        Assert.False(Game2PageControl.instance.isPerfect);
        // Sound4 goes to the second source because the first is still playing Sound0 from the
        // right answer.
        Assert.Equal("Sound4", sources[1].clip.name);
        Engine.Run(1f);
        Assert.False(zombie.bombImg.activeSelf);

        zombie.Reset();
        // With the game over, a right hit is ignored: the score stays at 30 and the zombie stays
        // shown.
        Game2PageControl.instance.isGameover = true;
        Play("hit Zombie Apple" + zombie.answers[zombie.nowQuestionPos]);
        Assert.Equal("30", score.text);
        Assert.True(zombie.zombieImg.activeSelf);
    }

    [Fact]
    public void SoundPlaysOnTheFirstIdleSourceAndDropsWhenAllAreBusy()
    {
        AudioSource[] sources = Find("SoundControl").transform.GetComponents<AudioSource>();
        SoundControl.instance.Play(1);
        SoundControl.instance.Play(2);
        SoundControl.instance.Play(3);
        Assert.Equal(new[] { "Sound1", "Sound2" }, new[] { sources[0].clip.name, sources[1].clip.name });
        Assert.True(sources[0].isPlaying && !sources[0].loop);

        // The clips do not loop, so after one second the first source is idle again and takes the
        // next sound.
        Engine.Run(1f);
        Assert.False(sources[0].isPlaying);
        SoundControl.instance.Play(3);
        Assert.Equal("Sound3", sources[0].clip.name);
    }

    [Fact]
    public void HeldButtonsMoveThePlayerEachFrameUntilReleasedOrReenabled()
    {
        RectTransform player = (RectTransform)Find("Player").transform;
        Play("open Game3Page", "press LeftButton");
        Engine.Run(2 * Engine.FrameStep);
        Play("release LeftButton");
        // Left was held for three frames, the press's own and two more, at 5 units a frame (the
        // single right frame below shows the step), giving -15.
        Assert.Equal(-15f, player.anchoredPosition.x);

        Play("press RightButton");
        Assert.Equal(-10f, player.anchoredPosition.x);
        Find("Game3Page").SetActive(false);
        Play("open Game3Page");
        // Disabling and reopening the page drops the held button, so no later frame moves the
        // player.
        Assert.Equal(-10f, player.anchoredPosition.x);
    }

    [Fact]
    public void StandaloneNoticeShowsOnlyOffline()
    {
        Engine.Frame();
        Assert.False(Find("StandaloneNotice").activeSelf);

        Global.IS_ONLINE = false;
        Reload();
        Engine.Frame();
        Assert.True(Find("StandaloneNotice").activeSelf);

        Global.IS_ONLINE = true;
        Reload();
        // It is set before the first frame, when the switcher acts. With the flag false it works
        // the other way round and shows the notice while online.
        Scene.Set(Find("StandaloneNotice").GetComponent<StandaloneSwitcher>(), "_activateWhenStandalone", false);
        Engine.Frame();
        Assert.True(Find("StandaloneNotice").activeSelf);
    }

    [Fact]
    public void AlertBoxFollowsTheMessageHeight()
    {
        AlertControl.instance.Set("第一行\n第二行", null, null);
        Engine.Frame();
        Vector2 size = ((RectTransform)Find("AlertBox").transform).sizeDelta;
        // Height is the text's preferred height plus 20. That is two lines at the Text stub's
        // default font size of 14, so 48. The width stays 600.
        Assert.Equal(600f, size.x);
        Assert.Equal(2 * 14 + 20f, size.y);
    }
}
