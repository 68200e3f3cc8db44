// Stand-in for the Unity engine's rendering types (UnityEngine): renderers, materials, meshes, sprites, TextMesh, Gizmos.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        internal Renderer owner;  // the renderer whose own copy this is, if any

        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] materials = new Material[0];

        // This renderer's own material: the shared one is copied on first access, as Unity does.
        public Material material
        {
            get
            {
                if (materials.Length == 0 || materials[0] == null) return null;
                if (materials[0].owner != this)
                {
                    var own = (Material[])materials.Clone();
                    own[0] = new Material(materials[0]) { name = materials[0].name + " (Instance)", owner = this };
                    materials = own;
                }
                return materials[0];
            }
            set { materials = new[] { value }; }
        }

        public Material sharedMaterial
        {
            get { return materials.Length > 0 ? materials[0] : null; }
            set { materials = new[] { value }; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])materials.Clone(); }
            set { materials = (Material[])value.Clone(); }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        internal MeshFilter owner;  // the filter whose own copy this is, if any

        public Vector3[] vertices
        {
            get { return (Vector3[])verts.Clone(); }
            set { verts = (Vector3[])value.Clone(); }
        }

        // Replaces this mesh's vertices by those of every instance, each moved by its matrix.
        public void CombineMeshes(CombineInstance[] combine)
        {
            var all = new List<Vector3>();
            foreach (var ci in combine)
            {
                if (ci.mesh == null) continue;
                foreach (var v in ci.mesh.verts) all.Add(ci.transform.MultiplyPoint(v));
            }
            verts = all.ToArray();
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh;
        public Matrix4x4 transform;
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;

        // This filter's own mesh: a new one when none is set, else a copy of the shared one on first access.
        public Mesh mesh
        {
            get
            {
                if (sharedMesh == null || sharedMesh.owner != this)
                {
                    var own = new Mesh { owner = this };
                    if (sharedMesh != null)
                    {
                        own.name = sharedMesh.name + " Instance";
                        own.vertices = sharedMesh.vertices;
                    }
                    sharedMesh = own;
                }
                return sharedMesh;
            }
            set { sharedMesh = value; }
        }
    }

    public class Sprite : Object { }

    public class TextMesh : Component
    {
        public string text;
    }

    // There is nothing to draw on: the drawing calls do nothing.
    public static class Gizmos
    {
        public static Color color = Color.white;

        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
