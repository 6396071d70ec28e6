/*
 * Maps each RequestType to the address of an endpoint on a host given by IP text and port. The
 * host and port are joined as "ip:port/" and a fixed path under opt/out or opt/in is added, so
 * "localhost" with port 8080 and GetIncomingDocuments gives "localhost:8080/opt/out".
 */
using System;

namespace CalvaRa.Logic.Helpers
{
    public class AddressWrapper
    {
        private string Ip { get; set; }
        private int Port { get; set; }

        public AddressWrapper(string ip, int port)
        {
            Ip = ip;
            Port = port;
        }

        public string GetAddress(RequestType type)
        {
            // This overload passes null, so it must not be used for GetIncomingDocumentsByType.
            return GetAddress(type, null);
        }

        public string GetAddress(RequestType type, object parameter)
        {
            // Strips one trailing slash and writes the result back into Ip, so "host/" and "host"
            // give the same address. A second trailing slash would remain.
            if (Ip.EndsWith("/"))
            {
                Ip = Ip.Substring(0, Ip.Length - 1);
            }
            var address = string.Format("{0}:{1}/", Ip, Port);

            switch (type)
            {
                case RequestType.GetIncomingDocumentsCount:
                    return address + "opt/out/total";
                case RequestType.GetIncomingDocuments:
                    return address + "opt/out";
                case RequestType.GetIncomingDocumentsByType:
                    // The parameter becomes the last path segment through ToString, so a null
                    // parameter throws NullReferenceException here.
                    return address + string.Format("opt/out/{0}", parameter.ToString());
                case RequestType.OrganizationHandbook:
                    return address + "opt/in/QueryPartner";
                case RequestType.AlcoholHandbook:
                    return address + "opt/in/QueryAP";
                // Uses the same QueryAP path as AlcoholHandbook.
                case RequestType.AlcoholByCode:
                    return address + "opt/in/QueryAP";
                case RequestType.GetRests:
                    return address + "opt/in/QueryRests";
            }
            // Every declared RequestType member has a case, so this line is reached only for
            // numbers cast to the enum that match no member.
            throw new ArgumentException("Unknown address");
        }
    }
}
