namespace __livexaml
{
	/// <summary>
	/// The TcpClient's socket, held as an object since its type is only found through reflection.
	/// </summary>
	class ReflectedSocket
	{
		readonly object socket;

		ReflectedSocket(object socket)
		{
			this.socket = socket;
		}

		public static ReflectedSocket FromObject(object socket) => socket == null ? null : new ReflectedSocket(socket);
	}
}
