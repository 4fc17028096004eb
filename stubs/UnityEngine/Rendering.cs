// Stand-in for the game engine's API: renderers, materials, meshes, cameras, particles, animation and immediate GUI hold state only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum SkinQuality { Auto = 0, Bone1 = 1, Bone2 = 2, Bone4 = 4 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public sealed class Texture2D : Texture
	{
		public byte[] data { get; private set; }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>
		/// The bytes are only kept, not decoded, so width and height stay as constructed and any
		/// non-empty array returns true. Unity instead decodes PNG or JPG data, resizes the texture
		/// to the image and returns false on data it cannot read.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			this.data = data;
			return data != null && data.Length > 0;
		}
	}

	public sealed class TextAsset : Object
	{
		public TextAsset() { }
		public TextAsset(byte[] bytes) { this.bytes = bytes; }
		public TextAsset(string text) : this(System.Text.Encoding.UTF8.GetBytes(text)) { }
		public byte[] bytes { get; private set; } = new byte[0];
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
	}

	public sealed class Shader : Object { }

	public class Material : Object
	{
		private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			properties = new Dictionary<string, object>(source.properties);
			renderQueue = source.renderQueue;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
		}

		public Shader shader { get; set; }
		public int renderQueue { get; set; }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;
		public Texture mainTexture { get { return properties.TryGetValue("_MainTex", out object t) ? (Texture)t : null; } set { properties["_MainTex"] = value; } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public bool HasProperty(string propertyName) { return properties.ContainsKey(propertyName); }
		public void SetFloat(string propertyName, float value) { properties[propertyName] = value; }
		public void SetColor(string propertyName, Color value) { properties[propertyName] = value; }
		public Color GetColor(string propertyName) { return properties.TryGetValue(propertyName, out object v) ? (Color)v : Color.white; }

		internal override Object Clone() { return new Material(this); }
	}

	public class Renderer : Component
	{
		private Material shared;
		private bool instanced;

		public bool enabled { get; set; } = true;
		public int sortingLayerID { get; set; }
		public int sortingOrder { get; set; }
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }
		public Material sharedMaterial { get { return shared; } set { shared = value; instanced = false; } }
		// Reading the material gives this renderer its own copy, as the engine does.
		public Material material
		{
			get
			{
				if (shared != null && !instanced) { shared = new Material(shared) { name = shared.name + " (Instance)" }; instanced = true; }
				return shared;
			}
			set { shared = value; instanced = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		public SkinQuality quality { get; set; }
		public Transform[] bones { get; set; } = new Transform[0];
		public bool updateWhenOffscreen { get; set; }
		/// <summary>
		/// The shared mesh is copied as it is, with no bone poses applied, unlike Unity, which
		/// bakes the current skinned pose.
		/// </summary>
		public void BakeMesh(Mesh mesh)
		{
			if (sharedMesh == null) return;
			mesh.vertices = sharedMesh.vertices;
			mesh.triangles = sharedMesh.triangles;
			mesh.uv = sharedMesh.uv;
			mesh.colors = sharedMesh.colors;
			mesh.normals = sharedMesh.normals;
		}
	}

	public struct BoneWeight
	{
		public int boneIndex0;
		public float weight0;
	}

	public struct CombineInstance
	{
		public Mesh mesh;
		public Matrix4x4 transform;
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public int[] triangles { get; set; } = new int[0];
		public BoneWeight[] boneWeights { get; set; } = new BoneWeight[0];
		public Matrix4x4[] bindposes { get; set; } = new Matrix4x4[0];
		public int vertexCount { get { return vertices.Length; } }

		public void Clear()
		{
			vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0];
			colors = new Color[0]; triangles = new int[0]; boneWeights = new BoneWeight[0];
		}

		/// <summary>
		/// Only positions, UVs and triangles are merged. Normals, colors and bone data are dropped
		/// and mergeSubMeshes is ignored, unlike Unity, which carries them over.
		/// </summary>
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			var verts = new List<Vector3>();
			var tris = new List<int>();
			var uvs = new List<Vector2>();
			foreach (CombineInstance ci in combine.Where(c => c.mesh != null))
			{
				int offset = verts.Count;
				verts.AddRange(useMatrices ? ci.mesh.vertices.Select(ci.transform.MultiplyPoint) : ci.mesh.vertices);
				uvs.AddRange(ci.mesh.uv);
				tris.AddRange(ci.mesh.triangles.Select(i => i + offset));
			}
			vertices = verts.ToArray();
			uv = uvs.ToArray();
			triangles = tris.ToArray();
		}
	}

	public sealed class MeshFilter : Component
	{
		private Mesh own;
		public Mesh sharedMesh { get; set; }
		public Mesh mesh
		{
			get { return own ?? (own = sharedMesh = sharedMesh == null ? new Mesh() : (Mesh)sharedMesh.Clone()); }
			set { own = sharedMesh = value; }
		}
	}

	public class Collider : Component
	{
	}

	public sealed class BoxCollider : Collider
	{
	}

	public sealed class BoxCollider2D : Behaviour { }

	public sealed class Camera : Behaviour
	{
		public static Camera main
		{
			// A camera is chosen here by the name "Main Camera", with any camera as a fallback.
			// Unity uses the MainCamera tag and gives null when no enabled camera has it.
			get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.name == "Main Camera") ?? Object.FindObjectOfType<Camera>(); }
		}

		public Color backgroundColor { get; set; }
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		/// <summary>
		/// A new camera starts orthographic here, while Unity starts it as perspective.
		/// </summary>
		public bool orthographic { get; set; } = true;
		public float orthographicSize { get; set; } = 1f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public int pixelWidth { get { return (int)pixelRect.width; } }
		public int pixelHeight { get { return (int)pixelRect.height; } }
		public float aspect { get { return pixelHeight == 0 ? 1 : (float)pixelWidth / pixelHeight; } }

		// An orthographic camera looking along its forward axis; viewport (0,0)-(1,1) spans its view.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(local.x / (2 * orthographicSize * aspect) + 0.5f, local.y / (2 * orthographicSize) + 0.5f, local.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			var local = new Vector3((position.x - 0.5f) * 2 * orthographicSize * aspect, (position.y - 0.5f) * 2 * orthographicSize, position.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			Rect r = pixelRect;
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return ViewportToWorldPoint(new Vector3(r.width == 0 ? 0 : (position.x - r.x) / r.width, r.height == 0 ? 0 : (position.y - r.y) / r.height, position.z));
		}
	}

	public sealed class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position { get; set; }
			public float lifetime { get; set; }
		}

		private Particle[] particles = new Particle[0];
		private bool playing;

		public float time { get; set; }
		public float startSize { get; set; } = 1f;
		public int particleCount { get { return particles.Length; } }
		/// <summary>
		/// Playing only sets a flag here and emits no particles, unlike Unity, which spawns and
		/// simulates them.
		/// </summary>
		public void Play() { playing = true; }
		public void Play(bool withChildren) { playing = true; }
		public void Stop() { playing = false; }
		public void Stop(bool withChildren) { playing = false; }
		public bool IsAlive() { return playing || particles.Length > 0; }
		public int GetParticles(Particle[] buffer)
		{
			int n = Math.Min(buffer.Length, particles.Length);
			Array.Copy(particles, buffer, n);
			return n;
		}
		public void SetParticles(Particle[] buffer, int size) { particles = buffer.Take(size).ToArray(); }
	}

	public sealed class AnimationClip : Object
	{
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	public sealed class AnimationState
	{
		public AnimationClip clip { get; internal set; }
		public string name { get { return clip.name; } }
		public bool enabled { get; set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public float weight { get; set; }
		public int layer { get; set; }
		public float length { get { return clip.length; } }
		public WrapMode wrapMode { get; set; }
		public float normalizedTime
		{
			get { return length == 0 ? 0 : time / length; }
			set { time = value * length; }
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		private readonly List<AnimationState> states = new List<AnimationState>();

		private AnimationClip defaultClip;

		/// <summary>The default clip; it is one of the animation's states, under its name.</summary>
		public AnimationClip clip
		{
			get { return defaultClip; }
			set
			{
				defaultClip = value;
				if (value != null && this[value.name] == null) states.Add(new AnimationState { clip = value, wrapMode = value.wrapMode });
			}
		}
		public bool isPlaying { get { return states.Any(s => s.enabled); } }

		public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return states.ToList().GetEnumerator(); }

		public AnimationClip GetClip(string name) { return this[name]?.clip; }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState s = this[animation];
			if (s == null) return false;
			// Every state stops whatever the mode is, unlike Unity, where StopSameLayer stops only
			// states on the same layer.
			Stop();
			s.enabled = true;
			s.weight = 1f;
			return true;
		}
		public void CrossFade(string animation) { Play(animation); }
		public void Stop() { foreach (AnimationState s in states) { s.enabled = false; s.time = 0; } }
		public void Rewind() { foreach (AnimationState s in states) s.time = 0; }
		/// <summary>
		/// This does nothing here, while Unity applies the animated values of the current states to
		/// the object.
		/// </summary>
		public void Sample() { }
	}

	public struct AnimatorStateInfo
	{
		internal string stateName;
		public bool IsName(string name) { return stateName == name; }
	}

	public sealed class Animator : Behaviour
	{
		private readonly HashSet<string> triggers = new HashSet<string>();
		/// <summary>
		/// No controller runs here, so the state name comes from the triggers set so far. Triggers
		/// are never reset here, unlike Unity, which consumes a trigger when a transition uses it.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { stateName = triggers.LastOrDefault() }; }
		public void SetTrigger(string name) { triggers.Add(name); }
	}

	[Serializable]
	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	[Serializable]
	public sealed class AnimationCurve
	{
		public Keyframe[] keys = new Keyframe[0];
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		// Linear between keys, clamped at the ends.
		public float Evaluate(float time)
		{
			if (keys.Length == 0) return 0;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time)
					return Mathf.Lerp(keys[i - 1].value, keys[i].value, Mathf.InverseLerp(keys[i - 1].time, keys[i].time, time));
			return keys[keys.Length - 1].value;
		}
	}

	[Serializable]
	public sealed class Gradient
	{
		public Color start = Color.white, end = Color.white;
		public Color Evaluate(float time) { return Color.Lerp(start, end, time); }
	}

	public sealed class GUILayoutOption { }

	public static class GUI
	{
		public static Color contentColor { get; set; } = Color.white;
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		/// <summary>
		/// A button never reports a click here, while Unity returns true on the frame it is
		/// clicked.
		/// </summary>
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return value; }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static string TextField(string text, params GUILayoutOption[] options) { return text; }
	}

	public static class Gizmos
	{
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text { get; set; } = "";
	}

	public class Button : Behaviour { }
}
