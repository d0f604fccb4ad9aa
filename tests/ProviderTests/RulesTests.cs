/*
 * Pins the validation rules and the exact requests each manager sends, against the shared test
 * server, which records request lines, stored bodies and tables. Bad options, arguments and
 * variables must surface as ArgumentException, ArgumentNullException, NotImplementedException or
 * InvalidOperationException. The request checks compare Service.LastRequest, which holds the
 * method, the path with its query and the status, so the order and spelling of query keys are part
 * of what is tested. The variable tests compare request counts to prove that refused values send
 * nothing.
 */
using System;
using System.Net;
using Xunit;

namespace ProviderTests
{
    /// <summary>The option, argument and variable rules the jobs rest on, and what the managers send.</summary>
    public class RulesTests
    {
        /// <summary>
        /// Shortcut to the shared server so assertions can read its Bodies, Tables and Requests.
        /// </summary>
        private static SynotoServer.Server Server { get { return Service.Server; } }

        /// <summary>
        /// Each row must throw: a missing or empty credential for its APIType, a Port that is
        /// blank, non-numeric, 0 or 65536, or no APIType at all.
        /// </summary>
        [Theory]
        [InlineData("APIType=0;UserName=u;Password=p")]
        [InlineData("APIType=0;TenantID=t;UserName=;Password=p")]
        [InlineData("APIType=0;TenantID=t;UserName=u")]
        [InlineData("APIType=1;AccessCode=")]
        [InlineData("APIType=2;UserID=u;Password=p;APIKey=k")]
        [InlineData("APIType=3;TenantID=t;Password=p;APIKey=k")]
        [InlineData("APIType=2;TenantID=t;UserID=u;APIKey=k")]
        [InlineData("APIType=3;TenantID=t;UserID=u;Password=p;APIKey=")]
        [InlineData("APIType=1;AccessCode=a;Port= ")]
        [InlineData("APIType=100;AccessCode=a;Port=x")]
        [InlineData("APIType=1;AccessCode=a;Port=0")]
        [InlineData("APIType=100;AccessCode=a;Port=65536")]
        [InlineData("AccessCode=a")]
        public void RefusesMissingOrBadExtensionOptions(string option)
        {
            Assert.Throws<ArgumentException>(() => Service.Extension(option));
        }

        [Fact]
        public void ApiVersionFallsBackToV1()
        {
            // An empty APIVersion must still produce /api/v1/, while v2 is put into the path as
            // given.
            Service.DataLake(2, "APIVersion=;" + Service.DataLakeCredentials).Execute("RetrieveDataCount", new object[] { "version", "" });
            Assert.StartsWith("GET /api/v1/core/nosql/t1/version?", Service.LastRequest);
            Service.DataLake(2, "APIVersion=v2;" + Service.DataLakeCredentials).Execute("RetrieveDataCount", new object[] { "version", "" });
            Assert.StartsWith("GET /api/v2/core/nosql/t1/version?", Service.LastRequest);
        }

        [Fact]
        public void ExecuteRefusesBadArgumentsAndUnknownCommands()
        {
            // A null argument list is an ArgumentNullException and a malformed one an
            // ArgumentException, but an unknown or empty command name is a
            // NotImplementedException.
            var json = Service.Json(1);
            Assert.Throws<ArgumentNullException>(() => json.Execute("RegistJSON", null));
            Assert.Throws<ArgumentException>(() => json.Execute("RegistJSON", "not an array"));
            Assert.Throws<ArgumentException>(() => json.Execute("RegistJSON", new object[] { "", "{}" }));
            Assert.Throws<ArgumentException>(() => json.Execute("REST", new object[] { "GET" }));
            // An empty byte array is refused as an argument here, while a variable given the same
            // value throws InvalidOperationException further down.
            Assert.Throws<ArgumentException>(() => json.Execute("RegistBIN", new object[] { "blob", "application/octet-stream", new byte[0] }));
            Assert.Throws<NotImplementedException>(() => json.Execute("RegistXML", new object[] { "x", "y" }));
            Assert.Throws<NotImplementedException>(() => json.Execute("", new object[0]));

            var dataLake = Service.DataLake(2);
            Assert.Throws<ArgumentException>(() => dataLake.Execute("ReferenceLatestData", new object[] { "latest" }));
            // DeleteData with an empty second argument must be refused instead of sent.
            Assert.Throws<ArgumentException>(() => dataLake.Execute("DeleteData", new object[] { "all", "" }));
            Assert.Throws<ArgumentException>(() => Service.Csv().Execute("RegistCSV", new object[] { "", "a,b" }));
        }

