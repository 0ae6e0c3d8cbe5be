/*
 * A base class moves each test into a new temporary current folder and writes configuration files
 * there. A fixture runs a local XML-RPC ticket server for the trac collection. TracServer starts a
 * Python process, waits until its port accepts connections, and keeps each line the process writes
 * to standard error, which the tests count as requests.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Xml.Serialization;

using Codice.Client.Extension;
using Xunit;

// The tests change the current folder, where TracExtension reads its configuration.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs each test in a new current folder.
    /// </summary>
    public abstract class InTempFolder : IDisposable
    {
        /// <summary>
        /// Read by the field initializer, before the constructor below changes the folder.
        /// </summary>
        readonly string mPrevious = Environment.CurrentDirectory;

        protected InTempFolder()
        {
            Environment.CurrentDirectory = Directory.CreateDirectory(
                Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        }

        /// <summary>
        /// Switches back first, since Windows will not delete a folder that is a process's current
        /// directory; the delete then removes whatever the test saved.
        /// </summary>
        public void Dispose()
        {
            string folder = Environment.CurrentDirectory;
            Environment.CurrentDirectory = mPrevious;
            Directory.Delete(folder, true);
        }

        protected static void SaveConfig(object config)
        {
            // Serializes with the object's own type, so an entry gives the single form and
            // Multiple's result the multiple form.
            using (StreamWriter writer = new StreamWriter(TracExtension.Configfile))
                new XmlSerializer(config.GetType()).Serialize(writer, config);
        }

        protected static TracExtensionConfiguration Entry(
            string repositories, string prefix, string xmlRpcUrl, string password)
        {
            // Every entry uses the server's user name; only the password varies, so a test can
            // pass a wrong one.
            return new TracExtensionConfiguration {
                RepositoryName = repositories, BranchPrefix = prefix,
                XmlRpcUrl = xmlRpcUrl, User = TracServer.User, Password = password };
        }

        protected static TracExtensionMultipleConfiguration Multiple(params TracExtensionConfiguration[] entries)
        {
            return new TracExtensionMultipleConfiguration { ConfigurationEntries = entries };
        }
    }

    /// <summary>
    /// stubs/tracd.py serving stubs/tickets.json on a free loopback port.
    /// </summary>
    public class TracServer : IDisposable
    {
        public const string User = "joe";
        public const string Password = "secret";
        public readonly string Url;
        public readonly List<string> Requests = new List<string>();
        readonly Process mProcess;

        public TracServer()
        {
            int port = FreePort();
            Url = "http://127.0.0.1:" + port;
            // Runs from the test output folder, where tracd.py and tickets.json must sit; the
            // credentials go as user:password.
            mProcess = Process.Start(new ProcessStartInfo(
                "python3", string.Format("tracd.py {0} tickets.json {1}:{2}", port, User, Password)) {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false, RedirectStandardError = true });
            mProcess.ErrorDataReceived += (sender, e) => Requests.Add(e.Data);
            mProcess.BeginErrorReadLine();
            // Polls up to 100 times, 100 ms apart (about ten seconds in all) until a connection
            // succeeds.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    new TcpClient("127.0.0.1", port).Close();
                    return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new Exception("tracd.py did not start");
        }

        public static int FreePort()
        {
            // Port 0 makes the system pick an unused loopback port, which is released at once so
            // the Python process can bind it.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            mProcess.Kill();
        }
    }

    /// <summary>
    /// xUnit builds one TracServer for every class in the trac collection, passes it to their
    /// constructors, and disposes of it after the last one.
    /// </summary>
    [CollectionDefinition("trac")]
    public class TracCollection : ICollectionFixture<TracServer>
    {
    }
}
