// Stands in for the game's server: ASP.NET Core on 127.0.0.1, serving the HTTP player paths
// (JSON as ResultHandler reads it) and the MessagePack WebSocket at <base>endpoint/<token>,
// under whatever base path the client's base URL has (paths are matched by their suffix).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.WebSockets;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace GameServer
{
    public class GameServerHost
    {
        /// <summary>The address the client takes as its base URL, e.g. http://127.0.0.1:PORT/game/ (any base path is served).</summary>
        public string BaseUrl;
        public int Port;
        public ServerState State;
        WebApplication app;

        /// <summary>Starts on 127.0.0.1:port (0 picks a free port; Port and BaseUrl give the real one).</summary>
        public static GameServerHost Start(int port)
        {
            GameServerHost host = new GameServerHost();
            host.State = new ServerState(StaticTables.Load(Path.Combine(AppContext.BaseDirectory, "Resources")));
            WebApplicationBuilder builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            builder.WebHost.ConfigureKestrel(k => k.Listen(IPAddress.Loopback, port));
            host.app = builder.Build();
            host.app.UseWebSockets();
            host.app.Run(host.Serve);
            host.app.StartAsync().GetAwaiter().GetResult();
            string address = host.app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            host.Port = new Uri(address).Port;
            host.BaseUrl = "http://127.0.0.1:" + host.Port + "/game/";
            return host;
        }

        /// <summary>Blocks until the host stops (Ctrl-C or SIGTERM stop it).</summary>
        public void WaitForShutdown()
        {
            app.WaitForShutdownAsync().GetAwaiter().GetResult();
        }

        public void Stop()
        {
            app.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)app).Dispose();
        }

        async Task Serve(HttpContext ctx)
        {
            string path = ctx.Request.Path.Value ?? string.Empty;
            int endpoint = path.LastIndexOf("/endpoint/");
            if (endpoint >= 0)
            {
                await ServeSocket(ctx, path.Substring(endpoint + "/endpoint/".Length));
                return;
            }
            if (ctx.Request.Method != "POST")
            {
                ctx.Response.StatusCode = 404;
                return;
            }
            JsonElement body;
            try
            {
                body = (await JsonDocument.ParseAsync(ctx.Request.Body)).RootElement;
            }
            catch (JsonException)
            {
                ctx.Response.StatusCode = 400;
                return;
            }
            object reply;
            lock (State)
            {
                if (path.EndsWith("/api/v1/player/login"))
                    reply = Login(body);
                else if (path.EndsWith("/api/v1/player/register"))
                    reply = Register(body);
                else if (path.EndsWith("/api/v1/player/check_gp_uid"))
                    reply = CheckGpUid(body);
                else
                    reply = null;
            }
            if (reply == null)
            {
                ctx.Response.StatusCode = 404;
                return;
            }
            ctx.Response.ContentType = "application/json";
            await ctx.Response.WriteAsync(JsonSerializer.Serialize(reply));
        }

        static string Text(JsonElement body, string name)
        {
            JsonElement v;
            return body.ValueKind == JsonValueKind.Object && body.TryGetProperty(name, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
        }

        object Login(JsonElement body)
        {
            PlayerState p;
            string deviceId = Text(body, "deviceId");
            if (deviceId == null || !State.PlayersByDevice.TryGetValue(deviceId, out p))
                return new { status = "not_registered" };
            string gp = Text(body, "gpUserId");
            if (!string.IsNullOrEmpty(gp))
                p.GpUserId = gp;
            return new { status = "logged_in", loginToken = State.IssueToken(p) };
        }

        /// <summary>A known device is logged in again rather than created twice.</summary>
        object Register(JsonElement body)
        {
            string deviceId = Text(body, "deviceId");
            if (string.IsNullOrEmpty(deviceId))
                return new { status = "invalid_parameter", message = "deviceId" };
            PlayerState p;
            if (!State.PlayersByDevice.TryGetValue(deviceId, out p))
                p = State.CreatePlayer(deviceId, Text(body, "locale"));
            return new { status = "registered", loginToken = State.IssueToken(p) };
        }

        object CheckGpUid(JsonElement body)
        {
            string gp = Text(body, "gpUserId");
            PlayerState p = string.IsNullOrEmpty(gp) ? null : State.PlayersByDevice.Values.FirstOrDefault(o => o.GpUserId == gp);
            if (p == null)
                return new { status = "not_found" };
            return new { status = "okay", deviceId = p.DeviceId, nickName = p.NickName, level = p.Level };
        }

        /// <summary>One binary MessagePack request in, one reply out, in order.</summary>
        async Task ServeSocket(HttpContext ctx, string token)
        {
            PlayerState player;
            lock (State)
                State.PlayersByToken.TryGetValue(token, out player);
            if (!ctx.WebSockets.IsWebSocketRequest || player == null)
            {
                ctx.Response.StatusCode = player == null ? 403 : 400;
                return;
            }
            WebSocket ws = await ctx.WebSockets.AcceptWebSocketAsync();
            byte[] buffer = new byte[64 * 1024];
            lock (State)
                player.Online++;
            try
            {
                while (ws.State == WebSocketState.Open)
                {
                    MemoryStream ms = new MemoryStream();
                    WebSocketReceiveResult r;
                    do
                    {
                        r = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), ctx.RequestAborted);
                        ms.Write(buffer, 0, r.Count);
                    } while (!r.EndOfMessage);
                    if (r.MessageType == WebSocketMessageType.Close)
                    {
                        await ws.CloseAsync(WebSocketCloseStatus.NormalClosure, null, CancellationToken.None);
                        break;
                    }
                    if (r.MessageType != WebSocketMessageType.Binary)
                        continue;
                    byte[] reply = Commands.Answer(State, player, ms.ToArray());
                    await ws.SendAsync(new ArraySegment<byte>(reply), WebSocketMessageType.Binary, true, ctx.RequestAborted);
                }
            }
            catch (Exception e) when (e is WebSocketException || e is OperationCanceledException)
            {
                // The client went away.
            }
            finally
            {
                lock (State)
                    player.Online--;
            }
        }
    }
}
