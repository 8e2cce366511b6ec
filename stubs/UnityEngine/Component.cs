// Stand-in for Unity's Component, Behaviour, MonoBehaviour, Collider and audio components (the host,
// not a rebuilt engine). Messages (Awake, Start, Update, ...) are found by reflection and called by Host.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;
		internal int seq;         // order of adding, across all objects
		internal bool awakened;
		internal bool filled;     // inspector fields filled (or not to be filled)

		public GameObject gameObject
		{
			get { return go; }
		}

		public Transform transform
		{
			get { return ReferenceEquals(go, null) ? null : go.tr; }
		}

		public string tag
		{
			get { return go.tag; }
			set { go.tag = value; }
		}

		public T GetComponent<T>()
		{
			return go.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return go.GetComponent(type);
		}

		public bool TryGetComponent<T>(out T component)
		{
			return go.TryGetComponent(out component);
		}

		public T[] GetComponents<T>()
		{
			return go.GetComponents<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return go.GetComponentInChildren<T>();
		}

		public T GetComponentInParent<T>()
		{
			return go.GetComponentInParent<T>();
		}

		public void SendMessage(string methodName)
		{
			go.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			go.SendMessage(methodName, value);
		}

		public bool CompareTag(string t)
		{
			return go.tag == t;
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;
		internal bool enableNotified;

		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (enabledFlag == value)
					return;
				enabledFlag = value;
				Host.EnabledChanged(this);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return enabledFlag && !ReferenceEquals(go, null) && go.live; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Host.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Host.FindMethod(GetType(), methodName, value != null ? 1 : 0);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = Host.Invoke(this, m, value != null ? new object[] { value } : null) as IEnumerator;
			return routine == null ? null : StartCoroutine(routine);
		}

		public void StopAllCoroutines()
		{
			Host.StopCoroutines(this);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class Collider : Component
	{
		/// <summary>
		/// A plain field here, so switching it off changes nothing else in this stub; in Unity
		/// enabled is a property, and turning it off stops the collider's contacts and triggers.
		/// </summary>
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		// Sound is not played by the stand-in.
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
		}
	}

	public class AudioListener : Behaviour
	{
		/// <summary>
		/// Only stores the value in this stub; in Unity setting it pauses or resumes all audio.
		/// </summary>
		public static bool pause { get; set; }
	}
}
