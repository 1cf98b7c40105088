// Scene Home (build index 2): seasons, levels, bars, daily rewards, settings, shop and locker room.
using UnityEngine;
using static SceneKit;

public static class HomeScene
{
    public static void Build()
    {
        GameObject canvas = Go("Canvas");
        CanvasGeneralController cgc = Make<CanvasGeneralController>("EventSystem");
        HomeShop.Build(cgc, canvas.transform);
        HomeLocker.Build(cgc, canvas.transform);
        Wire(UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects());
    }
}
