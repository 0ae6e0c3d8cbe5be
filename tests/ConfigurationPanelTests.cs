/*
 * Drives the Trac settings panel the way a user would, finding its controls by name, and checks
 * the configuration it builds, its validation and the round trip through saving. Each test gets a
 * new panel in an empty temporary folder, so saved files do not carry over between tests. The
 * server fixture comes through the trac collection, and only the last test reaches it, by saving
 * and then reading back with a new TracExtension.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using Codice.Client.Extension;
using Xunit;

namespace Tests
{
    [Collection("trac")]
    public class ConfigurationPanelTests : InTempFolder
    {
        readonly TracServer mServer;
        readonly TracGuiConfiguration mGui = new TracGuiConfiguration();
        readonly BaseConfigurationPanel mPanel;

        public ConfigurationPanelTests(TracServer server)
        {
            mServer = server;
            // The base constructor has already moved to the empty temporary folder, so the panel
            // finds no saved file and starts from defaults.
            mPanel = mGui.GetConfigurationPanel();
        }

        static Control Field(BaseConfigurationPanel panel, string name)
        {
            // Searches nested panels too; a name that matches no control throws
            // IndexOutOfRangeException.
            return panel.Controls.Find(name, true)[0];
        }

        void Fill(string server, string user, string password, bool authentication)
        {
            Field(mPanel, "serverTextbox").Text = server;
            Field(mPanel, "userTextbox").Text = user;
            Field(mPanel, "passwordTextBox").Text = password;
            ((CheckBox)Field(mPanel, "authenticationCheckbox")).Checked = authentication;
        }

        [Fact]
        public void BuildsTheAddressesFromTheServer()
        {
            Fill("http://host/trac/", "joe", "secret", true);
            TracExtensionConfiguration config = (TracExtensionConfiguration)mPanel.GetConfiguration();
            // The trailing slash is not doubled: authentication puts 'login/' before 'xmlrpc', and
            // turning it off drops it.
            Assert.Equal("http://host/trac/login/xmlrpc", config.XmlRpcUrl);
            Assert.Equal("http://host/trac/ticket", config.ShowTicketUrl);

            ((CheckBox)Field(mPanel, "authenticationCheckbox")).Checked = false;
            config = (TracExtensionConfiguration)mPanel.GetConfiguration();
            Assert.Equal("http://host/trac/xmlrpc", config.XmlRpcUrl);
        }

        [Fact]
        public void AnEmptyRequiredFieldIsNamed()
        {
            Fill("", "joe", "secret", true);
            Assert.Contains("Server", Assert.ThrowsAny<Exception>(() => mPanel.GetConfiguration()).Message);

            Fill("http://host", "", "secret", true);
            Assert.Contains("User", Assert.ThrowsAny<Exception>(() => mPanel.GetConfiguration()).Message);

            // With authentication off, an empty user and password pass validation.
            Fill("http://host", "", "", false);
            mPanel.GetConfiguration();
        }

        [Fact]
        public void SetConfigurationGivesBackTheSavedFields()
        {
            Fill("http://example.org/tickets", "joe", "secret", false);
            BaseConfigurationPanel panel = new TracGuiConfiguration().GetConfigurationPanel();
            panel.SetConfiguration(mPanel.GetConfiguration());

            string[] fields = { "serverTextbox", "userTextbox", "passwordTextBox" };
            Assert.Equal(new[] { "http://example.org/tickets", "joe", "secret" }, fields.Select(f => Field(panel, f).Text));
            Assert.False(((CheckBox)Field(panel, "authenticationCheckbox")).Checked);
            Assert.False(Field(panel, "userTextbox").Enabled || Field(panel, "passwordTextBox").Enabled);
        }

        [Fact]
        public void WhatIsSavedIsReadByANewExtension()
        {
            // Points the entry at the running server; the save lands in the current temporary
            // folder, where the new TracExtension reads it.
            Fill(mServer.Url + "/", TracServer.User, TracServer.Password, true);
            Field(mPanel, "branchPrefixTextBox").Text = "scm";
            mGui.SaveConfiguration();

            TracExtension extension = new TracExtension();
            Assert.Equal("scm", extension.GetBranchPrefix("main"));
            Assert.Equal("1", extension.LoadTask(new[] { "1" }, "main")[0].Id);
        }
    }
}
