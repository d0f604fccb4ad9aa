/*
 * Drives the provider's extension through Execute and through the Value of its variables for the
 * CSV, JSON and DataLake APIs, then checks the effect in the stub server's in-memory Tables,
 * Bodies and Records or reads it back with the REST command. Every test reaches the same static
 * server, and the stub keys what it stores by tenant and resource name. Each test therefore writes
 * under its own names (job2 to job6), and the counts asserted below hold only while no other test
 * writes under those names.
 */
using System.Linq;
using System.Net;
using System.Text;
using Xunit;

namespace ProviderTests
{
    /// <summary>One test for each API's commands and variables, read back from the provider or the server.</summary>
    public class ApiTests
    {
        private static SynotoServer.Server Server { get { return Service.Server; } }

        [Fact]
        public void CsvRegistersRowsByExecuteAndByVariable()
        {
            var extension = Service.Csv();
            // The asserted table has no "a,b", so with this final true the first line is taken as
            // a header; the stub drops line one only when receive_data_with_header is "true".
            extension.Execute("RegistCSV", new object[] { "job2", "a,b\n1,2\n3,4", null, null, true });
            extension.AddVariable("@RegistCSV", "TableID=job2").Value = "5,6";
            // The stub appends rows in arrival order, so the variable's row comes after the two
            // rows from Execute.
            Assert.Equal(new[] { "1,2", "3,4", "5,6" }, Server.Tables["t1/job2"]);
        }

        [Fact]
        public void JsonRegistersEachKindAndRestGetsItBack()
        {
            var extension = Service.Json(1);
            extension.Execute("RegistJSON", new object[] { "job3/data", "{\"a\":1}" });
            extension.Execute("RegistCSV", new object[] { "job3/table", "a,b\n1,2" });
            extension.Execute("RegistTXT", new object[] { "job3/note", "hello" });
            extension.Execute("RegistBIN", new object[] { "job3/blob", "application/octet-stream", Encoding.ASCII.GetBytes("BIN") });
            // REST reads back by path: the JSON body has no extension, while the CSV, text and
            // binary bodies gain .csv, .txt and .bin, as the keys asserted below show.
            AssertRestGets(extension, "job3/data", "{\"a\":1}");
            AssertRestGets(extension, "job3/table.csv", "a,b\n1,2");
            AssertRestGets(extension, "job3/note.txt", "hello");
            AssertRestGets(extension, "job3/blob.bin", "BIN");

            extension.AddVariable("@RegistJSON", "ResourcePath=job3/var").Value = "{\"b\":2}";
            extension.AddVariable("@RegistCSV", "ResourcePath=job3/var").Value = "c,d";
            extension.AddVariable("@RegistTXT", "ResourcePath=job3/var").Value = "text";
            extension.AddVariable("@RegistBIN", "ResourcePath=job3/var;MimeType=application/octet-stream").Value = Encoding.ASCII.GetBytes("bytes");
            Assert.Equal("{\"b\":2}", Server.Bodies["v1/YOUR_TENANT_ID/job3/var"].Text);
            Assert.Equal("c,d", Server.Bodies["v1/YOUR_TENANT_ID/job3/var.csv"].Text);
            Assert.Equal("text", Server.Bodies["v1/YOUR_TENANT_ID/job3/var.txt"].Text);
            Assert.Equal("bytes", Server.Bodies["v1/YOUR_TENANT_ID/job3/var.bin"].Text);
        }

        [Fact]
        public void JsonEdgeRegistersEachKindUnderTenantSynoto()
        {
            var extension = Service.Json(100);
            extension.Execute("RegistJSON", new object[] { "job4/data", "{\"a\":1}" });
            extension.Execute("RegistCSV", new object[] { "job4/table", "a,b" });
            extension.Execute("RegistTXT", new object[] { "job4/note", "hello" });
            AssertRestGets(extension, "job4/data", "{\"a\":1}");
            AssertRestGets(extension, "job4/table.csv", "a,b");
            AssertRestGets(extension, "job4/note.txt", "hello");

            extension.AddVariable("@RegistJSON", "ResourcePath=job4/var").Value = "{\"b\":2}";
            extension.AddVariable("@RegistCSV", "ResourcePath=job4/var").Value = "c,d";
            extension.AddVariable("@RegistTXT", "ResourcePath=job4/var").Value = "text";
            // The same calls as the test above, but with Json(100) the keys fall under tenant
            // SYNOTO, not YOUR_TENANT_ID.
            Assert.Equal("{\"b\":2}", Server.Bodies["v1/SYNOTO/job4/var"].Text);
            Assert.Equal("c,d", Server.Bodies["v1/SYNOTO/job4/var.csv"].Text);
            Assert.Equal("text", Server.Bodies["v1/SYNOTO/job4/var.txt"].Text);
        }

