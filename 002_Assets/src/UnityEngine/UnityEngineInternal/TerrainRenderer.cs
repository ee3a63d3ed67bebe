/*
 * Renders a heightmap terrain by deciding, each frame, which patches of a quadtree to draw and at
 * what level of detail. All nodes of every level live in one flat array built once from
 * TerrainData. Level 0 holds the finest patches and level m_Levels holds the single root. Render
 * caches camera values and walks the tree to mark each node Culled, DrawSelf, DrawChild or
 * LoddedAway. It then forces extra splits so that a drawn patch's same-level neighbour is not
 * covered by a patch two or more levels coarser. Finally it compares each node's new visibility
 * with last frame's to build, patch or destroy per-node meshes, and draws the collected meshes
 * with the splat or base materials.
 */
using System.Collections;
using UnityEngine;
using System;

namespace UnityEngineInternal
{
    public class TerrainRenderer
    {
        const bool kUseStrips = true;

        /// <summary>
        /// Per-frame draw lists, filled through DrawNodeImmediateMode during RecursiveRenderMeshes
        /// and cleared at the start of each Render; nodes marked useSplatmap go to the splat list
        /// and the rest to the base list.
        /// </summary>
        ArrayList m_RenderedSplatMeshes = new ArrayList();
        ArrayList m_RenderedBaseMeshes = new ArrayList();

        Vector3 m_Scale;
        /// <summary>
        /// Every node of every level, indexed by GetIndex. The length comes from
        /// TerrainData.GetTotalPatchCount, and rootNode assumes the last slot holds the single
        /// top-level node.
        /// </summary>
        QuadTreeNode[] m_Quadtree;
        int m_PatchSize;
        TerrainIndexGenerator m_IndexGenerator;

        /// <summary>
        /// Index of the coarsest level; level L has 2^(m_Levels - L) patches per side.
        /// </summary>
        int m_Levels;

        bool m_UseLightmap;
        SplatMaterials m_SplatMaterials;
        TerrainData m_TerrainData;

        /// <summary>
        /// m_PatchSize and m_Levels must be set before RebuildNodes, which sizes its loops and
        /// indices from them.
        /// </summary>
        public TerrainRenderer(TerrainData terrainData)
        {
            m_Scale = terrainData.heightmapScale;
            m_PatchSize = terrainData.heightmapPatchSize;
            m_Levels = terrainData.mipLevels;
            m_TerrainData = terrainData;

            m_IndexGenerator = new TerrainIndexGenerator(m_PatchSize);
            m_SplatMaterials = new SplatMaterials(m_TerrainData);

            RebuildNodes();
        }

        public TerrainData terrainData
        {
            get { return m_TerrainData; }
        }

        /// <summary>
        /// Levels are stored one after another from finest to coarsest, each in row-major order.
        /// Example with m_Levels = 2: level 0 takes slots 0 to 15 (4×4), level 1 takes slots 16 to
        /// 19 (2×2), and the root takes slot 20. Node (1, 1) at level 1 maps to 16 + 2·1 + 1 = 19.
        /// </summary>
        int GetIndex(int x, int y, int level)
        {
            int index = 0;
            for (int i = 0; i < level; i++)
            {
                int patchCount = 1 << (m_Levels - i);
                index += patchCount * patchCount;
            }

            int count = 1 << (m_Levels - level);
            index += count * y;
            index += x;
            return index;
        }

        /// <summary>
        /// Returns null for any level or coordinate outside the grid. FindNeighbor uses this to
        /// signal the terrain edge, and FindParent uses it for the root's missing parent.
        /// </summary>
        QuadTreeNode GetNode(int x, int y, int level)
        {
            if (level < 0 || level > m_Levels)
                return null;

            int maxPatchCount = 1 << (m_Levels - level);
            if (x < 0 || x >= maxPatchCount)
                return null;

            if (y < 0 || y >= maxPatchCount)
                return null;

            return m_Quadtree[GetIndex(x, y, level)];
        }

        int GetPatchCountX(int level)
        {
            return 1 << (m_Levels - level);
        }

        int GetPatchCountY(int level)
        {
            return 1 << (m_Levels - level);
        }

