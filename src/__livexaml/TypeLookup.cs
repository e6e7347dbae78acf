namespace __livexaml
{
	using System;
	using System.Linq;
	using System.Reflection;

	static class TypeLookup
	{
		/// <summary>
		/// Searches every loaded assembly, since the type's assembly name differs between platforms.
		/// </summary>
		public static Type FindType(string fullName) => AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName)).FirstOrDefault(t => t != null);

		public static ConstructorInfo GetConstructor(Type type, Type[] parameterTypes) => type.GetConstructor(parameterTypes);
	}
}
