/*
 * Declares the service's command-line options as public fields, on top of the base Windows service
 * command line; the usage attributes bind each field to a named switch. The primary and secondary
 * endpoints are required, the rest are optional, and switch names are matched ignoring case.
 */
using Dorrinex.ServiceFoundation.IO.CommandLineParser;
using Dorrinex.WorkerService.Contract;

namespace Dorrinex.WorkerService.Implementation
{
	[ParserUsage("", true)]

	public class MessageGatewayCommandLine : WindowsServiceCommandLine
	{
		[ValueUsage("Primary Endpoint", Name = "primary", IgnoreCase = true, Optional = false)]
		public string PrimaryEndpoint;

		[ValueUsage("Secondary Endpoint", Name = "secondary", IgnoreCase = true, Optional = false)]
		public string SecondaryEndpoint;

		[ValueUsage("Client Routing", Name = "routing", IgnoreCase = true, Optional = true)]
		public string RoutingConfiguration;

		[ValueUsage("Messaging api host", Name = "host", IgnoreCase = true, Optional = true)]
		public string MessagingApiHost;

		[ValueUsage("Use MessageStore", Name = "msgstore", IgnoreCase = true, Optional = true)]
		public string MessageStore;

        /// <summary>
        /// Both list fields are created empty, not null, before any parsing takes place.
        /// </summary>
        [ValueUsage("WCF Services host", Name = "services", IgnoreCase = true, Optional = true)]
        public System.Collections.Generic.List<string> Services = new System.Collections.Generic.List<string>();

        [ValueUsage("DB Walker Services host", Name = "dbwalker", IgnoreCase = true, Optional = true)]
        public System.Collections.Generic.List<string> DatabaseWalkerServices = new System.Collections.Generic.List<string>();

    }

}
