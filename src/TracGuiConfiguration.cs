/*
 * Plugs the Trac settings into the GUI configuration framework. It supplies one reused panel and
 * the same file name TracExtension loads, and it gives the single-entry type as the configuration
 * type. Connection tests are delegated to TracTestConnection.
 */
using System;

using Codice.Client.Common.GuiConfiguration;

namespace Codice.Client.Extension
{

	public class TracGuiConfiguration : BaseGuiConfiguration
	{
		private TracConfigurationPanel mPanel = new TracConfigurationPanel();

		protected override BaseConfigurationPanel GetRawConfigurationPanel()
		{
			return mPanel;
		}

		protected override void TestConnection(BaseExtensionConfiguration configuration)
		{
			TracTestConnection testConnection = new TracTestConnection();
			testConnection.TestConnection(configuration);
		}

		protected override string GetConfigFileName()
		{
			return TracExtension.Configfile;
		}

		protected override Type GetConfigurationType()
		{
			return typeof(TracExtensionConfiguration);
		}

		protected override string GetRelativeHelpURI()
		{
			return "ExtensionsGuide-EN.htm" + "#Trac";
		}
	}
}
