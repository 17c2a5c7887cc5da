/*
 * Stand-in for the engine's scene objects: game objects in one scene, their transforms (position
 * and rotation, no scale) and components. Written from the scripts' calls.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		readonly int instanceId = ++lastId;
		public int GetInstanceID() { return instanceId; }

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var found = new List<T>();
			foreach (GameObject go in GameObject.active())
			{
				if (go is T t) found.Add(t);
				foreach (Component c in go.components) if (c is T ct) found.Add(ct);
			}
			return found.ToArray();
		}

		// copies a game object with its children and components; each copy joins the scene
		public static Object Instantiate(Object original)
		{
			// Anything but a game object gives null in this stub, whereas Unity also clones a
			// component by copying its whole game object and returns the copied component.
			GameObject go = original as GameObject;
			return go == null ? null : go.copy(null);
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public string name;
		public string tag = "Untagged";
		public int layer;
		public readonly Transform transform;
		bool isActive = true;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			scene.Add(this);
		}

		public bool activeSelf { get { return isActive; } }
		internal bool activeInHierarchy { get { return isActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { isActive = value; }

		internal static List<GameObject> active() { return scene.FindAll(go => go.activeInHierarchy); }
		/// <summary>
		/// Compares the plain name only, whereas Unity's Find also walks a hierarchy path given
		/// with slashes.
		/// </summary>
		public static GameObject Find(string name) { return active().Find(go => go.name == name); }

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components) if (c is T t) return t;
			return null;
		}

		public T GetComponentInParent<T>() where T : class
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() where T : class
		{
			var found = new List<T>();
			collect(found);
			return found.ToArray();
		}
		void collect<T>(List<T> found) where T : class
		{
			if (!activeInHierarchy) return;
			foreach (Component c in components) if (c is T t) found.Add(t);
			for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).gameObject.collect(found);
		}

		internal GameObject copy(Transform parent)
		{
			GameObject go = new GameObject(parent == null ? name + "(Clone)" : name);
			go.tag = tag; go.layer = layer; go.isActive = isActive;
			go.transform.parent = parent;
			go.transform.localPosition = parent == null ? transform.position : transform.localPosition;
			go.transform.localRotation = parent == null ? transform.rotation : transform.localRotation;
			foreach (Component c in components) go.components.Add(c.copyTo(go));
			for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).gameObject.copy(go.transform);
			return go;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public bool CompareTag(string tag) { return gameObject.tag == tag; }

		internal virtual Component copyTo(GameObject go)
		{
			// This is a shallow copy, so fields that point into the copied tree still point to the
			// originals, whereas Unity's Instantiate points them at the copies.
			Component c = (Component)MemberwiseClone();
			c.gameObject = go;
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour { }

	public class Transform : Component
	{
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				// keeps the world position and rotation
				Vector3 p = position; Quaternion r = rotation;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = p; rotation = r;
			}
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Transform FindChild(string path)
		{
			Transform t = this;
			foreach (string name in path.Split('/'))
			{
				t = t.children.Find(c => c.gameObject.name == name);
				if (t == null) return null;
			}
			return t;
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}
		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.inverse(parentTransform.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value.x, value.y, value.z); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		/// <summary>
		/// Holds only the inverse rotation, without the translation that Unity's matrix includes.
		/// </summary>
		public Matrix4x4 worldToLocalMatrix { get { return new Matrix4x4 { rotation = Quaternion.inverse(rotation) }; } }

		// turns about the object's own axes
		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }

		public void LookAt(Vector3 target)
		{
			if (Vector3.Distance(target, position) > 0) rotation = Quaternion.LookRotation(target - position);
		}
	}

	public class Light : Behaviour
	{
		public Color color = new Color(1, 1, 1);
	}

	public class Rigidbody : Component
	{
		public Vector3 centerOfMass;
	}

	public class Material
	{
		public Color color = new Color(1, 1, 1);
	}

	public class MeshRenderer : Behaviour
	{
		public Material material = new Material();
		internal override Component copyTo(GameObject go)
		{
			MeshRenderer r = (MeshRenderer)base.copyTo(go);
			r.material = new Material { color = material.color };
			return r;
		}
	}

	public class SpriteRenderer : Behaviour
	{
		public Color color = new Color(1, 1, 1);
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}
}
