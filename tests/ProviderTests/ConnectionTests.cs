/*
 * Checks that provider calls reach the test service and bring its failures back intact. A refused
 * access code or API key surfaces as an HttpListenerException carrying the server's status and
 * message. A proxy option routes a request for a host that does not resolve through the local
 * service. A self-signed TLS endpoint is refused until Insecure=true is given. Chain flattens
 * nested and aggregate exceptions so the certificate failure can be found whatever wraps it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Xunit;

namespace ProviderTests
{
    /// <summary>What reaches the service: refusals, the proxy option and the certificate check.</summary>
    public class ConnectionTests
    {
        [Fact]
        public void RefusedRequestCarriesTheServersStatusAndBody()
        {
            // The JSON manager and the DataLake manager are each given a wrong secret, and both
            // must copy the server's status into ErrorCode and its body text into Message.
            var json = Assert.Throws<HttpListenerException>(() =>
                Service.Json(1, "wrong").Execute("RegistJSON", new object[] { "refused", "{}" }));
            Assert.Equal(401, json.ErrorCode);
            Assert.Equal("access code refused", json.Message);

            var dataLake = Assert.Throws<HttpListenerException>(() =>
                Service.DataLake(2, "TenantID=t1;UserID=user1;Password=pass1;APIKey=wrong").Execute("RetrieveDataCount", new object[] { "refused", "" }));
            Assert.Equal(401, dataLake.ErrorCode);
            Assert.Equal("credentials or API key refused", dataLake.Message);
        }

        [Fact]
        public void ProxyOptionReachesTheServiceWhenTheHostDoesNotResolve()
        {
            // The base host cannot be resolved, so the calls below can only succeed if ProxyServer
            // and ProxyPort send them to the local service on Service.Port.
            var extension = Service.Extension("APIType=2;" + Service.DataLakeCredentials,
                "BaseURL=http://synoto.invalid;ProxyServer=127.0.0.1;ProxyPort=" + Service.Port);
            extension.Execute("RegistJSON", new object[] { "proxied", "{\"n\":1}" });
            // A count of 1 shows that the registration just above went through the proxy to the
            // same service.
            Assert.Equal(1, extension.Execute("RetrieveDataCount", new object[] { "proxied", "" }));
        }

        [Fact]
        public void SelfSignedCertificateIsRefusedUnlessInsecure()
        {
            using (var tls = new TlsListener("7"))
            {
                string controller = "BaseURL=https://127.0.0.1:" + tls.Port;
                var count = new object[] { "secure", "" };
                // Record.Exception returns null when nothing is thrown, and Chain then yields an
                // empty sequence, so the NotNull check fails cleanly instead of throwing a null
                // reference.
                Exception refused = Record.Exception(() => Service.Extension("APIType=2;" + Service.DataLakeCredentials, controller).Execute("RetrieveDataCount", count));
                // Under Mono the provider's exception arrives wrapped in the TLS stack's own.
                Exception synoto = Chain(refused).FirstOrDefault(e => e.GetType().Name == "SynotoException");
                Assert.NotNull(synoto);
                Assert.Equal(unchecked((int)0x80100002), synoto.HResult);
                Assert.Equal("The server certificate's chain could not be verified.", synoto.Message);

                // The same controller string plus Insecure=true must pass the handshake, and the
                // listener's body "7" comes back as the count.
                Assert.Equal(7, Service.Extension("APIType=2;" + Service.DataLakeCredentials, controller + ";Insecure=true").Execute("RetrieveDataCount", count));
            }
        }

        /// <summary>
        /// Walks an exception tree depth first with the outer exception first, so a TLS exception
        /// wrapping the provider's yields both, outer first.
        /// </summary>
        private static IEnumerable<Exception> Chain(Exception exception)
        {
            if (exception == null)
                return Enumerable.Empty<Exception>();
            // An AggregateException contributes all of its InnerExceptions; any other exception
            // contributes its single InnerException, and a null one is dropped.
            var inner = exception is AggregateException ? ((AggregateException)exception).InnerExceptions : new[] { exception.InnerException }.Where(e => e != null);
            return new[] { exception }.Concat(inner.SelectMany(Chain));
        }
    }
}
