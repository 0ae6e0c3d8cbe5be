/*
 * Declares the XML-RPC proxy contract for querying ticket ids and fetching one ticket's raw data.
 */
using CookComputing.XmlRpc;

namespace Codice.Client.Extension
{
    [XmlRpcUrl("http://localhost/xmlrpc")]
    public interface ITicketHandler : IXmlRpcProxy
    {
        [XmlRpcMethod("ticket.query")]
        int[] Query(string qstr);

        [XmlRpcMethod("ticket.get")]
        object[] GetTicket(int id);
    }
}
