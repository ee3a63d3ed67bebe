namespace UnityEngineInternal
{
    // What a quadtree node does in a frame: nothing (outside the view, or covered by a coarser patch), draw itself, or let its children draw.
    internal enum Visibility
    {
        Culled,
        LoddedAway,
        DrawSelf,
        DrawChild
    }
}
