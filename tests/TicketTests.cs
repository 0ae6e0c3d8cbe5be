/*
 * Runs the extension's ticket calls against the shared server: loading tickets, choosing an entry
 * per repository, testing a connection and querying. The server's request log is counted before
 * and after a call to bound how many requests it made.
 */
using System.Net;

using Codice.Client.Common;
using Codice.Client.Extension;
using Xunit;

namespace Tests
{
    [Collection("trac")]
    public class TicketTests : InTempFolder
    {
        readonly TracServer mServer;

        public TicketTests(TracServer server)
        {
            mServer = server;
        }

        [Fact]
        public void LoadTaskMapsEachTicketAndLeavesNullWhereNoneCameBack()
        {
            // '/login/xmlrpc' is the address that asks for credentials, and this entry carries the
            // right password.
            SaveConfig(Entry("", "", mServer.Url + "/login/xmlrpc", TracServer.Password));
            int before = mServer.Requests.Count;
            // The result keeps the positions of the ids: a null id and 99, for which the server
            // answers with a fault, both give null.
            PlasticTask[] tasks = new TracExtension().LoadTask(new[] { "1", null, "99", "2" }, "main");
            // One attempt per ticket, each a 401 challenge and the authenticated call: the
            // server's fault for 99 is not retried.
            Assert.InRange(mServer.Requests.Count - before, 0, 6);

            Ticket t = (Ticket)tasks[0];
            Assert.Equal(
                new[] { "1", "new", "client", "alice", "main",
                    "Crash when a branch name holds a space", "Creating the branch 'fix it' stops the client." },
                new[] { t.Id, t.Status, t.Component, t.Owner, t.RepName, t.Title, t.Description });
            Assert.Null(tasks[1]);
            Assert.Null(tasks[2]);
            Assert.Equal("2", tasks[3].Id);
        }

        [Fact]
        public void EachRepositoryReachesItsOwnEntry()
        {
            // 'open' goes to the address without login, and 'locked' to the one with login but
            // with a wrong password.
            SaveConfig(Multiple(
                Entry("open", "", mServer.Url + "/xmlrpc", TracServer.Password),
                Entry("locked", "", mServer.Url + "/login/xmlrpc", "wrong")));
            TracExtension extension = new TracExtension();
            Assert.NotNull(extension.LoadTask(new[] { "1" }, "open")[0]);
            // A rejected login gives a null task rather than an exception.
            Assert.Null(extension.LoadTask(new[] { "1" }, "locked")[0]);
        }

        [Fact]
        public void TestConnectionPassesWithTheRightPasswordAndFailsAtOnceWithAWrongOne()
        {
            TracExtensionConfiguration config = Entry("", "", mServer.Url + "/login/xmlrpc", TracServer.Password);
            new TracTestConnection().TestConnection(config);

            config.Password = "wrong";
            int before = mServer.Requests.Count;
            // Unlike LoadTask, the connection test lets the 401 through as a WebException.
            WebException ex = Assert.Throws<WebException>(() => new TracTestConnection().TestConnection(config));
            Assert.Contains("Unauthorized", ex.Message);
            Assert.InRange(mServer.Requests.Count - before, 0, 4);
        }

        [Fact]
        public void TestConnectionToAClosedPortThrowsTheNetworkError()
        {
            // FreePort releases the port it finds, so nothing listens there and the request fails
            // at connection.
            ITicketHandler handler = TracExtension.GetConnectionWithBasicAuthentication(
                "http://127.0.0.1:" + TracServer.FreePort() + "/xmlrpc", "", "");
            Assert.Throws<WebException>(() => TicketResolver.TestConnection(handler, 1));
        }

        [Fact]
        public void QueryReturnsTheMatchingIds()
        {
            ITicketHandler handler = TracExtension.GetConnectionWithBasicAuthentication(
                mServer.Url + "/login/xmlrpc", TracServer.User, TracServer.Password);
            // Ids come back as ints: here, the two tickets that are not closed.
            Assert.Equal(new[] { 1, 2 }, handler.Query("status!=closed"));
        }
    }
}
