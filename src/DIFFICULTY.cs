// Arcade difficulty, chosen by its number in HallController.PlayArcadeMode.
public enum DIFFICULTY
{
    EASY,
    NORMAL,
    HARD,
    GOAL_OF_WAR
}
