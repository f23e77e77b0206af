// Stand-in for Unity's legacy networking (Network, NetworkView, NetworkPlayer, RPCMode, [RPC]):
// a plain transport over TCP on the loopback address. Clients talk to the server alone; the server
// relays what is meant for other clients. Each socket has a reader thread; what arrives is handled
// on the main thread, once a frame (Loop.Poll). An RPC reaches every script, on an active object
// with a NetworkView, that has an [RPC] method of that name (there are no view ids).
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public enum NetworkConnectionError
    {
        NoError = 0, ConnectionFailed = 15, AlreadyConnectedToServer = 16, TooManyConnectedPlayers = 18,
        InvalidPassword = 23, AlreadyConnectedToAnotherServer = -1, CreateSocketOrThreadFailure = -2,
        IncorrectParameters = -3, EmptyConnectTarget = -4
    }

    public enum NetworkDisconnection { LostConnection = 20, Disconnected = 19 }

    public enum RPCMode { Server = 0, Others = 1, OthersBuffered = 5, All = 2, AllBuffered = 6 }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RPCAttribute : Attribute { }

    public struct NetworkPlayer : IEquatable<NetworkPlayer>
    {
        internal readonly int index;
        internal NetworkPlayer(int index) { this.index = index; }
        public override string ToString() { return index.ToString(CultureInfo.InvariantCulture); }
        public bool Equals(NetworkPlayer other) { return index == other.index; }
        public override bool Equals(object other) { return other is NetworkPlayer && Equals((NetworkPlayer)other); }
        public override int GetHashCode() { return index; }
        public static bool operator ==(NetworkPlayer a, NetworkPlayer b) { return a.index == b.index; }
        public static bool operator !=(NetworkPlayer a, NetworkPlayer b) { return a.index != b.index; }
    }

    public class NetworkView : Behaviour
    {
        public void RPC(string name, RPCMode mode, params object[] args)
        {
            bool buffer = mode == RPCMode.OthersBuffered || mode == RPCMode.AllBuffered;
            bool here = mode == RPCMode.All || mode == RPCMode.AllBuffered;
            Network.Send(name, mode == RPCMode.Server ? 0 : Network.Everyone, buffer, here, args);
        }

        public void RPC(string name, NetworkPlayer target, params object[] args)
        {
            Network.Send(name, target.index, false, false, args);
        }
    }

    public static class Network
    {
        internal const int Everyone = -1;
        const int Unassigned = -1;
        enum Kind : byte { Hello = 1, Welcome, Refuse, Ping, Pong, Rpc, Bye }

        sealed class Peer
        {
            public readonly TcpClient tcp;
            public readonly NetworkStream stream;
            public int id;
            public bool announced;
            readonly Queue<double> rtts = new Queue<double>();

            public Peer(TcpClient tcp) { this.tcp = tcp; tcp.NoDelay = true; stream = tcp.GetStream(); }

            public void Send(byte[] frame)
            {
                lock (this) { try { stream.Write(frame, 0, frame.Length); } catch (Exception) { } }
            }

            public void Leave()
            {
                Send(Frame(Kind.Bye));
                try { tcp.Client.Shutdown(SocketShutdown.Send); } catch (Exception) { }
            }

            public void Close() { try { tcp.Close(); } catch (Exception) { } }

            public void Measured(long sent)
            {
                double ms = (System.Diagnostics.Stopwatch.GetTimestamp() - sent) * 1000.0 / System.Diagnostics.Stopwatch.Frequency;
                lock (rtts) { rtts.Enqueue(ms); if (rtts.Count > 10) rtts.Dequeue(); }
            }

            public int AveragePing { get { lock (rtts) return rtts.Count == 0 ? -1 : (int)Math.Round(rtts.Average()); } }
        }

        static readonly object gate = new object();
        static readonly ConcurrentQueue<KeyValuePair<int, Action>> inbox = new ConcurrentQueue<KeyValuePair<int, Action>>();
        static readonly Dictionary<int, Peer> clients = new Dictionary<int, Peer>();
        static readonly List<KeyValuePair<int, byte[]>> buffered = new List<KeyValuePair<int, byte[]>>();
        static readonly List<KeyValuePair<int, Object>> spawned = new List<KeyValuePair<int, Object>>();
        static readonly System.Diagnostics.Stopwatch pingClock = System.Diagnostics.Stopwatch.StartNew();
        static TcpListener listener;
        static Peer server;
        static int session, nextId, maxConnections, me = Unassigned;
        static bool serving, connecting, connected;

        static Network()
        {
            Loop.Poll += Pump;
            AppDomain.CurrentDomain.ProcessExit += (s, e) => Shut();
        }

        public static bool isServer { get { return serving; } }
        public static bool isClient { get { return connected; } }
        public static NetworkPlayer player { get { return new NetworkPlayer(me); } }

        /// <summary>The password a client must give to connect to this server; empty lets any in.</summary>
        public static string incomingPassword { get { return incoming; } set { incoming = value ?? ""; } }
        static string incoming = "";

        /// <summary>
        /// The useNat argument is never read; in Unity, passing true makes the server use NAT
        /// punchthrough.
        /// </summary>
        public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
        {
            if (serving || connecting || connected) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
            if (connections < 0 || listenPort < 0 || listenPort > 65535) return NetworkConnectionError.IncorrectParameters;
            TcpListener l = new TcpListener(IPAddress.Loopback, listenPort);
            try { l.Start(); }
            catch (SocketException)
            {
                Debug.LogError("Failed to initialize network interface. Is the listen port already in use?");
                return NetworkConnectionError.CreateSocketOrThreadFailure;
            }
            int s;
            lock (gate) { s = ++session; listener = l; serving = true; maxConnections = connections; nextId = 1; me = 0; }
            Start("Network accept", () => Accept(l, s));
            Post(s, () => Announce("OnServerInitialized", null));
            return NetworkConnectionError.NoError;
        }

        public static NetworkConnectionError Connect(string IP, int remotePort)
        {
            return Connect(IP, remotePort, "");
        }

        public static NetworkConnectionError Connect(string IP, int remotePort, string password)
        {
            if (serving || connecting || connected) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
            if (string.IsNullOrEmpty(IP)) return NetworkConnectionError.EmptyConnectTarget;
            if (remotePort <= 0 || remotePort > 65535) return NetworkConnectionError.IncorrectParameters;
            int s;
            lock (gate) { s = ++session; connecting = true; }
            Start("Network client", () => RunClient(IP, remotePort, password ?? "", s));
            return NetworkConnectionError.NoError;
        }

        public static void Disconnect()
        {
            if (Shut()) Post(-1, () => Announce("OnDisconnectedFromServer", NetworkDisconnection.Disconnected));
        }

        public static int GetAveragePing(NetworkPlayer target)
        {
            Peer peer = null;
            lock (gate)
            {
                if (serving) clients.TryGetValue(target.index, out peer);
                else if (connected && target.index == 0) peer = server;
            }
            return peer == null ? -1 : peer.AveragePing;
        }

        public static void RemoveRPCs(NetworkPlayer playerID)
        {
            buffered.RemoveAll(b => b.Key == playerID.index);
        }

        /// <summary>
        /// Only objects that this process made through Network.Instantiate are found, each keyed by
        /// the player id this process had when it made it, and they are destroyed here alone; Unity
        /// destroys that player's network-instantiated objects on every peer.
        /// </summary>
        public static void DestroyPlayerObjects(NetworkPlayer playerID)
        {
            foreach (KeyValuePair<int, Object> s in spawned.Where(s => s.Key == playerID.index).ToList())
            {
                spawned.Remove(s);
                if (s.Value) Object.Destroy(s.Value is Component ? ((Component)s.Value).gameObject : s.Value);
            }
        }

        /// <summary>
        /// The object is only instantiated in this process and recorded under the caller's player,
        /// and the group argument is ignored; no other peer gets it, whereas Unity sends a buffered
        /// instantiation to every peer.
        /// </summary>
        public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
        {
            if (!serving && !connected)
            {
                Debug.LogError("Failed Network.Instantiate because we are not connected.");
                return null;
            }
            Object made = Object.Instantiate(prefab, position, rotation);
            spawned.Add(new KeyValuePair<int, Object>(me, made));
            return made;
        }

        internal static void Send(string name, int to, bool buffer, bool here, object[] args)
        {
            if (!serving && !connected)
            {
                Debug.LogError("Can't send RPC function '" + name + "' since no connection was started");
                return;
            }
            args = args ?? new object[0];
            byte[] frame;
            try { frame = RpcFrame(me, to, buffer, name, args); }
            catch (ArgumentException e) { Debug.LogError(e.Message); return; }
            if (to == me) { Deliver(name, args); return; }
            if (serving)
            {
                foreach (Peer c in Targets(to, me)) c.Send(frame);
                if (buffer) buffered.Add(new KeyValuePair<int, byte[]>(me, frame));
            }
            else server.Send(frame);
            if (here) Deliver(name, args);
        }

        static bool Shut()
        {
            List<Peer> peers;
            bool was;
            lock (gate)
            {
                was = serving || connected;
                session++;
                if (listener != null) listener.Stop();
                listener = null;
                peers = clients.Values.ToList();
                if (server != null) peers.Add(server);
                clients.Clear();
                server = null;
                serving = connecting = connected = false;
                me = Unassigned;
                buffered.Clear();
                spawned.Clear();
            }
            foreach (Peer p in peers) p.Leave();
            return was;
        }

        static void Start(string name, ThreadStart run)
        {
            new Thread(run) { IsBackground = true, Name = name }.Start();
        }

        static void Post(int s, Action action)
        {
            inbox.Enqueue(new KeyValuePair<int, Action>(s, action));
        }

        static void Pump()
        {
            if (pingClock.ElapsedMilliseconds >= 1000)
            {
                pingClock.Restart();
                List<Peer> peers;
                lock (gate) peers = server != null ? new List<Peer> { server } : clients.Values.ToList();
                foreach (Peer p in peers) p.Send(Ping());
            }
            KeyValuePair<int, Action> item;
            for (int n = inbox.Count; n > 0 && inbox.TryDequeue(out item); n--)
            {
                if (item.Key != -1 && item.Key != session) continue;
                try { item.Value(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        static void Announce(string message, object arg)
        {
            foreach (GameObject go in GameObject.Live.ToList())
                if (go) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }

        static void Accept(TcpListener l, int s)
        {
            while (true)
            {
                TcpClient tcp;
                try { tcp = l.AcceptTcpClient(); }
                catch (Exception) { return; }
                Peer p;
                try { p = new Peer(tcp); }
                catch (Exception) { tcp.Close(); continue; }
                Start("Network server reader", () => ServeClient(p, s));
            }
        }

        static void ServeClient(Peer p, int s)
        {
            bool pinged = false, refused = false;
            try
            {
                for (BinaryReader r; (r = Receive(p.stream)) != null; )
                {
                    Kind kind = (Kind)r.ReadByte();
                    if (kind == Kind.Bye) break;
                    if (kind == Kind.Ping) p.Send(Frame(Kind.Pong, w => w.Write(r.ReadInt64())));
                    else if (refused) continue;
                    else if (kind == Kind.Hello && p.id == 0)
                    {
                        string password = r.ReadString();
                        NetworkConnectionError refusal = NetworkConnectionError.NoError;
                        lock (gate)
                        {
                            if (s != session) refusal = NetworkConnectionError.ConnectionFailed;
                            else if (password != incoming) refusal = NetworkConnectionError.InvalidPassword;
                            else if (clients.Count >= maxConnections) refusal = NetworkConnectionError.TooManyConnectedPlayers;
                            else { p.id = nextId++; clients[p.id] = p; }
                        }
                        if (refusal != NetworkConnectionError.NoError)
                        {
                            refused = true;
                            p.Send(Frame(Kind.Refuse, w => w.Write((int)refusal)));
                            p.Leave();
                            continue;
                        }
                        p.Send(Ping());
                        p.Send(Frame(Kind.Welcome, w => w.Write(p.id)));
                    }
                    else if (kind == Kind.Pong && p.id > 0)
                    {
                        p.Measured(r.ReadInt64());
                        if (!pinged) Post(s, () => Join(p));
                        pinged = true;
                    }
                    else if (kind == Kind.Rpc && p.id > 0)
                    {
                        r.ReadInt32();
                        int to = r.ReadInt32();
                        bool buffer = r.ReadBoolean();
                        string name = r.ReadString();
                        object[] args = ReadArgs(r);
                        Post(s, () => Route(p.id, to, buffer, name, args));
                    }
                }
            }
            catch (Exception) { }
            bool gone;
            lock (gate)
            {
                Peer q;
                gone = p.id > 0 && clients.TryGetValue(p.id, out q) && q == p;
                if (gone) clients.Remove(p.id);
            }
            p.Close();
            if (gone) Post(s, () => { if (p.announced) Announce("OnPlayerDisconnected", new NetworkPlayer(p.id)); });
        }

        static void Join(Peer p)
        {
            lock (gate) if (!clients.ContainsKey(p.id)) return;
            p.announced = true;
            foreach (KeyValuePair<int, byte[]> b in buffered) p.Send(b.Value);
            Announce("OnPlayerConnected", new NetworkPlayer(p.id));
        }

        static void Route(int from, int to, bool buffer, string name, object[] args)
        {
            if (to != 0)
            {
                byte[] frame = RpcFrame(from, to, buffer, name, args);
                foreach (Peer c in Targets(to, from)) c.Send(frame);
                if (to == Everyone && buffer) buffered.Add(new KeyValuePair<int, byte[]>(from, frame));
            }
            if (to == 0 || to == Everyone) Deliver(name, args);
        }

        static List<Peer> Targets(int to, int except)
        {
            lock (gate) return clients.Values.Where(c => c.announced && c.id != except && (to == Everyone || c.id == to)).ToList();
        }

        static void RunClient(string ip, int port, string password, int s)
        {
            Peer p;
            try { p = new Peer(new TcpClient(ip, port)); }
            catch (Exception)
            {
                Post(s, () => Failed(NetworkConnectionError.ConnectionFailed));
                return;
            }
            lock (gate)
            {
                if (s != session) { p.Close(); return; }
                server = p;
            }
            p.Send(Ping());
            p.Send(Frame(Kind.Hello, w => w.Write(password)));
            bool welcomed = false, refused = false, bye = false;
            try
            {
                for (BinaryReader r; (r = Receive(p.stream)) != null; )
                {
                    Kind kind = (Kind)r.ReadByte();
                    if (kind == Kind.Bye) { bye = true; break; }
                    if (kind == Kind.Ping) p.Send(Frame(Kind.Pong, w => w.Write(r.ReadInt64())));
                    else if (kind == Kind.Pong) p.Measured(r.ReadInt64());
                    else if (kind == Kind.Welcome)
                    {
                        int id = r.ReadInt32();
                        welcomed = true;
                        Post(s, () => Welcomed(id));
                    }
                    else if (kind == Kind.Refuse)
                    {
                        NetworkConnectionError error = (NetworkConnectionError)r.ReadInt32();
                        refused = true;
                        Post(s, () => Failed(error));
                        break;
                    }
                    else if (kind == Kind.Rpc)
                    {
                        r.ReadInt32();
                        r.ReadInt32();
                        r.ReadBoolean();
                        string name = r.ReadString();
                        object[] args = ReadArgs(r);
                        Post(s, () => Deliver(name, args));
                    }
                }
            }
            catch (Exception) { }
            p.Close();
            if (refused) return;
            if (!welcomed) Post(s, () => Failed(NetworkConnectionError.ConnectionFailed));
            else Post(s, () => Lost(bye ? NetworkDisconnection.Disconnected : NetworkDisconnection.LostConnection));
        }

        static void Welcomed(int id)
        {
            lock (gate) { connecting = false; connected = true; me = id; }
            Announce("OnConnectedToServer", null);
        }

        static void Failed(NetworkConnectionError error)
        {
            lock (gate) { connecting = false; server = null; }
            Announce("OnFailedToConnect", error);
        }

        static void Lost(NetworkDisconnection reason)
        {
            lock (gate) { connected = false; server = null; me = Unassigned; session++; }
            Announce("OnDisconnectedFromServer", reason);
        }

        static void Deliver(string name, object[] args)
        {
            List<GameObject> views = GameObject.Live.Where(go => go && go.activeInHierarchy && go.GetComponent<NetworkView>() != null).ToList();
            bool found = false;
            foreach (GameObject go in views)
            {
                if (!go) continue;
                foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
                {
                    MethodInfo method = script ? FindRpc(script.GetType(), name) : null;
                    if (method == null) continue;
                    found = true;
                    object[] call = Fit(method, args);
                    if (call == null)
                    {
                        Debug.LogError("Sending RPC '" + name + "' failed because the supplied parameters (" +
                            string.Join(", ", args.Select(a => a == null ? "null" : a.GetType().Name)) +
                            ") don't match the rpc declaration " + method.DeclaringType.Name + "." + method.Name + "(" +
                            string.Join(", ", method.GetParameters().Select(p => p.ParameterType.Name)) + ")");
                        continue;
                    }
                    try { method.Invoke(script, call); }
                    catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                }
            }
            if (!found)
                Debug.LogError("RPC call failed because the function '" + name + "' does not exist in any script attached to " +
                    (views.Count == 0 ? "any object with a NetworkView" : string.Join(", ", views.Select(v => "'" + v.name + "'"))));
        }

        static MethodInfo FindRpc(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.IsDefined(typeof(RPCAttribute), false)) return m;
            return null;
        }

        static object[] Fit(MethodInfo method, object[] args)
        {
            ParameterInfo[] ps = method.GetParameters();
            if (ps.Length != args.Length) return null;
            object[] call = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                Type t = ps[i].ParameterType;
                object a = args[i];
                if (a == null ? !t.IsValueType : t.IsInstanceOfType(a)) call[i] = a;
                else if (a is IConvertible && (t.IsPrimitive || t.IsEnum || t == typeof(string)))
                {
                    try { call[i] = t.IsEnum ? Enum.ToObject(t, a) : Convert.ChangeType(a, t, CultureInfo.InvariantCulture); }
                    catch (Exception) { return null; }
                }
                else return null;
            }
            return call;
        }

        static byte[] Ping()
        {
            return Frame(Kind.Ping, w => w.Write(System.Diagnostics.Stopwatch.GetTimestamp()));
        }

        static byte[] Frame(Kind kind, Action<BinaryWriter> body = null)
        {
            MemoryStream m = new MemoryStream();
            BinaryWriter w = new BinaryWriter(m);
            w.Write(0);
            w.Write((byte)kind);
            if (body != null) body(w);
            w.Flush();
            byte[] frame = m.ToArray();
            BinaryPrimitives.WriteInt32LittleEndian(frame, frame.Length - 4);
            return frame;
        }

        static BinaryReader Receive(NetworkStream stream)
        {
            byte[] head = new byte[4];
            int got = 0;
            while (got < 4)
            {
                int n = stream.Read(head, got, 4 - got);
                if (n == 0) return null;
                got += n;
            }
            int length = BinaryPrimitives.ReadInt32LittleEndian(head);
            if (length <= 0) throw new InvalidDataException("bad frame length " + length);
            byte[] body = new byte[length];
            stream.ReadExactly(body, 0, length);
            return new BinaryReader(new MemoryStream(body));
        }

        static byte[] RpcFrame(int from, int to, bool buffer, string name, object[] args)
        {
            return Frame(Kind.Rpc, w =>
            {
                w.Write(from);
                w.Write(to);
                w.Write(buffer);
                w.Write(name);
                w.Write(args.Length);
                foreach (object a in args) WriteArg(w, a, name);
            });
        }

        static void WriteArg(BinaryWriter w, object a, string name)
        {
            if (a == null) w.Write((byte)0);
            else if (a is int) { w.Write((byte)1); w.Write((int)a); }
            else if (a is float) { w.Write((byte)2); w.Write((float)a); }
            else if (a is string) { w.Write((byte)3); w.Write((string)a); }
            else if (a is byte[]) { w.Write((byte)4); w.Write(((byte[])a).Length); w.Write((byte[])a); }
            else if (a is bool) { w.Write((byte)5); w.Write((bool)a); }
            else if (a is NetworkPlayer) { w.Write((byte)6); w.Write(((NetworkPlayer)a).index); }
            else if (a is Vector3) { Vector3 v = (Vector3)a; w.Write((byte)7); w.Write(v.x); w.Write(v.y); w.Write(v.z); }
            else if (a is Quaternion) { Quaternion q = (Quaternion)a; w.Write((byte)8); w.Write(q.x); w.Write(q.y); w.Write(q.z); w.Write(q.w); }
            else throw new ArgumentException("Sending RPC '" + name + "' failed: parameters of type " + a.GetType().Name + " can't be sent");
        }

        static object[] ReadArgs(BinaryReader r)
        {
            object[] args = new object[r.ReadInt32()];
            for (int i = 0; i < args.Length; i++)
            {
                switch (r.ReadByte())
                {
                    case 0: args[i] = null; break;
                    case 1: args[i] = r.ReadInt32(); break;
                    case 2: args[i] = r.ReadSingle(); break;
                    case 3: args[i] = r.ReadString(); break;
                    case 4: args[i] = r.ReadBytes(r.ReadInt32()); break;
                    case 5: args[i] = r.ReadBoolean(); break;
                    case 6: args[i] = new NetworkPlayer(r.ReadInt32()); break;
                    case 7: args[i] = new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle()); break;
                    case 8: args[i] = new Quaternion(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle()); break;
                    default: throw new InvalidDataException("unknown RPC argument type");
                }
            }
            return args;
        }
    }
}
