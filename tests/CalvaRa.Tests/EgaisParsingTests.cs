/*
 * Feeds hand-written XML documents in the fsrar.ru WEGAIS namespaces to the parsers and checks
 * which model fields the values land in. It also checks the parser for transport answers and the
 * two query builders. Each document wraps its payload in ns:Documents/ns:Document. Some declare
 * every prefix on the root, while others declare a prefix only on an inner element, as the client
 * and product lists do. Together they cover numbers, enums, nested lists and missing optional
 * parts.
 */
using System.Linq;
using CalvaRa.Logic.Building;
using CalvaRa.Logic.Model;
using CalvaRa.Logic.Parsing;
using Xunit;

namespace CalvaRa.Tests
{
    public class EgaisParsingTests
    {
        /// <summary>
        /// One client record, reused inside the client list below; it has INN, KPP and an address
        /// whose region code "77" is expected back as the integer 77.
        /// </summary>
        private const string Partner = @"<oref:Client xmlns:oref=""http://fsrar.ru/WEGAIS/ClientRef"">
<oref:ClientRegId>030000000001</oref:ClientRegId><oref:FullName>ООО ""Поставщик""</oref:FullName><oref:ShortName>Поставщик</oref:ShortName>
<oref:INN>7700000001</oref:INN><oref:KPP>770001001</oref:KPP><oref:State>Actual</oref:State>
<oref:address><oref:Country>643</oref:Country><oref:RegionCode>77</oref:RegionCode><oref:description>Москва, ул. Тверская, 1</oref:description></oref:address>
</oref:Client>";

        [Fact]
        public void WayBillWithPositionsIsParsed()
        {
            // The waybill has two positions, and the second has no Product and no InformB, so a
            // position with only identity, quantity and price must still parse and be counted.
            var xml = @"<ns:Documents xmlns:ns=""http://fsrar.ru/WEGAIS/WB_DOC_SINGLE_01"" xmlns:wb=""http://fsrar.ru/WEGAIS/TTNSingle"" xmlns:pref=""http://fsrar.ru/WEGAIS/ProductRef"" xmlns:oref=""http://fsrar.ru/WEGAIS/ClientRef"">
<ns:Document><ns:WayBill><wb:Identity>17</wb:Identity>
<wb:Header><wb:NUMBER>TTN-1</wb:NUMBER><wb:Date>2026-12-01</wb:Date><wb:Type>WBInvoiceFromMe</wb:Type><wb:UnitType>Packed</wb:UnitType>
<wb:Shipper><oref:ClientRegId>030000000001</oref:ClientRegId><oref:FullName>Поставщик</oref:FullName></wb:Shipper></wb:Header>
<wb:Content>
<wb:Position><wb:Identity>1</wb:Identity><wb:Product><pref:AlcCode>0100000000001</pref:AlcCode><pref:FullName>Водка</pref:FullName></wb:Product><wb:Quantity>2.5</wb:Quantity><wb:Price>300.10</wb:Price>
<wb:InformB><pref:InformBItem><pref:BRegId>FB-1</pref:BRegId><pref:MarkInfo><pref:Type>PDR</pref:Type><pref:Range><pref:Identity>1</pref:Identity><pref:Start>000001</pref:Start><pref:Last>000010</pref:Last></pref:Range></pref:MarkInfo></pref:InformBItem></wb:InformB></wb:Position>
<wb:Position><wb:Identity>2</wb:Identity><wb:Quantity>1</wb:Quantity><wb:Price>10</wb:Price></wb:Position>
</wb:Content></ns:WayBill></ns:Document></ns:Documents>";

            var wayBill = new WayBillParser().Parse(xml);

            Assert.Equal("TTN-1", wayBill.Header.DocumentNumber);
            Assert.Equal("030000000001", wayBill.Header.Shipper.ClientRegId);
            // The type and unit type come from element text such as "WBInvoiceFromMe" and are
            // expected as the same-named enum members.
            Assert.Equal(WayBillType.WBInvoiceFromMe, wayBill.Header.WBType);
            Assert.Equal(WayBillUnitType.Packed, wayBill.Header.WBUnitType);
            Assert.Equal(2, wayBill.Content.Position.Count);
            var first = wayBill.Content.Position[0];
            Assert.Equal("0100000000001", first.Product.AlcoholCode);
            // Quantity is compared as a double (2.5) and Price as a decimal (300.10m), so the two
            // are parsed into different numeric types.
            Assert.Equal(2.5, first.Quantity);
            Assert.Equal(300.10m, first.Price);
            // The mark range start stays the string "000001", keeping its leading zeros, reached
            // through InformB item, MarkInfo and the first range.
            Assert.Equal("000001", first.InformB.Items[0].MarkInfo.Ranges[0].Start);
        }

