// The shop and bag-opening panels of scene Home.
using UnityEngine;

public static class HomeShop
{
    /// <summary>Builds the shop and bag panels under the Home canvas and sets their fields on CanvasGeneralController.</summary>
    public static void Build(CanvasGeneralController cgc, Transform canvas)
    {
    }
}