        /// <summary>
        /// Creates every node and fills its height error and bounds from TerrainData; ReloadBounds
        /// and ReloadPrecomputedError later refresh these fields without recreating the nodes.
        /// </summary>
        void RebuildNodes()
        {
            int nodeCount = m_TerrainData.GetTotalPatchCount();
            m_Quadtree = new QuadTreeNode[nodeCount];

            for (int i = 0; i <= m_Levels; i++)
            {
                for (int y = 0; y < GetPatchCountY(i); y++)
                {
                    for (int x = 0; x < GetPatchCountX(i); x++)
                    {
                        QuadTreeNode node = new QuadTreeNode();
                        node.x = x;
                        node.y = y;
                        node.level = i;
                        node.maxHeightError = m_TerrainData.GetMaximumHeightError(node.x, node.y, node.level);
                        node.bounds  = m_TerrainData.GetBounds(node.x, node.y, node.level);
                        m_Quadtree[GetIndex (x, y, i)] = node;
                    }
                }
            }
        }

        /// <summary>
        /// Only x and z are set; a level-L patch spans 2^L·(m_PatchSize − 1) heightmap samples.
        /// Example: patch size 17, level 1, node.x = 3 and scale.x = 2 give 3·2·16·2 = 192.
        /// </summary>
        Vector3 GetNodePosition(QuadTreeNode node)
        {
            Vector3 position = Vector3.zero;
            position.x = node.x * (1 << node.level) * (m_PatchSize - 1) * m_Scale.x;
            position.z = node.y * (1 << node.level) * (m_PatchSize - 1) * m_Scale.z;
            return position;
        }

        /// <summary>
        /// Sets bit i, for Direction i, when the neighbour on that side is drawn (DrawSelf or
        /// DrawChild) or does not exist because the node lies on the terrain border. The bit stays
        /// clear when that neighbour is Culled or LoddedAway. The mask picks the index strip from
        /// TerrainIndexGenerator and is stored on the node, so later frames can tell when it
        /// changed.
        /// </summary>
        int CalculateEdgeMask(QuadTreeNode node)
        {
            int mask = 0;
            for (int i = 0; i < 4; i++)
            {
                QuadTreeNode neighbor = FindNeighbor(node, (Direction) i);
                if (neighbor != null)
                {
                    if (neighbor.visibility == Visibility.DrawChild || neighbor.visibility == Visibility.DrawSelf)
                        mask |= 1 << i;
                }
                else
                    mask |= 1 << i;
            }
            return mask;
        }

        /// <summary>
        /// Neighbours are at the same level; null is returned past the terrain edge.
        /// </summary>
        QuadTreeNode FindNeighbor(QuadTreeNode node, Direction direction)
        {
            switch (direction)
            {
                case Direction.Up:
                    return GetNode(node.x, node.y + 1, node.level);
                case Direction.Down:
                    return GetNode(node.x, node.y - 1, node.level);
                case Direction.Left:
                    return GetNode(node.x - 1, node.y, node.level);
                default:
                    return GetNode(node.x + 1, node.y, node.level);
            }
        }

        /// <summary>
        /// Direction is reused here as a quadrant selector, one level finer: Left gives (2x, 2y),
        /// Right gives (2x+1, 2y), Up gives (2x, 2y+1), and any other value gives (2x+1, 2y+1).
        /// Returns null for level-0 nodes.
        /// </summary>
        QuadTreeNode FindChild(QuadTreeNode node, Direction direction)
        {
            switch (direction)
            {
                case Direction.Left:
                    return GetNode(node.x * 2, node.y * 2, node.level - 1);
                case Direction.Right:
                    return GetNode(node.x * 2 + 1, node.y * 2, node.level - 1);
                case Direction.Up:
                    return GetNode(node.x * 2, node.y * 2 + 1, node.level - 1);
                default:
                    return GetNode(node.x * 2 + 1, node.y * 2 + 1, node.level - 1);
            }
        }

        /// <summary>
        /// Integer division maps both members of a sibling pair to one parent; for example, x = 4
        /// and x = 5 both give 2.
        /// </summary>
        QuadTreeNode FindParent(QuadTreeNode node)
        {
            return GetNode(node.x / 2, node.y / 2, node.level + 1);
        }

        QuadTreeNode rootNode
        {
            get { return m_Quadtree[m_Quadtree.Length - 1]; }
        }

        public Material GetSplatBaseMaterial(bool useLightmap)
        {
            return m_SplatMaterials.GetSplatBaseMaterial(useLightmap);
        }

