using System.Collections.Generic;

namespace UnityEngineInternal
{
    // The triangles of a patch of patchSize by patchSize vertices, vertex (x, y) being y * patchSize + x.
    internal class TerrainIndexGenerator
    {
        int m_PatchSize;
        int[][] m_Strips = new int[16][];

        public TerrainIndexGenerator(int patchSize)
        {
            m_PatchSize = patchSize;
        }

        // A set bit: the neighbour on that side is drawn as fine or finer, or there is none.
        // A clear bit: it is coarser, and that edge keeps only every other vertex, so that the seam has no crack.
        public int[] GetIndexStrip(int edgeMask)
        {
            edgeMask &= 15;
            if (m_Strips[edgeMask] == null)
                m_Strips[edgeMask] = BuildStrip(edgeMask);
            return m_Strips[edgeMask];
        }

        static bool IsCoarse(int edgeMask, Direction direction)
        {
            return (edgeMask & (1 << (int) direction)) == 0;
        }

        // On an edge beside a coarser neighbour, an odd vertex is replaced by the even one before it.
        int GetVertex(int x, int y, int edgeMask)
        {
            int last = m_PatchSize - 1;
            if ((y == 0 && IsCoarse(edgeMask, Direction.Down)) || (y == last && IsCoarse(edgeMask, Direction.Up)))
                x &= ~1;
            if ((x == 0 && IsCoarse(edgeMask, Direction.Left)) || (x == last && IsCoarse(edgeMask, Direction.Right)))
                y &= ~1;
            return y * m_PatchSize + x;
        }

        int[] BuildStrip(int edgeMask)
        {
            List<int> indices = new List<int>();
            for (int y = 0; y < m_PatchSize - 1; y++)
            {
                for (int x = 0; x < m_PatchSize - 1; x++)
                {
                    int v00 = GetVertex(x, y, edgeMask);
                    int v10 = GetVertex(x + 1, y, edgeMask);
                    int v01 = GetVertex(x, y + 1, edgeMask);
                    int v11 = GetVertex(x + 1, y + 1, edgeMask);

                    // Two triangles across the diagonal from (x + 1, y) to (x, y + 1), those a moved vertex collapses left out;
                    // across the other diagonal where moved vertices would lay a triangle flat along it (the corner between two coarse edges).
                    if (IsSliver(v00, v01, v10) || IsSliver(v10, v01, v11))
                    {
                        AddTriangle(indices, v00, v01, v11);
                        AddTriangle(indices, v00, v11, v10);
                    }
                    else
                    {
                        AddTriangle(indices, v00, v01, v10);
                        AddTriangle(indices, v10, v01, v11);
                    }
                }
            }
            return indices.ToArray();
        }

        bool IsSliver(int a, int b, int c)
        {
            int ax = a % m_PatchSize, ay = a / m_PatchSize;
            int cross = (b % m_PatchSize - ax) * (c / m_PatchSize - ay) - (b / m_PatchSize - ay) * (c % m_PatchSize - ax);
            return a != b && b != c && a != c && cross == 0;
        }

        static void AddTriangle(List<int> indices, int a, int b, int c)
        {
            if (a == b || b == c || a == c)
                return;
            indices.Add(a);
            indices.Add(b);
            indices.Add(c);
        }
    }
}
