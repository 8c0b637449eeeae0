// Stand-in for the Unity engine (prefabs): builds objects from Resources/<path>.prefab descriptions (design section 4).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
	internal static class Prefab
	{
		static readonly Dictionary<string, GameObject> s_Templates = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
		static readonly Dictionary<(Type, string), MemberInfo> s_Members = new Dictionary<(Type, string), MemberInfo>();
		static readonly Dictionary<Type, FieldInfo[]> s_Serialized = new Dictionary<Type, FieldInfo[]>();

		// The inert template (never awake, not in the scene); null when the file is missing.
		internal static GameObject LoadTemplate(string path)
		{
			if (!s_Templates.TryGetValue(path, out GameObject template))
			{
				string file = Path.Combine(Resources.Folder, path + ".prefab");
				template = File.Exists(file) ? Build(XDocument.Load(file).Root, null, true, false, Vector3.zero, Quaternion.identity) : null;
				s_Templates[path] = template;
			}
			return template;
		}

		// A fresh live copy built from the description: the whole tree and every field first, then Awake and
		// OnEnable for every active component, parent before children.
		internal static Object Instantiate(Object original, Transform parent, bool placed, Vector3 position, Quaternion rotation)
		{
			if (!original)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).m_GameObject;
			// Only objects built from a prefab description can be copied here, unlike Unity, which
			// clones any live object, scene objects included.
			if (source.m_Source == null)
				throw new NotSupportedException("Only objects built from a prefab can be instantiated: " + source.name);
			GameObject copy = Build(source.m_Source, parent, false, placed, position, rotation);
			copy.name = source.name + "(Clone)";
			if (original is GameObject)
				return copy;
			return copy.m_Components[source.m_Components.IndexOf((Component)original)];
		}

		static GameObject Build(XElement e, Transform parent, bool template, bool placed, Vector3 position, Quaternion rotation)
		{
			List<KeyValuePair<Component, XElement>> members = new List<KeyValuePair<Component, XElement>>();
			GameObject root = Create(e, parent, template, members);
			bool active = root.m_ActiveSelf;
			root.m_ActiveSelf = false;
			if (placed)
			{
				root.m_Transform.position = position;
				root.m_Transform.rotation = rotation;
			}
			foreach (KeyValuePair<Component, XElement> pair in members)
				SetMembers(pair.Key, pair.Value, root);
			root.m_ActiveSelf = active;
			if (root.activeInHierarchy)
				EngineLoop.Activate(root);
			return root;
		}

		static GameObject Create(XElement e, Transform parent, bool template, List<KeyValuePair<Component, XElement>> members)
		{
			string name = (string)e.Attribute("name") ?? throw new InvalidDataException("prefab: a GameObject without name");
			GameObject go = new GameObject(name, parent, template, e.Element("RectTransform") != null);
			go.m_Source = e;
			go.m_ActiveSelf = (string)e.Attribute("active") != "false";
			string layer = (string)e.Attribute("layer");
			if (layer != null)
				go.layer = int.TryParse(layer, out int number) ? number : LayerMask.NameToLayer(layer);
			go.tag = (string)e.Attribute("tag") ?? go.tag;
			Transform t = go.m_Transform;
			if (e.Attribute("position") != null)
				t.localPosition = (Vector3)Parse((string)e.Attribute("position"), typeof(Vector3), null);
			foreach (XElement child in e.Elements())
			{
				string kind = child.Name.LocalName;
				if (kind == "GameObject")
					Create(child, t, template, members);
				else if (kind == "Transform" || kind == "RectTransform")
					members.Add(new KeyValuePair<Component, XElement>(t, child));
				else
					members.Add(new KeyValuePair<Component, XElement>(go.AddComponentInert(FindType(kind)), child));
			}
			return go;
		}

		// A component class by simple name, in the engine stand-in and the assemblies that use it (the game's first).
		static Type FindType(string name)
		{
			if (s_Types.TryGetValue(name, out Type found))
				return found;
			Assembly engine = typeof(Component).Assembly;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (a != engine && !a.GetReferencedAssemblies().Any(n => n.Name == engine.GetName().Name))
					continue;
				foreach (Type t in a.GetTypes())
				{
					if (t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters && (found == null || found.Assembly == engine))
						found = t;
				}
			}
			s_Types[name] = found ?? throw new InvalidDataException("prefab: no component class " + name);
			return found;
		}

		static void SetMembers(Component c, XElement e, GameObject root)
		{
			foreach (XAttribute a in e.Attributes())
			{
				string name = c is RectTransform && a.Name.LocalName == "size" ? "sizeDelta" : a.Name.LocalName;
				MemberInfo m = FindMember(c.GetType(), name) ?? throw new InvalidDataException("prefab " + root.name + ": " + c.GetType().Name + " has no " + name);
				Type type = m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType;
				if (typeof(UnityEventBase).IsAssignableFrom(type))
				{
					UnityEventBase ev = (UnityEventBase)GetValue(m, c);
					if (ev == null)
					{
						ev = (UnityEventBase)Activator.CreateInstance(type, true);
						SetValue(m, c, ev);
					}
					foreach (string call in Split(a.Value))
						AddListener(ev, type, call, c.m_GameObject);
				}
				else
					SetValue(m, c, Parse(a.Value, type, root));
			}
		}

		// "Type.Method": Method of the nearest component of Type on the object or an ancestor.
		static void AddListener(UnityEventBase ev, Type eventType, string call, GameObject go)
		{
			int dot = call.LastIndexOf('.');
			string typeName = call.Substring(0, dot), methodName = call.Substring(dot + 1);
			int argc = 0;
			for (Type t = eventType; t != null; t = t.BaseType)
			{
				if (t.IsGenericType)
					argc = 1;
			}
			for (Transform t = go.m_Transform; !ReferenceEquals(t, null); t = t.m_Parent)
			{
				foreach (Component target in t.m_GameObject.m_Components)
				{
					for (Type type = target.GetType(); type != null; type = type.BaseType)
					{
						if (type.Name == typeName)
						{
							MethodInfo method = EngineLoop.FindMethod(target.GetType(), methodName, argc)
								?? throw new InvalidDataException("prefab: " + typeName + " has no " + methodName);
							ev.AddPersistentListener(target, method);
							return;
						}
					}
				}
			}
			throw new InvalidDataException("prefab: no " + typeName + " above " + go.name + " for " + call);
		}

		static MemberInfo FindMember(Type type, string name)
		{
			if (s_Members.TryGetValue((type, name), out MemberInfo found))
				return found;
			const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				found = (MemberInfo)t.GetField(name, flags) ?? t.GetProperties(flags).FirstOrDefault(p => p.Name == name && p.CanWrite && p.GetIndexParameters().Length == 0);
			}
			s_Members[(type, name)] = found;
			return found;
		}

		static object GetValue(MemberInfo m, object target)
		{
			return m is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)m).GetValue(target);
		}

		static void SetValue(MemberInfo m, object target, object value)
		{
			if (m is FieldInfo f)
				f.SetValue(target, value);
			else
				((PropertyInfo)m).SetValue(target, value);
		}

		static string[] Split(string s)
		{
			return s.Trim().Length == 0 ? new string[0] : s.Split(';').Select(p => p.Trim()).ToArray();
		}

		static object Parse(string s, Type type, GameObject root)
		{
			if (type == typeof(string))
				return s;
			if (type.IsEnum)
				return Enum.Parse(type, s.Trim());
			if (type.IsPrimitive)
				return Convert.ChangeType(s.Trim(), type, CultureInfo.InvariantCulture);
			if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color))
			{
				float[] v = s.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(p => float.Parse(p, CultureInfo.InvariantCulture)).ToArray();
				float At(int i, float d) => i < v.Length ? v[i] : d;
				if (type == typeof(Vector2))
					return new Vector2(At(0, 0), At(1, 0));
				if (type == typeof(Vector3))
					return new Vector3(At(0, 0), At(1, 0), At(2, 0));
				return new Color(At(0, 0), At(1, 0), At(2, 0), At(3, 1));
			}
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				Transform t = s.Trim() == "." ? root.m_Transform : root.m_Transform.Find(s.Trim());
				if (ReferenceEquals(t, null))
					throw new InvalidDataException("prefab " + root.name + ": no object " + s);
				if (type == typeof(GameObject))
					return t.m_GameObject;
				return t.m_GameObject.GetComponent(type) ?? throw new InvalidDataException("prefab " + root.name + ": no " + type.Name + " on " + s);
			}
			throw new InvalidDataException("prefab: cannot read a " + type.Name);
		}

		static bool IsSerializable(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.Namespace == "UnityEngine" && t.IsValueType) || (t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && !t.IsArray);
		}

		// As Unity's serializer: serialized strings, arrays, lists and UnityEvents left null start empty.
		internal static void FillSerializedDefaults(Component c)
		{
			Type type = c.GetType();
			if (!s_Serialized.TryGetValue(type, out FieldInfo[] fields))
			{
				List<FieldInfo> list = new List<FieldInfo>();
				for (Type t = type; t != typeof(Object); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					{
						Type ft = f.FieldType;
						bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute));
						// Fields of a custom [Serializable] class are left null here, whereas
						// Unity's serializer also gives them a fresh instance.
						bool filled = ft == typeof(string) || (ft.IsArray && ft.GetArrayRank() == 1 && IsSerializable(ft.GetElementType()))
							|| (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(ft.GetGenericArguments()[0]))
							|| (typeof(UnityEventBase).IsAssignableFrom(ft) && !ft.IsAbstract);
						if (serialized && filled)
							list.Add(f);
					}
				}
				fields = s_Serialized[type] = list.ToArray();
			}
			foreach (FieldInfo f in fields)
			{
				if (f.GetValue(c) != null)
					continue;
				Type ft = f.FieldType;
				f.SetValue(c, ft == typeof(string) ? "" : ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : Activator.CreateInstance(ft, true));
			}
		}
	}
}
