#region

using System;
using System.Windows.Forms;
using NativeInterop;

#endregion

namespace FreeDVDVideoConverter
{
    partial class Main
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof (Main));
            this.inputLabel = new System.Windows.Forms.Label();
            this.inputComboBox = new System.Windows.Forms.ComboBox();
            this.infoLabel = new System.Windows.Forms.Label();
            this.outputFolderLabel = new System.Windows.Forms.Label();
            this.optionsButton = new System.Windows.Forms.Button();
            this.convertButton = new System.Windows.Forms.Button();
            this.outputFolderTextBox = new System.Windows.Forms.TextBox();
            this.browseButton = new System.Windows.Forms.Button();
            this.openFolderButton = new System.Windows.Forms.Button();
            this.hintLabel = new System.Windows.Forms.Label();
            this.profileLabel = new System.Windows.Forms.Label();
            this.profileComboBox = new System.Windows.Forms.ComboBox();
            this.inputButton = new System.Windows.Forms.Button();
            this.statusLabel = new System.Windows.Forms.Label();
            this.secondaryButton = new System.Windows.Forms.Button();
            this.cultureStatusLabel = new System.Windows.Forms.Label();
            this.refreshTimer = new System.Windows.Forms.Timer();
            this.secondaryLabel = new System.Windows.Forms.Label();
            this.secondaryComboBox = new System.Windows.Forms.ComboBox();
            this.footerLabel = new System.Windows.Forms.Label();
            this.mainMenuStrip = new System.Windows.Forms.MenuStrip();
            this.fileMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.loadMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.fileCommandMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.fileActionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.refreshMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.convertMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.convertMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.convertOptionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.convertSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.convertStateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.shutDownMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.outputFolderMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.cultureMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.optionsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.guidesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.checkUpdatesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.companyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.companyLinkLabel = new System.Windows.Forms.LinkLabel();
            this.mainMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // inputLabel
            // 
            resources.ApplyResources(this.inputLabel, ResourceLoader.DecryptString(5368));
            this.inputLabel.BackColor = System.Drawing.Color.Transparent;
            this.inputLabel.Name = ResourceLoader.DecryptString(5398);
            // 
            // inputComboBox
            // 
            this.inputComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.inputComboBox, ResourceLoader.DecryptString(5428));
            this.inputComboBox.FormattingEnabled = true;
            this.inputComboBox.Name = ResourceLoader.DecryptString(5458);
            this.inputComboBox.Tag = "";
            this.inputComboBox.SelectedIndexChanged += new System.EventHandler(this.OnInputChanged);
            // 
            // infoLabel
            // 
            resources.ApplyResources(this.infoLabel, ResourceLoader.DecryptString(5488));
            this.infoLabel.BackColor = System.Drawing.Color.White;
            this.infoLabel.Name = ResourceLoader.DecryptString(5518);
            // 
            // outputFolderLabel
            // 
            resources.ApplyResources(this.outputFolderLabel, ResourceLoader.DecryptString(5548));
            this.outputFolderLabel.BackColor = System.Drawing.Color.Transparent;
            this.outputFolderLabel.Name = ResourceLoader.DecryptString(5578);
            // 
            // optionsButton
            // 
            resources.ApplyResources(this.optionsButton, ResourceLoader.DecryptString(5608));
            this.optionsButton.Name = ResourceLoader.DecryptString(5632);
            this.optionsButton.UseVisualStyleBackColor = true;
            this.optionsButton.Click += new System.EventHandler(this.OnOptionsMenuClick);
            // 
            // convertButton
            // 
            resources.ApplyResources(this.convertButton, ResourceLoader.DecryptString(5656));
            this.convertButton.Name = ResourceLoader.DecryptString(5680);
            this.convertButton.UseVisualStyleBackColor = true;
            this.convertButton.Click += new System.EventHandler(this.OnStartButtonClick);
            // 
            // outputFolderTextBox
            // 
            resources.ApplyResources(this.outputFolderTextBox, ResourceLoader.DecryptString(5704));
            this.outputFolderTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.outputFolderTextBox.Name = ResourceLoader.DecryptString(5740);
            this.outputFolderTextBox.TextChanged += new System.EventHandler(this.OnOutputFolderChanged);
            // 
            // browseButton
            // 
            resources.ApplyResources(this.browseButton, ResourceLoader.DecryptString(5776));
            this.browseButton.Name = ResourceLoader.DecryptString(5804);
            this.browseButton.UseVisualStyleBackColor = true;
            this.browseButton.Click += new System.EventHandler(this.OnBrowseOutputFolder2);
            // 
            // openFolderButton
            // 
            resources.ApplyResources(this.openFolderButton, ResourceLoader.DecryptString(5832));
            this.openFolderButton.Name = ResourceLoader.DecryptString(5868);
            this.openFolderButton.UseVisualStyleBackColor = true;
            this.openFolderButton.Click += new System.EventHandler(this.OnOpenOutputFolder);
            // 
            // hintLabel
            // 
            resources.ApplyResources(this.hintLabel, ResourceLoader.DecryptString(5904));
            this.hintLabel.BackColor = System.Drawing.Color.White;
            this.hintLabel.Name = ResourceLoader.DecryptString(5942);
            // 
            // profileLabel
            // 
            resources.ApplyResources(this.profileLabel, ResourceLoader.DecryptString(5980));
            this.profileLabel.Name = ResourceLoader.DecryptString(6010);
            // 
            // profileComboBox
            // 
            resources.ApplyResources(this.profileComboBox, ResourceLoader.DecryptString(6040));
            this.profileComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.profileComboBox.FormattingEnabled = true;
            this.profileComboBox.Name = ResourceLoader.DecryptString(6066);
            this.profileComboBox.SelectedIndexChanged += new System.EventHandler(this.OnProfileChanged);
            // 
            // inputButton
            // 
            resources.ApplyResources(this.inputButton, ResourceLoader.DecryptString(6092));
            this.inputButton.Name = ResourceLoader.DecryptString(6114);
            this.inputButton.UseVisualStyleBackColor = true;
            this.inputButton.Click += new System.EventHandler(this.OnInputButtonClick);
            // 
            // statusLabel
            // 
            resources.ApplyResources(this.statusLabel, ResourceLoader.DecryptString(6136));
            this.statusLabel.BackColor = System.Drawing.Color.Transparent;
            this.statusLabel.Name = ResourceLoader.DecryptString(6152);
            // 
            // secondaryButton
            // 
            resources.ApplyResources(this.secondaryButton, ResourceLoader.DecryptString(6168));
            this.secondaryButton.Name = ResourceLoader.DecryptString(6190);
            this.secondaryButton.UseVisualStyleBackColor = true;
            this.secondaryButton.Click += new System.EventHandler(this.OnSecondaryButtonClick);
            // 
            // cultureStatusLabel
            // 
            resources.ApplyResources(this.cultureStatusLabel, ResourceLoader.DecryptString(6212));
            this.cultureStatusLabel.Name = ResourceLoader.DecryptString(6234);
            // 
            // refreshTimer
            // 
            this.refreshTimer.Tick += new System.EventHandler(this.OnShownUpdateTitle);
            // 
            // secondaryLabel
            // 
            resources.ApplyResources(this.secondaryLabel, ResourceLoader.DecryptString(6256));
            this.secondaryLabel.BackColor = System.Drawing.Color.Transparent;
            this.secondaryLabel.Name = ResourceLoader.DecryptString(6272);
            // 
            // secondaryComboBox
            // 
            resources.ApplyResources(this.secondaryComboBox, ResourceLoader.DecryptString(6288));
            this.secondaryComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.secondaryComboBox.FormattingEnabled = true;
            this.secondaryComboBox.Name = ResourceLoader.DecryptString(6312);
            this.secondaryComboBox.SelectedIndexChanged += new System.EventHandler(this.OnSecondaryChanged);
            // 
            // footerLabel
            // 
            resources.ApplyResources(this.footerLabel, ResourceLoader.DecryptString(6336));
            this.footerLabel.BackColor = System.Drawing.Color.White;
            this.footerLabel.Name = ResourceLoader.DecryptString(6364);
            // 
            // mainMenuStrip
            // 
            this.mainMenuStrip.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.mainMenuStrip, ResourceLoader.DecryptString(6392));
            this.mainMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenu,
            this.convertMenu,
            this.toolsMenu,
            this.helpMenu});
            this.mainMenuStrip.Name = ResourceLoader.DecryptString(6422);
            // 
            // fileMenu
            // 
            this.fileMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loadMenuItem,
            this.fileSeparator1,
            this.fileCommandMenuItem,
            this.fileSeparator2,
            this.fileActionMenuItem,
            this.fileSeparator3,
            this.refreshMenuItem});
            this.fileMenu.Name = ResourceLoader.DecryptString(6452);
            resources.ApplyResources(this.fileMenu, ResourceLoader.DecryptString(6498));
            this.fileMenu.Click += new System.EventHandler(this.OnFileMenuClick);
            // 
            // loadMenuItem
            // 
            this.loadMenuItem.Name = ResourceLoader.DecryptString(6544);
            resources.ApplyResources(this.loadMenuItem, ResourceLoader.DecryptString(6578));
            this.loadMenuItem.Click += new System.EventHandler(this.ForwardLoadHandler);
            // 
            // fileSeparator1
            // 
            this.fileSeparator1.Name = ResourceLoader.DecryptString(6612);
            resources.ApplyResources(this.fileSeparator1, ResourceLoader.DecryptString(6654));
            // 
            // fileCommandMenuItem
            // 
            this.fileCommandMenuItem.Name = ResourceLoader.DecryptString(6696);
            resources.ApplyResources(this.fileCommandMenuItem, ResourceLoader.DecryptString(6740));
            this.fileCommandMenuItem.Click += new System.EventHandler(this.ForwardClickHandler);
            // 
            // fileSeparator2
            // 
            this.fileSeparator2.Name = ResourceLoader.DecryptString(6784);
            resources.ApplyResources(this.fileSeparator2, ResourceLoader.DecryptString(6826));
            // 
            // fileActionMenuItem
            // 
            this.fileActionMenuItem.Name = ResourceLoader.DecryptString(6868);
            resources.ApplyResources(this.fileActionMenuItem, ResourceLoader.DecryptString(6948));
            this.fileActionMenuItem.Click += new System.EventHandler(this.OnFileActionClick);
            // 
            // fileSeparator3
            // 
            this.fileSeparator3.Name = ResourceLoader.DecryptString(7028);
            resources.ApplyResources(this.fileSeparator3, ResourceLoader.DecryptString(7070));
            // 
            // refreshMenuItem
            // 
            this.refreshMenuItem.Name = ResourceLoader.DecryptString(7112);
            resources.ApplyResources(this.refreshMenuItem, ResourceLoader.DecryptString(7140));
            this.refreshMenuItem.Click += new System.EventHandler(this.RefreshAfterEvent);
            // 
            // convertMenu
            // 
            this.convertMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.convertMenuItem,
            this.convertOptionMenuItem,
            this.convertSeparator,
            this.convertStateMenuItem});
            this.convertMenu.Name = ResourceLoader.DecryptString(7168);
            resources.ApplyResources(this.convertMenu, ResourceLoader.DecryptString(7220));
            this.convertMenu.Click += new System.EventHandler(this.OnConvertMenuClick);
            // 
            // convertMenuItem
            // 
            this.convertMenuItem.Name = ResourceLoader.DecryptString(7272);
            resources.ApplyResources(this.convertMenuItem, ResourceLoader.DecryptString(7306));
            this.convertMenuItem.Click += new System.EventHandler(this.ForwardEventHandler);
            // 
            // convertOptionMenuItem
            // 
            this.convertOptionMenuItem.Name = ResourceLoader.DecryptString(7340);
            resources.ApplyResources(this.convertOptionMenuItem, ResourceLoader.DecryptString(7368));
            this.convertOptionMenuItem.Click += new System.EventHandler(this.OnNoOpEvent);
            // 
            // convertSeparator
            // 
            this.convertSeparator.Name = ResourceLoader.DecryptString(7396);
            resources.ApplyResources(this.convertSeparator, ResourceLoader.DecryptString(7438));
            // 
            // convertStateMenuItem
            // 
            this.convertStateMenuItem.Name = ResourceLoader.DecryptString(7480);
            resources.ApplyResources(this.convertStateMenuItem, ResourceLoader.DecryptString(7532));
            this.convertStateMenuItem.Click += new System.EventHandler(this.ForwardStateHandler);
            // 
            // toolsMenu
            // 
            this.toolsMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.shutDownMenuItem,
            this.outputFolderMenuItem,
            this.toolsSeparator1,
            this.cultureMenu,
            this.toolsSeparator2,
            this.optionsMenuItem});
            this.toolsMenu.Name = ResourceLoader.DecryptString(7584);
            resources.ApplyResources(this.toolsMenu, ResourceLoader.DecryptString(7630));
            this.toolsMenu.DropDownOpening += new System.EventHandler(this.RefreshShutDownItem);
            // 
            // shutDownMenuItem
            // 
            this.shutDownMenuItem.CheckOnClick = true;
            this.shutDownMenuItem.Name = ResourceLoader.DecryptString(7676);
            resources.ApplyResources(this.shutDownMenuItem, ResourceLoader.DecryptString(7744));
            this.shutDownMenuItem.CheckedChanged += new System.EventHandler(this.OnShutDownChanged);
            // 
            // outputFolderMenuItem
            // 
            this.outputFolderMenuItem.Name = ResourceLoader.DecryptString(7812);
            resources.ApplyResources(this.outputFolderMenuItem, ResourceLoader.DecryptString(7868));
            this.outputFolderMenuItem.Click += new System.EventHandler(this.OnBrowseOutputFolder);
            // 
            // toolsSeparator1
            // 
            this.toolsSeparator1.Name = ResourceLoader.DecryptString(7924);
            resources.ApplyResources(this.toolsSeparator1, ResourceLoader.DecryptString(7966));
            // 
            // cultureMenu
            // 
            this.cultureMenu.Name = ResourceLoader.DecryptString(8008);
            resources.ApplyResources(this.cultureMenu, ResourceLoader.DecryptString(8044));
            // 
            // toolsSeparator2
            // 
            this.toolsSeparator2.Name = ResourceLoader.DecryptString(8080);
            resources.ApplyResources(this.toolsSeparator2, ResourceLoader.DecryptString(8122));
            // 
            // optionsMenuItem
            // 
            this.optionsMenuItem.Name = ResourceLoader.DecryptString(8164);
            resources.ApplyResources(this.optionsMenuItem, ResourceLoader.DecryptString(8198));
            this.optionsMenuItem.Click += new System.EventHandler(this.OnOptionsRequested);
            // 
            // helpMenu
            // 
            this.helpMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.guidesMenuItem,
            this.helpSeparator,
            this.checkUpdatesMenuItem,
            this.companyMenuItem});
            this.helpMenu.Name = ResourceLoader.DecryptString(8232);
            resources.ApplyResources(this.helpMenu, ResourceLoader.DecryptString(8280));
            // 
            // guidesMenuItem
            // 
            this.guidesMenuItem.Name = ResourceLoader.DecryptString(8328);
            resources.ApplyResources(this.guidesMenuItem, ResourceLoader.DecryptString(8378));
            this.guidesMenuItem.Click += new System.EventHandler(this.OnOpenGuides);
            // 
            // helpSeparator
            // 
            this.helpSeparator.Name = ResourceLoader.DecryptString(8428);
            resources.ApplyResources(this.helpSeparator, ResourceLoader.DecryptString(8470));
            // 
            // checkUpdatesMenuItem
            // 
            this.checkUpdatesMenuItem.Name = ResourceLoader.DecryptString(8512);
            resources.ApplyResources(this.checkUpdatesMenuItem, ResourceLoader.DecryptString(8556));
            this.checkUpdatesMenuItem.Click += new System.EventHandler(this.OnCheckUpdatesClick);
            // 
            // companyMenuItem
            // 
            this.companyMenuItem.Name = ResourceLoader.DecryptString(8600);
            resources.ApplyResources(this.companyMenuItem, ResourceLoader.DecryptString(8652));
            this.companyMenuItem.Click += new System.EventHandler(this.OnCompanyMenuClick);
            // 
            // companyLinkLabel
            // 
            resources.ApplyResources(this.companyLinkLabel, ResourceLoader.DecryptString(8704));
            this.companyLinkLabel.LinkColor = System.Drawing.Color.FromArgb(17, 88, 206);
            this.companyLinkLabel.Name = ResourceLoader.DecryptString(8750);
            this.companyLinkLabel.TabStop = true;
            this.companyLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnCompanyLinkClicked);
            // 
            // Main
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, ResourceLoader.DecryptString(8796));
            this.Controls.Add(this.companyLinkLabel);
            this.Controls.Add(this.footerLabel);
            this.Controls.Add(this.secondaryComboBox);
            this.Controls.Add(this.secondaryLabel);
            this.Controls.Add(this.secondaryButton);
            this.Controls.Add(this.cultureStatusLabel);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.inputButton);
            this.Controls.Add(this.profileComboBox);
            this.Controls.Add(this.profileLabel);
            this.Controls.Add(this.inputLabel);
            this.Controls.Add(this.inputComboBox);
            this.Controls.Add(this.infoLabel);
            this.Controls.Add(this.outputFolderLabel);
            this.Controls.Add(this.optionsButton);
            this.Controls.Add(this.convertButton);
            this.Controls.Add(this.outputFolderTextBox);
            this.Controls.Add(this.browseButton);
            this.Controls.Add(this.openFolderButton);
            this.Controls.Add(this.hintLabel);
            this.Controls.Add(this.mainMenuStrip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MainMenuStrip = this.mainMenuStrip;
            this.MaximizeBox = false;
            this.Name = ResourceLoader.DecryptString(8810);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnMainFormClosing);
            this.Load += new System.EventHandler(this.Main_Load);
            this.mainMenuStrip.ResumeLayout(false);
            this.mainMenuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Label inputLabel, infoLabel, outputFolderLabel, hintLabel, profileLabel, statusLabel, cultureStatusLabel, secondaryLabel, footerLabel;
        private ComboBox inputComboBox, profileComboBox, secondaryComboBox;
        private Button optionsButton, convertButton, browseButton, openFolderButton, inputButton, secondaryButton;
        private TextBox outputFolderTextBox;
        private Timer refreshTimer;
        private MenuStrip mainMenuStrip;
        private ToolStripMenuItem fileMenu, loadMenuItem, fileCommandMenuItem, fileActionMenuItem, refreshMenuItem;
        private ToolStripMenuItem convertMenu, convertMenuItem, convertOptionMenuItem, convertStateMenuItem;
        private ToolStripMenuItem toolsMenu, shutDownMenuItem, outputFolderMenuItem, cultureMenu, optionsMenuItem;
        private ToolStripMenuItem helpMenu, guidesMenuItem, checkUpdatesMenuItem, companyMenuItem;
        private ToolStripSeparator fileSeparator1, fileSeparator2, fileSeparator3, convertSeparator, toolsSeparator1, toolsSeparator2, helpSeparator;
        private LinkLabel companyLinkLabel;
    }
}
