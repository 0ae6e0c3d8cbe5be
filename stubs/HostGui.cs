// Stand-in for the host's assemblies: the settings panel classes and the Codice.I3 controls
// that the extension's configuration window uses. The real ones come with the client.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

using Codice.Client.Common;
using Codice.Client.Common.Configuration;
using Codice.Client.Extension;
using Codice.I3;

namespace Codice.I3
{
    public class I3Label : Label
    {
        public bool AutoWidth;
    }

    public class I3TextBox : TextBox
    {
        public int DelayedTextChangedMilliseconds;
    }

    public class I3CheckBox : CheckBox
    {
        public bool ForceDrawFocusBorder;
    }

    public class I3Button : Button
    {
    }
}

namespace Codice.Client.Extension
{
    /// <summary>
    /// The part of an extension's settings panel that every extension shares: the working
    /// mode and branch prefix on topPanel, the Test connection button on mediumPanel.
    /// </summary>
    public abstract class BaseConfigurationPanel : UserControl
    {
        protected Panel topPanel = new Panel();
        protected Panel mediumPanel = new Panel();
        protected RadioButton taskOnBranchRadioButton = new RadioButton();
        protected RadioButton taskOnChangesetRadioButton = new RadioButton();
        protected I3Label i3Label1 = new I3Label();
        protected I3TextBox branchPrefixTextBox = new I3TextBox();
        protected I3Button i3Button1 = new I3Button();
        protected internal I3Button testConnectionButton = new I3Button();
        protected Label separatorLabel = new Label();

        public event EventHandler ConfigurationDirty;

        protected BaseConfigurationPanel()
        {
            taskOnBranchRadioButton.SetBounds(8, 8, 200, 20);
            taskOnBranchRadioButton.Text = "Task on branch";
            taskOnBranchRadioButton.Checked = true;
            taskOnChangesetRadioButton.SetBounds(210, 8, 200, 20);
            taskOnChangesetRadioButton.Text = "Task on changeset";
            i3Label1.SetBounds(8, 38, 100, 20);
            i3Label1.Text = "Branch prefix";
            branchPrefixTextBox.SetBounds(110, 36, 120, 20);
            i3Button1.SetBounds(240, 34, 24, 24);
            i3Button1.Text = "?";
            separatorLabel.SetBounds(8, 66, 400, 2);
            separatorLabel.BorderStyle = BorderStyle.Fixed3D;
            topPanel.Controls.AddRange(new Control[] {
                taskOnBranchRadioButton, taskOnChangesetRadioButton, i3Label1,
                branchPrefixTextBox, i3Button1, separatorLabel });
            topPanel.Dock = DockStyle.Top;
            topPanel.Height = 72;
            testConnectionButton.Size = new Size(120, 24);
            testConnectionButton.Text = "Test connection";
            mediumPanel.Controls.Add(testConnectionButton);
            mediumPanel.Dock = DockStyle.Fill;
            Controls.Add(mediumPanel);
            Controls.Add(topPanel);

            taskOnBranchRadioButton.CheckedChanged += OnConfigurationDirty;
            branchPrefixTextBox.TextChanged += OnConfigurationDirty;
        }

        public abstract BaseExtensionConfiguration GetConfiguration();

        public virtual void SetConfiguration(BaseExtensionConfiguration configuration)
        {
            branchPrefixTextBox.Text = configuration.BranchPrefix;
            taskOnChangesetRadioButton.Checked = configuration.WorkingMode == ExtensionWorkingMode.TaskOnChangeset;
            taskOnBranchRadioButton.Checked = !taskOnChangesetRadioButton.Checked;
        }

        protected virtual void ValidateFields()
        {
        }

        protected void CheckField(string fieldName, string value)
        {
            if (string.IsNullOrEmpty(value))
                throw new Exception(string.Format("The field '{0}' can't be empty.", fieldName));
        }

        protected void FillCommonFields(BaseExtensionConfiguration configuration)
        {
            configuration.BranchPrefix = branchPrefixTextBox.Text;
            configuration.WorkingMode = taskOnChangesetRadioButton.Checked
                ? ExtensionWorkingMode.TaskOnChangeset : ExtensionWorkingMode.TaskOnBranch;
        }

        protected void OnConfigurationDirty(object sender, EventArgs e)
        {
            if (ConfigurationDirty != null)
                ConfigurationDirty(sender, e);
        }
    }
}

namespace Codice.Client.Common.GuiConfiguration
{
    /// <summary>
    /// What the host asks of an extension's settings: the panel to show, and saving it.
    /// </summary>
    public abstract class BaseGuiConfiguration
    {
        protected abstract BaseConfigurationPanel GetRawConfigurationPanel();
        protected abstract void TestConnection(BaseExtensionConfiguration configuration);
        protected abstract string GetConfigFileName();
        protected abstract Type GetConfigurationType();
        protected abstract string GetRelativeHelpURI();

        /// <summary>
        /// The panel, filled from the saved configuration.
        /// </summary>
        public BaseConfigurationPanel GetConfigurationPanel()
        {
            BaseConfigurationPanel panel = GetRawConfigurationPanel();
            panel.SetConfiguration((BaseExtensionConfiguration)ExtensionServices.LoadConfig(
                GetConfigFileName(), GetConfigurationType()));
            panel.testConnectionButton.Click -= TestConnectionButton_Click;
            panel.testConnectionButton.Click += TestConnectionButton_Click;
            return panel;
        }

        /// <summary>
        /// Saves what the panel holds; throws when a field is not valid.
        /// </summary>
        public void SaveConfiguration()
        {
            BaseExtensionConfiguration configuration = GetRawConfigurationPanel().GetConfiguration();
            using (StreamWriter writer = new StreamWriter(GetConfigFileName()))
                new XmlSerializer(GetConfigurationType()).Serialize(writer, configuration);
        }

        void TestConnectionButton_Click(object sender, EventArgs e)
        {
            try
            {
                TestConnection(GetRawConfigurationPanel().GetConfiguration());
                MessageBox.Show("The connection works.", "Test connection");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Test connection", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
