// Stand-in for the game engine's loader of scenes and assets: builds them from JSON files under Resources/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	/// <summary>
	/// Builds game objects, components and data assets from JSON, as the engine does from its scene and asset files.
	///
	/// Files, under the resources folder (paths use '/', without the extension):
	///   Scenes/&lt;name&gt;.json   a screen: an array of root objects; registered as a level by its name.
	///   Scenes/BuildOrder.txt  the build's screen numbers: a screen name a line, the first is level 0;
	///                         the screens it leaves out follow by name.
	///   &lt;path&gt;.json          a prefab (an object, built once as an asset and copied by Instantiate) or
	///                         a data asset (a ScriptableObject: {"type": "CampaignDesc", "fields": {...}}),
	///                         loaded by Resources.Load(path).
	///   &lt;path&gt;.txt / .bytes  a TextAsset.
	///
	/// An object:
	///   {"name": "Camera", "active": true, "layer": 0 or "Default",
	///    "prefab": "Prefabs/StartupScripts",            (optional: the object is a copy of that prefab)
	///    "components": [{"type": "UILabel", "enabled": true, "fields": {"mText": "Hello"}}],
	///    "children": [ objects ]}
	///   "active" defaults to true, "layer" to 0; a prefab copy keeps the prefab's name unless "name" is given.
	///
	/// Fields are set by name: public fields and [SerializeField] private ones, of the class and its base classes;
	/// on the engine's own components (Camera, ...) public properties too. Values:
	///   JSON numbers, strings and booleans for primitives; enums by name ("A, B" for flags) or number;
	///   arrays for T[] and List&lt;T&gt;; an object for a [Serializable] class or struct (its fields by name,
	///   merged into the value the field already holds); vectors, colours and rects as arrays ([x, y, z],
	///   [r, g, b] or [r, g, b, a], [x, y, w, h]) or as objects ({"x": 1, "y": 2});
	///   {"asset": "Data/Cards/Shaman"} for an asset by its path (a component field gets that component of the prefab);
	///   {"ref": "UI Root/Camera/Popup", "component": "UILabel"} for an object of the same file by its path from a
	///   root object (its name first); "component" is optional: a component field gets the component of its own type;
	///   {"type": "SomeDesc", "fields": {...}} for a ScriptableObject (or an engine asset such as a Mesh) made in place;
	///   null for none.
	/// A serialized string, array, list or [Serializable] class that a file leaves out is empty, not null, as in the engine.
	/// </summary>
	public static class ContentLoader
	{
		private static string folder;
		private static readonly Dictionary<string, Object> inProgress = new Dictionary<string, Object>();
		private static readonly JsonDocumentOptions options = new JsonDocumentOptions
		{
			CommentHandling = JsonCommentHandling.Skip,
			AllowTrailingCommas = true
		};

		/// <summary>Sets Resources.Loader and registers every Scenes/*.json as a level in build order; returns the level names.</summary>
		public static string[] Install(string resourcesFolder)
		{
			folder = resourcesFolder;
			Resources.Loader = Load;
			string scenes = Path.Combine(folder, "Scenes");
			string orderFile = Path.Combine(scenes, "BuildOrder.txt");
			List<string> order = File.Exists(orderFile) ? File.ReadAllLines(orderFile).Select(l => l.Trim()).ToList() : new List<string>();
			string[] names = Directory.Exists(scenes)
				? Directory.GetFiles(scenes, "*.json").Select(Path.GetFileNameWithoutExtension)
					.OrderBy(n => order.IndexOf(n) is int i && i >= 0 ? i : order.Count).ThenBy(n => n, StringComparer.Ordinal).ToArray()
				: new string[0];
			foreach (string name in names)
			{
				string level = name;
				Application.RegisterLevel(level, () => LoadScene(level));
			}
			return names;
		}

		/// <summary>Builds a screen into the scene: its objects join it and wake once all their fields are set.</summary>
		private static void LoadScene(string name)
		{
			string path = "Scenes/" + name;
			using (JsonDocument doc = Read(path + ".json"))
			{
				if (doc == null) { Debug.LogError("Screen '" + name + "' can't be loaded: there is no " + path + ".json"); return; }
				if (!CheckTypes(path, doc.RootElement)) return;
				try
				{
					Build(path, false, ctx => doc.RootElement.EnumerateArray().Select(o => CreateObject(ctx, o, null)).ToList());
					Debug.Log("Screen " + name + " loaded");
				}
				catch (Exception e) { Debug.LogError("Screen '" + name + "' can't be loaded: " + e.Message); }
			}
		}

		// Resources.Loader: the asset at a path, or null when there is none.
		private static Object Load(string path, Type type)
		{
			if (folder == null) return null;
			if (inProgress.TryGetValue(path, out Object pending)) return pending;
			foreach (string ext in new[] { ".txt", ".bytes" })
			{
				string file = Path.Combine(folder, path + ext);
				if (type.IsAssignableFrom(typeof(TextAsset)) && File.Exists(file))
					return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
			}
			using (JsonDocument doc = Read(path + ".json"))
			{
				if (doc == null) return null;
				JsonElement root = doc.RootElement;
				if (!CheckTypes(path, root)) return null;
				try
				{
					if (root.ValueKind == JsonValueKind.Object && root.TryGetProperty("type", out _))
						return MakeAsset(new Context(path), root, path, Path.GetFileName(path));
					return Build(path, true, ctx => new List<GameObject> { CreateObject(ctx, root, null) })[0];
				}
				catch (Exception e) { Debug.LogError(path + " can't be loaded: " + e.Message); return null; }
				finally { inProgress.Remove(path); }
			}
		}

		private static JsonDocument Read(string relative)
		{
			string file = folder == null ? null : Path.Combine(folder, relative);
			if (file == null || !File.Exists(file)) return null;
			return JsonDocument.Parse(File.ReadAllText(file), options);
		}

		// What a file refers to while it is built: its objects by path and the fields still to set.
		private sealed class Context
		{
			public readonly string File;
			public readonly Dictionary<string, GameObject> Objects = new Dictionary<string, GameObject>();
			public readonly List<KeyValuePair<object, JsonElement>> Pending = new List<KeyValuePair<object, JsonElement>>();
			public Context(string file) { File = file; }
		}

		// Creates a file's objects without running scripts, sets their fields, then ends the build as an asset or in the scene.
		private static List<GameObject> Build(string path, bool asAsset, Func<Context, List<GameObject>> create)
		{
			bool wasBuilding = Engine.building;
			var outer = Engine.built.ToList();
			Engine.BeginBuild();
			List<GameObject> roots;
			try
			{
				var ctx = new Context(path);
				roots = create(ctx);
				if (asAsset) inProgress[path] = roots[0];
				foreach (var p in ctx.Pending)
				{
					if (p.Value.ValueKind == JsonValueKind.Object) SetFields(ctx, p.Key, p.Value);
					Fill(p.Key, 0);
				}
			}
			finally
			{
				Engine.EndBuild(asAsset);
				Engine.building = wasBuilding;
				Engine.built.AddRange(outer);
			}
			return roots;
		}

		private static GameObject CreateObject(Context ctx, JsonElement e, Transform parent)
		{
			GameObject go;
			string name = e.TryGetProperty("name", out JsonElement n) ? n.GetString() : null;
			if (e.TryGetProperty("prefab", out JsonElement p))
			{
				var prefab = Resources.Load(p.GetString(), typeof(GameObject)) as GameObject;
				if (prefab == null)
				{
					Debug.LogError(ctx.File + ": no prefab at " + p.GetString());
					go = new GameObject(name ?? p.GetString());
				}
				else
				{
					go = (GameObject)Object.Instantiate(prefab);
					go.name = name ?? prefab.name;
				}
			}
			else go = new GameObject(name ?? "GameObject");
			if (parent != null) go.transform.SetParent(parent, false);
			if (e.TryGetProperty("layer", out JsonElement layer))
				go.layer = layer.ValueKind == JsonValueKind.String ? LayerMask.NameToLayer(layer.GetString()) : layer.GetInt32();
			if (e.TryGetProperty("active", out JsonElement active)) go.SetActive(active.GetBoolean());

			foreach (Transform t in go.transform.SelfAndDescendants())
				ctx.Objects.TryAdd(PathOf(t), t.gameObject);

			// A listed component that the object already has (a prefab's, or one added for RequireComponent) is set, not added again.
			var listed = new List<Component>();
			if (e.TryGetProperty("components", out JsonElement components))
				foreach (JsonElement c in components.EnumerateArray())
				{
					Type type = Engine.FindType(c.GetProperty("type").GetString(), typeof(Component));
					Component component = go.components.FirstOrDefault(x => x.GetType() == type && !listed.Contains(x)) ?? go.AddComponent(type);
					listed.Add(component);
					if (c.TryGetProperty("enabled", out JsonElement enabled) && component is Behaviour b) b.enabled = enabled.GetBoolean();
					ctx.Pending.Add(new KeyValuePair<object, JsonElement>(component, c.TryGetProperty("fields", out JsonElement fields) ? fields : default));
				}
			if (e.TryGetProperty("children", out JsonElement children))
				foreach (JsonElement child in children.EnumerateArray()) CreateObject(ctx, child, go.transform);
			return go;
		}

		private static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

		// A ScriptableObject, or an engine asset such as a blank Mesh, made from its type and fields.
		private static Object MakeAsset(Context ctx, JsonElement e, string path, string name)
		{
			Type type = Engine.FindType(e.GetProperty("type").GetString(), typeof(Object));
			var so = (Object)New(type);
			so.name = name;
			if (path != null) inProgress[path] = so;
			try
			{
				if (e.TryGetProperty("fields", out JsonElement fields)) SetFields(ctx, so, fields);
			}
			finally { if (path != null) inProgress.Remove(path); }
			Fill(so, 0);
			Engine.Call(so, "Awake");
			Engine.Call(so, "OnEnable");
			return so;
		}

		// Every type a file names must be in the loaded assemblies, else nothing of it is built.
		private static bool CheckTypes(string path, JsonElement root)
		{
			var missing = new SortedSet<string>(StringComparer.Ordinal);
			CollectMissing(root, missing, root.ValueKind == JsonValueKind.Object && !root.TryGetProperty("components", out _));
			if (missing.Count == 0) return true;
			Debug.LogError(path + " can't be built: no type named " + string.Join(", ", missing) + " is in the loaded assemblies");
			return false;
		}

		// A type is named by a component entry, an asset ({"type", "fields"}) and a reference's "component".
		private static void CollectMissing(JsonElement e, SortedSet<string> missing, bool typed)
		{
			if (e.ValueKind == JsonValueKind.Array)
				foreach (JsonElement item in e.EnumerateArray()) CollectMissing(item, missing, typed);
			if (e.ValueKind != JsonValueKind.Object) return;
			if (e.TryGetProperty("type", out JsonElement type) && type.ValueKind == JsonValueKind.String && (typed || e.TryGetProperty("fields", out _))
				&& Engine.FindType(type.GetString(), typeof(Object), false) == null)
				missing.Add(type.GetString());
			if (e.TryGetProperty("ref", out _) && e.TryGetProperty("component", out JsonElement c) && Engine.FindType(c.GetString(), typeof(Component), false) == null)
				missing.Add(c.GetString());
			foreach (JsonProperty p in e.EnumerateObject()) CollectMissing(p.Value, missing, p.Name == "components");
		}

		private static void SetFields(Context ctx, object target, JsonElement fields)
		{
			Type type = target.GetType();
			foreach (JsonProperty p in fields.EnumerateObject())
			{
				FieldInfo f = Serialization.SerializedFields(type).FirstOrDefault(x => x.Name == p.Name);
				if (f != null) { f.SetValue(target, Convert(ctx, p.Value, f.FieldType, f.GetValue(target))); continue; }
				PropertyInfo prop = type.Namespace == "UnityEngine" ? type.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public) : null;
				if (prop != null && prop.CanWrite) prop.SetValue(target, Convert(ctx, p.Value, prop.PropertyType, null));
				else Debug.LogError(ctx.File + ": " + type.Name + " has no serialized field " + p.Name);
			}
		}

		// As the engine's loader does, a serialized string, array, list or [Serializable] class left null gets an empty one.
		private static void Fill(object target, int depth)
		{
			if (target == null || depth > 7 || target is Component && !(target is MonoBehaviour)) return;
			foreach (FieldInfo f in Serialization.SerializedFields(target.GetType()))
			{
				Type type = f.FieldType;
				object value = f.GetValue(target);
				if (value == null)
				{
					if (type == typeof(string)) value = "";
					else if (type.IsArray) value = Array.CreateInstance(type.GetElementType(), 0);
					else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(type);
					else if (Serializable(type)) value = New(type);
					else continue;
					f.SetValue(target, value);
				}
				if (value is IList list)
					foreach (object item in list) { if (item != null && Serializable(item.GetType())) Fill(item, depth + 1); }
				else if (Serializable(type) && !type.IsValueType) Fill(value, depth + 1);
			}
		}

		private static bool Serializable(Type type)
		{
			return type.IsClass && !type.IsAbstract && !typeof(Object).IsAssignableFrom(type) && !type.IsGenericTypeDefinition
				&& (type.IsDefined(typeof(SerializableAttribute), false) && type.Namespace != "System" || type == typeof(AnimationCurve) || type == typeof(Gradient));
		}

		private static object New(Type type)
		{
			return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null || type.IsValueType
				? Activator.CreateInstance(type, true)
				: System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
		}

		private static object Convert(Context ctx, JsonElement v, Type type, object current)
		{
			if (v.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (type == typeof(bool)) return v.GetBoolean();
			if (type.IsEnum)
				return v.ValueKind == JsonValueKind.String ? Enum.Parse(type, v.GetString()) : Enum.ToObject(type, v.GetInt64());
			if (type.IsPrimitive || type == typeof(decimal))
				return v.TryGetInt64(out long l) && type != typeof(float) && type != typeof(double)
					? System.Convert.ChangeType(l, type, CultureInfo.InvariantCulture)
					: System.Convert.ChangeType(v.GetDouble(), type, CultureInfo.InvariantCulture);
			if (type.IsArray)
			{
				Type element = type.GetElementType();
				JsonElement[] items = v.EnumerateArray().ToArray();
				Array array = Array.CreateInstance(element, items.Length);
				for (int i = 0; i < items.Length; i++) array.SetValue(Convert(ctx, items[i], element, null), i);
				return array;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type element = type.GetGenericArguments()[0];
				var list = (IList)Activator.CreateInstance(type);
				foreach (JsonElement item in v.EnumerateArray()) list.Add(Convert(ctx, item, element, null));
				return list;
			}
			if (typeof(Object).IsAssignableFrom(type)) return Reference(ctx, v, type);
			if (v.ValueKind == JsonValueKind.Array)
			{
				// A vector, colour or rect: the constructor that takes that many numbers.
				float[] numbers = v.EnumerateArray().Select(x => x.GetSingle()).ToArray();
				ConstructorInfo ctor = type.GetConstructors().FirstOrDefault(c =>
					c.GetParameters().Length == numbers.Length && c.GetParameters().All(x => x.ParameterType == typeof(float)));
				if (ctor == null) throw new ArgumentException(ctx.File + ": " + type.Name + " is not made from " + numbers.Length + " numbers");
				return ctor.Invoke(numbers.Cast<object>().ToArray());
			}
			object value = current ?? New(type);
			if (type.Namespace == "UnityEngine")
				foreach (JsonProperty p in v.EnumerateObject())
				{
					FieldInfo f = type.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					if (f == null) throw new ArgumentException(ctx.File + ": " + type.Name + " has no field " + p.Name);
					f.SetValue(value, Convert(ctx, p.Value, f.FieldType, f.GetValue(value)));
				}
			else SetFields(ctx, value, v);
			return value;
		}

		// An object field: an asset by path, an object of the same file by its path, or a ScriptableObject made in place.
		private static Object Reference(Context ctx, JsonElement v, Type type)
		{
			if (v.TryGetProperty("type", out _) && !v.TryGetProperty("ref", out _)) return MakeAsset(ctx, v, null, v.GetProperty("type").GetString());
			bool component = typeof(Component).IsAssignableFrom(type);
			if (v.TryGetProperty("asset", out JsonElement asset))
			{
				Object found = Resources.Load(asset.GetString(), component ? typeof(GameObject) : typeof(ScriptableObject).IsAssignableFrom(type) ? type : typeof(Object));
				if (found == null) { Debug.LogError(ctx.File + ": no asset at " + asset.GetString()); return null; }
				return component ? ((GameObject)found).GetComponent(type) : found;
			}
			string path = v.GetProperty("ref").GetString();
			if (!ctx.Objects.TryGetValue(path, out GameObject go))
			{
				Debug.LogError(ctx.File + ": no object at " + path);
				return null;
			}
			if (v.TryGetProperty("component", out JsonElement named)) return go.GetComponent(Engine.FindType(named.GetString(), typeof(Component)));
			return component ? go.GetComponent(type) : go;
		}
	}
}