        [Fact]
        public void VariablesRefuseBadNamesOptionsAndEmptyValues()
        {
            var json = Service.Json(1);
            // A name without @ needs Type=@Command; with one, the variable writes through that
            // command, so its value lands in rules/typed.txt under the tenant path.
            Assert.Throws<ArgumentException>(() => json.AddVariable("plain", "ResourcePath=x"));
            json.AddVariable("plain", "Type=@RegistTXT;ResourcePath=rules/typed").Value = "typed";
            Assert.Equal("typed", Server.Bodies["v1/YOUR_TENANT_ID/rules/typed.txt"].Text);
            // @REST, and @RetrieveData on DataLake, can be run through Execute but cannot be made
            // into variables.
            Assert.Throws<NotImplementedException>(() => json.AddVariable("@REST", ""));
            Assert.Throws<NotImplementedException>(() => Service.DataLake(2).AddVariable("@RetrieveData", "ResourcePath=x"));

            // A missing ResourcePath, Skip=0, and boolean options given as maybe, 1 or yes are all
            // refused when the variable is added.
            Assert.Throws<ArgumentException>(() => json.AddVariable("@RegistJSON", ""));
            Assert.Throws<ArgumentException>(() => json.AddVariable("@RegistCSV", "ResourcePath=x;Skip=0"));
            Assert.Throws<ArgumentException>(() => json.AddVariable("@RegistTXT", "ResourcePath=x;Retain=maybe"));
            Assert.Throws<ArgumentException>(() => Service.DataLake(2).AddVariable("@RegistJSON", "ResourcePath=x;BulkInsert=1"));
            Assert.Throws<ArgumentException>(() => Service.Csv().AddVariable("@RegistCSV", "TableID=x;FormatCheck=yes"));
            Assert.Throws<ArgumentException>(() => Service.DataLake(3).AddVariable("@ReferenceLatestData", "ResourcePath=x;DoubleQuote=1"));

            // The request count is taken before the empty values so that the last check proves
            // neither of them reached the server.
            int served = Server.Requests.Count;
            var variable = json.AddVariable("@RegistJSON", "ResourcePath=rules/empty");
            Assert.Throws<InvalidOperationException>(() => variable.Value = "");
            Assert.Throws<InvalidOperationException>(() => json.AddVariable("@RegistBIN", "ResourcePath=x;MimeType=a/b").Value = new byte[0]);
            Assert.Equal(served, Server.Requests.Count);
        }

        [Fact]
        public void JsonManagersSendQueryKeysPathsAndContentTypes()
        {
            var json = Service.Json(1);
            // The positional date, retain and bulk arguments become $date, $retain and $bulk in
            // that order, and the string "true" is accepted for bulk.
            json.Execute("RegistJSON", new object[] { "query/data", "[{}]", "2026-01-01", true, "true" });
            Assert.Equal("PUT /v1/YOUR_TENANT_ID/query/data?$date=2026-01-01&$retain=true&$bulk=true 200", Service.LastRequest);
            // A null date leaves out $date, and a skip of 1 drops the header line, so "h\n1\n2" is
            // stored as "1\n2" under a .csv path.
            json.Execute("RegistCSV", new object[] { "query/table", "h\n1\n2", null, false, 1, true });
            Assert.Equal("PUT /v1/YOUR_TENANT_ID/query/table.csv?$retain=false&$skip=1&$numconv=true 200", Service.LastRequest);
            Assert.Equal("1\n2", Server.Bodies["v1/YOUR_TENANT_ID/query/table.csv"].Text);
            json.Execute("RegistTXT", new object[] { "query/note", "n" });
            Assert.Equal("text/csv; charset=UTF-8", Server.Bodies["v1/YOUR_TENANT_ID/query/note.txt"].ContentType);
            // Compression=gz adds .gz to the path and replaces the given MimeType with
            // application/gzip; without it the MimeType is sent unchanged under .bin.
            json.AddVariable("@RegistBIN", "ResourcePath=query/blob;MimeType=application/x-raw;Compression=gz").Value = new byte[] { 1 };
            Assert.Equal("application/gzip", Server.Bodies["v1/YOUR_TENANT_ID/query/blob.bin.gz"].ContentType);
            json.AddVariable("@RegistBIN", "ResourcePath=query/raw;MimeType=application/x-raw").Value = new byte[] { 1 };
            Assert.Equal("application/x-raw", Server.Bodies["v1/YOUR_TENANT_ID/query/raw.bin"].ContentType);

            // REST returns an object array led by the status, so a 404 comes back as a value
            // instead of an exception.
            var missing = (object[])json.Execute("REST", new object[] { "GET", "query/none", "$x=1" });
            Assert.Equal(HttpStatusCode.NotFound, missing[0]);
            Assert.Equal("GET /v1/YOUR_TENANT_ID/query/none?$x=1 404", Service.LastRequest);
        }

        [Fact]
        public void DataLakeAndCsvManagersSendTheirFlags()
        {
            var noSql = Service.DataLake(2);
            noSql.Execute("ReferenceLatestData", "flags");
            Assert.Equal("GET /api/v1/core/nosql/t1/flags?$orderby=_date+desc&$top=1 200", Service.LastRequest);
            // Two records without the bulk flag are refused; with true the same body goes out as a
            // POST with $bulk=true.
            Assert.Throws<HttpListenerException>(() => noSql.Execute("RegistJSON", new object[] { "flags", "[{\"n\":1},{\"n\":2}]" }));
            noSql.Execute("RegistJSON", new object[] { "flags", "[{\"n\":1},{\"n\":2}]", true });
            Assert.Equal("POST /api/v1/core/nosql/t1/flags?$bulk=true 201", Service.LastRequest);
            // The filter is sent with + for spaces, and of the two stored records only n=2 matches
            // gt 1, giving 1.
            Assert.Equal(1, noSql.Execute("RetrieveDataCount", new object[] { "flags", "n gt 1" }));
            Assert.Equal("GET /api/v1/core/nosql/t1/flags?$count=true&$filter=n+gt+1 200", Service.LastRequest);

            var csv = Service.Csv();
            // A header of two columns over a one-value row is refused with 400 by default, while
            // false as the fourth argument lets it through as the lines "a,b" and "1".
            var ragged = Assert.Throws<HttpListenerException>(() => csv.Execute("RegistCSV", new object[] { "flags", "a,b\n1" }));
            Assert.Equal(400, ragged.ErrorCode);
            csv.Execute("RegistCSV", new object[] { "flags", "a,b\n1", null, false });
            Assert.Equal(new[] { "a,b", "1" }, Server.Tables["t1/flags"]);
        }
    }
}
