// Stand-in for Unity's Android bridge (the host, not a rebuilt engine): a device stand-in that logs
// each Java call and answers default values; GetStatic of a Java object answers a blank one. Its billing
// (com.library.billing.Billing) answers every purchase unpaid, to the listener given to onCreate.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal readonly string className;
		static AndroidJavaProxy billingEvent;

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
			if (className == "com.library.billing.Billing" && methodName == "onCreate")
				billingEvent = (AndroidJavaProxy)args[1];
			if (className == "com.library.billing.Billing" && methodName == "purchase")
				billingEvent.Invoke("onPurchaseFailed", new object[0]);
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

		// A Java call on the interface: the C# method of the same name, as Unity does.
		public virtual AndroidJavaObject Invoke(string methodName, object[] args)
		{
			GetType().GetMethod(methodName).Invoke(this, args);
			return null;
		}
	}
}
