/*
 * Builds the terrain materials on first request and caches them per lighting slot. GetMaterials
 * makes one material per control texture, and at least one. The first uses the FirstPass shader
 * and the rest AddPass, each with up to four splat layers. GetSplatBaseMaterial makes a single
 * material over a base texture that both slots share. Cleanup destroys all of these, so the next
 * request builds them again from the TerrainData.
 */
using UnityEngine;

namespace UnityEngineInternal
{
    // The materials that paint the terrain: near patches with its splat layers, four to a material, weighed by
    // their control textures; far patches with one base material. Slot 0 holds the lit ones, slot 1 the lightmapped.
    internal class SplatMaterials
    {
        const int kBaseMapResolution = 512;

        TerrainData m_TerrainData;
        /// <summary>
        /// Indexed by slot, then by pass; a null slot has not been built yet.
        /// </summary>
        Material[][] m_Materials = new Material[2][];
        Material[] m_BaseMaterials = new Material[2];
        Texture2D m_BaseMap;

        public SplatMaterials(TerrainData terrainData)
        {
            m_TerrainData = terrainData;
        }

        static string GetShaderName(bool useLightmap, string pass)
        {
            return (useLightmap ? "Hidden/TerrainEngine/Splatmap/Lightmap-" : "Hidden/TerrainEngine/Splatmap/Vertexlit-") + pass;
        }

        public Material[] GetMaterials(bool useLightmap, out int count)
        {
            int slot = useLightmap ? 1 : 0;
            // Built once per slot, so later changes to the TerrainData's layers or control
            // textures show only after Cleanup.
            if (m_Materials[slot] == null)
            {
                SplatPrototype[] splats = m_TerrainData.splatPrototypes;
                Texture2D[] controls = m_TerrainData.alphamapTextures;
                Vector3 size = m_TerrainData.size;

                // With no control textures, one FirstPass material is still made, and no _Control
                // is set on it.
                Material[] materials = new Material[Mathf.Max(controls.Length, 1)];
                for (int m = 0; m < materials.Length; m++)
                {
                    Material material = new Material(Shader.Find(GetShaderName(useLightmap, m == 0 ? "FirstPass" : "AddPass")));
                    material.hideFlags = HideFlags.HideAndDontSave;
                    if (m < controls.Length)
                        material.SetTexture("_Control", controls[m]);

                    // Layer m * 4 + i goes to slot i of material m. Six layers fill _Splat0 to
                    // _Splat3 of material 0 and _Splat0 and _Splat1 of material 1. Layers beyond
                    // four times the material count get no material.
                    for (int i = 0; i < 4 && m * 4 + i < splats.Length; i++)
                    {
                        SplatPrototype splat = splats[m * 4 + i];
                        // For the _ST vector, a size.x of 512 with a tileSize.x of 16 gives 32
                        // repeats, and an offset of 8 starts half a tile in.
                        material.SetTexture("_Splat" + i, splat.texture);
                        // How often the layer repeats over the terrain, and where it starts
                        material.SetVector("_Splat" + i + "_ST", new Vector4(size.x / splat.tileSize.x, size.z / splat.tileSize.y,
                            splat.tileOffset.x / splat.tileSize.x, splat.tileOffset.y / splat.tileSize.y));
                    }
                    materials[m] = material;
                }
                m_Materials[slot] = materials;
            }
            // count is the cached array's length, so callers draw every pass that was built.
            count = m_Materials[slot].Length;
            return m_Materials[slot];
        }

        public Material GetSplatBaseMaterial(bool useLightmap)
        {
            int slot = useLightmap ? 1 : 0;
            if (m_BaseMaterials[slot] == null)
            {
                // A single base texture serves both slots' base materials.
                if (m_BaseMap == null)
                {
                    m_BaseMap = new Texture2D(kBaseMapResolution, kBaseMapResolution);
                    m_BaseMap.hideFlags = HideFlags.HideAndDontSave;
                }
                Material material = new Material(Shader.Find(GetShaderName(useLightmap, "BaseMap")));
                material.hideFlags = HideFlags.HideAndDontSave;
                material.mainTexture = m_BaseMap;
                m_BaseMaterials[slot] = material;
            }
            return m_BaseMaterials[slot];
        }

        public void Cleanup()
        {
            for (int slot = 0; slot < 2; slot++)
            {
                if (m_Materials[slot] != null)
                {
                    foreach (Material material in m_Materials[slot])
                        Object.DestroyImmediate(material);
                }
                Object.DestroyImmediate(m_BaseMaterials[slot]);
                // Clearing the caches lets the next Get call build the materials again.
                m_Materials[slot] = null;
                m_BaseMaterials[slot] = null;
            }
            // The base texture is destroyed once, after both slots have been cleared.
            Object.DestroyImmediate(m_BaseMap);
            m_BaseMap = null;
        }
    }
}
