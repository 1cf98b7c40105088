// The locker room (vestuario) of scene Home.
using UnityEngine;

public static class HomeLocker
{
    /// <summary>Builds the locker room under the Home canvas and sets its fields on CanvasGeneralController.</summary>
    public static void Build(CanvasGeneralController cgc, Transform canvas)
    {
    }
}
