public enum ePlayerType
{
    STUDENT,
    SOCIETY,
}
