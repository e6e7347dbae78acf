/*
 * Finds an instance method by name and exact parameter types, searching public or non-public
 * members as asked.
 */
namespace __livexaml
{
	using System;
	using System.Reflection;

	static class ReflectionMethods
	{
		public static MethodInfo GetMethod(Type type, string name, bool isPublic, Type[] parameterTypes)
		{
			BindingFlags flags = BindingFlags.Instance | (isPublic ? BindingFlags.Public : BindingFlags.NonPublic);
			return type.GetMethod(name, flags, null, parameterTypes, null);
		}
	}
}
