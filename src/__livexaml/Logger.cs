/*
 * Builds log messages and passes them to WriteLine, whose body is empty, so no call here produces
 * output.
 */
namespace __livexaml
{
	using System;

	class Logger
	{
		public static void WriteLine(string str, int sevirity = 0) { /* NOOP */ }

		public static void Exception(Exception e, int sevirity = 0)
		{
			// A reflection-invoked call wraps the real error, so the inner exception's message is
			// used.
			if (e is System.Reflection.TargetInvocationException exception)
			{
				WriteLine(exception.InnerException.Message, sevirity);
			}
			else
			{
				WriteLine(e.Message, sevirity);
			}
		}

		internal static void Info(string str) => WriteLine(str);

		internal static void ImportantInfo(string str)
		{
			WriteLine("=============== LiveXAML Important Information ===============");
			WriteLine(str);
			WriteLine("==============================================================");
		}

		/// <summary>
		/// Warnings pass severity 1; other messages use the default 0.
		/// </summary>
		internal static void Warning(string str) => WriteLine(str, 1);
	}
}
