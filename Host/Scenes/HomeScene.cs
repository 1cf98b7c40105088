// Scene Home (build index 2): seasons, levels, bars, daily rewards, settings, shop and locker room.
public static class HomeScene
{
    public static void Build()
    {
    }
}
