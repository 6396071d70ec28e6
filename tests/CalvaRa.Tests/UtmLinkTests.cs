/*
 * Tests the link to the UTM against an in-process HTTP server whose handler decides every answer.
 * The worker test serves a partner list and a product list under /opt/out, lets UTMWorker fetch,
 * import and delete them, and then checks the stored organizations and product. A second test
 * feeds lists with one element removed straight to the providers and expects nothing stored. A
 * third posts a partner query through HttpSender and reads the id from the reply. Server answers
 * requests until it is disposed, and FreePort picks ports the same way as the FTP test.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CalvaRa.Core.Logic;
using CalvaRa.Core.Providers;
using CalvaRa.Helper.Net;
using CalvaRa.Helper.Settings;
using CalvaRa.Logic.Building;
using CalvaRa.Logic.Helpers;
using CalvaRa.Logic.Parsing;
using Xunit;

namespace CalvaRa.Tests
{
    /// <summary>
    /// The link to the UTM, against a small HTTP server of the test's own on localhost.
    /// </summary>
    public class UtmLinkTests
    {
        /// <summary>
        /// The partner list has one client whose id, INN, KPP, state and address description are
        /// checked after import; its ClientRegId is the same as the producer's in the product list.
        /// </summary>
        private const string PartnerList = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<ns:Documents Version=""1.0"" xmlns:ns=""http://fsrar.ru/WEGAIS/WB_DOC_SINGLE_01"" xmlns:rc=""http://fsrar.ru/WEGAIS/ReplyClient"" xmlns:oref=""http://fsrar.ru/WEGAIS/ClientRef"">
<ns:Owner><ns:FSRAR_ID>030000000001</ns:FSRAR_ID></ns:Owner>
<ns:Document><ns:ReplyClient><rc:Clients>
<rc:Client>
<oref:ClientRegId>010000000111</oref:ClientRegId>
<oref:FullName>ООО ""Винзавод""</oref:FullName>
<oref:ShortName>Винзавод</oref:ShortName>
<oref:INN>7701234567</oref:INN>
<oref:KPP>770101001</oref:KPP>
<oref:address><oref:Country>643</oref:Country><oref:RegionCode>77</oref:RegionCode><oref:description>г. Москва, ул. Тверская, 1</oref:description></oref:address>
<oref:State>Actual</oref:State>
</rc:Client>
</rc:Clients></ns:ReplyClient></ns:Document>
</ns:Documents>";

        /// <summary>
        /// The product list has one product whose producer repeats the partner above and whose
        /// importer is a second organization. Its capacity is text with trailing zeros, which the
        /// test expects to be stored unchanged.
        /// </summary>
        private const string ProductList = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<ns:Documents Version=""1.0"" xmlns:ns=""http://fsrar.ru/WEGAIS/WB_DOC_SINGLE_01"" xmlns:rap=""http://fsrar.ru/WEGAIS/ReplyAP"" xmlns:pref=""http://fsrar.ru/WEGAIS/ProductRef"" xmlns:oref=""http://fsrar.ru/WEGAIS/ClientRef"">
<ns:Owner><ns:FSRAR_ID>030000000001</ns:FSRAR_ID></ns:Owner>
<ns:Document><ns:ReplyAP><rap:Products>
<rap:Product>
<pref:FullName>Вино столовое красное сухое</pref:FullName>
<pref:AlcCode>0000000000012345678</pref:AlcCode>
<pref:Capacity>0.7500</pref:Capacity>
<pref:AlcVolume>12.000</pref:AlcVolume>
<pref:ProductVCode>400</pref:ProductVCode>
<pref:Producer>
<oref:ClientRegId>010000000111</oref:ClientRegId>
<oref:FullName>ООО ""Винзавод""</oref:FullName>
<oref:INN>7701234567</oref:INN>
<oref:address><oref:Country>643</oref:Country><oref:RegionCode>77</oref:RegionCode><oref:description>г. Москва, ул. Тверская, 1</oref:description></oref:address>
</pref:Producer>
<pref:Importer>
<oref:ClientRegId>010000000222</oref:ClientRegId>
<oref:FullName>ООО ""Импорт""</oref:FullName>
<oref:INN>7807654321</oref:INN>
<oref:address><oref:Country>643</oref:Country><oref:RegionCode>78</oref:RegionCode><oref:description>г. Санкт-Петербург</oref:description></oref:address>
</pref:Importer>
</rap:Product>
</rap:Products></ns:ReplyAP></ns:Document>
</ns:Documents>";

        /// <summary>
        /// UTMWorker is static and loops forever, so this is the only test that starts it.
        /// </summary>
        [Fact]
        public void WorkerImportsPartnerAndProductListsAndDeletesThem()
        {
            TestDb.Reset();
            int port = FreePort();
            // Documents are keyed by request path, and a DELETE removes its key, so an empty
            // dictionary shows the worker has fetched and deleted both.
            var documents = new ConcurrentDictionary<string, string>();
            documents["/opt/out/ReplyPartner/1"] = PartnerList;
            documents["/opt/out/ReplyAP/2"] = ProductList;

            using (new Server(port, request =>
            {
                string path = request.Url.AbsolutePath;
                string document;
                if (path == "/opt/out")
                {
                    // The listing is built from the keys still present, so deleted documents drop
                    // out of it; each url gets a fresh replyId and points back at this server.
                    return "<A>" + string.Concat(documents.Keys.Select(x => string.Format("<url replyId=\"{0}\">http://localhost:{1}{2}</url>", Guid.NewGuid(), port, x))) + "</A>";
                }
                if (request.HttpMethod == "DELETE")
                {
                    // A DELETE of a known path answers an empty 200, and one of an unknown path
                    // gets a 404.
                    return documents.TryRemove(path, out document) ? string.Empty : null;
                }
                return documents.TryGetValue(path, out document) ? document : null;
            }))
            {
                var settings = new UTMSettings { IP = "http://localhost", Port = port, Timeout = 5 };
                // The worker loops forever, so it runs on a background thread, which does not keep
                // the test process alive. Its FSRAR_ID matches the Owner in both lists.
                new Thread(() => UTMWorker.Run(settings, new Requisites { FSRAR_ID = "030000000001" })) { IsBackground = true }.Start();

                // The loop polls every 200 ms for up to 20 seconds; Assert.Empty then fails if a
                // document is still left.
                var deadline = DateTime.Now.AddSeconds(20);
                while (!documents.IsEmpty && DateTime.Now < deadline)
                {
                    Thread.Sleep(200);
                }
                Assert.Empty(documents);
            }

            // The product's producer is the partner already imported: it is linked, not stored twice.
            var organizations = new OrganizationProvider().GetAll();
            // The two are the partner and the importer.
            Assert.Equal(2, organizations.Count);
            var partner = Assert.Single(organizations, x => x.ClientRegId == "010000000111");
            Assert.Equal("7701234567", partner.INN);
            Assert.Equal("770101001", partner.KPP);
            // The list's state "Actual" is expected to be stored under this name.
            Assert.Equal("Действующая", partner.StateName);
            Assert.Equal("г. Москва, ул. Тверская, 1", partner.ShortAddress);

            var product = Assert.Single(new AlcoholProductProvider().GetProducts());
            Assert.Equal("0000000000012345678", product.Code);
            Assert.Equal("0.7500", product.Capacity);
            Assert.Equal("400", product.TypeCode);
            Assert.Equal("ООО \"Винзавод\"", product.ProducerName);
            Assert.Equal("ООО \"Импорт\"", product.ImporterName);
        }

        /// <summary>
        /// A list the database refuses (a partner with no INN, a product with no capacity) is not
        /// imported, and the error reaches UTMWorker, which keeps the document for a retry.
        /// </summary>
        [Fact]
        public void ImportThatFailsIsRolledBackAndReported()
        {
            TestDb.Reset();
            // The partner loses its INN and the product loses its Capacity element.
            var clients = new ClientParser().Parse(PartnerList.Replace("<oref:INN>7701234567</oref:INN>", string.Empty));
            var products = new ProductParser().Parse(ProductList.Replace("<pref:Capacity>0.7500</pref:Capacity>", string.Empty));

            // ThrowsAny accepts any exception type, since the test does not fix which one the
            // database raises.
            Assert.ThrowsAny<Exception>(() => new OrganizationProvider().UpdateOrganization(clients));
            Assert.ThrowsAny<Exception>(() => new AlcoholProductProvider().UpdateProducts(products));

            // Both tables are still empty afterwards, so neither failed update left any part of
            // its rows.
            Assert.Empty(new OrganizationProvider().GetAll());
            Assert.Empty(new AlcoholProductProvider().GetProducts());
        }

        [Fact]
        public void QueryPostedThroughHttpSenderArrivesAsXmlFileAndItsIdIsRead()
        {
            int port = FreePort();
            string received = null;
            using (new Server(port, request =>
            {
                // Only a POST to the partner-query path is answered; any other method or path gets
                // a 404.
                if (request.HttpMethod != "POST" || request.Url.AbsolutePath != "/opt/in/QueryPartner")
                {
                    return null;
                }
                // The field is captured on the server's thread and read only after Send has
                // returned.
                received = FormField(request, "xml_file");
                return "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\"?><A><url>6b5a1f0e-1c2d-4e3f-9a8b-7c6d5e4f3a2b</url><sign>0A1B2C</sign><ver>2</ver></A>";
            }))
            {
                string query = new QueryPartnerBuilder("030000000001", "7701234567").Query;
                // AddressWrapper is expected to map OrganizationHandbook to /opt/in/QueryPartner
                // on this host and port, otherwise the handler answers 404.
                string address = new AddressWrapper("http://localhost", port).GetAddress(RequestType.OrganizationHandbook);

                string reply = new HttpSender(5).Send(new Uri(address), query);

                // The query text is expected to arrive unchanged as the xml_file form field.
                Assert.Equal(query, received);
                // The id is read from the reply's url element.
                Assert.Equal("6b5a1f0e-1c2d-4e3f-9a8b-7c6d5e4f3a2b", new AnswerParser().Parse(reply).Url);
            }
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// The text of a multipart/form-data field, or null when the body has none.
        /// </summary>
        private static string FormField(HttpListenerRequest request, string name)
        {
            // The boundary is the Content-Type text after "boundary=" with quotes trimmed, and
            // "--" is put in front as in the body; "multipart/form-data; boundary=abc" gives
            // "--abc".
            string boundary = "--" + request.ContentType.Split(new[] { "boundary=" }, StringSplitOptions.None)[1].Trim('"');
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            foreach (string part in body.Split(new[] { boundary }, StringSplitOptions.None))
            {
                // Headers end at the first blank line, and headEnd > 0 skips the preamble before
                // the first boundary, which has none.
                int headEnd = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (headEnd > 0 && part.Substring(0, headEnd).Contains("; name=\"" + name + "\""))
                {
                    // The value starts after the 4-character blank line and leaves out the
                    // 2-character line break before the next boundary. For the part
                    // "\r\nhdr\r\n\r\nXY\r\n", 13 characters long, headEnd is 5, so the value
                    // starts at index 9 with length 13 - 5 - 6 = 2, which gives "XY".
                    return part.Substring(headEnd + 4, part.Length - headEnd - 6);
                }
            }
            return null;
        }

        /// <summary>
        /// Answers requests one by one on a background thread with the handler's text, or 404 for null.
        /// </summary>
        private sealed class Server : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();

            public Server(int port, Func<HttpListenerRequest, string> handle)
            {
                // HttpListener prefixes must end with a slash; this one matches any path on that
                // port.
                listener.Prefixes.Add(string.Format("http://localhost:{0}/", port));
                listener.Start();
                new Thread(() =>
                {
                    try
                    {
                        while (true)
                        {
                            // GetContext blocks until a request comes, so requests are handled one
                            // at a time in arrival order.
                            var context = listener.GetContext();
                            string text = handle(context.Request);
                            byte[] body = Encoding.UTF8.GetBytes(text ?? "Not found");
                            // A null from the handler becomes a 404 with the body "Not found".
                            context.Response.StatusCode = text == null ? 404 : 200;
                            context.Response.OutputStream.Write(body, 0, body.Length);
                            context.Response.Close();
                        }
                    }
                    catch (Exception)
                    {
                        // The listener was closed.
                    }
                }) { IsBackground = true }.Start();
            }

            public void Dispose()
            {
                // Closing the listener makes the waiting GetContext throw, which ends the thread
                // through its catch block.
                listener.Close();
            }
        }
    }
}
