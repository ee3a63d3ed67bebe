using UnityEngine;

namespace UnityEngineInternal
{
    // One patch of the terrain's quadtree: patch (x, y) of its level, level 0 being the finest.
    internal class QuadTreeNode
    {
        public int x;
        public int y;
        public int level;
        public float maxHeightError;
        public Bounds bounds;

        public Visibility visibility = Visibility.Culled;
        public Visibility oldVisibility = Visibility.Culled;
        public bool useSplatmap;

        public Mesh mesh;
        public int edgeMask;
    }
}