        /// <summary>
        /// Main per-frame entry point. The LOD pass (RecursiveCalculateLod, then
        /// EnforceLodTransitions) must run while the cached culling planes are set. It must also
        /// finish before RecursiveRenderMeshes compares visibility against oldVisibility.
        /// </summary>
        public void Render(Camera camera, Material[] overrideMaterials, Light[] lights, bool useLightmap, int maxLodLevel, float tau, float splatDistance)
        {
            // Precalculate values used for LODing
            float nearClip = camera.nearClipPlane;
            // kC works out to screenPixels / (2·tau·tan(fov/2)), so kC·maxHeightError is the
            // distance inside which a patch's height error spans more than tau pixels of screen
            // height. Example: 1080 pixels, a 60° fov and tau 5 give kC ≈ 1080 / (10·0.577) ≈ 187,
            // so an error of 0.5 splits within about 94 units.
            float screenSize = nearClip * Mathf.Tan(camera.fov / 2.0f * Mathf.Deg2Rad);
            float screenPixels = camera.pixelRect.height * 1.0f;
            float dd = nearClip / Mathf.Abs(screenSize);
            float dp = 2.0f * tau / screenPixels;
            float kC = dd / dp;

            // BuildRenderer bakes the lightmap flag into each patch mesh, so a change discards all
            // meshes. CleanupMeshes also resets oldVisibility, which makes the next pass rebuild
            // every drawn patch.
            if (useLightmap != m_UseLightmap)
            {
                m_UseLightmap = useLightmap;
                CleanupMeshes();
            }

            QuadTreeNode root = rootNode;

            // precalculate values
            Plane[] cullingPlanes = GeometryUtility.CalculateFrustumPlanes(camera);
            // These fields pass per-frame values to the recursive LOD methods and to ForceSplit
            // without threading them through every call.
            m_CachedCameraPosition = camera.transform.position;
            m_CachedCullingPlanes = cullingPlanes;
            m_CachedMaxLodLevel = maxLodLevel;
            m_CachedkC = kC;
            m_CachedSqrSplatDistance = splatDistance * splatDistance;

            RecursiveCalculateLod(root);
            EnforceLodTransitions(root);

            // ForceSplit and RecursiveCalculateLod read the cached planes, so neither may be
            // called after this point.
            m_CachedCullingPlanes = null;
            cullingPlanes = null;

            Graphics.SetupVertexLights(lights);
            int matCount;
            Material[] materials = m_SplatMaterials.GetMaterials(m_UseLightmap, out matCount);
            Material baseMaterial = m_SplatMaterials.GetSplatBaseMaterial(m_UseLightmap);
            // Override materials replace only the splat materials; base-mesh nodes still draw with
            // the base material.
            if (overrideMaterials != null)
            {
                materials = overrideMaterials;
                matCount = overrideMaterials.Length;
            }

            m_RenderedSplatMeshes.Clear();
            m_RenderedBaseMeshes.Clear();
            RecursiveRenderMeshes(root);
            // Every splat node is drawn once for each pass of each material; a pass whose SetPass
            // returns false is skipped.
            for (int m = 0; m < matCount; m++)
            {
                Material mat = materials[m];
                for (int pass = 0; pass < mat.passCount; pass++)
                {
                    if (mat.SetPass(pass))
                    {
                        foreach (QuadTreeNode node in m_RenderedSplatMeshes)
                        {
                            Graphics.DrawMesh(node.mesh, GetNodePosition(node), Quaternion.identity, 0);
                        }
                    }
                }
            }

            for (int pass = 0; pass < baseMaterial.passCount; pass++)
            {
                if (baseMaterial.SetPass(pass))
                {
                    foreach (QuadTreeNode node in m_RenderedBaseMeshes)
                        Graphics.DrawMesh(node.mesh, GetNodePosition(node), Quaternion.identity, 0);
                }
            }
        }

        /// <summary>
        /// Destroys the mesh of each node drawn last frame and resets both visibility fields to
        /// Culled. The next RecursiveRenderMeshes then treats every DrawSelf node as new and builds
        /// its mesh.
        /// </summary>
        void CleanupMeshes()
        {
            // destroy mesh
            foreach (QuadTreeNode node in m_Quadtree)
            {
                if (node.visibility == Visibility.DrawSelf)
                    RemoveMesh(node);
                node.visibility = Visibility.Culled;
                node.oldVisibility = Visibility.Culled;
            }
        }

