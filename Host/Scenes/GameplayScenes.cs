// The gameplay scenes: GameplayDayTraining (4), GameplayDayMatch (5), GameplayNightMatch (6), ULTIMATEDEBUG (7).
public static class GameplayScenes
{
    public static void BuildTraining()
    {
    }

    public static void BuildDayMatch()
    {
    }

    public static void BuildNightMatch()
    {
    }

    public static void BuildDebug()
    {
    }
}
