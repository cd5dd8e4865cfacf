// Stands in for the game's server: the WebSocket command registry. Each area file
// (Commands.Start.cs, ...) adds methods to the partial class Commands marked with
// [Command(WebSocketCommand.Command.X)]; they are found by reflection. A handler reads the
// request as the game's own request class and returns the game's own response object.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using GameDevWare.Serialization;

namespace GameServer
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class CommandAttribute : Attribute
    {
        public readonly int Code;

        public CommandAttribute(WebSocketCommand.Command code)
        {
            Code = (int)code;
        }
    }

    /// <summary>One request being answered: the player, its header and raw bytes.</summary>
    public class CommandContext
    {
        public ServerState State;
        public PlayerState Player;
        public GeneralWebSocketMessage Header;
        public byte[] Raw;
        public long Now;

        /// <summary>The whole request as the game's class T (the first MessagePack value).</summary>
        public T Read<T>()
        {
            return MsgPack.Deserialize<T>(new MemoryStream(Raw));
        }
    }

    public static partial class Commands
    {
        static readonly Dictionary<int, Func<CommandContext, object>> handlers = Find();

        static Dictionary<int, Func<CommandContext, object>> Find()
        {
            Dictionary<int, Func<CommandContext, object>> found = new Dictionary<int, Func<CommandContext, object>>();
            foreach (MethodInfo m in typeof(Commands).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                foreach (CommandAttribute a in m.GetCustomAttributes<CommandAttribute>())
                    found.Add(a.Code, (Func<CommandContext, object>)Delegate.CreateDelegate(typeof(Func<CommandContext, object>), m));
            return found;
        }

        /// <summary>
        /// Answers one binary message: the reply's map is the response's fields plus the header
        /// (command, wsMessageId, sendTime echoed; status "okay" unless the handler set one).
        /// An unknown command gets a DefaultResponse with status "error" and no message.
        /// </summary>
        public static byte[] Answer(ServerState state, PlayerState player, byte[] raw)
        {
            CommandContext c = new CommandContext { State = state, Player = player, Raw = raw, Now = ServerState.Now() };
            c.Header = c.Read<GeneralWebSocketMessage>();
            Func<CommandContext, object> handler;
            object body;
            lock (state)
            {
                state.Settle(player, c.Now);
                try
                {
                    body = handlers.TryGetValue(c.Header.command, out handler) ? handler(c) : new DefaultResponse { status = "error" };
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("GameServer: command " + c.Header.command + " failed: " + e);
                    body = new DefaultResponse { status = "error" };
                }
            }
            DefaultResponse d = body as DefaultResponse;
            string status = d != null && d.status != null ? d.status : "okay";
            Console.WriteLine("GameServer: player " + player.Id + ": " + (WebSocketCommand.Command)c.Header.command + " " + status);
            return Encode(body, c.Header, status);
        }

        static byte[] Encode(object body, GeneralWebSocketMessage header, string status)
        {
            MemoryStream ms = new MemoryStream();
            MsgPack.Serialize(body, ms);
            ms.Position = 0;
            Dictionary<string, object> map = MsgPack.Deserialize<Dictionary<string, object>>(ms);
            map["command"] = header.command;
            map["wsMessageId"] = header.wsMessageId;
            map["sendTime"] = header.sendTime;
            map["status"] = status;
            if (!map.ContainsKey("message"))
                map["message"] = null;
            ms = new MemoryStream();
            MsgPack.Serialize(map, ms);
            return ms.ToArray();
        }
    }
}
