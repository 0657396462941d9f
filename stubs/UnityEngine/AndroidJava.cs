// Stand-in for UnityEngine.AndroidJavaClass and AndroidJavaObject: there is no Java VM here. Calls are
// recorded; a call that the host registered an answer for gets it, else a Java class that has a stand-in
// (stubs/Android/) answers it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal readonly string className;
		public static readonly List<string> calls = new List<string>();
		public static readonly Dictionary<string, Func<object[], object>> answers = new Dictionary<string, Func<object[], object>>();
		// Stand-ins of Java classes by class name: (the object called, member, arguments) -> the answer.
		internal static readonly Dictionary<string, Func<AndroidJavaObject, string, object[], object>> javaClasses = new Dictionary<string, Func<AndroidJavaObject, string, object[], object>>
		{
			{ Android.UnityPlayer.ClassName, Android.UnityPlayer.Answer },
			{ Android.App42PushService.ClassName, Android.App42PushService.Answer },
		};

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		protected object Answer(string method, object[] args)
		{
			string key = className + "." + method;
			calls.Add(key);
			Func<object[], object> f;
			if (answers.TryGetValue(key, out f)) return f(args);
			Func<AndroidJavaObject, string, object[], object> javaClass;
			return javaClasses.TryGetValue(className, out javaClass) ? javaClass(this, method, args) : null;
		}

		public void Call(string methodName, params object[] args) { Answer(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { object r = Answer(methodName, args); return r is T ? (T)r : default(T); }
		public void CallStatic(string methodName, params object[] args) { Answer(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { object r = Answer(methodName, args); return r is T ? (T)r : default(T); }
		public T Get<T>(string fieldName) { object r = Answer(fieldName, new object[0]); return r is T ? (T)r : default(T); }
		public T GetStatic<T>(string fieldName) { object r = Answer(fieldName, new object[0]); return r is T ? (T)r : default(T); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
