// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour, Transform):
// the engine is not available here; Engine.cs drives the messages.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal readonly int id = ++lastId;
		static int lastId;
		[NonSerialized] string objectName = "";
		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool (Object o) { return !ReferenceEquals (o, null) && !o.destroyed; }
		public static bool operator == (Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			return aNull || bNull ? aNull && bNull : ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object o) { return o is Object other ? this == other : o == null && !this; }
		public override int GetHashCode () { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode (this); }
		public override string ToString () { return name + " (" + GetType ().Name + ")"; }

		public static void Destroy (Object obj) { Destroy (obj, 0f); }
		public static void Destroy (Object obj, float t) { if (obj) Engine.destroyQueue.Add ((obj, Time.time + t)); }
		public static void DontDestroyOnLoad (Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			// Unity keeps only root objects, or components on root objects, across scene loads and
			// warns for any other. This stub instead marks the root of the given object's
			// hierarchy, so passing a child keeps its whole hierarchy.
			if (go) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static T Instantiate<T> (T original) where T : Object { return (T)Engine.Clone (original, null, null); }
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Engine.Clone (original, position, rotation);
		}
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) { return Engine.Clone (original, position, rotation); }
	}

	public class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component> ();
		[NonSerialized] internal bool keepOnLoad, prefab;
		[NonSerialized] bool active = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject () : this ("New Game Object") { }
		public GameObject (string name, params Type[] types)
		{
			this.name = name;
			Attach (Array.IndexOf (types, typeof (RectTransform)) >= 0 ? new RectTransform () : new Transform ());
			Engine.objects.Add (this);
			foreach (Type t in types) if (t != typeof (RectTransform) && t != typeof (Transform)) AddComponent (t);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool inScene { get { return !transform.root.gameObject.prefab && !destroyed; } }

		public void SetActive (bool value)
		{
			if (value == active) return;
			List<Behaviour> before = Engine.Live (this);
			active = value;
			Engine.Switch (this, before);
		}

		internal void SetActiveFlag (bool value) { active = value; }
		internal Component Attach (Component c)
		{
			c.gameObject = this;
			c.name = name;
			components.Add (c);
			return c;
		}
		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }
		public Component AddComponent (Type type)
		{
			if (type == typeof (RectTransform) && !(transform is RectTransform))
			{
				RectTransform rect = new RectTransform ();
				rect.CopyPose (transform);
				components[0] = rect;
				rect.gameObject = this;
				return rect;
			}
			Component c = Attach ((Component)Activator.CreateInstance (type));
			Engine.Added (c);
			return c;
		}

		public T GetComponent<T> () { return (T)(object)GetComponent (typeof (T)); }
		public Component GetComponent (Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType (c)) return c;
			return null;
		}
		public T GetComponentInChildren<T> ()
		{
			foreach (Component c in Engine.Descendants (this, false)) if (c is T t) return t;
			return default (T);
		}
		public T[] GetComponentsInChildren<T> () { return GetComponentsInChildren<T> (false); }
		public T[] GetComponentsInChildren<T> (bool includeInactive)
		{
			List<T> found = new List<T> ();
			foreach (Component c in Engine.Descendants (this, includeInactive)) if (c is T t) found.Add (t);
			return found.ToArray ();
		}
		public T GetComponentInParent<T> ()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T> ();
				if (c != null && (object)c is Object o && o) return c;
			}
			return default (T);
		}

		public static GameObject Find (string name) { return Engine.Scene ().Find (g => g.name == name); }
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws for a tag
		/// missing from its tag list. FindGameObjectsWithTag below likewise returns an empty array
		/// where Unity would throw.
		/// </summary>
		public static GameObject FindWithTag (string tag) { return Engine.Scene ().Find (g => g.tag == tag); }
		public static GameObject FindGameObjectWithTag (string tag) { return FindWithTag (tag); }
		public static GameObject[] FindGameObjectsWithTag (string tag) { return Engine.Scene ().FindAll (g => g.tag == tag).ToArray (); }
	}

	public class Component : Object
	{
		[NonSerialized] GameObject owner;
		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public override string name { get { return owner != null ? owner.name : base.name; } set { if (owner != null) owner.name = value; else base.name = value; } }
		public T GetComponent<T> () { return owner.GetComponent<T> (); }
		public Component GetComponent (Type type) { return owner.GetComponent (type); }
		public T GetComponentInChildren<T> () { return owner.GetComponentInChildren<T> (); }
		public T[] GetComponentsInChildren<T> () { return owner.GetComponentsInChildren<T> (); }
		public T GetComponentInParent<T> () { return owner.GetComponentInParent<T> (); }
	}

	public class Behaviour : Component
	{
		[NonSerialized] internal bool awoken, started;
		[SerializeField] bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (value == isEnabled) return;
				bool live = gameObject != null && gameObject.activeInHierarchy && gameObject.inScene;
				isEnabled = value;
				if (live) Engine.Send (this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print (object message) { Debug.Log (message); }

		public void Invoke (string methodName, float time) { InvokeRepeating (methodName, time, -1f); }
		public void InvokeRepeating (string methodName, float time, float repeatRate) { Engine.invokes.Add (new Engine.Invocation { owner = this, method = methodName, due = Time.time + time, rate = repeatRate }); }
		public void CancelInvoke () { Engine.invokes.RemoveAll (i => i.owner == (object)this); }
		public void CancelInvoke (string methodName) { Engine.invokes.RemoveAll (i => i.owner == (object)this && i.method == methodName); }
		public bool IsInvoking (string methodName) { return Engine.invokes.Exists (i => i.owner == (object)this && i.method == methodName); }

		public Coroutine StartCoroutine (IEnumerator routine) { return Engine.StartCoroutine (this, routine, null); }
		public Coroutine StartCoroutine (string methodName)
		{
			return Engine.StartCoroutine (this, (IEnumerator)Engine.Call (this, methodName, null), methodName);
		}
		public void StopCoroutine (string methodName) { Engine.coroutines.ForEach (c => { if (c.owner == (object)this && c.method == methodName) c.done = true; }); }
		public void StopCoroutine (IEnumerator routine) { Engine.coroutines.ForEach (c => { if (c.owner == (object)this && c.root == routine) c.done = true; }); }
	}

	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		[NonSerialized] Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform> ();

		internal void CopyPose (Transform t)
		{
			localPosition = t.localPosition; localRotation = t.localRotation; localScale = t.localScale;
			parentTransform = t.parentTransform; children = t.children;
			if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf (t)] = this;
		}

		internal void AdoptCopy (Transform child) { child.parentTransform = this; children.Add (child); }
		public Transform parent { get { return parentTransform; } set { SetParent (value, true); } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild (int index) { return children[index]; }
		public IEnumerator GetEnumerator () { return new List<Transform> (children).GetEnumerator (); }

		public void SetParent (Transform newParent) { SetParent (newParent, true); }
		public void SetParent (Transform newParent, bool worldPositionStays)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			List<Behaviour> before = Engine.Live (gameObject);
			if (parentTransform != null) parentTransform.children.Remove (this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add (this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = newParent != null ? newParent.lossyScale : Vector3.one;
				localScale = new Vector3 (scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
			}
			Engine.Switch (gameObject, before);
		}

		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale (parentTransform.lossyScale, localScale); } }
		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint (localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint (value); }
		}
		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler (value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation (value); } }

		public Vector3 TransformPoint (Vector3 p) { return position + rotation * Vector3.Scale (lossyScale, p); }
		public Vector3 InverseTransformPoint (Vector3 p)
		{
			Vector3 s = lossyScale, local = Quaternion.Inverse (rotation) * (p - position);
			return new Vector3 (local.x / s.x, local.y / s.y, local.z / s.z);
		}

		public void Translate (Vector3 translation) { Translate (translation, Space.Self); }
		public void Translate (Vector3 translation, Space relativeTo) { position += relativeTo == Space.Self ? rotation * translation : translation; }
		public void Rotate (Vector3 eulers) { Rotate (eulers, Space.Self); }
		public void Rotate (Vector3 eulers, Space relativeTo)
		{
			if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.Euler (eulers);
			else rotation = Quaternion.Euler (eulers) * rotation;
		}
		public void Rotate (float x, float y, float z) { Rotate (new Vector3 (x, y, z)); }
		public void LookAt (Transform target) { LookAt (target.position, Vector3.up); }
		public void LookAt (Vector3 worldPosition) { LookAt (worldPosition, Vector3.up); }
		public void LookAt (Vector3 worldPosition, Vector3 worldUp)
		{
			if (worldPosition != position) rotation = Quaternion.LookRotation (worldPosition - position, worldUp);
		}
		public bool IsChildOf (Transform other) { return this == other || (parentTransform != null && parentTransform.IsChildOf (other)); }
		/// <summary>
		/// Only direct children whose name matches exactly are found. Unity's Transform.Find also
		/// accepts a path such as "a/b" and walks down it; such a path returns null here.
		/// </summary>
		public Transform Find (string childName) { return children.Find (c => c.name == childName); }
	}

	// UI objects place themselves by anchoredPosition, here the local x and y.
	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition
		{
			get { return new Vector2 (localPosition.x, localPosition.y); }
			set { localPosition = new Vector3 (value.x, value.y, localPosition.z); }
		}
	}

	[AttributeUsage (AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage (AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage (AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute (string header) { } }
	[AttributeUsage (AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute (string tooltip) { } }
	[AttributeUsage (AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute (float min, float max) { } }
	[AttributeUsage (AttributeTargets.Field)] public class TextAreaAttribute : Attribute { }
	[AttributeUsage (AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu (string menuName) { } }
}