        /// <summary>
        /// Re-reads scale, bounds and errors from TerrainData and drops all meshes, so they are
        /// rebuilt from the changed data on the next Render.
        /// </summary>
        public void ReloadAll()
        {
            m_Scale = m_TerrainData.heightmapScale;
            ReloadBounds();
            ReloadPrecomputedError();
            CleanupMeshes();
        }

        public void Cleanup()
        {
            CleanupMeshes();
            m_SplatMaterials.Cleanup();
        }

        /// <summary>
        /// Squared distance from a point to an axis-aligned box, summed per axis from how far the
        /// point lies outside the box; zero when the point is inside. Example: a box centred at the
        /// origin with extents (1, 1, 1) and point (3, 0, 0) give (3 − 1)² = 4.
        /// </summary>
        static float CalculateSqrDistance(Vector3 rkPoint, Bounds rkBox)
        {
            Vector3 kDiff = rkPoint - rkBox.center;
            float fSqrDistance = 0.0f;
            float fDelta;
            Vector3 tmp_extent;

            tmp_extent = rkBox.extents;
            for (int i = 0; i < 3; ++i)
            {
                if (kDiff[i] < -tmp_extent[i])
                {
                    fDelta = kDiff[i] + tmp_extent[i];
                    fSqrDistance += fDelta*fDelta;
                    kDiff[i] = -tmp_extent[i];
                }
                else if (kDiff[i] > tmp_extent[i])
                {
                    fDelta = kDiff[i] - tmp_extent[i];
                    fSqrDistance += fDelta*fDelta;
                    kDiff[i] = tmp_extent[i];
                }
            }

            return fSqrDistance;
        }

        /// <summary>
        /// Pushes a state down the subtree and stops at level 0. A child that already holds
        /// newVisibility is not descended into, so its descendants keep whatever they had.
        /// </summary>
        void MarkChildVisibilityRecurse(QuadTreeNode node, Visibility newVisibility)
        {
            if (node.level == 0)
                return;

            for (int i = 0; i < 4; i++)
            {
                QuadTreeNode childNode = FindChild(node, (Direction) i);
                if (childNode.visibility != newVisibility)
                {
                    childNode.visibility = newVisibility;
                    MarkChildVisibilityRecurse(childNode, newVisibility);
                }
            }
        }

        public void ReloadPrecomputedError()
        {
            foreach (QuadTreeNode node in m_Quadtree)
            {
                node.maxHeightError = m_TerrainData.GetMaximumHeightError(node.x, node.y, node.level);
            }
        }

        public void ReloadBounds()
        {
            foreach (QuadTreeNode node in m_Quadtree)
            {
                node.bounds = m_TerrainData.GetBounds(node.x, node.y, node.level);
            }
        }

        Plane[] m_CachedCullingPlanes;
        Vector3 m_CachedCameraPosition;
        int m_CachedMaxLodLevel;
        float m_CachedkC;
        float m_CachedSqrSplatDistance;

        /// <summary>
        /// A node is Culled when its bounds miss the frustum. It is DrawSelf, with all descendants
        /// LoddedAway, when the camera is farther than kC·maxHeightError (compared squared) or its
        /// level equals the cached max LOD level. Otherwise it is DrawChild and its four children
        /// are decided in turn. The negated comparison also sends a NaN distance to DrawSelf.
        /// </summary>
        void RecursiveCalculateLod(QuadTreeNode node)
        {
            float distSq = CalculateSqrDistance(m_CachedCameraPosition, node.bounds);
            float splatTransformDistance = m_CachedkC * node.maxHeightError;
            splatTransformDistance *= splatTransformDistance;

            if (!GeometryUtility.TestPlanesAABB(m_CachedCullingPlanes, node.bounds))
            {
                node.visibility = Visibility.Culled;
                MarkChildVisibilityRecurse(node, Visibility.Culled);
            }
            else if (!(distSq <= splatTransformDistance) || node.level == m_CachedMaxLodLevel)
            {
                node.visibility = Visibility.DrawSelf;
                // Only DrawSelf nodes within splatDistance of the camera get the splat materials;
                // the rest use the base material.
                node.useSplatmap = distSq < m_CachedSqrSplatDistance;

                MarkChildVisibilityRecurse(node, Visibility.LoddedAway);
            }
            else
            {
                node.visibility = Visibility.DrawChild;
                for (int i = 0; i < 4; i++)
                {
                    QuadTreeNode childNode = FindChild(node, (Direction) i);
                    RecursiveCalculateLod(childNode);
                }
            }
        }

