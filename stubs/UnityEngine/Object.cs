// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform). Not Unity: it only runs the scripts' life cycle as Engine.cs drives it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;
		internal long id = Engine.NextId();

		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		public static void Destroy(Object o) { Engine.Destroy(o); }
		public static void DontDestroyOnLoad(Object o) { Engine.Keep(o); }
		public static Object FindObjectOfType(Type type) { return Engine.FindActive(type); }
		public override string ToString() { return name; }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.Register(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value || destroyed) return;
			active = value;
			Engine.Refresh(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			if (c is Behaviour b) Engine.Add(b);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components)
				if (!c.destroyed && c is T t) return t;
			return null;
		}

		public void SendMessage(string method, object arg = null) { Deliver(method, arg == null ? null : new[] { arg }); }

		internal void Deliver(string method, object[] args)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour m && !m.destroyed) Engine.Call(m, method, args);
		}
	}

	public class Component : Object
	{
		GameObject owner;
		public GameObject gameObject { get { return owner; } internal set { owner = value; name = value.name; } }
		public Transform transform { get { return owner.transform; } }
		public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool awoken, on, started;
		public bool enabled
		{
			get { return isEnabled; }
			set { if (isEnabled == value) return; isEnabled = value; Engine.UpdateState(this); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string method, float time) { Engine.Schedule(this, method, time); }
		public void CancelInvoke(string method) { Engine.Cancel(this, method); }
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.Start(this, routine); }
	}

	public class Coroutine { }

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component
	{
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		/// <summary>
		/// Unity's SetParent and parent setter keep the world position; this stub keeps the local
		/// values, so the world position moves with the new parent.
		/// </summary>
		public void SetParent(Transform p)
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = p;
			if (p != null) p.children.Add(this);
		}

		public Vector3 position
		{
			// The parent's scale is ignored here, unlike Unity, where a scaled parent scales its
			// children's offsets.
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
	}
}
