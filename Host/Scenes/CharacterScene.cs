// Scene CreacionPersonaje (build index 1): character creation.
using UnityEngine;
using static SceneKit;

public static class CharacterScene
{
    public static void Build()
    {
        GameObject canvas = Go("Canvas");
        EquiparPortero keeper = HomeLocker.Keeper("Portero", null, true);
        keeper.gameObject.AddComponent<ColocarPorteroUI>().puntoColocarPortero = Go("PuntoColocarPortero", canvas.transform);
        // The team dropdown here starts with one entry before the teams (RellenarScrollView.ChangeEquipo).
        keeper.rellenarScrollView = HomeLocker.Wardrobe(canvas.transform, keeper, 1);
        Make<Personalizacion>("Personalizacion", canvas.transform).portero = keeper;
        Wire(UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects());
    }
}
