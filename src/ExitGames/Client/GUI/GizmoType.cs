namespace ExitGames.Client.GUI
{
    /// <summary>
    /// Shapes of gizmos that can be drawn for contextual debugging or visual comprehension.
    /// </summary>
    public enum GizmoType
    {
        /// <summary>
        /// WireSphere is 0, the shape an unset field of this type holds.
        /// </summary>
        WireSphere,
        Sphere,
        WireCube,
        Cube
    }
}
