// Stand-in for small UnityEngine enums: Space, ForceMode, RigidbodyInterpolation, WrapMode.
namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }

    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    public enum RigidbodyInterpolation
    {
        None = 0,
        Interpolate = 1,
        Extrapolate = 2
    }

    public enum WrapMode
    {
        Default = 0,
        /// <summary>
        /// Unity also names this value Clamp.
        /// </summary>
        Once = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }
}
