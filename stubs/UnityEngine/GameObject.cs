// Stand-in for the Unity engine (UnityEngine): GameObject, a named holder of components in the transform hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Builds a GameObject that registers itself with EngineHost, takes its own Transform first and
	/// then each listed type, woken in the order given; GetComponent returns the first attached
	/// match.
	/// </summary>
	public sealed class GameObject : Object
	{
		[NonSerialized]
		internal readonly List<Component> components = new List<Component>();
		[NonSerialized]
		internal bool activeSelfFlag = true;
		[NonSerialized]
		internal bool isPrefab;
		[NonSerialized]
		private Transform transformComponent;

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			isPrefab = EngineHost.makingPrefab;
			transformComponent = new Transform();
			EngineHost.Attach(this, transformComponent);
			EngineHost.Register(this);
			foreach (Type t in components)
			{
				AddComponent(t);
			}
		}

		public Transform transform { get { return transformComponent; } }
		public bool activeSelf { get { return activeSelfFlag; } }

		public bool activeInHierarchy
		{
			get
			{
				Transform p = transformComponent.parentTransform;
				return activeSelfFlag && (ReferenceEquals(p, null) || p.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value)
			{
				return;
			}
			activeSelfFlag = value;
			EngineHost.HierarchyChanged(transformComponent);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			EngineHost.Attach(this, c);
			EngineHost.Wake(c);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}
	}
}
