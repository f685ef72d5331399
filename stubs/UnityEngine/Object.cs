// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform) and the serialization attributes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable CS0660, CS0661

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	public class Object
	{
		public string name;
		internal bool destroyed;

		// A destroyed object equals null and is false
		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

		public static T Instantiate<T>(T original, Transform parent) where T : Object =>
			(T)(Object)((GameObject)(Object)original).Clone(parent, true);

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject clone = ((GameObject)(Object)original).Clone(null, true);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return (T)(Object)clone;
		}

		// Takes effect at the end of the frame
		public static void Destroy(Object obj) => Engine.pendingDestroy.Add((GameObject)obj);
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		public string tag = "Untagged";

		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Only the flag changes: no OnEnable or OnDisable is sent here, unlike Unity.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;

		public bool CompareTag(string tag) => this.tag == tag;

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public Component[] GetComponents(Type type) => components.Where(type.IsInstanceOfType).ToArray();

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		Component AddComponent(Type type)
		{
			// Awake is not called here: Engine.Frame wakes the component at the start of the next
			// frame, while Unity calls Awake inside AddComponent on an active object.
			var component = (Component)Activator.CreateInstance(type, true);
			component.gameObject = this;
			components.Add(component);
			if (component is Transform replacement)
			{
				// A RectTransform takes the place of the Transform
				if (transform != null) replacement.TakePlaceOf(transform);
				transform = replacement;
			}
			return component;
		}

		// Each component made anew, with the original's public and [SerializeField] fields; children too
		internal GameObject Clone(Transform parent, bool root)
		{
			var copy = new GameObject(root ? name + "(Clone)" : name) { tag = tag, activeSelf = activeSelf };
			foreach (Component original in components)
			{
				Component made = original is RectTransform ? copy.AddComponent<RectTransform>()
					: original is Transform ? copy.transform : copy.AddComponent(original.GetType());
				for (Type type = original.GetType(); type != typeof(Component); type = type.BaseType)
				{
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						// Values are copied as they stand. A list such as Animator's clips is
						// shared with the original, and references to the original's own objects
						// are not redirected to the copies, unlike Unity's Instantiate.
						if (!field.IsInitOnly && (field.IsPublic || field.IsDefined(typeof(SerializeField)))) field.SetValue(made, field.GetValue(original));
					}
				}
			}
			copy.transform.SetParent(parent);
			foreach (Transform child in transform.children) child.gameObject.Clone(copy.transform, false);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component[] GetComponents(Type type) => gameObject.GetComponents(type);
		public bool CompareTag(string tag) => gameObject.CompareTag(tag);
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field: changing it sends no OnEnable or OnDisable, unlike Unity's property.
		/// </summary>
		public bool enabled = true;
		internal bool awake, started;
	}

	public class MonoBehaviour : Behaviour { }

	public class Transform : Component
	{
		public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
		public Quaternion localRotation = Quaternion.identity;
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent { get; private set; }

		// A child's position follows its parent's
		public Vector3 position
		{
			// A parent's localScale does not stretch its children's positions here, as it does in
			// Unity.
			get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
			set => localPosition = parent == null ? value : parent.rotation.inverse * (value - parent.position);
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : parent.rotation.inverse * value;
		}

		public Vector3 right => rotation * Vector3.right;

		// Keeps the local position
		public void SetParent(Transform parent)
		{
			// Unity's one-argument SetParent keeps the world position instead.
			this.parent?.children.Remove(this);
			this.parent = parent;
			parent?.children.Add(this);
		}

		public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

		public Transform GetChild(int index) => children[index];

		public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);

		public void Translate(Vector3 translation) => position += rotation * translation;

		internal void TakePlaceOf(Transform old)
		{
			gameObject.components.Remove(old);
			(localPosition, localRotation, localScale) = (old.localPosition, old.localRotation, old.localScale);
			SetParent(old.parent);
			old.SetParent(null);
			foreach (Transform child in old.children.ToList()) child.SetParent(this);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition, sizeDelta;
	}
}
