namespace UnityEngineInternal
{
    // The sides of a patch; bit (1 << direction) of an edge mask is that side's.
    internal enum Direction
    {
        Left,
        Right,
        Up,
        Down
    }
}