        /// <summary>
        /// Makes node a drawn patch by splitting its parent. A LoddedAway parent is first made
        /// DrawSelf by a recursive ForceSplit higher up. The DrawSelf parent then becomes
        /// DrawChild, and each of its four children becomes Culled or DrawSelf according to the
        /// frustum test, with descendants marked to match.
        /// </summary>
        void ForceSplit(QuadTreeNode node)
        {
            // This only logs; the split still proceeds.
            if (node.visibility == Visibility.Culled) Debug.LogError("error");
            QuadTreeNode parent = FindParent(node);
            if (parent.visibility == Visibility.LoddedAway)
                ForceSplit(parent);
            if (parent.visibility == Visibility.DrawSelf)
            {
                for (int i = 0; i < 4; i++)
                {
                    QuadTreeNode childNode = FindChild(parent, (Direction) i);
                    if (!GeometryUtility.TestPlanesAABB(m_CachedCullingPlanes, childNode.bounds))
                    {
                        childNode.visibility = Visibility.Culled;
                        MarkChildVisibilityRecurse(childNode, Visibility.Culled);
                    }
                    else
                    {
                        childNode.visibility = Visibility.DrawSelf;
                        childNode.useSplatmap = CalculateSqrDistance(m_CachedCameraPosition, childNode.bounds) < m_CachedSqrSplatDistance;
                        MarkChildVisibilityRecurse(childNode, Visibility.LoddedAway);
                    }
                }
                // Each new DrawSelf child may itself border much coarser patches, so transitions
                // are enforced again on it, which can cascade into further splits.
                for (int i = 0; i < 4; i++)
                {
                    QuadTreeNode childNode = FindChild(parent, (Direction) i);
                    EnforceLodTransitions(childNode);
                }
                parent.visibility = Visibility.DrawChild;
            }
        }

        /// <summary>
        /// A DrawSelf node whose same-level neighbour is LoddedAway borders a coarser patch. If
        /// that neighbour's parent is also LoddedAway, the gap is two or more levels, so the parent
        /// is force-split until it is drawn, leaving a one-level difference. DrawChild nodes pass
        /// the check down to their children.
        /// </summary>
        void EnforceLodTransitions(QuadTreeNode node)
        {
            if (node.visibility == Visibility.Culled || node.visibility == Visibility.LoddedAway)
                return;
            if (node.visibility == Visibility.DrawSelf)
            {
                for (int i = 0; i < 4; i++)
                {
                    QuadTreeNode neighbor = FindNeighbor(node, (Direction) i);
                    if (neighbor != null && neighbor.visibility == Visibility.LoddedAway)
                    {
                        QuadTreeNode neighborParent = FindParent(neighbor);
                        if (neighborParent.visibility == Visibility.LoddedAway)
                            ForceSplit(neighborParent);
                    }
                }
            }
            else
            {
                for (int i = 0; i < 4; i++)
                {
                    QuadTreeNode childNode = FindChild(node, (Direction) i);
                    EnforceLodTransitions(childNode);
                }
            }
        }

        /// <summary>
        /// DestroyImmediate frees the mesh at once rather than at the end of the frame; clearing
        /// the reference marks the node as having no mesh.
        /// </summary>
        void RemoveMesh(QuadTreeNode node)
        {
            UnityEngine.Object.DestroyImmediate(node.mesh);
            node.mesh = null;
        }

        /// <summary>
        /// Walks the tree by last frame's state and destroys the meshes it drew. Each visited
        /// DrawSelf or DrawChild node gets oldVisibility Culled, so a later DrawSelf on it rebuilds
        /// the mesh. Culled and LoddedAway subtrees had no meshes and are left as they are.
        /// </summary>
        void RecursiveRemoveMeshes(QuadTreeNode node)
        {
            if (node.oldVisibility == Visibility.LoddedAway || node.oldVisibility == Visibility.Culled)
                return;
            if (node.oldVisibility == Visibility.DrawSelf)
            {
                RemoveMesh(node);
            }
            else if (node.oldVisibility == Visibility.DrawChild)
            {
                for (int i = 0; i < 4; i++)
                {
                    QuadTreeNode childNode = FindChild(node, (Direction) i);
                    RecursiveRemoveMeshes(childNode);
                }
            }
            node.oldVisibility = Visibility.Culled;
        }

