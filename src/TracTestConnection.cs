/*
 * Tests a configuration by building the same basic-authenticated proxy LoadTask uses, with a
 * 10-second timeout, and passing it to TicketResolver with 1 as the second argument.
 */
using Codice.Client.Common.Connection;
using Codice.Client.Common.Configuration;

namespace Codice.Client.Extension
{
    public class TracTestConnection : ITestConnection
    {
        public void TestConnection(BaseExtensionConfiguration config)
        {
            // A configuration of another type yields null here, and the next call then throws
            // NullReferenceException.
            TracExtensionConfiguration tracConfig = config as TracExtensionConfiguration;
            ITicketHandler handler = TracExtension.GetConnectionWithBasicAuthentication(
                 tracConfig.XmlRpcUrl,
                 tracConfig.User,
                 tracConfig.Password);

            handler.Timeout = 10000;//solve timeout problem when trac site is down

            TicketResolver.TestConnection(handler, 1);
        }
    }
}
