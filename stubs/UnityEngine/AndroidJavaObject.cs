// Stand-in for Unity's AndroidJavaObject and AndroidJavaClass: reach the stand-in Java classes (stubs/Android) by their Java names through reflection.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {

	public class AndroidJavaObject {

		private const BindingFlags MEMBER_FLAGS = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

		internal Type m_type;
		internal object m_object;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_type = FindType(className);
			object[] values = args ?? new object[0];

			foreach(ConstructorInfo constructor in m_type.GetConstructors())
			{
				ParameterInfo[] parameters = constructor.GetParameters();

				if(parameters.Length == values.Length)
				{
					m_object = Invoke(() => constructor.Invoke(ConvertArgs(parameters, values)));
					return;
				}
			}

			throw new Exception("No constructor of " + className + " takes " + values.Length + " arguments");
		}

		internal AndroidJavaObject(Type type, object instance)
		{
			m_type = type;
			m_object = instance;
		}

		public void Call(string method, params object[] args)
		{
			CallMethod(method, args);
		}

		public T Call<T>(string method, params object[] args)
		{
			return ConvertResult<T>(CallMethod(method, args));
		}

		public T GetStatic<T>(string field)
		{
			FieldInfo fieldInfo = m_type.GetField(field, BindingFlags.Public | BindingFlags.Static);

			if(fieldInfo == null) throw new Exception("No static field " + field + " in " + m_type.FullName);

			return ConvertResult<T>(fieldInfo.GetValue(null));
		}

		internal static Type FindType(string className)
		{
			Type type = typeof(AndroidJavaObject).Assembly.GetType(className);

			if(type == null) throw new Exception("No Java class " + className);

			return type;
		}

		private object CallMethod(string method, object[] args)
		{
			object[] values = args ?? new object[0];

			foreach(MethodInfo methodInfo in m_type.GetMethods(MEMBER_FLAGS))
			{
				ParameterInfo[] parameters = methodInfo.GetParameters();

				if(methodInfo.Name == method && parameters.Length == values.Length)
				{
					object target = methodInfo.IsStatic ? null : m_object;
					return Invoke(() => methodInfo.Invoke(target, ConvertArgs(parameters, values)));
				}
			}

			throw new Exception("No method " + method + " of " + m_type.FullName + " takes " + values.Length + " arguments");
		}

		private static object Invoke(Func<object> call)
		{
			try
			{
				return call();
			}catch(TargetInvocationException e){
				// The Java side's own exception is thrown, not reflection's wrapper.
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		private static object[] ConvertArgs(ParameterInfo[] parameters, object[] args)
		{
			object[] converted = new object[args.Length];

			for(int argIter = 0; argIter < args.Length; ++argIter)
			{
				object arg = args[argIter];
				Type parameterType = parameters[argIter].ParameterType;

				if(arg is AndroidJavaObject) arg = ((AndroidJavaObject)arg).m_object;

				if(arg == null || parameterType.IsInstanceOfType(arg))
				{
					converted[argIter] = arg;
				}else{
					converted[argIter] = Convert.ChangeType(arg, parameterType);
				}
			}

			return converted;
		}

		private static T ConvertResult<T>(object result)
		{
			if(typeof(T) == typeof(AndroidJavaObject))
			{
				return result == null ? default(T) : (T)(object)new AndroidJavaObject(result.GetType(), result);
			}

			if(result == null) return default(T);

			if(result is T) return (T)result;

			return (T)Convert.ChangeType(result, typeof(T));
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {

		public AndroidJavaClass(string className) : base(FindType(className), null)
		{
		}
	}
}
