/*
 * Holds Trac connection settings per entry and resolves them by repository name.
 * TracExtensionMultipleConfiguration keeps an array of entries. Each getter returns entry 0
 * outright when there is only one entry. Otherwise it returns the first entry whose
 * semicolon-separated RepositoryName list contains the repository, and falls back to entry 0 when
 * none does. The six getters repeat this same lookup and differ only in the field they return.
 */
using System;
using System.Configuration;

using Codice.Client.Common.Configuration;

namespace Codice.Client.Extension
{
	/// <summary>
	/// Trac Extension Configuration.
	/// </summary>
	public class TracExtensionConfiguration : BaseExtensionConfiguration
	{
        public string XmlRpcUrl = string.Empty;
		public string ShowTicketUrl = string.Empty;
		/// <summary>
		/// Appended to ShowTicketUrl and used as a format template, with {0} replaced by the ticket
		/// id.
		/// </summary>
		public string TicketWeb = "/{0}";
		public string User=string.Empty;
		public string Password=string.Empty;
        /// <summary>
        /// May list several repositories separated by semicolons. Spaces around each name are
        /// trimmed when matching.
        /// </summary>
        public string RepositoryName=string.Empty;
	}

    public class TracExtensionMultipleConfiguration
    {
        public ExtensionWorkingMode WorkingMode = ExtensionWorkingMode.Multiple;

        /// <summary>
        /// The default holds one blank entry so that index 0 exists. Every getter reads index 0, so
        /// an empty array loaded from a file would make them throw IndexOutOfRangeException.
        /// </summary>
        public TracExtensionConfiguration[] ConfigurationEntries =
            new TracExtensionConfiguration[1] { new TracExtensionConfiguration() };

        /// <summary>
        /// Example: entries [A with RepositoryName "", B with "repA; repB"]. For "repB", A is
        /// skipped because its name is empty, then B splits and trims to "repA" and "repB" and
        /// matches, so B's URL is returned. For "other", nothing matches and A's URL is returned.
        /// </summary>
        public string GetXmlRpcUrl(string repName)
        {
            // With a single entry, the repository name is never consulted.
            if (ConfigurationEntries.Length == 1)
                return ConfigurationEntries[0].XmlRpcUrl;

            foreach (TracExtensionConfiguration conf in ConfigurationEntries)
            {
                if (IsRepositoryIncluded(conf.RepositoryName, repName))
                    return conf.XmlRpcUrl;
            }

            //if none was found, return the global
            return ConfigurationEntries[0].XmlRpcUrl;
        }

        public string GetShowTicketUrl(string repName)
        {
            if (ConfigurationEntries.Length == 1)
                return ConfigurationEntries[0].ShowTicketUrl;

            foreach (TracExtensionConfiguration conf in ConfigurationEntries)
            {
                if (IsRepositoryIncluded(conf.RepositoryName, repName))
                    return conf.ShowTicketUrl;
            }

            //if none was found, return the global
            return ConfigurationEntries[0].ShowTicketUrl;
        }

        public string GetTicketWeb(string repName)
        {
            if (ConfigurationEntries.Length == 1)
                return ConfigurationEntries[0].TicketWeb;

            foreach (TracExtensionConfiguration conf in ConfigurationEntries)
            {
                if (IsRepositoryIncluded(conf.RepositoryName, repName))
                    return conf.TicketWeb;
            }

            //if none was found, return the global
            return ConfigurationEntries[0].TicketWeb;
        }

        public string GetUser(string repName)
        {
            if (ConfigurationEntries.Length == 1)
                return ConfigurationEntries[0].User;

            foreach (TracExtensionConfiguration conf in ConfigurationEntries)
            {
                if (IsRepositoryIncluded(conf.RepositoryName, repName))
                    return conf.User;
            }

            //if none was found, return the global
            return ConfigurationEntries[0].User;
        }

        public string GetPassword(string repName)
        {
            if (ConfigurationEntries.Length == 1)
                return ConfigurationEntries[0].Password;

            foreach (TracExtensionConfiguration conf in ConfigurationEntries)
            {
                if (IsRepositoryIncluded(conf.RepositoryName, repName))
                    return conf.Password;
            }

            //if none was found, return the global
            return ConfigurationEntries[0].Password;
        }

        public string GetBranchPrefix(string repName)
        {
            if (ConfigurationEntries.Length == 1)
                return ConfigurationEntries[0].BranchPrefix;

            foreach (TracExtensionConfiguration conf in ConfigurationEntries)
            {
                if (IsRepositoryIncluded(conf.RepositoryName, repName))
                    return conf.BranchPrefix;
            }

            //if none was found, return the global
            return ConfigurationEntries[0].BranchPrefix;
        }

        /// <summary>
        /// Matching is exact and case-sensitive after trimming each listed name. A null or empty
        /// value on either side never matches, so a blank repName always resolves to entry 0. The
        /// empty piece left by a trailing ';' never matches a non-empty repName.
        /// </summary>
        private bool IsRepositoryIncluded(string configRep, string repName)
        {
            if (configRep == null || configRep == string.Empty
                || repName == null || repName == string.Empty)
                return false;

            string[] repos = configRep.Split(';');
            foreach (string rep in repos)
            {
                if (repName == rep.Trim())
                    return true;
            }

            return false;
        }
    }
}
