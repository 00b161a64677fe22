// Stand-in for Unity's rendering, audio and animation types (UnityEngine): plain data with no
// renderer behind them, kept so that the scripts run headless.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material() { }
		public Material(Material source) { colors = new Dictionary<string, Color>(source.colors); }

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public void SetColor(string name, Color value) => colors[name] = value;
		public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : new Color(0, 0, 0, 0);
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
		[NonSerialized] bool ownCopy;

		/// <summary>This renderer's own copy of its shared material, made on first use.</summary>
		public Material material
		{
			get
			{
				if (!ownCopy)
				{
					sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
					ownCopy = true;
				}
				return sharedMaterial;
			}
		}

		/// <summary>
		/// Always one element, this renderer's own copy, unlike Unity, which returns a copy of each
		/// of the renderer's materials.
		/// </summary>
		public Material[] materials => new[] { material };

		/// <summary>A unit box at the object's position, scaled as the object is.</summary>
		public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
	}

	public class MeshRenderer : Renderer { }

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];
		public Vector4[] tangents = new Vector4[0];

		public int vertexCount => vertices.Length;

		public Bounds bounds
		{
			get
			{
				if (vertices.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
				Vector3 min = vertices[0], max = vertices[0];
				foreach (Vector3 v in vertices)
				{
					min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
					max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
				}
				return new Bounds((min + max) / 2, max - min);
			}
		}

		/// <summary>Replaces this mesh, every channel, by the instances' meshes moved by their matrices; null meshes are skipped.</summary>
		public void CombineMeshes(CombineInstance[] combine)
		{
			List<Vector3> v = new List<Vector3>(), n = new List<Vector3>();
			List<Vector2> u = new List<Vector2>();
			List<int> t = new List<int>();
			foreach (CombineInstance c in combine)
			{
				if (c.mesh == null) continue;
				// subMeshIndex is ignored here and every mesh adds all its triangles, where Unity
				// takes only the given submesh.
				foreach (int i in c.mesh.triangles) t.Add(i + v.Count);
				foreach (Vector3 p in c.mesh.vertices) v.Add(c.transform.MultiplyPoint3x4(p));
				foreach (Vector3 d in c.mesh.normals) n.Add(c.transform.MultiplyVector(d).normalized);
				u.AddRange(c.mesh.uv);
			}
			vertices = v.ToArray();
			normals = n.ToArray();
			uv = u.ToArray();
			triangles = t.ToArray();
			// Tangents are emptied, unlike Unity, which combines them with the other channels.
			tangents = new Vector4[0];
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class Texture : Object { }

	public class RenderTexture : Texture
	{
		public int width, height, depth;
		public bool created;

		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
			this.depth = depth;
		}

		public bool Create() => created = true;
	}

	public class Camera : Behaviour
	{
		public RenderTexture targetTexture;
	}

	public class Sprite : Object { }

	public class Font : Object
	{
		public Material material = new Material();
	}

	public enum TextAnchor
	{
		MiddleCenter = 4
	}

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		public string text;
		public Font font;
		public TextAnchor anchor;
		public int fontSize;
		public Color color;
	}

	public class AnimationClip : Object
	{
		public float frameRate = 60;
	}

	public class Animation : Behaviour
	{
		/// <summary>
		/// Starts true with no clip played, unlike Unity, where isPlaying reports whether a clip is
		/// really playing.
		/// </summary>
		public bool isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class AudioSource : Behaviour
	{
		public float time;
		public bool isPlaying;
		public void Play() => isPlaying = true;
	}
}
