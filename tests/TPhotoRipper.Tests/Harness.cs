using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// One UI thread at a time, as in the program.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TPhotoRipper.Tests
{
    /// <summary>
    /// Runs a test the way the program hosts the download library: on an STA thread with a
    /// WindowsFormsSynchronizationContext, pumping messages while it waits.
    /// </summary>
    static class UIThread
    {
        // Mono's WindowsFormsSynchronizationContext posts to the thread that first created one,
        // so every test runs on this one thread.
        private static BlockingCollection<ThreadStart> _bodies = new BlockingCollection<ThreadStart>();

        static UIThread()
        {
            Thread thread = new Thread(delegate ()
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                foreach (ThreadStart body in _bodies.GetConsumingEnumerable())
                    body();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        public static void Run(ThreadStart body)
        {
            Exception error = null;
            ManualResetEvent done = new ManualResetEvent(false);
            _bodies.Add(delegate
            {
                try
                {
                    body();
                }
                catch (Exception e)
                {
                    error = e;
                }
                done.Set();
            });

            Assert.True(done.WaitOne(60000), "The test's UI thread did not end.");
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        public static bool WaitFor(Func<bool> done)
        {
            int start = Environment.TickCount;
            while (done() == false && Environment.TickCount - start < 15000)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return done();
        }

        public static string NewFolder()
        {
            return Path.Combine(Path.GetTempPath(), "TPhotoRipper.Tests", Guid.NewGuid().ToString("N"));
        }
    }

    /// <summary>
    /// A web server on 127.0.0.1: Files by path, 404 for the rest. A path starting with /slow
    /// sends half its file, then waits for Gate. With RequireBasic, a request without an
    /// Authorization header is asked for Basic authentication.
    /// </summary>
    class TestServer : IDisposable
    {
        private HttpListener _listener = new HttpListener();

        public Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        public List<NameValueCollection> Requests = new List<NameValueCollection>();
        public ManualResetEvent Gate = new ManualResetEvent(false);
        public bool RequireBasic;
        public string Url;

        public TestServer()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();

            _listener.Prefixes.Add(Url);
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        private void Listen()
        {
            try
            {
                while (true)
                {
                    HttpListenerContext context = _listener.GetContext();
                    ThreadPool.QueueUserWorkItem(delegate { Serve(context); });
                }
            }
            catch (Exception)
            {
                // The listener was stopped.
            }
        }

        private void Serve(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            lock (Requests)
                Requests.Add(new NameValueCollection(context.Request.Headers));

            byte[] data;
            try
            {
                if (RequireBasic && context.Request.Headers["Authorization"] == null)
                {
                    context.Response.StatusCode = 401;
                    context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"photos\"");
                }
                else if (Files.TryGetValue(path, out data))
                {
                    context.Response.ContentLength64 = data.Length;
                    int half = path.StartsWith("/slow") ? data.Length / 2 : data.Length;
                    context.Response.OutputStream.Write(data, 0, half);
                    if (half < data.Length)
                    {
                        context.Response.OutputStream.Flush();
                        Gate.WaitOne(15000);
                        context.Response.OutputStream.Write(data, half, data.Length - half);
                    }
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                context.Response.Close();
            }
            catch (Exception)
            {
                // The client went away, as a cancelled download does.
            }
        }

        public void Dispose()
        {
            Gate.Set();
            _listener.Close();
        }
    }
}
