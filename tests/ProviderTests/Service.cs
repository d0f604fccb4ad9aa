using System.Net;
using System.Net.Sockets;
using CaoProv.PELVITIA.SYNOTO;
using ORiN2.ManagedCaoProvBase;
using Xunit;

// The provider serialises its requests on one static lock and keeps one static certificate flag,
// so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ProviderTests
{
    /// <summary>
    /// The server stand-in, started once on a free loopback port, and the engine's calls that
    /// connect a controller and add an extension to it.
    /// </summary>
    internal static class Service
    {
        internal const string DataLakeCredentials = "TenantID=t1;UserID=user1;Password=pass1;APIKey=KEY1";
        internal static readonly int Port = FreePort();
        internal static readonly SynotoServer.Server Server = new SynotoServer.Server(Port, "AC123", "user1", "pass1", "KEY1");

        static Service()
        {
            Server.Start();
        }

        internal static string Url { get { return "http://127.0.0.1:" + Port; } }

        internal static string LastRequest { get { return Server.Requests[Server.Requests.Count - 1]; } }

        internal static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        internal static CaoManagedProvExtensionBase Extension(string extensionOption, string controllerOption = null)
        {
            var controller = new CaoManagedProvController();
            controller.Connect("test", controllerOption ?? "BaseURL=" + Url);
            return controller.AddExtension("ext", extensionOption);
        }

        internal static CaoManagedProvExtensionBase Csv()
        {
            return Extension("APIType=0;TenantID=t1;UserName=user1;Password=pass1");
        }

        /// <summary>APIType 1 (JSON) or 100 (JSON EDGE); the port goes in the extension's option.</summary>
        internal static CaoManagedProvExtensionBase Json(int apiType, string accessCode = "AC123")
        {
            return Extension(string.Format("APIType={0};AccessCode={1};Port={2}", apiType, accessCode, Port), "BaseURL=http://127.0.0.1");
        }

        /// <summary>APIType 2 (NoSQL) or 3 (RDB).</summary>
        internal static CaoManagedProvExtensionBase DataLake(int apiType, string credentials = DataLakeCredentials)
        {
            return Extension("APIType=" + apiType + ";" + credentials);
        }
    }
}