        [Fact]
        public void DataLakeNoSqlRunsEveryCommandAndVariable()
        {
            var extension = Service.DataLake(2);
            // The stub stamps _date only when it is missing, so giving it here keeps
            // ReferencePastData and the newest-first order fixed.
            extension.Execute("RegistJSON", new object[] { "job5", "{\"n\":1,\"_date\":\"2026-01-01T00:00:00Z\"}" });
            extension.Execute("RegistJSON", new object[] { "job5", "{\"n\":2,\"_date\":\"2026-01-02T00:00:00Z\"}" });
            // Assert.Equal compares the expected 2 with the returned object through Equals, so the
            // command must return a boxed int; a long or a string would fail.
            Assert.Equal(2, extension.Execute("RetrieveDataCount", new object[] { "job5", "" }));
            Assert.Contains("\"n\":2", (string)extension.Execute("ReferenceLatestData", "job5"));
            string past = (string)extension.Execute("ReferencePastData", new object[] { "job5", "2026-01-01T00:00:00Z" });
            Assert.Contains("\"n\":1", past);
            Assert.DoesNotContain("\"n\":2", past);
            AssertDataLakeRows(extension, 2, new object[] { "job5", "n ge 1", 1, 1 });

            extension.AddVariable("@RegistJSON", "ResourcePath=job5").Value = "{\"n\":3,\"_date\":\"2026-01-03T00:00:00Z\"}";
            Assert.Contains("\"n\":3", (string)extension.AddVariable("@ReferenceLatestData", "ResourcePath=job5").Value);
            // Counts 2 because DeleteData in AssertDataLakeRows removed n=1, leaving n=2, plus the
            // n=3 just posted.
            Assert.Equal(2, extension.AddVariable("@RetrieveDataCount", "ResourcePath=job5").Value);
        }

        [Fact]
        public void DataLakeRdbRunsEveryCommandWithAcceptAndDoubleQuote()
        {
            var extension = Service.DataLake(3);
            extension.Execute("RegistJSON", new object[] { "job6", "{\"n\":1,\"_date\":\"2026-01-01T00:00:00Z\"}" });
            extension.Execute("RegistJSON", new object[] { "job6", "{\"n\":2,\"_date\":\"2026-01-02T00:00:00Z\"}" });
            Assert.Equal(2, extension.Execute("RetrieveDataCount", new object[] { "job6", "" }));
            // The final true must reach the server as the header X-Doublequote: true, which the
            // stub echoes at the end of the line it logs.
            Assert.Contains("\"n\":2", (string)extension.Execute("ReferenceLatestData", new object[] { "job6", "application/json", true }));
            Assert.EndsWith("X-Doublequote=true", Service.LastRequest);
            Assert.Contains("\"n\":1", (string)extension.Execute("ReferencePastData", new object[] { "job6", "2026-01-01T00:00:00Z", "application/json", false }));
            AssertDataLakeRows(extension, 3, new object[] { "job6", "application/json", null, "n ge 1", 1, 1 });

            extension.AddVariable("@RegistJSON", "ResourcePath=job6").Value = "{\"n\":3,\"_date\":\"2026-01-03T00:00:00Z\"}";
            // Only the newest record, n=3, comes back. Its header has no "checked" column because
            // UpdateData marked only the records that existed before n=3 was posted. With
            // DoubleQuote every field is quoted, the number included.
            Assert.Equal("\"n\",\"_date\"\n\"3\",\"2026-01-03T00:00:00Z\"",
                extension.AddVariable("@ReferenceLatestData", "ResourcePath=job6;Accept=text/csv;DoubleQuote=true").Value);
            // With the filter n ge 1, the records n=2 and n=3 both match.
            Assert.Equal(2, extension.AddVariable("@RetrieveDataCount", "ResourcePath=job6;Filter=n ge 1").Value);
        }

        /// <summary>RetrieveData (newest first, filtered, top 1 skip 1), then UpdateData and DeleteData.</summary>
        private static void AssertDataLakeRows(ORiN2.ManagedCaoProvBase.CaoManagedProvExtensionBase extension, int apiType, object[] retrieve)
        {
            string resource = (string)retrieve[0];
            // Trace: the records n=1 and n=2, newest first, give n=2, n=1; skipping one and taking
            // one leaves only n=1.
            string rows = (string)extension.Execute("RetrieveData", retrieve);
            Assert.Contains("\"n\":1", rows);
            Assert.DoesNotContain("\"n\":2", rows);

            extension.Execute("UpdateData", new object[] { resource, "{\"checked\":true}" });
            // Matches the stub's Records key "kind/tenant/resource", with tenant t1.
            string kind = apiType == 2 ? "nosql" : "rdb";
            // The stub's PUT sets the fields on every record under the key and ignores any filter,
            // so all records must carry checked=true.
            Assert.All(Server.Records[kind + "/t1/" + resource], r => Assert.Equal(true, r["checked"]));

            extension.Execute("DeleteData", new object[] { resource, "n eq 1" });
            // JavaScriptSerializer reads a small integer as an int, so unboxing with (int) works;
            // n=2 is the only record left.
            Assert.Equal(new[] { 2 }, Server.Records[kind + "/t1/" + resource].Select(r => (int)r["n"]));
        }

        private static void AssertRestGets(ORiN2.ManagedCaoProvBase.CaoManagedProvExtensionBase extension, string path, string body)
        {
            var reply = (object[])extension.Execute("REST", new object[] { "GET", path });
            // The element at index 0 must be a boxed HttpStatusCode; a boxed int 200 would not
            // equal it.
            Assert.Equal(HttpStatusCode.OK, reply[0]);
            Assert.Equal(body, reply[2]);
        }
    }
}
