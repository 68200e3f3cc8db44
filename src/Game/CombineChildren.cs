/*
 * At Start, merges the meshes of child objects into one new child per material, placed in this
 * object's local space, and removes the renderers of merged meshes so only the combined copies
 * draw.
 */
using System.Collections.Generic;
using TELVEREN.Foundation;

namespace TELVEREN.Game {

using UnityEngine;


[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour {


    // Use this for initialization
    void Start () {
        // Child transforms are mapped into this object's space, which matches the new children
        // placed at identity local transform.
        Matrix4x4 myTransform = transform.worldToLocalMatrix;
        Dictionary<string, List<CombineInstance>> combines = new Dictionary<string, List<CombineInstance>>();
        Dictionary<string, Material> materialMapping = new Dictionary<string, Material>();

        // Prepare structures.
        MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer mr in meshRenderers) {
            foreach (Material m in mr.sharedMaterials) {
                // Materials are grouped by name, so two different materials with the same name
                // share one group and the first one seen is used.
                if (m != null && !combines.ContainsKey(m.name)){
                    combines.Add(m.name, new List<CombineInstance>());
                    materialMapping.Add(m.name, m);
                }
            }
        }

        // Add mesh to combine.
        MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
        foreach (MeshFilter mf in meshFilters) {
            if (mf.sharedMesh == null) continue;
            Renderer renderer = mf.GetComponent<Renderer>();
            if (renderer.sharedMaterial == null) continue;
            if (renderer.sharedMaterials.Length > 1){
                // It will cause the texture offset wrong calculation. So do not touch that for safe
                // if there are more than one material on the renderer.
                continue;
            }

            CombineInstance ci = new CombineInstance {
                mesh = mf.sharedMesh,
                transform = myTransform * mf.transform.localToWorldMatrix
            };
            combines[renderer.sharedMaterial.name].Add(ci);
            // Only the renderer is removed; the child's MeshFilter and GameObject stay.
            Destroy(renderer);
        }

        // A material seen only on multi-material renderers still gets a child, with an empty
        // combined mesh.
        foreach (Material m in materialMapping.Values){
            GameObject go = new GameObject("Combined mesh");
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localScale = Vector3.one;


            MeshFilter filter = go.AddComponent<MeshFilter>();
            List<CombineInstance> cis = combines[m.name];
            filter.mesh.CombineMeshes(cis.ToArray());
            MeshRenderer mr = go.AddComponent<MeshRenderer>();
            mr.material = m;
        }
    }

}

} // namespace
