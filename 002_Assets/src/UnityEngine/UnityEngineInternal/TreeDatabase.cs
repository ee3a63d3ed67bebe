/*
 * Keeps a working copy of a TerrainData's tree instances and builds one Prototype per tree
 * prototype. Each Prototype holds the prefab's mesh, derived sizes, and private copies of its
 * materials switched to shaders named by tags. Instance positions are stored as fractions of the
 * terrain size, so GetPosition multiplies them back out. AddTree and RemoveTrees write their edits
 * back to TerrainData.treeInstances. RefreshPrototypes destroys the previous material copies
 * through Cleanup before building new ones.
 */
using System.Collections;
using UnityEngine;
using System;

namespace UnityEngineInternal
{
    public class TreeDatabase
    {
        /// <summary>
        /// Built in the same order as TerrainData.treePrototypes, so a prototype index from that
        /// array also indexes here.
        /// </summary>
        Prototype[] m_Prototypes;
        public TreeInstance[] m_Instances;
        TerrainData m_SourceData;
        GameObject[] m_TreeColliders;

        public TreeDatabase(TerrainData source)
        {
            m_SourceData = source;
            RefreshInstances();
            RefreshPrototypes();
        }

        public class Prototype
        {
            public GameObject prefab;
            public Mesh mesh;
            public float[] inverseAlphaCutoff;
            public Material[] materials;
            public Color[] originalMaterialColors;

            public Material[] imposterMaterials;

            // Precalculated values
            public float treeHeight;
            public float treeWidth;
            public float treeAspectRatio;

            public Bounds bounds;

            public float bendFactor;

            /// <summary>
            /// Returns early, leaving mesh, materials and sizes unset, when the prefab is missing,
            /// lacks a MeshFilter with a mesh or a Renderer, or has a null material slot. Cleanup
            /// copes with the null arrays this leaves.
            /// </summary>
            public Prototype(GameObject source, float inBendFactor)
            {
                prefab = source;

                if (!prefab)
                {
                    Debug.Log("A tree couldn't be loaded because the prefab is missing", source);
                    return;
                }

                MeshFilter meshFilter = prefab.GetComponent(typeof(MeshFilter)) as MeshFilter;
                Renderer renderer = prefab.GetComponent(typeof(Renderer)) as Renderer;

                if (meshFilter == null || meshFilter.sharedMesh == null || renderer == null)
                {
                    Debug.Log("The tree " + source.name + " couldn't be instanced because the prefab contains no valid mesh renderer", source);
                    return;
                }

                mesh = meshFilter.sharedMesh;

                Material[] vTreeMaterials = renderer.sharedMaterials;
                for (int i = 0; i < vTreeMaterials.Length; i++)
                {
                    if (vTreeMaterials[i] == null)
                    {
                        Debug.Log("The tree " + source.name + " couldn't be instanced because one of the materials is missing", source);
                        return;
                    }
                }

                imposterMaterials = new Material[vTreeMaterials.Length];

                materials = new Material[vTreeMaterials.Length];
                originalMaterialColors = new Color[vTreeMaterials.Length];
                inverseAlphaCutoff = new float[vTreeMaterials.Length];

                for (int i = 0; i < vTreeMaterials.Length; i++)
                {
                    if (vTreeMaterials[i].HasProperty("_Color"))
                        originalMaterialColors[i] = vTreeMaterials[i].color;
                    else
                        originalMaterialColors[i] = Color.white;
                    // With no _Cutoff property the factor stays 1; otherwise it is 0.5 divided by
                    // the cutoff, so a cutoff of 0.25 gives 2.
                    inverseAlphaCutoff[i] = 1.0f;
                    if (vTreeMaterials[i].HasProperty("_Cutoff"))
                        inverseAlphaCutoff[i] = 0.5f / vTreeMaterials[i].GetFloat("_Cutoff");

                    // The copies are hidden and unsaved, so the source materials are not changed.
                    // Each copy's shader is swapped for the one named in its TerrainCustomLit tag,
                    // with fallbacks searched. Without the tag, the copy keeps the original shader
                    // and a message is logged.
                    materials[i] = UnityEngine.Object.Instantiate(vTreeMaterials[i]) as Material;
                    materials[i].hideFlags = HideFlags.HideAndDontSave;
                    string shaderTag = materials[i].GetTag("TerrainCustomLit", true, "");
                    if (shaderTag != "")
                    {
                        materials[i].shader = Shader.Find(shaderTag);
                    }
                    else
                    {
                        Debug.Log("The tree " + source.name + " must use the Nature/Soft Occlusion shader. Otherwise billboarding/lighting will not work correctly.", source);
                    }

                    // The billboard copy follows the same scheme, using the BillboardShader tag.
                    imposterMaterials[i] = UnityEngine.Object.Instantiate(vTreeMaterials[i]) as Material;
                    imposterMaterials[i].hideFlags = HideFlags.HideAndDontSave;
                    shaderTag = imposterMaterials[i].GetTag("BillboardShader", true, "");
                    if (shaderTag != "")
                    {
                        imposterMaterials[i].shader = Shader.Find(shaderTag);
                    }
                    else
                    {
                        Debug.Log("The tree " + source.name + " must use the Nature/Soft Occlusion shader. Otherwise billboarding/lighting will not work correctly.", source);
                    }
                }

                bounds = mesh.bounds;

                // Height is the top of the mesh bounds above the pivot. Width is 1.9 times the
                // largest distance of the bounds from the pivot along x or z; bounds x from −2 to
                // 3 and z from −1 to 1 give 3·1.9 = 5.7.
                treeHeight = bounds.max.y;
                float xyWidth = Mathf.Max(Mathf.Max(Mathf.Abs(bounds.min.x), Mathf.Abs(bounds.max.x)), Mathf.Max(Mathf.Abs(bounds.min.z), Mathf.Abs(bounds.max.z)));
                treeWidth = Mathf.Max(xyWidth, xyWidth) * 1.9f;
                treeAspectRatio = treeWidth / treeHeight;
                bendFactor = inBendFactor;
            }

