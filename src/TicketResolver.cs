using System;
using System.Net;

namespace Codice.Client.Extension
{
    /// <summary>
    /// Provides a way to resolve ticket's data and Configuration value from the service
    /// </summary>
    public class TicketResolver
    {
        /// <summary>
        /// Tries to load the ticket for the given ticketId using the provided ITicketHandler
        /// </summary>
        /// <param name="tckHandler">The Ticket handler</param>
        /// <param name="ticketId">The ticket id for which it will query the information</param>
        public static Ticket LoadTicket(ITicketHandler tckHandler, int ticketId)
        {
            int iCounter = 0;
            do
            {
                try
                {
                    iCounter++;

                    return new Ticket(tckHandler.GetTicket(ticketId));
                }
                catch (Exception ex)
                {
                    // A failure other than a network error, such as the server's fault for an
                    // unknown ticket, or a message containing any AUTH_EXCEPTION entry, compared
                    // case-insensitively as a substring, is rethrown at once; other network
                    // errors are retried.
                    if (!(ex is WebException))
                        throw ex;
                    foreach (string reason in AUTH_EXCEPTION)
                    {
                        if (ex.Message.ToLower().IndexOf(reason.ToLower()) == -1)
                            continue;
                        throw ex;
                    }
                }
            } while (iCounter < MAX_RETRIES);

            // Reached only after MAX_RETRIES (200) network errors with no matching message, so
            // callers must handle null.
            return null;
        }

        /// <summary>
        /// Checks that the ticket service can be reached, retrying on network errors.
        /// </summary>
        /// <param name="tckHandler">The Ticket handler</param>
        /// <param name="ticketId">The ticket id used to query the service</param>
        public static void TestConnection(ITicketHandler tckHandler, int ticketId)
        {
            Exception exTimeOut = null;
            int iCounter = 0;
            do
            {
                try
                {
                    iCounter++;
                    new Ticket(tckHandler.GetTicket(ticketId));
                    return;
                }
                catch (Exception ex)
                {
                    // Only WebException is retried here; any other exception type ends the check
                    // on the first attempt.
                    if (!(ex is WebException))
                        throw ex;
                    foreach (string reason in AUTH_EXCEPTION)
                    {
                        if (ex.Message.ToLower().IndexOf(reason.ToLower()) == -1)
                            continue;
                        throw ex;
                    }
                    // Keeps the latest network error so that, once retries run out, the caller
                    // sees the last failure rather than a generic one.
                    exTimeOut = ex;

                }
            } while (iCounter < MAX_TEST_CONNECTION_RETRIES);

            // Reached only when all 100 attempts failed with a WebException, so exTimeOut is set
            // by then.
            throw exTimeOut;
        }

        /// <summary>
        /// This message will arrive from the server . so to be translation friendly we manage it in several places 
        /// </summary>
        private static String[] AUTH_EXCEPTION = new String[] 
        { 
            "Authorization Required", //UX unlocalized message
            "Unauthorized",           //UX unlocalized message
            "Timeout",
            "The operation has timed-out.",
            "The underlying connection was closed: Unable to connect to the remote server.",
        };

        /// <summary>
        /// Attempts run back to back with no delay between them.
        /// </summary>
        private const int MAX_RETRIES = 200;
        private const int MAX_TEST_CONNECTION_RETRIES = 100;
    }
}
