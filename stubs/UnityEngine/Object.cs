// Stand-in for Unity's UnityEngine.Object (the host, not a rebuilt engine): a destroyed object
// compares equal to null, Destroy is applied at the end of the frame, Instantiate clones through Host.
namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public string name
		{
			get { return this is Component c && !ReferenceEquals(c.go, null) ? c.go.name : objectName; }
			set
			{
				if (this is Component c && !ReferenceEquals(c.go, null))
					c.go.name = value;
				else
					objectName = value ?? "";
			}
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			if (ReferenceEquals(this, other))
				return true;
			return other == null && destroyed;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (!IsNull(obj))
				Host.QueueDestroy(obj, t);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// The rotation argument is ignored in this stub, unlike Unity, which gives the clone
			// that rotation.
			return Host.Instantiate(original, position);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			Host.DontDestroyOnLoad(target);
		}
	}

	[System.AttributeUsage(System.AttributeTargets.Field)]
	public sealed class HideInInspector : System.Attribute
	{
	}
}
