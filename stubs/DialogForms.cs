// Stand-in for the maker's dialog library (DVDVideoSoft.DialogForms): error, shutdown warning, options and
// progress dialogs. Written from their callers.
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DVDVideoSoft.AppFx;
using DVDVideoSoft.Utils;
using DVDVideoSoft.VideoFileToIPOD;

namespace DVDVideoSoft.VideoFileToIPOD
{
    public enum ProgressDisplayMode { ProgressSimple, ProgressAdvanced, Completed }
}

namespace DVDVideoSoft.DialogForms
{
    /// <summary>A fixed dialog laid out in rows, with its buttons at the bottom.</summary>
    public class StubDialog : Form
    {
        protected StubDialog(string title, int width)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(width, 12);
        }

        protected T AddRow<T>(T control, int height = 24) where T : Control
        {
            control.SetBounds(12, ClientSize.Height, ClientSize.Width - 24, height);
            Controls.Add(control);
            ClientSize = new Size(ClientSize.Width, ClientSize.Height + height + 8);
            return control;
        }

        protected Button AddButton(string text, DialogResult result, int slot)
        {
            Button button = new Button { Text = text, DialogResult = result };
            button.SetBounds(ClientSize.Width - 96 * slot, ClientSize.Height - 34, 84, 26);
            Controls.Add(button);
            return button;
        }

