// Stand-in for UnityEngine.Renderer and its kinds: materials kept (material gives this renderer's own copy, as in Unity), nothing drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] _materials = new Material[0];
        private bool[] _owned = new bool[0];

        public bool enabled = true;

        public Material sharedMaterial
        {
            get { return _materials.Length > 0 ? _materials[0] : null; }
            set { sharedMaterials = new[] { value }; }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])_materials.Clone(); }
            set
            {
                _materials = (Material[])value.Clone();
                _owned = new bool[value.Length];
            }
        }

        public Material material
        {
            get { return _materials.Length > 0 ? Instance(0) : null; }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < _materials.Length; i++)
                {
                    Instance(i);
                }
                return (Material[])_materials.Clone();
            }
            set { sharedMaterials = value; }
        }

        // The first access through material(s) replaces a shared material with a copy owned by this renderer.
        private Material Instance(int i)
        {
            if (!_owned[i] && _materials[i] != null)
            {
                _materials[i] = new Material(_materials[i]) { name = _materials[i].name + " (Instance)" };
                _owned[i] = true;
            }
            return _materials[i];
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        /// <summary>
        /// This stub starts with no positions, while a LineRenderer added in Unity starts with two.
        /// </summary>
        private readonly List<Vector3> _positions = new List<Vector3>();

        public int positionCount
        {
            get { return _positions.Count; }
            set
            {
                while (_positions.Count < value) _positions.Add(Vector3.zero);
                if (_positions.Count > value) _positions.RemoveRange(value, _positions.Count - value);
            }
        }

        public void SetPositions(Vector3[] positions)
        {
            for (int i = 0; i < positions.Length && i < _positions.Count; i++)
            {
                _positions[i] = positions[i];
            }
        }

        public Vector3 GetPosition(int index) { return _positions[index]; }
    }

    public class TrailRenderer : Renderer
    {
    }
}
