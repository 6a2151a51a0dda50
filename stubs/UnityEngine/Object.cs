// Stand-in for the Unity engine (UnityEngine): the base of all engine objects, its null semantics, and the attributes.
using System;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized]
		internal bool destroyed;
		[NonSerialized]
		private string objectName = "";
		[field: NonSerialized]
		public HideFlags hideFlags { get; set; }

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		internal Object ShallowCopy()
		{
			return (Object)MemberwiseClone();
		}

		private static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			if (other != null && !(other is Object))
			{
				return false;
			}
			return this == (Object)other;
		}

		public static Object Instantiate(Object original)
		{
			return EngineHost.Clone(original);
		}

		public static void Destroy(Object obj)
		{
			EngineHost.ScheduleDestroy(obj);
		}

		public static void DestroyObject(Object obj)
		{
			EngineHost.ScheduleDestroy(obj);
		}

		public static Object FindObjectOfType(Type type)
		{
			return EngineHost.FindObjectOfType(type);
		}

		// There is one scene at a time and no level loading: nothing is unloaded.
		public static void DontDestroyOnLoad(Object target)
		{
		}
	}

	public enum HideFlags
	{
		HideInHierarchy = 1,
		HideAndDontSave = 13
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		/// <summary>
		/// Both bounds are dropped, unlike Unity, which keeps them in public min and max fields.
		/// </summary>
		public RangeAttribute(float min, float max)
		{
		}
	}
}
