// Stand-in for Unity's engine API (UnityEngine): GameObject (components, activation, tags, messages, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeFlag = true, dontDestroy, prefab;
		readonly Transform tr;

		/// <summary>
		/// A plain field, so any string is accepted as a tag here, while Unity throws when a tag
		/// that is not defined is assigned.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		/// <summary>
		/// Only this named constructor exists in the stub; Unity also has a parameterless one and
		/// one taking component types to add.
		/// </summary>
		public GameObject(string name)
		{
			this.name = name;
			prefab = Engine.prefabDepth > 0;
			tr = new Transform();
			tr.go = this;
			components.Add(tr);
			if (!prefab)
				Engine.objects.Add(this);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeFlag; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = tr; t != null; t = t.parentTr)
					if (!t.go.activeFlag)
						return false;
				return true;
			}
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (activeFlag == value)
				return;
			activeFlag = value;
			Engine.SyncTree(this);
			if (!value)
				Physics.ForgetInactive();
		}

		public void SetActiveRecursively(bool state)
		{
			foreach (GameObject go in Tree())
				go.activeFlag = state;
			Engine.SyncTree(this);
			if (!state)
				Physics.ForgetInactive();
		}

		internal List<GameObject> Tree()
		{
			List<GameObject> list = new List<GameObject>();
			AddTree(list);
			return list;
		}

		void AddTree(List<GameObject> list)
		{
			list.Add(this);
			foreach (Transform c in tr.children)
				c.go.AddTree(list);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				for (Type t = c.GetType(); t != typeof(Component) && !c.destroyed; t = t.BaseType)
					if (t.Name == type)
						return c;
			return null;
		}
		public Component[] GetComponents(Type type) { return components.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray(); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> list = new List<Component>();
			foreach (GameObject go in Tree())
				if (includeInactive || go.activeInHierarchy)
					list.AddRange(go.GetComponents(type));
			return list.ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)c);
		}
		public Component GetComponentInChildren(Type type)
		{
			Component[] all = GetComponentsInChildren(type);
			return all.Length > 0 ? all[0] : null;
		}
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }

		public Component AddComponent(Type type) { return Engine.AddComponent(this, type); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { return AddComponent(Engine.FindType(className)); }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public void SendMessage(string methodName) { Engine.Send(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.Send(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Engine.Send(this, methodName, value, true, options);
		}

		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject go in Engine.objects)
			{
				if (go.destroyed || go.name != path[path.Length - 1] || !go.activeInHierarchy)
					continue;
				Transform t = go.tr;
				int i = path.Length - 2;
				for (; i >= 0 && t.parentTr != null && t.parentTr.name == path[i]; i--)
					t = t.parentTr;
				if (i < 0 && (!name.StartsWith("/") || t.parentTr == null))
					return go;
			}
			return null;
		}
	}
}
