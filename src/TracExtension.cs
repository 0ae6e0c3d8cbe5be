/*
 * Connects Plastic tasks to a Trac server over XML-RPC. The constructor loads the config file and
 * converts a single-entry file into the multiple-configuration form. After that, LoadTask,
 * OpenTask and GetBranchPrefix all resolve their settings through mConfig by repository name.
 * LoadTask builds a basic-authenticated proxy with that repository's URL and credentials and hands
 * it to TicketResolver. OpenTask formats a browser URL. GetTaskConfiguration turns one numeric
 * task id into one configuration per entry.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Net;
using System.Xml.Serialization;
using CookComputing.XmlRpc;

using log4net;

using Codice.Client.Common;
using Codice.Client.Common.Connection;
using Codice.Client.Extension;


namespace Codice.Client.Extension
{
    /// <summary>
    /// Extension for connect XmlRpc to tickets on Trac.
    /// </summary>
    public class TracExtension : BasePlasticExtension
    {
        public static string Configfile = "tracextension.conf";
        private static readonly ILog mLog = LogManager.GetLogger("extensions");

        /// <summary>
        /// Both constructor branches replace this initial value. Entry 0 of the result is the
        /// fallback for every repository lookup.
        /// </summary>
        protected TracExtensionMultipleConfiguration mConfig = new TracExtensionMultipleConfiguration();

        /// <summary>
        /// Returns a new TracExtension
        /// </summary>
        public TracExtension() : base()
        {
            bool isMultipleConfiguration;
            mConfig =
                (TracExtensionMultipleConfiguration)ExtensionServices.LoadConfig(
                    Configfile,
                    typeof(TracExtensionMultipleConfiguration),
                    out isMultipleConfiguration);

            // LoadConfig reports through the out flag whether the file is in the multiple format.
            // In that case, entry 0 becomes the base configuration and takes the file-level
            // WorkingMode.
            if (isMultipleConfiguration)
            {
                mBaseConfig = mConfig.ConfigurationEntries[0];
                mBaseConfig.WorkingMode = mConfig.WorkingMode;
            }
            else
            {
                // Otherwise the file is reloaded as one configuration and wrapped as the only
                // entry of a fresh multiple configuration. As a result, later lookups take the
                // one-entry shortcut and ignore the repository name.
                TracExtensionConfiguration c = (TracExtensionConfiguration)ExtensionServices.LoadConfig(Configfile, typeof(TracExtensionConfiguration));
                mBaseConfig = c;
                mConfig = new TracExtensionMultipleConfiguration();
                mConfig.ConfigurationEntries[0] = c;
            }

            mBaseConfig.SetDefaultAttributePrefix("trac");
            // ServicePointManager is static, so this policy applies to every HTTPS request in the
            // process, not only to this extension's requests.
            ServicePointManager.CertificatePolicy = new ExtensionCertificatePolicy();
        }

        #region BasePlasticExtension Members

        /// <summary>
        /// Gets the name of the extension.
        /// </summary>
        public override string GetName()
        {
            return "Edgewall Trac Extension";
        }

        /// <summary>
        /// Gets a ITicketHandler with Basic Authentication
        /// </summary>
        /// <param name="url">The XML-RPC url.</param>
        /// <param name="userName">The userName.</param>
        /// <param name="password">The password.</param>
        public static ITicketHandler GetConnectionWithBasicAuthentication(
            string url,
            string userName,
            string password)
        {
            // The Url assigned on the next line replaces the one given in the interface's
            // XmlRpcUrl attribute.
            ITicketHandler handler = (ITicketHandler)XmlRpcProxyGen.Create(typeof(ITicketHandler));
            handler.Url = url;
            handler.Credentials = new System.Net.NetworkCredential(userName, password);
            return handler;
        }

        /// <summary>
        /// Loads the task with the given task identifier.
        /// </summary>
        /// <param name="id">The task identifier.</param>
        public override PlasticTask[] LoadTask(string[] id, string repName)
        {
            // Slot i holds the ticket for id[i]. It stays null when the id is null, fails to
            // parse, the load throws, or no ticket comes back.
            PlasticTask[] result = new PlasticTask[id.Length];
            for (int i = 0; i < id.Length; i++)
            {
                Ticket t = null;

                // A new proxy is built for each id, although the URL and credentials depend only
                // on repName.
                ITicketHandler handler = GetConnectionWithBasicAuthentication(
                    mConfig.GetXmlRpcUrl(repName),
                    mConfig.GetUser(repName),
                    mConfig.GetPassword(repName));
                // Timeout is in milliseconds, so each request is given 10 seconds.
                handler.Timeout = 10000;//solve timeout problem when trac site is down
                try
                {
                    if (id[i] == null)
                        continue;
                    // int.Parse throws on non-numeric, empty or out-of-range text. That lands in
                    // the catch below.
                    t = TicketResolver.LoadTicket(
                        handler, int.Parse(id[i]));
                    if (t != null)
                    {
                        t.RepName = repName;
                    }
                    result[i] = t;
                }
                catch (Exception exc)
                {
                    // Only the message is logged. The slot stays null and the remaining ids are
                    // still loaded.
                    mLog.Error(string.Format("Trac, error loading tickets: {0}", exc.Message));
                }
            }
            return result;
        }

        /// <summary>
        /// Opens the task with the given task identifier.
        /// </summary>
        /// <param name="id">The task identifier.</param>
        public override void OpenTask(string id, string repName)
        {
            // ShowTicketUrl and TicketWeb are joined and used as the format string. With the
            // default TicketWeb "/{0}", id 42 is appended as "/42". Any braces in ShowTicketUrl
            // would also be read as format items.
            System.Diagnostics.Process.Start(string.Format(
                mConfig.GetShowTicketUrl(repName) + mConfig.GetTicketWeb(repName),
                id));
        }

        /// <summary>
        /// Gets the current branch prefix.
        /// </summary>
        /// <returns>The current branch prefix</returns>
        public override string GetBranchPrefix(string repName)
        {
            return mConfig.GetBranchPrefix(repName);
        }

        public override PlasticTaskConfiguration[] GetTaskConfiguration(string task)
        {
            if (mConfig == null)
            {
                throw new CmExtensionException("EXTENSION_INVALID_CONF");
            }

            // validate if it is not a number
            long taskId = 0;
            try
            {
                // long.Parse rejects empty, non-numeric and out-of-range text. Each such failure
                // becomes INVALID_TASK carrying the offending text.
                taskId = long.Parse(task);
            }
            catch
            {
                throw new CmExtensionException("INVALID_TASK", task);
            }

            // One result per configuration entry, each pairing the same task id with that entry's
            // branch prefix and repository name.
            ArrayList result = new ArrayList();
            TracExtensionConfiguration[] conf = mConfig.ConfigurationEntries;
            for (int i = 0; i < conf.Length; i++)
            {
                TracExtensionConfiguration bConf = conf[i];
                PlasticTaskConfiguration tc = new PlasticTaskConfiguration();
                tc.PlasticPrefix = bConf.BranchPrefix;
                tc.TaskId = taskId;
                tc.ReposiotyName = bConf.RepositoryName;
                result.Add(tc);
            }
            return (PlasticTaskConfiguration[])result.ToArray(typeof(PlasticTaskConfiguration));
        }
        #endregion
    }
}
