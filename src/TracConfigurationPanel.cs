/*
 * Edits the settings of a Trac extension in a WinForms panel: a server address and an optional
 * user and password. GetConfiguration validates the fields, then builds a
 * TracExtensionConfiguration by appending fixed relative paths to the server address.
 * SetConfiguration does the reverse: it recovers the base address from the stored ticket URL and
 * sets the checkbox from whether the XML-RPC URL holds the login path. Every text edit and
 * checkbox toggle calls the base class's OnConfigurationDirty.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

namespace Codice.Client.Extension
{
    public class TracConfigurationPanel : BaseConfigurationPanel
    {
        private Codice.I3.I3Label i3Label2;
        private Codice.I3.I3CheckBox authenticationCheckbox;
        private Codice.I3.I3TextBox passwordTextBox;
        private Codice.I3.I3TextBox userTextbox;
        private Codice.I3.I3TextBox serverTextbox;
        private Codice.I3.I3Label passwordLabel;
        private Codice.I3.I3Label userLabel;
        private Codice.I3.I3Label serverLabel;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public TracConfigurationPanel()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // This must run after InitializeComponent, because that method loads PasswordChar from
            // resources and would replace this mask.
            passwordTextBox.PasswordChar = '●';
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(TracConfigurationPanel));
            this.passwordTextBox = new Codice.I3.I3TextBox();
            this.userTextbox = new Codice.I3.I3TextBox();
            this.passwordLabel = new Codice.I3.I3Label();
            this.userLabel = new Codice.I3.I3Label();
            this.i3Label2 = new Codice.I3.I3Label();
            this.serverLabel = new Codice.I3.I3Label();
            this.serverTextbox = new Codice.I3.I3TextBox();
            this.authenticationCheckbox = new Codice.I3.I3CheckBox();
            this.topPanel.SuspendLayout();
            this.mediumPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // topPanel
            // 
            this.topPanel.Name = "topPanel";
            // 
            // mediumPanel
            // 
            this.mediumPanel.Controls.Add(this.authenticationCheckbox);
            this.mediumPanel.Controls.Add(this.passwordTextBox);
            this.mediumPanel.Controls.Add(this.userTextbox);
            this.mediumPanel.Controls.Add(this.passwordLabel);
            this.mediumPanel.Controls.Add(this.userLabel);
            this.mediumPanel.Controls.Add(this.i3Label2);
            this.mediumPanel.Controls.Add(this.serverLabel);
            this.mediumPanel.Controls.Add(this.serverTextbox);
            this.mediumPanel.Name = "mediumPanel";
            this.mediumPanel.Controls.SetChildIndex(this.testConnectionButton, 0);
            this.mediumPanel.Controls.SetChildIndex(this.serverTextbox, 0);
            this.mediumPanel.Controls.SetChildIndex(this.serverLabel, 0);
            this.mediumPanel.Controls.SetChildIndex(this.i3Label2, 0);
            this.mediumPanel.Controls.SetChildIndex(this.userLabel, 0);
            this.mediumPanel.Controls.SetChildIndex(this.passwordLabel, 0);
            this.mediumPanel.Controls.SetChildIndex(this.userTextbox, 0);
            this.mediumPanel.Controls.SetChildIndex(this.passwordTextBox, 0);
            this.mediumPanel.Controls.SetChildIndex(this.authenticationCheckbox, 0);
            // 
            // taskOnBranchRadioButton
            // 
            this.taskOnBranchRadioButton.Name = "taskOnBranchRadioButton";
            // 
            // i3Label1
            // 
            this.i3Label1.Name = "i3Label1";
            // 
            // taskOnChangesetRadioButton
            // 
            this.taskOnChangesetRadioButton.Name = "taskOnChangesetRadioButton";
            // 
            // branchPrefixTextBox
            // 
            this.branchPrefixTextBox.Name = "branchPrefixTextBox";
            // 
            // i3Button1
            // 
            this.i3Button1.Name = "i3Button1";
            // 
            // testConnectionButton
            // 
            this.testConnectionButton.Location = ((System.Drawing.Point)(resources.GetObject("testConnectionButton.Location")));
            this.testConnectionButton.Name = "testConnectionButton";
            this.testConnectionButton.TabIndex = ((int)(resources.GetObject("testConnectionButton.TabIndex")));
            // 
            // separatorLabel
            // 
            this.separatorLabel.Name = "separatorLabel";
            // 
            // passwordTextBox
            // 
            this.passwordTextBox.AccessibleDescription = resources.GetString("passwordTextBox.AccessibleDescription");
            this.passwordTextBox.AccessibleName = resources.GetString("passwordTextBox.AccessibleName");
            this.passwordTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("passwordTextBox.Anchor")));
            this.passwordTextBox.AutoSize = ((bool)(resources.GetObject("passwordTextBox.AutoSize")));
            this.passwordTextBox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("passwordTextBox.BackgroundImage")));
            this.passwordTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.passwordTextBox.DelayedTextChangedMilliseconds = 250;
            this.passwordTextBox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("passwordTextBox.Dock")));
            this.passwordTextBox.Enabled = ((bool)(resources.GetObject("passwordTextBox.Enabled")));
            this.passwordTextBox.Font = ((System.Drawing.Font)(resources.GetObject("passwordTextBox.Font")));
            this.passwordTextBox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("passwordTextBox.ImeMode")));
            this.passwordTextBox.Location = ((System.Drawing.Point)(resources.GetObject("passwordTextBox.Location")));
            this.passwordTextBox.MaxLength = ((int)(resources.GetObject("passwordTextBox.MaxLength")));
            this.passwordTextBox.Multiline = ((bool)(resources.GetObject("passwordTextBox.Multiline")));
            this.passwordTextBox.Name = "passwordTextBox";
            this.passwordTextBox.PasswordChar = ((char)(resources.GetObject("passwordTextBox.PasswordChar")));
            this.passwordTextBox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("passwordTextBox.RightToLeft")));
            this.passwordTextBox.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("passwordTextBox.ScrollBars")));
            this.passwordTextBox.Size = ((System.Drawing.Size)(resources.GetObject("passwordTextBox.Size")));
            this.passwordTextBox.TabIndex = ((int)(resources.GetObject("passwordTextBox.TabIndex")));
            this.passwordTextBox.Text = resources.GetString("passwordTextBox.Text");
            this.passwordTextBox.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("passwordTextBox.TextAlign")));
            this.passwordTextBox.Visible = ((bool)(resources.GetObject("passwordTextBox.Visible")));
            this.passwordTextBox.WordWrap = ((bool)(resources.GetObject("passwordTextBox.WordWrap")));
            this.passwordTextBox.TextChanged += new System.EventHandler(this.Textbox_TextChanged);
            // 
            // userTextbox
            // 
            this.userTextbox.AccessibleDescription = resources.GetString("userTextbox.AccessibleDescription");
            this.userTextbox.AccessibleName = resources.GetString("userTextbox.AccessibleName");
            this.userTextbox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("userTextbox.Anchor")));
            this.userTextbox.AutoSize = ((bool)(resources.GetObject("userTextbox.AutoSize")));
            this.userTextbox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("userTextbox.BackgroundImage")));
            this.userTextbox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.userTextbox.DelayedTextChangedMilliseconds = 250;
            this.userTextbox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("userTextbox.Dock")));
            this.userTextbox.Enabled = ((bool)(resources.GetObject("userTextbox.Enabled")));
            this.userTextbox.Font = ((System.Drawing.Font)(resources.GetObject("userTextbox.Font")));
            this.userTextbox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("userTextbox.ImeMode")));
            this.userTextbox.Location = ((System.Drawing.Point)(resources.GetObject("userTextbox.Location")));
            this.userTextbox.MaxLength = ((int)(resources.GetObject("userTextbox.MaxLength")));
            this.userTextbox.Multiline = ((bool)(resources.GetObject("userTextbox.Multiline")));
            this.userTextbox.Name = "userTextbox";
            this.userTextbox.PasswordChar = ((char)(resources.GetObject("userTextbox.PasswordChar")));
            this.userTextbox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("userTextbox.RightToLeft")));
            this.userTextbox.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("userTextbox.ScrollBars")));
            this.userTextbox.Size = ((System.Drawing.Size)(resources.GetObject("userTextbox.Size")));
            this.userTextbox.TabIndex = ((int)(resources.GetObject("userTextbox.TabIndex")));
            this.userTextbox.Text = resources.GetString("userTextbox.Text");
            this.userTextbox.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("userTextbox.TextAlign")));
            this.userTextbox.Visible = ((bool)(resources.GetObject("userTextbox.Visible")));
            this.userTextbox.WordWrap = ((bool)(resources.GetObject("userTextbox.WordWrap")));
            this.userTextbox.TextChanged += new System.EventHandler(this.Textbox_TextChanged);
            // 
            // passwordLabel
            // 
            this.passwordLabel.AccessibleDescription = resources.GetString("passwordLabel.AccessibleDescription");
            this.passwordLabel.AccessibleName = resources.GetString("passwordLabel.AccessibleName");
            this.passwordLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("passwordLabel.Anchor")));
            this.passwordLabel.AutoSize = ((bool)(resources.GetObject("passwordLabel.AutoSize")));
            this.passwordLabel.AutoWidth = false;
            this.passwordLabel.BackColor = System.Drawing.Color.Transparent;
            this.passwordLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("passwordLabel.Dock")));
            this.passwordLabel.Enabled = ((bool)(resources.GetObject("passwordLabel.Enabled")));
            this.passwordLabel.Font = ((System.Drawing.Font)(resources.GetObject("passwordLabel.Font")));
            this.passwordLabel.ForeColor = System.Drawing.Color.Black;
            this.passwordLabel.Image = ((System.Drawing.Image)(resources.GetObject("passwordLabel.Image")));
            this.passwordLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("passwordLabel.ImageAlign")));
            this.passwordLabel.ImageIndex = ((int)(resources.GetObject("passwordLabel.ImageIndex")));
            this.passwordLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("passwordLabel.ImeMode")));
            this.passwordLabel.Location = ((System.Drawing.Point)(resources.GetObject("passwordLabel.Location")));
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("passwordLabel.RightToLeft")));
            this.passwordLabel.Size = ((System.Drawing.Size)(resources.GetObject("passwordLabel.Size")));
            this.passwordLabel.TabIndex = ((int)(resources.GetObject("passwordLabel.TabIndex")));
            this.passwordLabel.Text = resources.GetString("passwordLabel.Text");
            this.passwordLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("passwordLabel.TextAlign")));
            this.passwordLabel.Visible = ((bool)(resources.GetObject("passwordLabel.Visible")));
            // 
            // userLabel
            // 
            this.userLabel.AccessibleDescription = resources.GetString("userLabel.AccessibleDescription");
            this.userLabel.AccessibleName = resources.GetString("userLabel.AccessibleName");
            this.userLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("userLabel.Anchor")));
            this.userLabel.AutoSize = ((bool)(resources.GetObject("userLabel.AutoSize")));
            this.userLabel.AutoWidth = false;
            this.userLabel.BackColor = System.Drawing.Color.Transparent;
            this.userLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("userLabel.Dock")));
            this.userLabel.Enabled = ((bool)(resources.GetObject("userLabel.Enabled")));
            this.userLabel.Font = ((System.Drawing.Font)(resources.GetObject("userLabel.Font")));
            this.userLabel.ForeColor = System.Drawing.Color.Black;
            this.userLabel.Image = ((System.Drawing.Image)(resources.GetObject("userLabel.Image")));
            this.userLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("userLabel.ImageAlign")));
            this.userLabel.ImageIndex = ((int)(resources.GetObject("userLabel.ImageIndex")));
            this.userLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("userLabel.ImeMode")));
            this.userLabel.Location = ((System.Drawing.Point)(resources.GetObject("userLabel.Location")));
            this.userLabel.Name = "userLabel";
            this.userLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("userLabel.RightToLeft")));
            this.userLabel.Size = ((System.Drawing.Size)(resources.GetObject("userLabel.Size")));
            this.userLabel.TabIndex = ((int)(resources.GetObject("userLabel.TabIndex")));
            this.userLabel.Text = resources.GetString("userLabel.Text");
            this.userLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("userLabel.TextAlign")));
            this.userLabel.Visible = ((bool)(resources.GetObject("userLabel.Visible")));
            // 
            // i3Label2
            // 
            this.i3Label2.AccessibleDescription = resources.GetString("i3Label2.AccessibleDescription");
            this.i3Label2.AccessibleName = resources.GetString("i3Label2.AccessibleName");
            this.i3Label2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("i3Label2.Anchor")));
            this.i3Label2.AutoSize = ((bool)(resources.GetObject("i3Label2.AutoSize")));
            this.i3Label2.AutoWidth = false;
            this.i3Label2.BackColor = System.Drawing.Color.Transparent;
            this.i3Label2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("i3Label2.Dock")));
            this.i3Label2.Enabled = ((bool)(resources.GetObject("i3Label2.Enabled")));
            this.i3Label2.Font = ((System.Drawing.Font)(resources.GetObject("i3Label2.Font")));
            this.i3Label2.ForeColor = System.Drawing.Color.Black;
            this.i3Label2.Image = ((System.Drawing.Image)(resources.GetObject("i3Label2.Image")));
            this.i3Label2.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("i3Label2.ImageAlign")));
            this.i3Label2.ImageIndex = ((int)(resources.GetObject("i3Label2.ImageIndex")));
            this.i3Label2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("i3Label2.ImeMode")));
            this.i3Label2.Location = ((System.Drawing.Point)(resources.GetObject("i3Label2.Location")));
            this.i3Label2.Name = "i3Label2";
            this.i3Label2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("i3Label2.RightToLeft")));
            this.i3Label2.Size = ((System.Drawing.Size)(resources.GetObject("i3Label2.Size")));
            this.i3Label2.TabIndex = ((int)(resources.GetObject("i3Label2.TabIndex")));
            this.i3Label2.Text = resources.GetString("i3Label2.Text");
            this.i3Label2.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("i3Label2.TextAlign")));
            this.i3Label2.Visible = ((bool)(resources.GetObject("i3Label2.Visible")));
            // 
            // serverLabel
            // 
            this.serverLabel.AccessibleDescription = resources.GetString("serverLabel.AccessibleDescription");
            this.serverLabel.AccessibleName = resources.GetString("serverLabel.AccessibleName");
            this.serverLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("serverLabel.Anchor")));
            this.serverLabel.AutoSize = ((bool)(resources.GetObject("serverLabel.AutoSize")));
            this.serverLabel.AutoWidth = false;
            this.serverLabel.BackColor = System.Drawing.Color.Transparent;
            this.serverLabel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("serverLabel.Dock")));
            this.serverLabel.Enabled = ((bool)(resources.GetObject("serverLabel.Enabled")));
            this.serverLabel.Font = ((System.Drawing.Font)(resources.GetObject("serverLabel.Font")));
            this.serverLabel.ForeColor = System.Drawing.Color.Black;
            this.serverLabel.Image = ((System.Drawing.Image)(resources.GetObject("serverLabel.Image")));
            this.serverLabel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("serverLabel.ImageAlign")));
            this.serverLabel.ImageIndex = ((int)(resources.GetObject("serverLabel.ImageIndex")));
            this.serverLabel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("serverLabel.ImeMode")));
            this.serverLabel.Location = ((System.Drawing.Point)(resources.GetObject("serverLabel.Location")));
            this.serverLabel.Name = "serverLabel";
            this.serverLabel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("serverLabel.RightToLeft")));
            this.serverLabel.Size = ((System.Drawing.Size)(resources.GetObject("serverLabel.Size")));
            this.serverLabel.TabIndex = ((int)(resources.GetObject("serverLabel.TabIndex")));
            this.serverLabel.Text = resources.GetString("serverLabel.Text");
            this.serverLabel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("serverLabel.TextAlign")));
            this.serverLabel.Visible = ((bool)(resources.GetObject("serverLabel.Visible")));
            // 
            // serverTextbox
            // 
            this.serverTextbox.AccessibleDescription = resources.GetString("serverTextbox.AccessibleDescription");
            this.serverTextbox.AccessibleName = resources.GetString("serverTextbox.AccessibleName");
            this.serverTextbox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("serverTextbox.Anchor")));
            this.serverTextbox.AutoSize = ((bool)(resources.GetObject("serverTextbox.AutoSize")));
            this.serverTextbox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("serverTextbox.BackgroundImage")));
            this.serverTextbox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.serverTextbox.DelayedTextChangedMilliseconds = 250;
            this.serverTextbox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("serverTextbox.Dock")));
            this.serverTextbox.Enabled = ((bool)(resources.GetObject("serverTextbox.Enabled")));
            this.serverTextbox.Font = ((System.Drawing.Font)(resources.GetObject("serverTextbox.Font")));
            this.serverTextbox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("serverTextbox.ImeMode")));
            this.serverTextbox.Location = ((System.Drawing.Point)(resources.GetObject("serverTextbox.Location")));
            this.serverTextbox.MaxLength = ((int)(resources.GetObject("serverTextbox.MaxLength")));
            this.serverTextbox.Multiline = ((bool)(resources.GetObject("serverTextbox.Multiline")));
            this.serverTextbox.Name = "serverTextbox";
            this.serverTextbox.PasswordChar = ((char)(resources.GetObject("serverTextbox.PasswordChar")));
            this.serverTextbox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("serverTextbox.RightToLeft")));
            this.serverTextbox.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("serverTextbox.ScrollBars")));
            this.serverTextbox.Size = ((System.Drawing.Size)(resources.GetObject("serverTextbox.Size")));
            this.serverTextbox.TabIndex = ((int)(resources.GetObject("serverTextbox.TabIndex")));
            this.serverTextbox.Text = resources.GetString("serverTextbox.Text");
            this.serverTextbox.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("serverTextbox.TextAlign")));
            this.serverTextbox.Visible = ((bool)(resources.GetObject("serverTextbox.Visible")));
            this.serverTextbox.WordWrap = ((bool)(resources.GetObject("serverTextbox.WordWrap")));
            this.serverTextbox.TextChanged += new System.EventHandler(this.Textbox_TextChanged);
            // 
            // authenticationCheckbox
            // 
            this.authenticationCheckbox.AccessibleDescription = resources.GetString("authenticationCheckbox.AccessibleDescription");
            this.authenticationCheckbox.AccessibleName = resources.GetString("authenticationCheckbox.AccessibleName");
            this.authenticationCheckbox.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("authenticationCheckbox.Anchor")));
            this.authenticationCheckbox.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("authenticationCheckbox.Appearance")));
            this.authenticationCheckbox.BackColor = System.Drawing.Color.White;
            this.authenticationCheckbox.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("authenticationCheckbox.BackgroundImage")));
            this.authenticationCheckbox.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("authenticationCheckbox.CheckAlign")));
            this.authenticationCheckbox.Checked = true;
            this.authenticationCheckbox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.authenticationCheckbox.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("authenticationCheckbox.Dock")));
            this.authenticationCheckbox.Enabled = ((bool)(resources.GetObject("authenticationCheckbox.Enabled")));
            this.authenticationCheckbox.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("authenticationCheckbox.FlatStyle")));
            this.authenticationCheckbox.Font = ((System.Drawing.Font)(resources.GetObject("authenticationCheckbox.Font")));
            this.authenticationCheckbox.ForceDrawFocusBorder = false;
            this.authenticationCheckbox.ForeColor = System.Drawing.Color.Black;
            this.authenticationCheckbox.Image = ((System.Drawing.Image)(resources.GetObject("authenticationCheckbox.Image")));
            this.authenticationCheckbox.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("authenticationCheckbox.ImageAlign")));
            this.authenticationCheckbox.ImageIndex = ((int)(resources.GetObject("authenticationCheckbox.ImageIndex")));
            this.authenticationCheckbox.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("authenticationCheckbox.ImeMode")));
            this.authenticationCheckbox.Location = ((System.Drawing.Point)(resources.GetObject("authenticationCheckbox.Location")));
            this.authenticationCheckbox.Name = "authenticationCheckbox";
            this.authenticationCheckbox.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("authenticationCheckbox.RightToLeft")));
            this.authenticationCheckbox.Size = ((System.Drawing.Size)(resources.GetObject("authenticationCheckbox.Size")));
            this.authenticationCheckbox.TabIndex = ((int)(resources.GetObject("authenticationCheckbox.TabIndex")));
            this.authenticationCheckbox.Text = resources.GetString("authenticationCheckbox.Text");
            this.authenticationCheckbox.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("authenticationCheckbox.TextAlign")));
            this.authenticationCheckbox.Visible = ((bool)(resources.GetObject("authenticationCheckbox.Visible")));
            this.authenticationCheckbox.CheckedChanged += new System.EventHandler(this.authenticationCheckbox_CheckedChanged);
            // 
            // $this
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "TracConfigurationPanel";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.topPanel.ResumeLayout(false);
            this.mediumPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        protected override void ValidateFields()
        {
            base.ValidateFields();
            // The server field is checked every time, but user and password are checked only while
            // authentication is ticked.
            CheckField(serverLabel.Text, serverTextbox.Text);
            if(authenticationCheckbox.Checked)
            {
                CheckField(userLabel.Text, userTextbox.Text); 
                CheckField(passwordLabel.Text, passwordTextBox.Text); 
            }
        }

        public override BaseExtensionConfiguration GetConfiguration()
        {
            ValidateFields();
            TracExtensionConfiguration conf = new TracExtensionConfiguration();
            FillCommonFields(conf);
            conf.XmlRpcUrl = GetXmlRpcUrl(RemoveLastSeparator(serverTextbox.Text));
            conf.ShowTicketUrl = GetShowTicketUrl(RemoveLastSeparator(serverTextbox.Text));
            conf.User = userTextbox.Text;
            conf.Password = passwordTextBox.Text;
            return conf;
        }

        /// <summary>
        /// Only one trailing slash is removed, so "a//" becomes "a/". A null input comes back as
        /// null.
        /// </summary>
        string RemoveLastSeparator(string s)
        {
            if (s != null && s.EndsWith("/"))
                return s.Substring(0, s.Length - 1);
            return s;
        }

        string GetXmlRpcUrl(string baseUrl)
        {
            string url = baseUrl;
            if(authenticationCheckbox.Checked)
            {
                // The login path goes before the XML-RPC path, and RequireAuthentication later
                // looks for it in the URL.
                url += LOGIN_RELATIVE_URL; 
            }
            return url + XML_RPC_RELATIVE_URL;
        }

        string GetShowTicketUrl(string baseUrl)
        {
            return baseUrl + TICKET_RELATIVE_URL;
        }

        public override void SetConfiguration(BaseExtensionConfiguration configuration)
        {
            base.SetConfiguration(configuration);
            TracExtensionConfiguration conf = configuration as TracExtensionConfiguration;
            if (conf == null)
                return;
            serverTextbox.Text = GetBaseTracUrl(conf.ShowTicketUrl);
            userTextbox.Text = conf.User;
            passwordTextBox.Text = conf.Password;
            // Setting these controls raises TextChanged and CheckedChanged when the values differ.
            // So loading a configuration also toggles the enabled state of the user and password
            // boxes and calls OnConfigurationDirty.
            authenticationCheckbox.Checked = RequireAuthentication(conf.XmlRpcUrl);
        }

        string GetBaseTracUrl(string showTicketUrl)
        {
            if(showTicketUrl == null || showTicketUrl == string.Empty)
                return string.Empty;
            // The base address is everything before the last "/ticket", the one that
            // GetShowTicketUrl appended, so a base path holding "/ticket" stays whole.
            int idx = showTicketUrl.LastIndexOf(TICKET_RELATIVE_URL);
            // A URL with no "/ticket" yields an empty server address.
            if (idx < 0)
                return string.Empty;
            return showTicketUrl.Substring(0, idx);
        }

        bool RequireAuthentication(string xmlRpcUrl)
        {
            if (xmlRpcUrl == null)
                return false;
            // "/login" found anywhere counts, including inside the base address itself.
            return xmlRpcUrl.IndexOf(LOGIN_RELATIVE_URL) >= 0;
        }

        void authenticationCheckbox_CheckedChanged(object sender, System.EventArgs e)
        {
            // The user and password boxes are enabled only while the box is ticked.
            userTextbox.Enabled = authenticationCheckbox.Checked;
            passwordTextBox.Enabled = authenticationCheckbox.Checked;
            OnConfigurationDirty(sender, e);
        }

        void Textbox_TextChanged(object sender, System.EventArgs e)
        {
            OnConfigurationDirty(sender, e);
        }

        /// <summary>
        /// The same paths serve both building and parsing the URLs, so changing one changes how
        /// stored URLs are read back.
        /// </summary>
        private const string LOGIN_RELATIVE_URL = "/login";
        private const string XML_RPC_RELATIVE_URL = "/xmlrpc";
        private const string TICKET_RELATIVE_URL = "/ticket";
    }
}
