/*
 * Creates and drives a System.Net.Sockets.TcpClient through reflection, with no compile-time
 * reference to it. The constructor finds the type, its parameterless constructor, the
 * ConnectAsync(string, int) method and the Client property, then creates the instance.
 * ConnectAsync calls that method and returns its Task. Client wraps the socket in a
 * ReflectedSocket the first time it is read.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;

namespace __livexaml
{
    internal class TcpClientProxy
    {
        private MethodInfo connectAsyncMethod;
        private PropertyInfo clientProperty;
        private ReflectedSocket client;

        private object TcpClient { get; }

        public ReflectedSocket Client
        {
            get
            {
                if (TcpClient == null)
                {
                    throw new InvalidOperationException("Object is not initialized yet");
                }
                // The wrapper is created on first access and kept in the client field. Every later
                // read returns that same wrapper.
                return client ?? (client = ReflectedSocket.FromObject(clientProperty.GetValue(TcpClient)));
            }
        }

        public TcpClientProxy()
        {
            Type tcpClientType = TypeLookup.FindType("System.Net.Sockets.TcpClient");
            if (tcpClientType == null)
            {
                Logger.ImportantInfo("Couldn't find TcpClient type. Please make sure linking is disabled for iOS/Android project.");
            }
            ConstructorInfo constructor = TypeLookup.GetConstructor(tcpClientType, Array.Empty<Type>());
            connectAsyncMethod = ReflectionMethods.GetMethod(tcpClientType, "ConnectAsync", true, new Type[] { typeof(string), typeof(int) });
            clientProperty = tcpClientType.GetRuntimeProperty("Client");
            TcpClient = constructor.Invoke(new object[0]);
        }

        internal Task ConnectAsync(string host, int port)
        {
            // The Task from the reflected ConnectAsync is returned as it is, so awaiting it
            // reports connection failures to the caller.
            return (Task)connectAsyncMethod.Invoke(TcpClient, new object[] { host, port });
        }
    }
}
