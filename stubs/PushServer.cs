// Stand-in for the push-notification server: a loopback HTTP listener that schedules each POSTed notification.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs
{
    public class PushServer : IDisposable
    {
        public string Url;
        public List<string> Received = new List<string>();
        private HttpListener _listener = new HttpListener();
        private int _count;

        public PushServer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _listener.Start();
            Url = "http://127.0.0.1:" + port + "/api/v1/notifications";
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    var context = _listener.GetContext();
                    string body;
                    using (var reader = new StreamReader(context.Request.InputStream))
                    {
                        body = reader.ReadToEnd();
                    }
                    int id;
                    lock (Received)
                    {
                        Received.Add(body);
                        id = ++_count;
                    }
                    Console.WriteLine("Push server: notification " + id + " scheduled: " + body);
                    byte[] answer = Encoding.UTF8.GetBytes("{\"id\":\"" + id + "\",\"recipients\":1}");
                    context.Response.ContentType = "application/json";
                    context.Response.ContentLength64 = answer.Length;
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                }
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
            {
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