        [Fact]
        public void TicketIsParsed()
        {
            // The ticket carries two verdicts: Result with Conclusion "Rejected" and
            // OperationResult with "Accepted" in its own OperationResult child.
            var xml = @"<ns:Documents xmlns:ns=""http://fsrar.ru/WEGAIS/WB_DOC_SINGLE_01"" xmlns:tc=""http://fsrar.ru/WEGAIS/Ticket""><ns:Document><ns:Ticket>
<tc:TicketDate>2026-12-01T10:00:00</tc:TicketDate><tc:DocType>WayBill</tc:DocType><tc:RegID>TTN-0001</tc:RegID>
<tc:Result><tc:Conclusion>Rejected</tc:Conclusion><tc:Comments>Ошибка</tc:Comments></tc:Result>
<tc:OperationResult><tc:OperationName>Confirm</tc:OperationName><tc:OperationResult>Accepted</tc:OperationResult></tc:OperationResult>
</ns:Ticket></ns:Document></ns:Documents>";

            var ticket = new TicketParser().Parse(xml);

            Assert.Equal("TTN-0001", ticket.RegId);
            Assert.Equal(ConclusionType.Rejected, ticket.Result.Conclusion);
            // The nested OperationResult text is expected in the Conclusion property, on the same
            // ConclusionType enum as Result.
            Assert.Equal(ConclusionType.Accepted, ticket.OperationResult.Conclusion);
        }

        [Fact]
        public void FormBRegInfoIsParsed()
        {
            var xml = @"<ns:Documents xmlns:ns=""http://fsrar.ru/WEGAIS/WB_DOC_SINGLE_01"" xmlns:wbr=""http://fsrar.ru/WEGAIS/TTNInformBReg""><ns:Document><ns:TTNInformBReg>
<wbr:Header><wbr:WBRegId>TTN-0001</wbr:WBRegId><wbr:WBNUMBER>TTN-1</wbr:WBNUMBER></wbr:Header>
<wbr:Content><wbr:Position><wbr:Identity>1</wbr:Identity><wbr:InformBRegId>FB-000001</wbr:InformBRegId></wbr:Position></wbr:Content>
</ns:TTNInformBReg></ns:Document></ns:Documents>";

            var info = new FormBRegInfoParser().Parse(xml);

            // The header's WBRegId is exposed as WayBillId, and each position's InformBRegId is
            // kept as text.
            Assert.Equal("TTN-0001", info.Header.WayBillId);
            Assert.Equal("FB-000001", info.Content.Positions[0].InformBRegId);
        }

