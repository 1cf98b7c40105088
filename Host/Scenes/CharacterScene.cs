// Scene CreacionPersonaje (build index 1): character creation.
public static class CharacterScene
{
    public static void Build()
    {
    }
}