        protected void AddButtonRow()
        {
            ClientSize = new Size(ClientSize.Width, ClientSize.Height + 34);
        }
    }

    public class ShowRetCodeForm : StubDialog
    {
        public enum Mode { InternalError }

        public ShowRetCodeForm(string programName, string message, Mode mode) : base(programName, 400)
        {
            AddRow(new Label { Text = message }, 60);
            AddButtonRow();
            AcceptButton = AddButton("OK", DialogResult.OK, 1);
        }

        public string ProgramPageUrlSubstring { get; set; }

        public DialogResult ShowModal(IWin32Window owner = null)
        {
            return ShowDialog(owner);
        }
    }

    public class ShutDownWarningForm : StubDialog
    {
        private readonly Form owner;

        public ShutDownWarningForm(Form owner) : base(Application.ProductName, 360)
        {
            this.owner = owner;
            AddRow(new Label { Text = "The conversion is over. The computer will shut down now." }, 40);
            AddButtonRow();
            AcceptButton = AddButton("OK", DialogResult.OK, 2);
            CancelButton = AddButton("Cancel", DialogResult.Cancel, 1);
        }

        public DialogResult ShowModal()
        {
            return ShowDialog(owner);
        }
    }

    public class OptionsForm : StubDialog
    {
        private readonly Form owner;
        private readonly ComboBox languageBox;
        private readonly ComboBox themeBox;
        private readonly CheckBox accelerateBox;

        public OptionsForm(Form owner) : base("Options", 320)
        {
            this.owner = owner;
            AddRow(new Label { Text = "Language" }, 16);
            languageBox = AddRow(new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "NativeName" });
            AddRow(new Label { Text = "Theme" }, 16);
            themeBox = AddRow(new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
            accelerateBox = AddRow(new CheckBox { Text = "Accelerate encoding" });
            AddRow(new Button { Text = "Check for updates" }, 26).Click += (sender, e) => CheckUpdatesClicked?.Invoke(sender, e);
            AddButtonRow();
            AcceptButton = AddButton("OK", DialogResult.OK, 2);
            CancelButton = AddButton("Cancel", DialogResult.Cancel, 1);
        }

        public event VoidStringDelegate CultureChanged;
        public event VoidStringDelegate AppThemeChanged;
        public event EventHandler CheckUpdatesClicked;

        /// <summary>Shows the settings; OK saves them and raises the events of what changed.</summary>
        public DialogResult ShowModal(SettingsProvider provider)
        {
            string culture = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            string theme = provider.getString(Defs.PN.Theme.ToString());
            languageBox.Items.Clear();
            languageBox.Items.AddRange(LocalizationManager.GetSupportedCultures(owner.GetType().Assembly).Select(CultureInfo.GetCultureInfo).ToArray());
            languageBox.SelectedItem = CultureInfo.GetCultureInfo(culture);
            themeBox.Items.Clear();
            themeBox.Items.AddRange(ThemeLoader.Names);
            themeBox.SelectedItem = ThemeLoader.Names.Contains(theme) ? theme : ThemeLoader.Names[0];
            accelerateBox.Checked = provider.getBool(Defs.PN.AccelerateEncoding.ToString());
            accelerateBox.Enabled = !provider.getBool(Defs.PN.ForbidAccelerateEncodingOption.ToString());

            DialogResult result = ShowDialog(owner);
            if (result != DialogResult.OK)
                return result;
            provider.set(Defs.PN.AccelerateEncoding.ToString(), accelerateBox.Checked);
            string newCulture = ((CultureInfo)languageBox.SelectedItem).Name;
            if (newCulture != culture && CultureChanged != null)
                CultureChanged(newCulture);
            string newTheme = (string)themeBox.SelectedItem;
            provider.set(Defs.PN.Theme.ToString(), newTheme);
            if (newTheme != theme && AppThemeChanged != null)
                AppThemeChanged(newTheme);
            return result;
        }
    }

    public enum ProgressColorKind { Current, Error, Success }

    public class ProcessingString
    {
        public enum StringKind { Success }

        public ProcessingString(string text, Color color, bool running = false)
        {
            Text = text;
            Color = color;
        }

        public ProcessingString(StringKind kind) : this("All files were converted successfully.", Color.Green)
        {
        }

        public string Text { get; private set; }

        public Color Color { get; private set; }
    }

    public class FormProgress : StubDialog
    {
        public enum CommonIcons { Error }

        private readonly Action cancel;
        private readonly Form owner;
        private readonly ListView lines;
        private readonly ProgressBar itemBar;
        private readonly ProgressBar totalBar;
        private readonly ComboBox priorityBox;
        private readonly Button cancelButton;
        private ProgressDisplayMode displayMode;
        private string folder;

        public FormProgress(Action cancel, Form owner, BaseLog log) : base(DVDVideoSoft.Resources.CommonData.ConversionProgress, 440)
        {
            this.cancel = cancel;
            this.owner = owner;
            lines = AddRow(new ListView { View = View.List }, 120);
            itemBar = AddRow(new ProgressBar(), 18);
            totalBar = AddRow(new ProgressBar(), 18);
            AddRow(new Label { Text = "Priority" }, 16);
            priorityBox = AddRow(new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList });
            priorityBox.Items.AddRange(new object[] { "High", "Above normal", "Normal", "Below normal", "Idle" });
            priorityBox.SelectionChangeCommitted += (sender, e) => onChangedPriorityHandlerMethod?.Invoke(priorityBox.SelectedIndex);
            AddButtonRow();
            AddButton("Open folder", DialogResult.None, 2).Click += (sender, e) => FileUtils.OpenDirectory(folder);
            cancelButton = AddButton("Cancel", DialogResult.None, 1);
            cancelButton.Click += (sender, e) => CancelOrHide();
        }

        public event Action<int> onChangedPriorityHandlerMethod;

        public bool ShowProgressInCaption { get; set; }

        /// <summary>ProgressSimple shows the item bar, ProgressAdvanced the total bar too; Completed turns Cancel into Close.</summary>
        public ProgressDisplayMode DisplayMode
        {
            get { return displayMode; }
            set
            {
                displayMode = value;
                totalBar.Visible = value == ProgressDisplayMode.ProgressAdvanced;
                cancelButton.Text = value == ProgressDisplayMode.Completed ? "Close" : "Cancel";
            }
        }

        public void SetPriorityIndex(int index)
        {
            priorityBox.SelectedIndex = index;
        }

        public void SetProgress(double value)
        {
            itemBar.Value = Math.Max(0, Math.Min(100, (int)value));
        }

        public void SetTotalProgress(double value)
        {
            totalBar.Value = Math.Max(0, Math.Min(100, (int)value));
        }

        public Color GetColor(ProgressColorKind kind)
        {
            return kind == ProgressColorKind.Error ? Color.Red : kind == ProgressColorKind.Success ? Color.Green : SystemColors.WindowText;
        }

        public void AddProcessString(ProcessingString line, bool select)
        {
            lines.Items.Add(new ListViewItem(line.Text) { ForeColor = line.Color });
        }

        public void AddProcessString(string text, CommonIcons icon, Color color)
        {
            AddProcessString(new ProcessingString(text, color), false);
        }

        public void RemoveLastProcessString()
        {
            if (lines.Items.Count > 0)
                lines.Items.RemoveAt(lines.Items.Count - 1);
        }

        public void ShowProgressForm(string outputFolder, bool show)
        {
            folder = outputFolder;
            if (show && !Visible)
                Show(owner);
        }

        public void HideAndClear()
        {
            Hide();
            lines.Items.Clear();
            itemBar.Value = totalBar.Value = 0;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            e.Cancel = e.CloseReason == CloseReason.UserClosing;
            if (e.Cancel)
                CancelOrHide();
        }

        /// <summary>Cancels a running conversion; once completed, hides the dialog.</summary>
        private void CancelOrHide()
        {
            if (displayMode == ProgressDisplayMode.Completed)
                HideAndClear();
            else
                cancel();
        }
    }
}
