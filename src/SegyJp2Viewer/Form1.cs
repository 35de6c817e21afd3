/*
 * Main viewer window: a full-window chart with File and View menus. A path from the command line
 * or the Open dialog goes to OpenSegyJp2, which reads the file's SEG-Y information and plots its
 * time range as two points. It then builds the navigation, Horizons and Sections objects, which
 * share the chart and the file. The View items stay disabled until a file is open, so their
 * handlers run only once digit and section exist; checking an item shows its window and unchecking
 * hides it.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Steema.TeeChart;
using Steema.TeeChart.Styles;
using JPEG2000;

namespace SegyJp2Viewer
{
    public class Form1 : System.Windows.Forms.Form
    {
        private System.ComponentModel.Container components;
        private TChart tChart1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem horizonsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sectionsToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private JPEG2000_SEGY jp2;
        private Points points1;
        private ExportUI exportui;
        private digitizer digit;
        private Section section;

        public Form1()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Expects at least one argument: args[0] is opened as soon as the controls exist, and
        /// OpenSegyJp2 reports a file that cannot be read.
        /// </summary>
        public Form1(string[] args)
        {
            this.InitializeComponent();
            this.OpenSegyJp2(args[0]);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.tChart1 = new Steema.TeeChart.TChart();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.horizonsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sectionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tChart1
            // 
            this.tChart1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tChart1.Name = "tChart1";
            this.tChart1.TabIndex = 0;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.viewToolStripMenuItem});
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.TabIndex = 1;
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Text = "&Open...";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.horizonsToolStripMenuItem,
            this.sectionsToolStripMenuItem});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Text = "&View";
            // 
            // horizonsToolStripMenuItem
            // 
            this.horizonsToolStripMenuItem.CheckOnClick = true;
            this.horizonsToolStripMenuItem.Enabled = false;
            this.horizonsToolStripMenuItem.Name = "horizonsToolStripMenuItem";
            this.horizonsToolStripMenuItem.Text = "&Horizons";
            this.horizonsToolStripMenuItem.CheckedChanged += new System.EventHandler(this.horizonsToolStripMenuItem_CheckedChanged);
            // 
            // sectionsToolStripMenuItem
            // 
            this.sectionsToolStripMenuItem.CheckOnClick = true;
            this.sectionsToolStripMenuItem.Enabled = false;
            this.sectionsToolStripMenuItem.Name = "sectionsToolStripMenuItem";
            this.sectionsToolStripMenuItem.Text = "&Sections";
            this.sectionsToolStripMenuItem.CheckedChanged += new System.EventHandler(this.sectionsToolStripMenuItem_CheckedChanged);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "SEG-Y JPEG 2000 files (*.sgyjp2)|*.sgyjp2|All files|*.*";
            this.openFileDialog1.Title = "Open sgyjp2 file";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 600);
            this.Controls.Add(this.tChart1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Form1";
            this.Text = "SegyJp2Viewer";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// One file a window: the chart gets the section's outline, and the Horizons and Sections
        /// windows are made for the file and shown. Open is disabled from then on. A file that
        /// cannot be read is reported and leaves the window as it was.
        /// </summary>
        public void OpenSegyJp2(string path)
        {
            try
            {
                this.jp2 = new JPEG2000_SEGY(path);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                return;
            }
            // The y axis holds minus the trace time, so the outline runs from the minimum trace
            // time at the top to the maximum at the bottom.
            this.points1 = new Points();
            this.points1.Title = Path.GetFileName(path);
            this.points1.Add(0.0, -this.jp2.FileInfo.bounding_box.minimum_trace_time);
            // The uint count becomes a double before the subtraction, so it cannot wrap: 500
            // traces give x from 0 to 499, and 0 traces give -1.
            this.points1.Add(this.jp2.FileInfo.bounding_box.number_of_traces - 1.0, -this.jp2.FileInfo.bounding_box.maximum_trace_time);
            this.tChart1.Series.Add(this.points1);

            this.exportui = new ExportUI(this.jp2);
            this.digit = new digitizer(this.tChart1, path, this.jp2);
            this.section = new Section(this.digit, this.points1, this.exportui);
            // This handler is added once per window because Open is disabled below; a second file
            // would otherwise add a second handler to the same chart.
            this.tChart1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.digit.tChart1_MouseClick);

            this.Text = "SegyJp2Viewer - " + Path.GetFileName(path);
            this.openToolStripMenuItem.Enabled = false;
            this.horizonsToolStripMenuItem.Enabled = true;
            this.sectionsToolStripMenuItem.Enabled = true;
            this.digit.Show(this);
            this.section.Show(this);
            // Setting Checked raises CheckedChanged, which sets each window's Visible to true.
            // This keeps the menu ticks in step with the windows just shown.
            this.horizonsToolStripMenuItem.Checked = true;
            this.sectionsToolStripMenuItem.Checked = true;
            this.tChart1.Refresh();
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.OpenSegyJp2(this.openFileDialog1.FileName);
            }
        }

        private void horizonsToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            // Setting Visible to false hides the window without disposing it, so checking the item
            // again shows the same window with its state.
            this.digit.Visible = this.horizonsToolStripMenuItem.Checked;
        }

        private void sectionsToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            this.section.Visible = this.sectionsToolStripMenuItem.Checked;
        }
    }
}
