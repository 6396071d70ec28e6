/*
 * Builds the XML text of a QueryClients request that looks organizations up by the ИНН parameter.
 * The constructor stores the FSRAR_ID and INN, and each read of Query formats them into a fixed
 * envelope: the FSRAR_ID goes into Owner and the INN into the single parameter value.
 */
namespace CalvaRa.Logic.Building
{
    public class QueryPartnerBuilder
    {
        private string INN { get; set; }
        private string FSRAR_ID { get; set; }

        public QueryPartnerBuilder(string fsrarId, string inn)
        {
            INN = inn;
            FSRAR_ID = fsrarId;
        }

        public string Query
        {
            get
            {
                var template = @"<?xml version=""1.0"" encoding=""UTF-8""?>
<ns:Documents Version=""1.0""
xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance""
xmlns:ns=""http://fsrar.ru/WEGAIS/WB_DOC_SINGLE_01""
xmlns:oref=""http://fsrar.ru/WEGAIS/ClientRef""
xmlns:qp=""http://fsrar.ru/WEGAIS/QueryParameters"">
<ns:Owner>
<ns:FSRAR_ID>{0}</ns:FSRAR_ID>
</ns:Owner>
<ns:Document>
<ns:QueryClients>
<qp:Parameters>
<qp:Parameter>
<qp:Name>ИНН</qp:Name>
<qp:Value>{1}</qp:Value>
</qp:Parameter>
</qp:Parameters>
</ns:QueryClients>
</ns:Document>
</ns:Documents>";
                // The argument order must follow the placeholders, with FSRAR_ID in {0} and INN in
                // {1}.
                return string.Format(template, FSRAR_ID, INN);
            }
        }
    }
}
