// Stand-in for Unity's bridge to the Android Java side: there is no device here, so each call
// is printed with its arguments instead of being sent to Java.
using System;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		readonly string className;

		public AndroidJavaObject(string className)
		{
			this.className = className;
		}

		public T GetStatic<T>(string field)
		{
			string value = className + "." + field;
			return typeof(T) == typeof(string) ? (T)(object)value : (T)(object)new AndroidJavaObject(value);
		}

		// Builder methods such as setAction answer the object itself.
		public T Call<T>(string method, params object[] args)
		{
			Call(method, args);
			return (T)(object)this;
		}

		public void Call(string method, params object[] args)
		{
			Console.WriteLine("Java " + className + "." + method + "(" + string.Join(", ", args.Select(a => a.ToString())) + ")");
		}

		public override string ToString()
		{
			return className;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
