// Stand-in for Unity's Transform (the host, not a rebuilt engine): parent and children, local position
// and scale. World position is the sum of the local positions up the tree (no rotation or scale applied).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTr;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position
		{
			get { return parentTr == null ? localPosition : parentTr.position + localPosition; }
			set { localPosition = parentTr == null ? value : value - parentTr.position; }
		}

		public Transform parent
		{
			get { return parentTr; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentTr != null)
					t = t.parentTr;
				return t;
			}
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public void SetParent(Transform newParent)
		{
			SetParent(newParent, true);
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (ReferenceEquals(newParent, parentTr))
				return;
			for (Transform t = newParent; t != null; t = t.parentTr)
			{
				if (ReferenceEquals(t, this))
				{
					Debug.LogError("Can't make '" + name + "' a child of itself or of one of its children");
					return;
				}
			}
			Vector3 world = position;
			Attach(newParent);
			// Only the world position is kept in this stub; Unity also adjusts the local rotation
			// and scale so that the world rotation and scale stay as well.
			if (worldPositionStays)
				position = world;
			Host.Sync(go);
		}

		internal void Attach(Transform newParent)
		{
			if (parentTr != null)
				parentTr.children.Remove(this);
			parentTr = newParent;
			if (newParent != null)
				newParent.children.Add(this);
		}

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.children)
				{
					if (child.go.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= children.Count)
				throw new System.ArgumentOutOfRangeException("index", "Transform child out of bounds");
			return children[index];
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}
}
