/*
 * Clicks, types and selects through the example's input lines on the main page and the sign-up
 * forms. It then checks PlayerPrefs, Global.playerType and which pages are active.
 * FilledStudentForm is a complete student form, and the theory spoils one field of it at a time.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary> The main page, the sign-up forms and the knowledge base. </summary>
public class PageTests : SceneTest
{
    /// <summary>
    /// Only ten ID characters are kept, so the typed ID is saved as A123456789. City option 1 is
    /// saved as 臺北市.
    /// </summary>
    private static readonly string[] FilledStudentForm =
    {
        "type StudentSchool 中正國小", "type StudentSchoolClass 3", "type StudentSchoolNo 12", "type StudentName 王小明",
        "type StudentId A1234567890x", "type StudentPhone 0912345678", "type StudentEmail ming@example.tw", "select StudentCity 1",
    };

    [Fact]
    public void MainPageLoopsClipSixAfterHalfASecond()
    {
        AudioSource source = Find("BGMControl").GetComponent<AudioSource>();
        // The music starts between 0.4 and 0.6 seconds after load.
        Engine.Run(0.4f);
        Assert.False(source.isPlaying);
        Engine.Run(0.2f);
        Assert.True(source.isPlaying);
        Assert.Equal("BGM6", source.clip.name);
        Assert.True(source.loop);
    }

    [Fact]
    public void StudentSignUpSavesTheFormThenPrivacyOpensGame1()
    {
        Play("click MainPage OnStudentButton");
        Assert.Equal(1, PlayerPrefs.GetInt("IS_STUDENT"));
        Assert.Equal(ePlayerType.STUDENT, Global.playerType);
        Assert.True(Find("StudentForm").activeSelf);
        // There are 23 city options. Option 0 counts as no choice, as the theory's select
        // StudentCity 0 shows.
        Assert.Equal(23, Find("StudentCity").GetComponent<Dropdown>().options.Count);

        Play(FilledStudentForm);
        Play("click StudentForm SubmitButtonClickHandler");
        string[] saved = { "臺北市", "中正國小", "3", "12", "王小明", "A123456789", "0912345678", "ming@example.tw" };
        // Enum.GetNames orders the PlayerPrefKeys by value, so the saved strings are compared in
        // that order, one key per field.
        Assert.Equal(saved, Enum.GetNames(typeof(PlayerPrefKeys)).Select(key => PlayerPrefs.GetString(key)));
        Assert.False(Find("StudentForm").activeSelf);
        Assert.True(Find("StudentPrivacyForm").activeSelf);

        Play("click StudentPrivacyForm SubmitButtonClickHandler");
        Assert.False(Find("StudentPrivacyForm").activeSelf);
        Assert.False(Find("MainPage").activeSelf);
        Assert.True(Find("Game1Page").activeSelf);
    }

    [Theory]
    [InlineData("type StudentName ")]
    [InlineData("type StudentEmail ming.example.tw")]
    [InlineData("type StudentId A12345")]
    [InlineData("select StudentCity 0")]
    public void IncompleteStudentFormOpensTheAlertAndSavesNothing(string spoiler)
    {
        Play("click MainPage OnStudentButton");
        Play(FilledStudentForm);
        // The spoiler line retypes one field after the full form, so the alert comes from that
        // field alone.
        Play(spoiler, "click StudentForm SubmitButtonClickHandler");
        Assert.True(Find("AlertBox").activeSelf);
        Assert.Equal("請確實填妥所有資訊喔！", Find("AlertMessage").GetComponent<Text>().text);
        // GetString gives an empty string for an unset key, so an empty NAME shows nothing was
        // saved.
        Assert.Equal("", PlayerPrefs.GetString("NAME"));
        Assert.True(Find("StudentForm").activeSelf);

        Play("click AlertControl OnOkButton");
        Assert.False(Find("AlertBox").activeSelf);
    }

    [Theory]
    [InlineData("A1234x", "A1234")]
    [InlineData("A3", "A")]
    [InlineData("12", "")]
    public void TypedIdKeepsALetterThenDigitsFromOneOrTwo(string typed, string kept)
    {
        // The ID field keeps a letter first and then only digits, the first of them 1 or 2. So A3
        // loses its 3, 12 has no letter and keeps nothing, and x is dropped.
        Play("type StudentId " + typed);
        Assert.Equal(kept, Find("StudentIdText").GetComponent<Text>().text);
    }

    [Fact]
    public void SocietySignUpSavesTheFormThenPrivacyOpensGame1()
    {
        Play("click MainPage OnSocialButton");
        // The -1 default tells an unset key from a saved 0.
        Assert.Equal(0, PlayerPrefs.GetInt("IS_STUDENT", -1));
        Assert.Equal(ePlayerType.SOCIETY, Global.playerType);
        Play("type SocietyName 陳大文", "type SocietyId B2000000001", "type SocietyPhone 0223456789", "type SocietyEmail wen@example.tw");
        Play("click SocietyForm SubmitButtonClickHandler");
        // The eleven-character ID is cut to ten.
        Assert.Equal("B200000000", PlayerPrefs.GetString("ID"));
        Assert.Equal("wen@example.tw", PlayerPrefs.GetString("EMAIL"));
        Assert.True(Find("SocietyPrivacyForm").activeSelf);

        Play("click SocietyPrivacyForm SubmitButtonClickHandler");
        Assert.False(Find("SocietyPrivacyForm").activeSelf);
        Assert.True(Find("Game1Page").activeSelf);
    }

    [Fact]
    public void OfflineOpensGame1AtOnce()
    {
        // Offline, the social button skips the form and privacy pages and opens Game1 at once.
        Global.IS_ONLINE = false;
        Play("click MainPage OnSocialButton");
        Assert.True(Find("Game1Page").activeSelf);
        Assert.False(Find("MainPage").activeSelf);
        Assert.False(Find("SocietyForm").activeSelf);
    }

    [Fact]
    public void KnowledgeBaseIsTheSceneCopyAndOpensAndCloses()
    {
        Play("click MainPage OnKnowlageButton");
        // Get returns the scene's existing component rather than building another.
        Assert.Same(Find("KnowledgeBaseControl").GetComponent<KnowledgeBaseControl>(), MonoSingleton<KnowledgeBaseControl>.Get());
        Assert.True(Find("KnowledgePage").activeSelf);
        Play("click KnowledgeBaseControl Deactivate");
        Assert.False(Find("KnowledgePage").activeSelf);
    }
}
