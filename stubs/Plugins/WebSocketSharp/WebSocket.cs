// Stand-in for websocket-sharp's client WebSocket (only the members src calls), over System.Net.WebSockets.
// The WebSocketSharp-netstandard package dispatches replies that arrive while OnOpen runs with Delegate.BeginInvoke,
// which .NET 10 doesn't support, and then dispatches none again; here OnOpen runs inside Connect as there, and the
// messages follow in order on a receiving thread.
using System;
using System.IO;
using System.Net.WebSockets;
using System.Threading;

namespace WebSocketSharp
{
    /// <summary>
    /// Only RawData exists here, while websocket-sharp's args also have Data, IsText, IsBinary and
    /// IsPing, and a text message arrives here as its bytes.
    /// </summary>
    public class MessageEventArgs : EventArgs
    {
        public byte[] RawData { get; internal set; }
    }

    public class CloseEventArgs : EventArgs
    {
        public ushort Code { get; internal set; }
        public string Reason { get; internal set; }
    }

    public class ErrorEventArgs : EventArgs
    {
        public string Message { get; internal set; }
        public Exception Exception { get; internal set; }
    }

    public class WebSocket
    {
        readonly Uri url;
        ClientWebSocket socket;
        bool closeRaised;

        public event EventHandler OnOpen;
        public event EventHandler<MessageEventArgs> OnMessage;
        public event EventHandler<CloseEventArgs> OnClose;
        public event EventHandler<ErrorEventArgs> OnError;

        public WebSocket(string url)
        {
            this.url = new Uri(url);
        }

        /// <summary>
        /// websocket-sharp's IsAlive pings the server, but this one only checks that the socket is
        /// open.
        /// </summary>
        public bool IsAlive { get { return socket != null && socket.State == WebSocketState.Open; } }

        public void Connect()
        {
            socket = new ClientWebSocket();
            closeRaised = false;
            try
            {
                socket.ConnectAsync(url, CancellationToken.None).GetAwaiter().GetResult();
            }
            catch (Exception ex)
            {
                Error("An error has occurred during a connect.", ex);
                Closed(1006, string.Empty);
                return;
            }
            try { OnOpen?.Invoke(this, EventArgs.Empty); }
            catch (Exception ex) { Error("An error has occurred during the OnOpen event.", ex); }
            ClientWebSocket s = socket;
            new Thread(() => Receive(s)) { IsBackground = true }.Start();
        }

        public void Send(byte[] data)
        {
            try
            {
                lock (this) socket.SendAsync(new ArraySegment<byte>(data), WebSocketMessageType.Binary, true, CancellationToken.None).GetAwaiter().GetResult();
            }
            catch (Exception ex)
            {
                Error("An error has occurred during a send.", ex);
            }
        }

        public void Close()
        {
            if (!IsAlive) return;
            try { socket.CloseAsync(WebSocketCloseStatus.Empty, null, CancellationToken.None).GetAwaiter().GetResult(); }
            catch (Exception) { }
            Closed(1005, string.Empty);
        }

        void Receive(ClientWebSocket s)
        {
            var buffer = new byte[8192];
            try
            {
                while (true)
                {
                    var message = new MemoryStream();
                    WebSocketReceiveResult r;
                    do
                    {
                        r = s.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None).GetAwaiter().GetResult();
                        message.Write(buffer, 0, r.Count);
                    } while (!r.EndOfMessage);
                    if (r.MessageType == WebSocketMessageType.Close)
                    {
                        Closed((ushort)(r.CloseStatus ?? WebSocketCloseStatus.Empty), r.CloseStatusDescription ?? string.Empty);
                        return;
                    }
                    try { OnMessage?.Invoke(this, new MessageEventArgs { RawData = message.ToArray() }); }
                    catch (Exception ex) { Error("An error has occurred during an OnMessage event.", ex); }
                }
            }
            catch (Exception ex)
            {
                if (s != socket || closeRaised) return;
                Error("An exception has occurred while receiving.", ex);
                Closed(1006, string.Empty);
            }
        }

        void Error(string message, Exception ex)
        {
            // Errors also go to the console here, in place of websocket-sharp's logger.
            Console.WriteLine("WebSocket: " + message + " " + ex.Message);
            try { OnError?.Invoke(this, new ErrorEventArgs { Message = message, Exception = ex }); }
            catch (Exception) { }
        }

        void Closed(ushort code, string reason)
        {
            lock (this)
            {
                if (closeRaised) return;
                closeRaised = true;
            }
            try { OnClose?.Invoke(this, new CloseEventArgs { Code = code, Reason = reason }); }
            catch (Exception) { }
        }
    }
}
