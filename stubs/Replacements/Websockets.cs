// Replacement for the Websockets plug-in (not served): the connection hands on to
// System.Net.WebSockets.ClientWebSocket and raises the plug-in's events.
using System;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Websockets
{
    public interface IWebSocketConnection : IDisposable
    {
        bool IsOpen { get; }
        event Action OnOpened;
        event Action OnClosed;
        event Action<string> OnMessage;
        event Action<string> OnError;
        event Action<string> OnLog;
        event Action<IWebSocketConnection> OnDispose;
        void Open(string url, string protocol = null);
        void Close();
        void Send(string message);
    }

    public static class WebSocketFactory
    {
        public static IWebSocketConnection Create()
        {
            return new ClientConnection();
        }

        class ClientConnection : IWebSocketConnection
        {
            readonly ClientWebSocket socket = new ClientWebSocket();
            readonly object sendLock = new object();

            public bool IsOpen => socket.State == WebSocketState.Open;
            public event Action OnOpened;
            public event Action OnClosed;
            public event Action<string> OnMessage;
            public event Action<string> OnError;
            public event Action<string> OnLog;
            public event Action<IWebSocketConnection> OnDispose;

            /// <summary>Connects before it returns, then reads frames in the background.</summary>
            public void Open(string url, string protocol = null)
            {
                try
                {
                    if (!string.IsNullOrEmpty(protocol))
                        socket.Options.AddSubProtocol(protocol);
                    socket.ConnectAsync(new Uri(url), CancellationToken.None).GetAwaiter().GetResult();
                }
                catch (Exception ex)
                {
                    OnError?.Invoke(ex.Message);
                    return;
                }
                OnLog?.Invoke("Connected to " + url);
                OnOpened?.Invoke();
                Task.Run(Receive);
            }

            async Task Receive()
            {
                var buffer = new byte[8192];
                var text = new StringBuilder();
                try
                {
                    while (socket.State == WebSocketState.Open)
                    {
                        var result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                        if (result.MessageType == WebSocketMessageType.Close)
                        {
                            if (socket.State == WebSocketState.CloseReceived)
                                await socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
                            break;
                        }
                        text.Append(Encoding.UTF8.GetString(buffer, 0, result.Count));
                        if (result.EndOfMessage)
                        {
                            var message = text.ToString();
                            text.Clear();
                            OnMessage?.Invoke(message);
                        }
                    }
                }
                catch (Exception ex)
                {
                    OnError?.Invoke(ex.Message);
                    return;
                }
                OnClosed?.Invoke();
            }

            public void Close()
            {
                try
                {
                    socket.CloseAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None).GetAwaiter().GetResult();
                }
                catch (Exception ex)
                {
                    OnError?.Invoke(ex.Message);
                }
            }

            public void Send(string message)
            {
                lock (sendLock)
                {
                    try
                    {
                        var bytes = Encoding.UTF8.GetBytes(message);
                        socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None).GetAwaiter().GetResult();
                    }
                    catch (Exception ex)
                    {
                        OnError?.Invoke(ex.Message);
                    }
                }
            }

            public void Dispose()
            {
                socket.Dispose();
                OnDispose?.Invoke(this);
            }
        }
    }
}