            /// <summary>
            /// Destroys only the material copies; mesh and prefab are references to the source
            /// objects and are left alone.
            /// </summary>
            public void Cleanup()
            {
                if (imposterMaterials != null)
                {
                    foreach (Material mat in imposterMaterials)
                        UnityEngine.Object.DestroyImmediate(mat);
                }
                if (materials != null)
                {
                    foreach (Material mat in materials)
                        UnityEngine.Object.DestroyImmediate(mat);
                }
            }
        }

        public Prototype[] prototypes
        {
            get { return m_Prototypes; }
        }

        public TerrainData terrainData
        {
            get
            {
                return m_SourceData;
            }
        }

        /// <summary>
        /// Does nothing when no prototypes have been built yet, as on the first RefreshPrototypes
        /// called from the constructor.
        /// </summary>
        public void Cleanup()
        {
            if (m_Prototypes != null)
            {
                foreach (Prototype vPrototype in m_Prototypes)
                {
                    vPrototype.Cleanup();
                }
            }
        }

        /// <summary>
        /// Re-reads the instance array from TerrainData; AddTree calls it after writing, so
        /// m_Instances matches what the terrain holds.
        /// </summary>
        public void RefreshInstances()
        {
            m_Instances = m_SourceData.treeInstances;
        }

        void Awake()
        {
            RefreshPrototypes();
            RefreshInstances();
        }

        void OnValidate()
        {
            RefreshPrototypes();
            RefreshInstances();
        }


        /// <summary>
        /// Example: a 3-element array yields a 4-element one with the new instance at index 3.
        /// </summary>
        TreeInstance[] AddToArray(TreeInstance[] arr, TreeInstance instance)
        {
            TreeInstance[] newArr = new TreeInstance[arr.Length + 1];
            Array.Copy(arr, 0, newArr, 0, arr.Length);
            newArr[arr.Length] = instance;
            return newArr;
        }

        /// <summary>
        /// The appended instance's y is replaced by the terrain height at its x and z divided by
        /// size.y, matching GetPosition's scaling. A height of 30 on a terrain 600 high stores
        /// 0.05.
        /// </summary>
        public void AddTree(TreeInstance tree)
        {
            m_Instances = AddToArray(m_Instances, tree);

            float height = m_SourceData.GetInterpolatedHeight(tree.position.x, tree.position.z);
            height /= m_SourceData.size.y;

            Vector3 pos = m_Instances[m_Instances.Length - 1].position;
            pos.y = height;
            m_Instances[m_Instances.Length - 1].position = pos;
            m_SourceData.treeInstances = m_Instances;

            RefreshInstances();
        }

        /// <summary>
        /// Drops every tree within radius (inclusive) of position whose prototype matches
        /// prototypeIndex, or of any prototype when prototypeIndex is −1. position.y is compared
        /// with the instance's z, in the same units as the stored positions. TerrainData is written
        /// only when something was removed, and the count removed is returned; for example, 10
        /// trees with 3 inside the radius gives 3.
        /// </summary>
        public int RemoveTrees(Vector2 position, float radius, int prototypeIndex)
        {
            float sqrRadius = radius * radius;

            ArrayList newTreeInstances = new ArrayList();
            newTreeInstances.Capacity = m_Instances.Length;

            for (int i = 0; i < m_Instances.Length; i++)
            {
                TreeInstance instance = m_Instances[i];
                Vector3 treePosition = instance.position;
                Vector2 diff = new Vector2(treePosition.x - position.x, instance.position.z - position.y);

                bool drop = (prototypeIndex == instance.prototypeIndex || prototypeIndex == -1);
                if (diff.sqrMagnitude <= sqrRadius && drop)
                    continue;

                newTreeInstances.Add(instance);
            }

            int numTreesRemoved = 0;

            if (m_Instances.Length != newTreeInstances.Count)
            {
                numTreesRemoved = m_Instances.Length - newTreeInstances.Count;

                m_Instances = newTreeInstances.ToArray(typeof(TreeInstance)) as TreeInstance[];
                m_SourceData.treeInstances = m_Instances;
            }

            return numTreesRemoved;
        }

        public float GetPrototypeWidth(int index)
        {
            return m_Prototypes[index].treeWidth;
        }

        /// <summary>
        /// Old material copies are destroyed first, then one Prototype is built per source
        /// prototype, carrying its bend factor.
        /// </summary>
        public void RefreshPrototypes()
        {
            Cleanup();

            TreePrototype[] sourcePrototypes = m_SourceData.treePrototypes;
            m_Prototypes = new Prototype[sourcePrototypes.Length];
            for (int i = 0; i < m_Prototypes.Length; i++)
            {
                m_Prototypes[i] = new Prototype(sourcePrototypes[i].prefab, sourcePrototypes[i].bendFactor);
            }
        }

        /// <summary>
        /// Scales component-wise: stored (0.5, 0.05, 0.25) on a terrain sized (1000, 600, 1000)
        /// gives (500, 30, 250).
        /// </summary>
        public Vector3 GetPosition(TreeInstance instance)
        {
            return Vector3.Scale(instance.position, m_SourceData.size);
        }
    }
}
