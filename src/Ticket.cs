using Codice.Client.Common;
using System.Collections;

namespace Codice.Client.Extension
{
    /// <summary>
    /// Represents a ticket on Trac
    /// </summary>
    public class Ticket : PlasticTask
    {
        /// <summary>
        /// Creates an instance of ticket.
        /// </summary>
        /// <param name="ticketinfo">The ticket data returned by the server</param>
        public Ticket(object[] ticketinfo)
        {
            // Any other array length leaves every field unset instead of throwing.
            if (ticketinfo.Length != 4)
                return;

            Id = ((int)ticketinfo[0]).ToString();
            // If the fourth element is not a Hashtable, the lookups below throw
            // NullReferenceException.
            Hashtable attributes = ticketinfo[3] as Hashtable;

            Status = attributes["status"] as string;
            Component = attributes["component"] as string;
            // Owner comes from the reporter attribute.
            Owner = attributes["reporter"] as string;
            Title = attributes["summary"] as string;
            Description = attributes["description"] as string;
        }

        public string Component;
    }
}
