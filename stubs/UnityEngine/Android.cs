// Stand-in for Unity's Android bridge (the host, not a rebuilt engine): a device stand-in that logs
// each Java call and answers default values; GetStatic of a Java object answers a blank one.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
		}

		void Trace(string methodName)
		{
			Host.Write("Android: " + className + "." + methodName);
		}

		public void Call(string methodName, params object[] args)
		{
			Trace(methodName);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			Trace(methodName);
			return default(T);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Trace(methodName);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			Trace(methodName);
			return default(T);
		}

		public T GetStatic<T>(string fieldName)
		{
			if (typeof(T) == typeof(AndroidJavaClass))
				return (T)(object)new AndroidJavaClass(className + "." + fieldName);
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(className + "." + fieldName);
			return default(T);
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}

	public class AndroidJavaProxy
	{
		public readonly AndroidJavaClass javaInterface;

		public AndroidJavaProxy(string javaInterface)
		{
			this.javaInterface = new AndroidJavaClass(javaInterface);
		}
	}
}
