/*
 * Tests the receipt path from a till to the database: the TCP server that takes receipts and the
 * background worker that posts them against stock. Send does what a till does: it serializes a
 * Check to XML, encrypts it with AES under the key that KeyReader gives for the factory number,
 * and sends the factory number line followed by Base64 of IV plus cipher text. It then reads back
 * one reply line. Each test first resets the database and registers till "0001", so the server has
 * a known till to match incoming receipts against.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using CalvaRa.Core.Logic;
using CalvaRa.Core.Model;
using CalvaRa.Core.Providers;
using CalvaRa.Helper;
using CalvaRa.Helper.Enums;
using CalvaRa.Manager.Net;
using Xunit;

namespace CalvaRa.Tests
{
    public class CashServerTests
    {
        /// <summary>
        /// Port 0 makes the system pick an unused loopback port; the number is read back and the
        /// listener stopped so TCPServer can bind the same port.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Sends a receipt as a till does: factory number line, then Base64 of IV and AES cipher text.
        /// </summary>
        private static string Send(int port, string factoryNumber, Check check)
        {
            var xml = new StringWriter();
            new XmlSerializer(typeof(Check)).Serialize(xml, check);
            byte[] plain = Encoding.UTF8.GetBytes(xml.ToString());
            // A new Aes object comes with a random IV and only its key is replaced, so each
            // receipt is encrypted under a fresh IV that travels in front of the cipher text.
            using (var aes = Aes.Create())
            {
                // The key is derived from the same factory number that goes out on the first line,
                // so the receiving side can choose the matching key from that line.
                aes.Key = KeyReader.GetKey(factoryNumber);
                byte[] cipher = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
                using (var client = new TcpClient("127.0.0.1", port))
                {
                    var stream = client.GetStream();
                    // UTF8Encoding(false) writes no byte-order mark, so the first line received is
                    // exactly the factory number; AutoFlush pushes each line out before the reply
                    // is awaited.
                    var writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\n", AutoFlush = true };
                    writer.WriteLine(factoryNumber);
                    writer.WriteLine(Convert.ToBase64String(aes.IV.Concat(cipher).ToArray()));
                    // The server answers with a single line: "OK" on success, or text beginning
                    // with "ERROR".
                    return new StreamReader(stream, Encoding.UTF8).ReadLine();
                }
            }
        }

        /// <summary>
        /// The receipt has one position priced 100, so Sum is 100 times count, e.g. count 2 gives
        /// 200; the receipt always names till "0001", whatever number Send announces.
        /// </summary>
        private static Check Receipt(int number, CalculationTypeEnum type, double count)
        {
            return new Check
            {
                FactoryNumber = "0001",
                SessionNumber = 1,
                CheckNumber = number,
                CheckDate = DateTime.Now,
                Sum = 100m * (decimal)count,
                PayType = PayTypeEnum.Cash,
                CalculationType = type,
                Tax = TaxSystemType.TaxType1,
                Positions = new List<CheckPosition> { new CheckPosition { GoodsId = 0, Tax = TaxType.Vat18, Price = 100m, Count = count } }
            };
        }

        private static void ResetWithTill()
        {
            TestDb.Reset();
            new CashRegisterProvider().SaveOrUpdate(new CashRegister { Type = CashRegisterType.FiscalRegistrar, FactoryNumber = "0001" });
        }

        [Fact]
        public void ReceiptIsStoredOnceAndUnknownTillIsRefused()
        {
            ResetWithTill();
            int port = FreePort();
            var server = new TCPServer("127.0.0.1", port);
            server.Start();
            try
            {
                Assert.Equal("OK", Send(port, "0001", Receipt(1, CalculationTypeEnum.Sale, 2)));
                // The identical receipt is sent a second time and is still answered "OK", yet only
                // one stored row is expected below.
                Assert.Equal("OK", Send(port, "0001", Receipt(1, CalculationTypeEnum.Sale, 2)));
                // The body still says "0001", but the announced till "0002" is not registered, so
                // the reply must start with ERROR and nothing from it is stored.
                Assert.StartsWith("ERROR", Send(port, "0002", Receipt(2, CalculationTypeEnum.Sale, 2)));

                var stored = Assert.Single(new CheckProvider().GetAll());
                Assert.False(stored.IsHandle);
                // Count 2 survives serialization, encryption and storage, and the receipt stays
                // unhandled because no worker runs in this test.
                Assert.Equal(2, new CheckProvider().GetFullCheck(stored.Id).Positions.Single().Count);

                // Stop must clear IsRunning and allow a second Start on the same port, which the
                // next accepted receipt proves.
                server.Stop();
                Assert.False(server.IsRunning);
                server.Start();
                Assert.Equal("OK", Send(port, "0001", Receipt(3, CalculationTypeEnum.Sale, 1)));
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void WorkerPostsSaleAndReturnAgainstStock()
        {
            ResetWithTill();
            // Goods 0 starts with 10 in store 1; a sale of 3 and a return of 1 should leave 10 - 3
            // + 1 = 8.
            new RemainsProvider().SetCount(0, 1, 10);
            var checks = new CheckProvider();
            checks.AddCheck(Receipt(1, CalculationTypeEnum.Sale, 3));
            checks.AddCheck(Receipt(2, CalculationTypeEnum.ReturnSale, 1));

            // As a background thread, the worker cannot keep the test process alive.
            var worker = new Thread(Worker.Work) { IsBackground = true };
            worker.Start();
            try
            {
                // Polls up to 100 times at 100 ms, about 10 seconds in all, until both receipts
                // are handled.
                for (int i = 0; i < 100 && checks.GetUnhandledChecks().Count != 0; i++)
                {
                    Thread.Sleep(100);
                }
                Assert.Empty(checks.GetUnhandledChecks());
                Assert.Equal(8, new RemainsProvider().GetRemains(0, 1));
            }
            finally
            {
                worker.Abort();
            }
        }
    }
}
