// Stand-in for the Unity engine (UnityEngine): Transform, position, rotation and scale in a parent/child hierarchy.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		[NonSerialized]
		internal Transform parentTransform;
		[NonSerialized]
		internal readonly List<Transform> children = new List<Transform>();
		[NonSerialized]
		internal Vector3 localPos;
		[NonSerialized]
		internal Quaternion localRot = Quaternion.identity;
		[NonSerialized]
		internal Vector3 localScl = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (ReferenceEquals(value, parentTransform))
				{
					return;
				}
				Vector3 p = position;
				Quaternion r = rotation;
				Vector3 s = lossyScale;
				bool wasActive = gameObject.activeInHierarchy;
				if (!ReferenceEquals(parentTransform, null))
				{
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (!ReferenceEquals(value, null))
				{
					value.children.Add(this);
				}
				position = p;
				rotation = r;
				localScl = ReferenceEquals(value, null) ? s : Divide(s, value.lossyScale);
				if (wasActive != gameObject.activeInHierarchy)
				{
					EngineHost.HierarchyChanged(this);
				}
			}
		}

		public Vector3 localPosition
		{
			get { return localPos; }
			set { localPos = value; }
		}

		public Vector3 localScale
		{
			get { return localScl; }
			set { localScl = value; }
		}

		/// <summary>
		/// Multiplies parent scales component by component and ignores rotation, so under a rotated
		/// parent with uneven scale it can differ from Unity's lossyScale.
		/// </summary>
		internal Vector3 lossyScale { get { return ReferenceEquals(parentTransform, null) ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); } }

		public Vector3 position
		{
			get
			{
				if (ReferenceEquals(parentTransform, null))
				{
					return localPos;
				}
				return parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPos);
			}
			set
			{
				if (ReferenceEquals(parentTransform, null))
				{
					localPos = value;
					return;
				}
				Vector3 v = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
				localPos = Divide(v, parentTransform.lossyScale);
			}
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals(parentTransform, null) ? localRot : parentTransform.rotation * localRot; }
			set { localRot = ReferenceEquals(parentTransform, null) ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 right { get { return rotation * Vector3.right; } }

		private static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x != 0f ? a.x / b.x : a.x, b.y != 0f ? a.y / b.y : a.y, b.z != 0f ? a.z / b.z : a.z);
		}
	}
}
