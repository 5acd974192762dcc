// Part of the stand-in for the Unity engine: Mesh and MeshFilter as data holders (vertex arrays and bounds).
using System;

namespace UnityEngine
{
	/// <summary>Vertex data; every array property hands out and takes copies, as Unity does.</summary>
	public sealed class Mesh : Object
	{
		Vector3[] _vertices = new Vector3[0];
		Vector3[] _normals = new Vector3[0];
		Vector2[] _uv = new Vector2[0];
		Color[] _colors = new Color[0];
		int[] _triangles = new int[0];
		Bounds _bounds;

		/// <summary>Instance id of the MeshFilter this mesh is the own copy of (0: none).</summary>
		internal int instanceFor;

		public Mesh()
		{
			name = "";
		}

		/// <summary>A new count resizes the other vertex arrays to match.</summary>
		public Vector3[] vertices
		{
			get { return (Vector3[])_vertices.Clone(); }
			set
			{
				_vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone();
				int n = _vertices.Length;
				if (_normals.Length != 0 && _normals.Length != n)
					Array.Resize(ref _normals, n);
				if (_uv.Length != 0 && _uv.Length != n)
					Array.Resize(ref _uv, n);
				if (_colors.Length != 0 && _colors.Length != n)
					Array.Resize(ref _colors, n);
			}
		}

		public Vector3[] normals
		{
			get { return (Vector3[])_normals.Clone(); }
			set { _normals = Channel(value, "normals") ?? _normals; }
		}

		public Vector2[] uv
		{
			get { return (Vector2[])_uv.Clone(); }
			set { _uv = Channel(value, "uv") ?? _uv; }
		}

		public Color[] colors
		{
			get { return (Color[])_colors.Clone(); }
			set { _colors = Channel(value, "colors") ?? _colors; }
		}

		/// <summary>Indices into vertices, three a triangle; setting them recalculates the bounds.</summary>
		public int[] triangles
		{
			get { return (int[])_triangles.Clone(); }
			set
			{
				int[] t = value ?? new int[0];
				foreach (int i in t)
				{
					if (i < 0 || i >= _vertices.Length)
					{
						Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices.");
						return;
					}
				}
				_triangles = (int[])t.Clone();
				RecalculateBounds();
			}
		}

		/// <summary>The box around the vertices in the mesh's own space.</summary>
		public Bounds bounds
		{
			get { return _bounds; }
			set { _bounds = value; }
		}

		/// <summary>A copy of a per-vertex array, or null (with Unity's error) when its length does not match the vertices.</summary>
		T[] Channel<T>(T[] value, string what)
		{
			if (value == null || value.Length == 0)
				return new T[0];
			if (value.Length != _vertices.Length)
			{
				Debug.LogError("Mesh." + what + " is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
				return null;
			}
			return (T[])value.Clone();
		}

		public void RecalculateBounds()
		{
			if (_vertices.Length == 0)
			{
				_bounds = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}
			var b = new Bounds(_vertices[0], Vector3.zero);
			for (int i = 1; i < _vertices.Length; i++)
				b.Encapsulate(_vertices[i]);
			_bounds = b;
		}

		/// <summary>Empties every array and the bounds.</summary>
		public void Clear(bool keepVertexLayout = true)
		{
			_vertices = new Vector3[0];
			_normals = new Vector3[0];
			_uv = new Vector2[0];
			_colors = new Color[0];
			_triangles = new int[0];
			_bounds = default(Bounds);
		}

		internal Mesh Copy()
		{
			var copy = new Mesh();
			copy.name = name + " Instance";
			copy._vertices = (Vector3[])_vertices.Clone();
			copy._normals = (Vector3[])_normals.Clone();
			copy._uv = (Vector2[])_uv.Clone();
			copy._colors = (Color[])_colors.Clone();
			copy._triangles = (int[])_triangles.Clone();
			copy._bounds = _bounds;
			return copy;
		}
	}

	/// <summary>Holds the mesh that the object's MeshRenderer draws.</summary>
	public sealed class MeshFilter : Component
	{
		Mesh shared;

		/// <summary>The mesh as assigned, shared with whatever else uses it.</summary>
		public Mesh sharedMesh
		{
			get { return shared; }
			set { shared = value; }
		}

		/// <summary>This filter's own mesh: a copy of the assigned one made on first access (a new empty mesh if none), as Unity does.</summary>
		public Mesh mesh
		{
			get
			{
				if (shared == null)
				{
					shared = new Mesh();
					shared.instanceFor = instanceId;
				}
				else if (shared.instanceFor != instanceId)
				{
					shared = shared.Copy();
					shared.instanceFor = instanceId;
				}
				return shared;
			}
			set { shared = value; }
		}
	}
}