        /// <summary>
        /// Only queues the node in one of the two per-frame lists; Render draws the lists after the
        /// walk.
        /// </summary>
        void DrawNodeImmediateMode(QuadTreeNode node)
        {
            if (node.useSplatmap)
                m_RenderedSplatMeshes.Add(node);
            else
                m_RenderedBaseMeshes.Add(node);
        }

        /// <summary>
        /// The mesh is flagged DontSave and built from the patch's heights with the index strip for
        /// edgeMask. The !m_UseLightmap argument ties the mesh to the current lightmap setting.
        /// </summary>
        void BuildRenderer(QuadTreeNode node, int edgeMask)
        {
            node.mesh = new Mesh();
            node.mesh.hideFlags = HideFlags.DontSave;
            m_TerrainData.UpdatePatchMesh(node.mesh, node.x, node.y, node.level, !m_UseLightmap, m_IndexGenerator.GetIndexStrip(edgeMask));
        }

        /// <summary>
        /// Compares this frame's visibility with oldVisibility. A newly drawn patch gets a new
        /// mesh, and a kept patch only has its indices replaced when its edge mask changed. Nodes
        /// no longer drawn lose their own meshes or their children's. oldVisibility is updated
        /// last, so the next frame compares against this one.
        /// </summary>
        void RecursiveRenderMeshes(QuadTreeNode node)
        {
            if (node.visibility == Visibility.DrawSelf)
            {
                int edgeMask = CalculateEdgeMask(node);

                if (node.oldVisibility != Visibility.DrawSelf)
                {
                    BuildRenderer(node, edgeMask);
                    node.edgeMask = edgeMask;

                    DrawNodeImmediateMode(node);
                }
                else
                {
                    // For patches whose stored error is positive infinity, the vertex data is
                    // uploaded again every frame, on top of any index update.
                    if (node.maxHeightError == float.PositiveInfinity)
                    {
                        if (edgeMask != node.edgeMask)
                        {
                            TerrainData.UpdatePatchIndicesFast(node.mesh, m_IndexGenerator.GetIndexStrip(edgeMask));
                            node.edgeMask = edgeMask;
                        }

                        // bounds might have changed since it ends in a plane
                        m_TerrainData.UpdatePatchMesh(node.mesh, node.x, node.y, node.level, !m_UseLightmap, null);
                        DrawNodeImmediateMode(node);
                    }
                    else
                    {
                        if (edgeMask != node.edgeMask)
                        {
                            TerrainData.UpdatePatchIndicesFast(node.mesh, m_IndexGenerator.GetIndexStrip(edgeMask));
                            node.edgeMask = edgeMask;
                            DrawNodeImmediateMode(node);
                        }
                        else
                            DrawNodeImmediateMode(node);
                    }
                }

                // The node was split last frame and is whole now, so the finer meshes drawn under
                // it are destroyed.
                if (node.oldVisibility == Visibility.DrawChild)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        QuadTreeNode childNode = FindChild(node, (Direction) i);
                        RecursiveRemoveMeshes(childNode);
                    }
                }
            }
            else if (node.visibility == Visibility.DrawChild)
            {
                if (node.oldVisibility == Visibility.DrawSelf)
                {
                    RemoveMesh(node);
                }

                for (int i = 0; i < 4; i++)
                {
                    QuadTreeNode childNode = FindChild(node, (Direction) i);
                    RecursiveRenderMeshes(childNode);
                }
            }
            else if (node.oldVisibility == Visibility.DrawChild)
            {
                // The node is now Culled or LoddedAway but was split last frame, so the meshes its
                // subtree drew are removed.
                for (int i = 0; i < 4; i++)
                {
                    QuadTreeNode childNode = FindChild(node, (Direction) i);
                    RecursiveRemoveMeshes(childNode);
                }
            }
            else if (node.oldVisibility == Visibility.DrawSelf)
            {
                RemoveMesh(node);
            }

            node.oldVisibility = node.visibility;
        }
    }
}
