/// <summary>
/// IS_ONLINE is the online build, which signs players up through the forms before the game; the
/// standalone build starts the game at once.
/// </summary>
public static class Global
{
    public static bool IS_ONLINE = true;
    public static ePlayerType playerType;
}
