using System.Diagnostics;

namespace BelvoTro.Classes
{
	public static class DevHelper
	{
		/// <summary>
		/// Writes to the debug output only, so the user never sees it.
		/// </summary>
		public static void WriteLog(string message)
		{
			Debug.WriteLine(message);
		}
	}
}