        [Fact]
        public void PartnerAndProductListsAreParsed()
        {
            // Built by concatenation so the shared client record sits inside rc:Clients, whose
            // namespace is declared on that element rather than on the root.
            var partners = "<ns:Documents xmlns:ns=\"http://fsrar.ru/WEGAIS/WB_DOC_SINGLE_01\"><ns:Document><ns:ReplyClient><rc:Clients xmlns:rc=\"http://fsrar.ru/WEGAIS/ReplyClient\">"
                + Partner + "</rc:Clients></ns:ReplyClient></ns:Document></ns:Documents>";
            var products = @"<ns:Documents xmlns:ns=""http://fsrar.ru/WEGAIS/WB_DOC_SINGLE_01"" xmlns:pref=""http://fsrar.ru/WEGAIS/ProductRef"" xmlns:oref=""http://fsrar.ru/WEGAIS/ClientRef""><ns:Document><ns:ReplyAP><rap:Products xmlns:rap=""http://fsrar.ru/WEGAIS/ReplyAP"">
<rap:Product><pref:FullName>Водка ""Тест""</pref:FullName><pref:AlcCode>0100000000001</pref:AlcCode><pref:Capacity>0.5</pref:Capacity><pref:AlcVolume>40</pref:AlcVolume><pref:ProductVCode>200</pref:ProductVCode>
<pref:Producer><oref:ClientRegId>030000000001</oref:ClientRegId><oref:FullName>Завод</oref:FullName><oref:address><oref:Country>643</oref:Country></oref:address></pref:Producer></rap:Product>
</rap:Products></ns:ReplyAP></ns:Document></ns:Documents>";

            var client = Assert.Single(new ClientParser().Parse(partners));
            // Each list holds exactly one entry, so Assert.Single also proves the parsers add
            // nothing extra.
            var product = Assert.Single(new ProductParser().Parse(products));

            Assert.Equal("030000000001", client.ClientRegId);
            Assert.Equal("7700000001", client.INN);
            Assert.Equal(77, client.Address.RegionCode);
            Assert.Equal("Москва, ул. Тверская, 1", client.Address.Description);
            Assert.Equal("0100000000001", product.AlcoholCode);
            // ProductVCode maps to ProductTypeCode and AlcVolume to AlcoholVolume, both kept as
            // strings ("200", "40").
            Assert.Equal("200", product.ProductTypeCode);
            Assert.Equal("40", product.AlcoholVolume);
            Assert.Equal("Завод", product.Producer.FullName);
            // The product has a Producer but no Importer element, and the missing part is expected
            // as null.
            Assert.Null(product.Importer);
        }

        [Fact]
        public void AnswerAndQueryBuilders()
        {
            // Shaped like the reply to a posted document; the parser must take the url element's
            // text, a GUID, as Url.
            var answer = new AnswerParser().Parse("<?xml version=\"1.0\" encoding=\"UTF-8\"?><A><url>5b2f2e2c-0001-4c4b-9a9a-000000000001</url><ver>2</ver></A>");
            Assert.Equal("5b2f2e2c-0001-4c4b-9a9a-000000000001", answer.Url);

            // Both builders take an FSRAR id and an INN; the loop checks the parts they share.
            var partner = new QueryPartnerBuilder("020000000001", "7700000001").Query;
            var ap = new QueryAPBuilder("020000000001", "7700000002").Query;
            foreach (var query in new[] { partner, ap })
            {
                var document = System.Xml.Linq.XDocument.Parse(query);
                System.Xml.Linq.XNamespace ns = "http://fsrar.ru/WEGAIS/WB_DOC_SINGLE_01";
                System.Xml.Linq.XNamespace qp = "http://fsrar.ru/WEGAIS/QueryParameters";
                // The FSRAR id must sit in Owner/FSRAR_ID under the ns namespace, and exactly one
                // qp:Name must read "ИНН".
                Assert.Equal("020000000001", (string)document.Root.Element(ns + "Owner").Element(ns + "FSRAR_ID"));
                Assert.Equal("ИНН", (string)document.Root.Descendants(qp + "Name").Single());
            }
            // These checks are textual, so they hold only while the builders write the prefixes qp
            // and ns literally; each query carries its own INN and root element.
            Assert.Contains("<qp:Value>7700000001</qp:Value>", partner);
            Assert.Contains("<ns:QueryClients>", partner);
            Assert.Contains("<qp:Value>7700000002</qp:Value>", ap);
            Assert.Contains("<ns:QueryAP>", ap);
        }
    }
}
