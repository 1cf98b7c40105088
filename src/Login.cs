// How the player signed in; Settings stores it as an int, so these are plain int constants.
public static class Login
{
    public const int NoLog = 0;
    public const int Guest = 1;
    public const int Facebook = 2;
}
