// Stand-in for the Infragistics control UltraStatusBar (namespace Infragistics.Win.UltraWinStatusBar)
// with its panels: a status strip whose panels are text labels. Written from the callers in this
// project; only the members they use, plus adding panels for the form that creates the bar.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinStatusBar
{
    /// <summary>
    /// A status bar docked at the bottom of its form, showing its <see cref="Panels"/> from left
    /// to right.
    /// </summary>
    public class UltraStatusBar : StatusStrip, ISupportInitialize
    {
        private readonly UltraStatusPanelsCollection mPanels;

        public UltraStatusBar()
        {
            mPanels = new UltraStatusPanelsCollection(this);
            SizingGrip = false;
            // Keeps its height while its panels are empty, as a status bar does.
            AutoSize = false;
        }

        public UltraStatusPanelsCollection Panels
        {
            get { return mPanels; }
        }

        /// <summary>
        /// Holds the layout while the designer sets the bar up.
        /// </summary>
        public void BeginInit()
        {
            SuspendLayout();
        }

        public void EndInit()
        {
            ResumeLayout();
        }
    }

    /// <summary>
    /// One text panel of an <see cref="UltraStatusBar"/>; panels share the bar's width.
    /// </summary>
    public class UltraStatusPanel
    {
        private readonly ToolStripStatusLabel mLabel;

        public UltraStatusPanel()
        {
            mLabel = new ToolStripStatusLabel();
            mLabel.Spring = true;
            mLabel.TextAlign = ContentAlignment.MiddleLeft;
        }

        public UltraStatusPanel(string key)
            : this()
        {
            Key = key;
        }

        public string Key { get; set; }

        /// <summary>
        /// The text the panel shows.
        /// </summary>
        public string Text
        {
            get { return mLabel.Text; }
            set { mLabel.Text = value; }
        }

        internal ToolStripStatusLabel Label
        {
            get { return mLabel; }
        }
    }

    /// <summary>
    /// The panels of an <see cref="UltraStatusBar"/>, in display order.
    /// </summary>
    public class UltraStatusPanelsCollection
    {
        private readonly UltraStatusBar mOwner;
        private readonly List<UltraStatusPanel> mPanels = new List<UltraStatusPanel>();

        internal UltraStatusPanelsCollection(UltraStatusBar owner)
        {
            mOwner = owner;
        }

        public int Count
        {
            get { return mPanels.Count; }
        }

        public UltraStatusPanel this[int index]
        {
            get { return mPanels[index]; }
        }

        public UltraStatusPanel Add(UltraStatusPanel panel)
        {
            if (panel == null) throw new ArgumentNullException("panel");

            mPanels.Add(panel);
            mOwner.Items.Add(panel.Label);
            return panel;
        }

        public UltraStatusPanel Add(string key)
        {
            return Add(new UltraStatusPanel(key));
        }
    }
}
