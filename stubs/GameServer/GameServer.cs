// A plain stand-in for the game server, for the tests and the start: not the server.
// A WebSocket server on 127.0.0.1 that speaks the protocol's encoding with the client's
// starting key. It answers the version check,
// refuses the hash and signature checks, keeps every request it receives, and pushes
// messages only when its caller asks. It grants nothing by itself.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace GameServer
{
    public class Server : IDisposable
    {
        // The client's starting key (CNetWork.publishkeycode); also the key the version check hands out.
        const string Key = "PLACEHOLDER_PUBLISH_KEY_32_BYTES";

        public string Version = CurrentBundleVersion.version;
        public int Port { get; }
        public string Address { get { return "ws://127.0.0.1:" + Port + "/"; } }

        readonly WebSocketServer ws;
        readonly List<string> requests = new List<string>();

        public Server(int port = 0)
        {
            if (port == 0) // the library refuses port 0: take a free one first
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            ws = new WebSocketServer(IPAddress.Loopback, port);
            ws.AddWebSocketService<Session>("/", s => s.server = this);
        }

        public void Start() { ws.Start(); }
        public void Stop() { if (ws.IsListening) ws.Stop(); }
        public void Dispose() { Stop(); }
        // A copy of every decrypted request, in the order received.
        public List<string> Requests { get { lock (requests) return new List<string>(requests); } }

        WebSocketSessionManager Sessions { get { return ws.WebSocketServices["/"].Sessions; } }
        public int Connections { get { return ws.IsListening ? Sessions.ActiveIDs.Count() : 0; } }

        // Encrypts the message and sends it to every connected client.
        public void Push(string message)
        {
            if (ws.IsListening) Sessions.Broadcast(Encrypt(message));
        }

        // Closes every connection from the server side.
        public void CloseClients()
        {
            if (!ws.IsListening) return;
            foreach (string id in Sessions.ActiveIDs.ToList()) Sessions.CloseSession(id);
        }

        // Replies to a request, or null: only the checks get an answer.
        string Answer(string request)
        {
            string[] f = request.Split(new string[] { " : " }, StringSplitOptions.None);
            if (f.Length < 3 || f[0] != "req" || f[1] != "check") return null;
            if (f[2] == "ver") return f.Length > 3 && f[3] == Version ? "check : ver : ok : " + Key : "check : ver : no";
            if (f[2] == "hash" || f[2] == "sign") return "check : " + f[2] + " : no"; // the integrity check stays in force
            return null;
        }

        void Received(Session session, string data)
        {
            string request;
            try { request = Decrypt(data); }
            catch (Exception) { return; } // not in the protocol's encoding: ignored
            lock (requests) requests.Add(request);
            string answer = Answer(request);
            if (answer != null) session.Reply(Encrypt(answer));
        }

        // The protocol's encoding, as CNetWork.AES_encrypt / AES_decrypt do it.
        static Aes Cipher()
        {
            Aes aes = Aes.Create();
            aes.KeySize = 256;
            aes.BlockSize = 128;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = Encoding.UTF8.GetBytes(Key);
            aes.IV = new byte[16];
            return aes;
        }

        static string Encrypt(string text)
        {
            using (Aes aes = Cipher())
            {
                byte[] plain = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        static string Decrypt(string base64)
        {
            using (Aes aes = Cipher())
            {
                byte[] data = Convert.FromBase64String(base64);
                return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
            }
        }

        class Session : WebSocketBehavior
        {
            internal Server server;
            internal void Reply(string data) { Send(data); }
            protected override void OnMessage(MessageEventArgs e) { if (e.IsText) server.Received(this, e.Data); }
        }
    }
}
