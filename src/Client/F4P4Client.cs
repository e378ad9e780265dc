/*
 * Runs a SignalR hub connection for the client and exposes its server calls as a typed
 * ISignalIRServer object. The constructor builds a DispatchProxy, and every interface call on it
 * goes to ServerCallManager.InvokeMethod. That method forwards the call by name over
 * _clientHubConnection, which is read at call time, so the field must be set and started with
 * ConnectHubsAsync before ServerMethods is used. Two static helpers stream HTTP downloads and
 * uploads, and each disposes the response and rethrows when the status is not a success.
 */
namespace NordaDor.Client; 

using NordaDor.Models.DTO;
using NordaDor.DTOs;
using Microsoft.AspNetCore.SignalR.Client;
using System.Net.Http;
using System.Reflection;
using System.Collections;

public class F4P4Client
{
    /// <summary>
    /// ServerCallManager reads this on every proxied call. It is assigned from outside this class
    /// and must be set before connecting, disconnecting, disposing or calling through
    /// ServerMethods.
    /// </summary>
    public HubConnection _clientHubConnection;

    public F4P4Client()
    {
        // The manager holds this client rather than the connection, so a connection assigned after
        // construction is still the one used.
        ServerMethods = new ServerCallsProxy<ISignalIRServer>(new ServerCallManager(this)).GetInstance();
    }

    public async Task ConnectHubsAsync()
    {
        await _clientHubConnection.StartAsync();
    }

    public async Task DisconnectHubsAsync()
    {
        await _clientHubConnection.StopAsync();
    }

    public async Task DisposeHubsAsync()
    {
        await _clientHubConnection.DisposeAsync();
    }

    /// <summary>
    /// Enumerates all method declarations on the specified interface type,
    /// including methods inherited from base interfaces.
    /// </summary>
    public IEnumerable<MethodInfo> GetAllInterfaceMethods(Type iface) =>
        iface.IsInterface
            ? iface.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Concat(iface.GetInterfaces().SelectMany(i => i.GetMethods(BindingFlags.Public | BindingFlags.Instance)))
            : throw new ArgumentException(iface + " is not an interface");

    /// <summary>
    /// This wrapper exists to pass in a ServerCallManager, because DispatchProxy.Create builds the
    /// handler through its parameterless constructor.
    /// </summary>
    public class ServerCallsProxy<T> where T : class
    {
        private readonly ServerCallManager serverCalls;

        public ServerCallsProxy(ServerCallManager serverCalls)
        {
            this.serverCalls = serverCalls;
        }

        private class ServerCallsProxyHandler<T1> : DispatchProxy where T1 : class
        {
            /// <summary>
            /// This is null until GetInstance calls SetServerCalls.
            /// </summary>
            ServerCallManager serverCalls = null;

            public void SetServerCalls(ServerCallManager serverCalls)
            {
                this.serverCalls = serverCalls;
            }

            /// <summary>
            /// Each interface call on the proxy arrives here with its MethodInfo and arguments, and
            /// the object returned becomes that call's return value.
            /// </summary>
            protected override object Invoke(MethodInfo method, object[] args) => this.serverCalls.InvokeMethod(method, args);
        }


        public T GetInstance()
        {
            // The generated object both implements T and derives from the handler, which is why
            // the cast below succeeds and it is returned as T.
            var proxy = DispatchProxy.Create<T, ServerCallsProxyHandler<T>>();
            (proxy as ServerCallsProxyHandler<T>).SetServerCalls(this.serverCalls);

            return proxy;
        }
    }

    public ISignalIRServer ServerMethods { get; set; }

