/*
 * Serves in-memory files over HTTP on the loopback address. Publish replaces what is served, and a
 * background thread answers each request from the dictionary until Dispose closes the listener.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Linq;
using System.Xml.Linq;
using Ionic.Zip;

namespace ConfigGen.Tests
{
    /// <summary>An update site on 127.0.0.1 serving upgrade.xml and core.zip.</summary>
    sealed class UpdateSite : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
        public readonly string Url;

        public UpdateSite()
        {
            // Port 0 lets the system pick a free port, and the probe is stopped so that
            // HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>Serves the shipped upgrade.xml with another Version, UpdateType and UpdateSiteUrl, and a core.zip holding 说明.txt.</summary>
        public void Publish(string version, string updateType, bool withZip = true)
        {
            var upgrade = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "upgrade.xml"));
            upgrade.Root.Element("Version").Value = version;
            upgrade.Root.Element("UpdateType").Value = updateType;
            upgrade.Descendants("UpdateSiteUrl").Single().Value = Url;
            files["/upgrade.xml"] = Encoding.UTF8.GetBytes(upgrade.ToString());
            // Removed first, so a publish without a zip leaves core.zip answering 404.
            files.Remove("/core.zip");
            if (withZip)
            {
                // The entry name is Chinese, so with AsNecessary DotNetZip stores it in gb2312
                // rather than the default IBM437.
                using (var zip = new ZipFile { AlternateEncoding = Encoding.GetEncoding("gb2312"), AlternateEncodingUsage = ZipOption.AsNecessary })
                using (var ms = new MemoryStream())
                {
                    // The entry's content is the version string.
                    zip.AddEntry("说明.txt", version);
                    zip.Save(ms);
                    files["/core.zip"] = ms.ToArray();
                }
            }
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                // GetContext throws once Dispose closes the listener, which ends this thread.
                try { context = listener.GetContext(); } catch { return; }
                byte[] body;
                // An unknown path gets 404 with an empty body.
                context.Response.StatusCode = files.TryGetValue(context.Request.Url.AbsolutePath, out body) ? 200 : 404;
                if (body != null) context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
