/*
 * Wires up and styles Windows Forms controls through static helpers that take the control and
 * handler as plain objects, cast them to the concrete WinForms type, and then set one property or
 * subscribe one event. A mismatched type throws InvalidCastException at the cast, and a null
 * target throws when the member is accessed. Collection getters hand back the control's own live
 * collection, which the matching Add helpers then fill.
 */
#region Using
using System;
using System.Drawing;
using System.Windows.Forms;
using DVDVideoSoft.AppFx;
#endregion

namespace FreeDVDVideoConverter
{
    public partial class Main : DvsMain
    {
        /// <summary>
        /// Subscribes with +=, so binding the same handler twice makes it run twice per selection
        /// change.
        /// </summary>
        internal static void BindSelectedIndexChanged(object target, object handler)
        {
            ((ComboBox)target).SelectedIndexChanged += (EventHandler)handler;
        }

        internal static Color GetTransparentColor()
        {
            return Color.Transparent;
        }

        internal static void SetUseVisualStyleBackColor(object target, bool value)
        {
            ((ButtonBase)target).UseVisualStyleBackColor = value;
        }

        internal static void BindClick(object target, object handler)
        {
            ((Control)target).Click += (EventHandler)handler;
        }

        internal static Color GetWindowColor()
        {
            return SystemColors.Window;
        }

        internal static void BindLeave(object target, object handler)
        {
            ((Control)target).Leave += (EventHandler)handler;
        }

        internal static void BindTimerTick(object target, object handler)
        {
            ((Timer)target).Tick += (EventHandler)handler;
        }

        internal static void SetToolStripBackColor(object target, Color value)
        {
            ((ToolStrip)target).BackColor = value;
        }

        /// <summary>
        /// Returns the strip's live item collection; pass it to AddToolStripItems as the target.
        /// </summary>
        internal static object GetToolStripItems(object target)
        {
            return ((ToolStrip)target).Items;
        }

        /// <summary>
        /// The items argument must be an actual ToolStripItem[]; a list or another enumerable fails
        /// the cast.
        /// </summary>
        internal static void AddToolStripItems(object target, object items)
        {
            ((ToolStripItemCollection)target).AddRange((ToolStripItem[])items);
        }

        internal static void SetToolStripItemName(object target, object name)
        {
            ((ToolStripItem)target).Name = (string)name;
        }

        internal static void BindDropDownOpening(object target, object handler)
        {
            ((ToolStripDropDownItem)target).DropDownOpening += (EventHandler)handler;
        }

        /// <summary>
        /// When true, each click toggles Checked, which raises the CheckedChanged event bound by
        /// BindCheckedChanged.
        /// </summary>
        internal static void SetCheckOnClick(object target, bool value)
        {
            ((ToolStripMenuItem)target).CheckOnClick = value;
        }

        internal static void BindCheckedChanged(object target, object handler)
        {
            ((ToolStripMenuItem)target).CheckedChanged += (EventHandler)handler;
        }

        /// <summary>
        /// Alpha is fixed at 255, so (255, 0, 0) gives opaque red; any component outside 0–255
        /// makes FromArgb throw ArgumentException.
        /// </summary>
        internal static Color CreateColorFromRgb(int red, int green, int blue)
        {
            return Color.FromArgb(red, green, blue);
        }

        internal static void SetLinkColor(object target, Color value)
        {
            ((LinkLabel)target).LinkColor = value;
        }

        internal static void SetLabelTabStop(object target, bool value)
        {
            ((Label)target).TabStop = value;
        }

        /// <summary>
        /// The handler must already be a LinkLabelLinkClickedEventHandler; a plain EventHandler
        /// cannot be cast to it and throws.
        /// </summary>
        internal static void BindLinkClicked(object target, object handler)
        {
            ((LinkLabel)target).LinkClicked += (LinkLabelLinkClickedEventHandler)handler;
        }

        internal static void SetAutoScaleMode(object target, AutoScaleMode value)
        {
            ((ContainerControl)target).AutoScaleMode = value;
        }

        /// <summary>
        /// Returns the live Control.ControlCollection, meant as the target of AddControl.
        /// </summary>
        internal static object GetControls(object target)
        {
            return ((Control)target).Controls;
        }

        internal static void AddControl(object target, object control)
        {
            ((Control.ControlCollection)target).Add((Control)control);
        }

        internal static void SetFormBorderStyle(object target, FormBorderStyle value)
        {
            ((Form)target).FormBorderStyle = value;
        }

        internal static void SetMainMenuStrip(object target, object menuStrip)
        {
            ((Form)target).MainMenuStrip = (MenuStrip)menuStrip;
        }

        internal static void SetMaximizeBox(object target, bool value)
        {
            ((Form)target).MaximizeBox = value;
        }

        internal static void SetControlName2(object target, object name)
        {
            ((Control)target).Name = (string)name;
        }

        /// <summary>
        /// Requires a FormClosingEventHandler, whose arguments let the handler set Cancel to keep
        /// the form open.
        /// </summary>
        internal static void BindFormClosing(object target, object handler)
        {
            ((Form)target).FormClosing += (FormClosingEventHandler)handler;
        }

        internal static void BindFormLoad(object target, object handler)
        {
            ((Form)target).Load += (EventHandler)handler;
        }

        /// <summary>
        /// Undoes one earlier SuspendLayout; with true, any pending layout runs at once, while with
        /// false a later PerformControlLayout call is needed.
        /// </summary>
        internal static void ResumeControlLayout(object target, bool performLayout)
        {
            ((Control)target).ResumeLayout(performLayout);
        }

        internal static void PerformControlLayout(object target)
        {
            ((Control)target).PerformLayout();
        }

        /// <summary>
        /// Same call as ResumeControlLayout, kept as a separate entry point.
        /// </summary>
        internal static void ResumeControlLayoutAlt(object target, bool performLayout)
        {
            ((Control)target).ResumeLayout(performLayout);
        }

        internal static void PerformControlLayoutAlt(object target)
        {
            ((Control)target).PerformLayout();
        }

        /// <summary>
        /// Members are numbered implicitly from zero, so TitleIndex is 1 and PriorityIndex is 4.
        /// </summary>
        public enum PN { LastInputFolder = 0, TitleIndex, LastAudioTrackLanguage, SubTitleLanguage, PriorityIndex }
    }
}
