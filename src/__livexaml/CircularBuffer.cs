/*
 * Hands out the given strings in turn, starting over at the first after the last.
 */
namespace __livexaml
{
	using System;

	class CircularBuffer
	{
		readonly string[] codebehinds;
		int counter = 0;

		public CircularBuffer(string[] codebehinds)
		{
			if (codebehinds.Length == 0)
			{
				throw new InvalidOperationException("Can't initialize circular buffer with an empty collection");
			}

			this.codebehinds = codebehinds;
		}

		/// <summary>
		/// With three entries, successive calls read indexes 0, 1, 2, then 0.
		/// </summary>
		public string Get() => codebehinds[counter++ % codebehinds.Length];
	}
}