    /// <summary>
    /// ResponseHeadersRead returns once the headers arrive, so the body is read as a stream rather
    /// than buffered. The caller owns the returned stream.
    /// </summary>
    public static async Task<Stream> DownloadThumbnailStreamAsync(HttpClient Client, string requestUri, CancellationToken cancellationToken = default)
    {
        var response = await Client.GetAsync(requestUri, HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
        try { response.EnsureSuccessStatusCode(); }
        catch { response.Dispose(); throw; }
        return await response.Content.ReadAsStreamAsync(cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Posts the stream as the raw request body and returns the successful response, which the
    /// caller must dispose. An unreadable stream throws InvalidOperationException before any
    /// request is built.
    /// </summary>
    public static async Task<HttpResponseMessage> UploadStreamAsync(
        HttpClient httpClient,
        Stream stream,
        string requestUri,
        string contentType = "application/octet-stream",
        Dictionary<string, string> additionalHeaders = null,
        CancellationToken cancellationToken = default,
        IProgress<FileTransferProgressInfo> progress = null,
        bool setContentLength = true)
    {
        if (!stream.CanRead)
        {
            throw new InvalidOperationException("Stream must be readable.");
        }
        // Content-Length needs Length, which only seekable streams support, so a non-seekable body
        // is sent with no declared length.
        if (setContentLength && !stream.CanSeek)
        {
            // Allow non-seekable streams but skip setting Content-Length.
            setContentLength = false;
        }

        // Setup progress reporting if requested
        Stream uploadStream = stream;
        // Content-Length is still taken from the original stream, so this wrapping does not change
        // the declared length.
        if (progress != null)
        {
            uploadStream = new ProgressStream(stream, progress);
        }

        var content = new StreamContent(uploadStream, 8192); // 8KB buffer
        content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(contentType);

        if (setContentLength && stream.CanSeek)
        {
            content.Headers.ContentLength = stream.Length;
        }

        var request = new HttpRequestMessage(HttpMethod.Post, requestUri)
        {
            Content = content
        };
        if (additionalHeaders != null)
        {
            foreach (var header in additionalHeaders)
            {
                // A header that cannot be added is skipped without throwing.
                request.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
        }

        var response = await httpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
        // A non-success status throws here after the response is disposed, so the response is
        // returned only for 2xx results.
        try { response.EnsureSuccessStatusCode(); }
        catch { response.Dispose(); throw; }
        return response;
    }


    /// <summary>
    /// Turns proxied interface calls into hub messages, using the interface method's name as the
    /// hub method name and passing the argument array unchanged.
    /// </summary>
    public class ServerCallManager
    {
        private readonly F4P4Client _client;

        public ServerCallManager(F4P4Client client)
        {
            _client = client;
        }

        /// <summary>
        /// SendCoreAsync completes once the message is sent. It does not wait for the server method
        /// to finish.
        /// </summary>
        public async Task InvokeMethodAsync(string methodName, object[] args)
        {
            await _client._clientHubConnection.SendCoreAsync(methodName, args);
        }
        /// <summary>
        /// InvokeCoreAsync waits for the server to complete and converts its result to T.
        /// </summary>
        public async Task<T> InvokeMethodWithResultAsync<T>(string methodName, object[] args)
        {
            return await _client._clientHubConnection.InvokeCoreAsync<T>(methodName, args);
        }

        /// <summary>
        /// The hub call is chosen by return type. A plain Task becomes a send, a Task&lt;T&gt;
        /// becomes an invoke returning T, and any other return type gets null with no message sent.
        /// </summary>
        public object InvokeMethod(MethodInfo method, object[] args)
        {
            var returnType = method.ReturnType;
            if (returnType == typeof(Task))
            {
                return InvokeMethodAsync(method.Name, args);
            }
            else if (returnType.IsGenericType && returnType.GetGenericTypeDefinition() == typeof(Task<>))
            {
                // Task with result
                var resultType = returnType.GetGenericArguments()[0];

                // Define the generic method call
                var genericMethod = typeof(ServerCallManager).GetMethod(nameof(InvokeMethodWithResultAsync), BindingFlags.Instance | BindingFlags.Public);
                // For example, a method declared Task<int> gives resultType int, so
                // InvokeMethodWithResultAsync<int> runs.
                var genericMethodForResultType = genericMethod.MakeGenericMethod(resultType);

                // Call the generic method with the right type parameter; the task is returned as-is
                // so the proxy hands the caller a typed Task<T>.
                return genericMethodForResultType.Invoke(this, new object[] { method.Name, args });
            }

            // Fallback
            return null;
        }

        /// <summary>
        /// Enumerates all method declarations on the specified interface type,
        /// including methods inherited from base interfaces.
        /// </summary>
        public IEnumerable<MethodInfo> GetAllInterfaceMethods(Type iface) =>
            iface.IsInterface
                ? iface.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .Concat(iface.GetInterfaces().SelectMany(i => i.GetMethods(BindingFlags.Public | BindingFlags.Instance)))
                : throw new ArgumentException($"{iface} is not an interface");
    }
}
