/// <summary>
/// Each value is stored in PlayerPrefs under its name, such as "EMAIL".
/// </summary>
public enum PlayerPrefKeys
{
    CITY,
    SCHOOL,
    SCHOOL_CLASS,
    SCHOOL_NO,
    NAME,
    ID,
    PHONE,
    EMAIL,
}
