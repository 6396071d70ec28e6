/*
 * Builds the XML text of a QueryAP request: a fixed Documents envelope with the FSRAR_ID as owner
 * and one query parameter named ИНН that carries the INN. The constructor stores both values, and
 * each read of Query puts them into the template as given.
 */
namespace CalvaRa.Logic.Building
{
    public class QueryAPBuilder
    {
        private string INN { get; set; }
        private string FSRAR_ID { get; set; }

        public QueryAPBuilder(string fsrarId, string inn)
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
xmlns:qp=""http://fsrar.ru/WEGAIS/QueryParameters"">
<ns:Owner>
<ns:FSRAR_ID>{0}</ns:FSRAR_ID>
</ns:Owner>
<ns:Document>
<ns:QueryAP>
<qp:Parameters>
<qp:Parameter>
<qp:Name>ИНН</qp:Name>
<qp:Value>{1}</qp:Value>
</qp:Parameter>
</qp:Parameters>
</ns:QueryAP>
</ns:Document>
</ns:Documents>";
                // FSRAR_ID fills {0} and INN fills {1}. Any literal brace added to the template
                // must be doubled, or string.Format throws a FormatException.
                return string.Format(template, FSRAR_ID, INN);
            }
        }
    }
}
