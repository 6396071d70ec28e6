/*
 * Polls a UTM service once a minute for incoming documents, downloads partner and product
 * reference replies, stores their contents through the organization and alcohol product providers,
 * then deletes each handled document with an HTTP DELETE. Run puts the settings and requisites
 * into static properties and then enters the polling loop on the calling thread, leaving it only
 * if an exception escapes, which sets IsTerminate. Each cycle reads UTMSettings afresh, so the
 * setters change later cycles without a restart.
 */
using System;
using System.Threading;
using CalvaRa.Core.Providers;
using CalvaRa.Helper;
using CalvaRa.Helper.Net;
using CalvaRa.Helper.Settings;
using CalvaRa.Logic.Helpers;
using CalvaRa.Logic.Model;
using CalvaRa.Logic.Parsing;

namespace CalvaRa.Core.Logic
{
    public static class UTMWorker
    {
        /// <summary>
        /// Set to true by Work when an exception escapes the polling loop; nothing in this class
        /// sets it back to false.
        /// </summary>
        public static bool IsTerminate
        {
            get;
            set;
        }

        private static UTMSettings UTMSettings
        {
            get;
            set;
        }

        private static Requisites Requisites
        {
            get;
            set;
        }

        /// <summary>
        /// Does not return in normal operation: Work loops without a break, so the calling thread
        /// stays busy until an exception ends the loop.
        /// </summary>
        public static void Run(UTMSettings utmSettings, Requisites requisites)
        {
            UTMSettings = utmSettings;
            Requisites = requisites;

            Work();
        }

        /// <summary>
        /// Takes effect on the next cycle, when a new sender and address are built from the current
        /// settings.
        /// </summary>
        public static void SetUTMSettings(UTMSettings settings)
        {
            UTMSettings = settings;
        }

        public static void SetRequisites(Requisites requisites)
        {
            Requisites = requisites;
        }

        private static void Work()
        {
            try
            {
                while (true)
                {
                    // Failures while fetching or reading the document list are swallowed here, so
                    // a failed cycle still reaches the one-minute sleep and is tried again.
                    try
                    {
                        var sender = new HttpSender(UTMSettings.Timeout);
                        var address = new AddressWrapper(UTMSettings.IP, UTMSettings.Port);
                        var rawIncomingDocuments = sender.Send(new Uri(address.GetAddress(RequestType.GetIncomingDocuments)));
                        var documentUrl = XMLDeserializer<IncomingDocumentsUrl>.Deserialize(rawIncomingDocuments);
                        // An empty list skips parsing and goes straight to the sleep.
                        if (documentUrl.Documents.Count != 0)
                        {
                            var documents = new IncomingDocumentsParser().Parse(documentUrl);

                            foreach (var doc in documents)
                            {
                                // A per-document try keeps one failing document from stopping the
                                // rest of the batch.
                                try
                                {
                                    bool isHandled = false;
                                    // Any other document type leaves isHandled false, so this loop
                                    // sends no DELETE for it.
                                    switch (doc.Type)
                                    {
                                        case DocumentType.ReplyPartner:
                                            isHandled = HandleOrganizationHandbook(doc.Url);
                                            break;
                                        case DocumentType.ReplyAP:
                                            isHandled = HandleAPHandbook(doc.Url);
                                            break;
                                    }

                                    // A handler that failed returns false, so its document is not
                                    // deleted from the service.
                                    if (isHandled)
                                    {
                                        // The delete request uses a fixed 5-second timeout, separate from
                                        // the configured timeout.
                                        var delSender = new HttpSender(5, "DELETE");
                                        delSender.Send(new Uri(doc.Url));
                                    }
                                }
                                catch
                                {
                                    //do nothing;
                                }
                            }
                        }
                    }
                    catch
                    {
                    }

                    const int delayMinutes = 1;
                    Thread.Sleep(TimeSpan.FromMinutes(delayMinutes));
                }
            }
            catch
            {
                // Reached only when something throws outside the inner try, in practice the sleep
                // itself, for example when the thread is interrupted.
                IsTerminate = true;
            }
        }

        /// <summary>
        /// Returns true once the reply is downloaded and parsed, even if it holds no clients, so an
        /// empty reply is still deleted; any exception gives false and the document is kept.
        /// </summary>
        private static bool HandleOrganizationHandbook(string url)
        {
            try
            {
                var sender = new HttpSender(UTMSettings.Timeout);
                var raw = sender.Send(new Uri(url));
                var clients = new ClientParser().Parse(raw);
                if (clients.Count != 0)
                {
                    var provider = new OrganizationProvider();
                    provider.UpdateOrganization(clients);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Same contract as HandleOrganizationHandbook, with parsed products written through
        /// AlcoholProductProvider.
        /// </summary>
        private static bool HandleAPHandbook(string url)
        {
            try
            {
                var sender = new HttpSender(UTMSettings.Timeout);
                var raw = sender.Send(new Uri(url));
                var products = new ProductParser().Parse(raw);
                if (products.Count != 0)
                {
                    var provider = new AlcoholProductProvider();
                    provider.UpdateProducts(products);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
