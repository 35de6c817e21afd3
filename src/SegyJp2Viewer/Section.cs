/*
 * Runs a small window that keeps a list of saved chart views, each holding a bottom-axis index
 * range, a left-axis range, a creation time and a description, in an array that is shared with
 * digit.horizon_master.group[0].framedescription. Each list box entry stands at the same position
 * as its view in the array, so a delete, capture, edit or navigation step changes both together.
 * Selecting an entry zooms digit.tChart1 to that view through ZoomToSelectionN and ZoomTo.
 * Capture, Edit and Auto build views from the chart's current axes or from
 * exportui.nav_distance_along_track. Save All writes the array back and calls SaveHorizons.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using Microsoft.Win32;
using System.Windows.Forms;
using Steema.TeeChart;
using Steema.TeeChart.Functions;
using Steema.TeeChart.Styles;
using Steema.TeeChart.Tools;
using grable_horiz;
namespace SegyJp2Viewer
{
    public class Section : System.Windows.Forms.Form
    {
        /// <summary>
        /// Supplies HasNav and nav_distance_along_track; the bottom-axis limits stored in a view
        /// are used as indexes into that array to build list labels.
        /// </summary>
        public SegyJp2Viewer.ExportUI exportui;
        private System.Windows.Forms.CheckBox checkBox_hold_y;
		private System.Windows.Forms.Button button1;
        /// <summary>
        /// True when the image bounding box has different start and end times.
        /// </summary>
        private bool time_referenced;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Button button_previous;
        private System.Windows.Forms.Button button_next;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numericUpDown1;
        private System.Windows.Forms.Button button_generate_auto;
        private System.Windows.Forms.Button button_capture_current;
        private System.Windows.Forms.Button button_edit_section;
        private System.Windows.Forms.Button button_delete_section;
        private System.Windows.Forms.TextBox textBox1;
        private System.ComponentModel.Container components;
        private digitizer digit;
        private System.Windows.Forms.Button button_save_all;
        /// <summary>
        /// Position i here matches position i in listBox1. Array.Resize swaps in a new array, so
        /// after a resize the shared framedescription still holds the old one until it is assigned
        /// again.
        /// </summary>
        private horizongroupFramedescription[] sections;
        private Steema.TeeChart.Styles.Points points1;

        public void RefreshSectionListBox()
        {
            // With no array yet, an empty one is made and shared with the horizon group, and the
            // list box is left as it is.
            if (this.sections == null)
            {
                this.sections = (this.digit.horizon_master.group[0].framedescription = new horizongroupFramedescription[0]);
            }
            else
            {
                this.listBox1.Items.Clear();
                for (int i = 0; i < this.sections.Length; i++)
                {
                    string str;
                    int first = (int)Math.Round(this.sections[i].xtimemin);
                    int last = (int)Math.Round(this.sections[i].xtimemax);
                    // Without navigation there are no distances to show, and the entry holds the
                    // description alone, so list positions still match array positions.
                    if (exportui.HasNav)
                    {
                        // Both indexes must lie inside the distance array. Views saved with limits
                        // outside it get a placeholder entry instead, which keeps list and array
                        // positions aligned.
                        if ((first >= 0) && (first < exportui.nav_distance_along_track.Length) && (last >= 0) && (last < exportui.nav_distance_along_track.Length))
                        {
                            str = "From  Distance " + exportui.nav_distance_along_track[first].ToString() + " to " + exportui.nav_distance_along_track[last].ToString() + " : " + this.sections[i].description;
                        }
                        else
                        {
                            str = "Remove this list entry - old form inpu ";
                        }
                        this.listBox1.Items.Add(str);
                    }
                    else
                    {
                        this.listBox1.Items.Add(this.sections[i].description);
                    }
                }
            }
        }

        public Section(digitizer in_digit, Steema.TeeChart.Styles.Points points, SegyJp2Viewer.ExportUI exp)
        {
			this.InitializeComponent();
            this.digit = in_digit;
            this.points1 = points;
            this.sections = in_digit.horizon_master.group[0].framedescription;
            // Equal start and end times mean the image has no time span.
            if (this.digit.jp2.FileInfo.bounding_box.starttime != this.digit.jp2.FileInfo.bounding_box.endtime)
            {
                this.time_referenced = true;
            }
            else
            {
                this.time_referenced = false;
            }
            this.exportui = exp;
            this.RefreshSectionListBox();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.button_previous = new System.Windows.Forms.Button();
            this.button_next = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.button_generate_auto = new System.Windows.Forms.Button();
            this.button_capture_current = new System.Windows.Forms.Button();
            this.button_edit_section = new System.Windows.Forms.Button();
            this.button_delete_section = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button_save_all = new System.Windows.Forms.Button();
            this.checkBox_hold_y = new System.Windows.Forms.CheckBox();
            this.button1 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            this.listBox1.FormattingEnabled = true;
            this.listBox1.HorizontalScrollbar = true;
            this.listBox1.Location = new System.Drawing.Point(19, 16);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(379, 225);
            this.listBox1.TabIndex = 0;
            this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
            // 
            // button_previous
            // 
            this.button_previous.Location = new System.Drawing.Point(19, 247);
            this.button_previous.Name = "button_previous";
            this.button_previous.Size = new System.Drawing.Size(149, 23);
            this.button_previous.TabIndex = 1;
            this.button_previous.Text = "<<";
            this.button_previous.UseVisualStyleBackColor = true;
            this.button_previous.Click += new System.EventHandler(this.button_previous_Click);
            // 
            // button_next
            // 
            this.button_next.Location = new System.Drawing.Point(256, 247);
            this.button_next.Name = "button_next";
            this.button_next.Size = new System.Drawing.Size(142, 23);
            this.button_next.TabIndex = 2;
            this.button_next.Text = ">>";
            this.button_next.UseVisualStyleBackColor = true;
            this.button_next.Click += new System.EventHandler(this.button_next_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(23, 300);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(68, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Auto Section";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(97, 300);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(75, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Distance (m) : ";
            // 
            // numericUpDown1
            // 
            this.numericUpDown1.DecimalPlaces = 1;
            this.numericUpDown1.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.numericUpDown1.Location = new System.Drawing.Point(178, 298);
            this.numericUpDown1.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.numericUpDown1.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Size = new System.Drawing.Size(83, 20);
            this.numericUpDown1.TabIndex = 5;
            this.numericUpDown1.Value = new decimal(new int[] {
            500,
            0,
            0,
            0});
            // 
            // button_generate_auto
            // 
            this.button_generate_auto.Location = new System.Drawing.Point(19, 338);
            this.button_generate_auto.Name = "button_generate_auto";
            this.button_generate_auto.Size = new System.Drawing.Size(162, 23);
            this.button_generate_auto.TabIndex = 6;
            this.button_generate_auto.Text = "Generate Auto Sections";
            this.button_generate_auto.UseVisualStyleBackColor = true;
            this.button_generate_auto.Click += new System.EventHandler(this.button_generate_auto_Click);
            // 
            // button_capture_current
            // 
            this.button_capture_current.Location = new System.Drawing.Point(236, 338);
            this.button_capture_current.Name = "button_capture_current";
            this.button_capture_current.Size = new System.Drawing.Size(162, 23);
            this.button_capture_current.TabIndex = 8;
            this.button_capture_current.Text = "Capture Current Section";
            this.button_capture_current.UseVisualStyleBackColor = true;
            this.button_capture_current.Click += new System.EventHandler(this.button_capture_current_Click);
            // 
            // button_edit_section
            // 
            this.button_edit_section.Location = new System.Drawing.Point(19, 378);
            this.button_edit_section.Name = "button_edit_section";
            this.button_edit_section.Size = new System.Drawing.Size(85, 23);
            this.button_edit_section.TabIndex = 10;
            this.button_edit_section.Text = "Edit Current Section";
            this.button_edit_section.UseVisualStyleBackColor = true;
            this.button_edit_section.Click += new System.EventHandler(this.button_edit_section_Click);
            // 
            // button_delete_section
            // 
            this.button_delete_section.Location = new System.Drawing.Point(118, 378);
            this.button_delete_section.Name = "button_delete_section";
            this.button_delete_section.Size = new System.Drawing.Size(93, 23);
            this.button_delete_section.TabIndex = 11;
            this.button_delete_section.Text = "Delete Current Section";
            this.button_delete_section.UseVisualStyleBackColor = true;
            this.button_delete_section.Click += new System.EventHandler(this.button2_Click);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(19, 426);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBox1.Size = new System.Drawing.Size(379, 95);
            this.textBox1.TabIndex = 12;
            // 
            // button_save_all
            // 
            this.button_save_all.Location = new System.Drawing.Point(307, 378);
            this.button_save_all.Name = "button_save_all";
            this.button_save_all.Size = new System.Drawing.Size(101, 23);
            this.button_save_all.TabIndex = 13;
            this.button_save_all.Text = "Save All";
            this.button_save_all.UseVisualStyleBackColor = true;
            this.button_save_all.Click += new System.EventHandler(this.button_save_all_Click);
            // 
            // checkBox_hold_y
            // 
            this.checkBox_hold_y.AutoSize = true;
            this.checkBox_hold_y.Location = new System.Drawing.Point(178, 251);
            this.checkBox_hold_y.Name = "checkBox_hold_y";
            this.checkBox_hold_y.Size = new System.Drawing.Size(58, 17);
            this.checkBox_hold_y.TabIndex = 14;
            this.checkBox_hold_y.Text = "Hold Y";
            this.checkBox_hold_y.UseVisualStyleBackColor = true;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(217, 378);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(84, 23);
            this.button1.TabIndex = 15;
            this.button1.Text = "Delete List";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // Section
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(426, 537);
            this.ControlBox = false;
            this.Controls.Add(this.button1);
            this.Controls.Add(this.checkBox_hold_y);
            this.Controls.Add(this.button_save_all);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.button_delete_section);
            this.Controls.Add(this.button_edit_section);
            this.Controls.Add(this.button_capture_current);
            this.Controls.Add(this.button_generate_auto);
            this.Controls.Add(this.numericUpDown1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button_next);
            this.Controls.Add(this.button_previous);
            this.Controls.Add(this.listBox1);
            this.Name = "Section";
            this.Text = "Sections";
            this.VisibleChanged += new System.EventHandler(this.Section_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        private void button2_Click(object sender, System.EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, so the delete is skipped.
            if ((this.listBox1.Items.Count > 0) && (this.listBox1.SelectedIndex >= 0))
            {
                int selectedIndex = this.listBox1.SelectedIndex;
                // Later views move down one place before the last slot is trimmed. For example,
                // deleting index 1 from [A,B,C,D] gives [A,C,D], matching the list box after
                // RemoveAt.
                for (int i = selectedIndex; i < (this.sections.Length - 1); i++)
                {
                    this.sections[i] = this.sections[i + 1];
                }
                Array.Resize<horizongroupFramedescription>(ref this.sections, this.sections.Length - 1);
                this.listBox1.Items.RemoveAt(selectedIndex);
            }
        }

        private void SetSectionByNumber(double xmin, double xmax, double ymin, double ymax, int number)
        {
            // Replaces the view at that slot with a new object instead of changing the old one.
            // The slot must already exist, and the description comes from the text box.
            this.sections[number] = new horizongroupFramedescription();
            this.sections[number].datecreated = DateTime.Now;
            this.sections[number].xtimemin = xmin;
            this.sections[number].xtimemax = xmax;
            this.sections[number].ytimemin = ymin;
            this.sections[number].ytimemax = ymax;
            this.sections[number].description = this.textBox1.Text;
        }


        private void button_capture_current_Click(object sender, System.EventArgs e)
        {
            // The bottom-axis limits are rounded and kept within the track because the label below
            // uses them as indexes into nav_distance_along_track.
            double minimum = Math.Max(Math.Round(this.digit.tChart1.Axes.Bottom.Minimum), 0);
            double maximum = Math.Min(Math.Round(this.digit.tChart1.Axes.Bottom.Maximum), this.exportui.nav_distance_along_track.Length - 1);
            double ymin = this.digit.tChart1.Axes.Left.Minimum;
            double ymax = this.digit.tChart1.Axes.Left.Maximum;
            // The list count serves as the new slot and equals the old array length while the two
            // stay aligned. For example, with 3 views the array grows to 4 and slot 3 is filled.
            int count = this.listBox1.Items.Count;

            Array.Resize<horizongroupFramedescription>(ref this.sections, this.sections.Length + 1);

            this.SetSectionByNumber(minimum, maximum, ymin, ymax, count);
            // Resize produced a new array, so the horizon group is pointed at it again.
            this.digit.horizon_master.group[0].framedescription = this.sections;
            int first = (int)Math.Round(this.sections[count].xtimemin);
            int last = (int)Math.Round(this.sections[count].xtimemax);
            string str = "From  Distance " + exportui.nav_distance_along_track[first].ToString() + " to " + exportui.nav_distance_along_track[last].ToString() + " : " + this.sections[count].description;
            this.listBox1.Items.Add(str);
        }

        private void button_generate_auto_Click(object sender, System.EventArgs e)
        {
            int distance = Convert.ToInt32(this.numericUpDown1.Value);
            double[] nav_distance_along_track = this.exportui.nav_distance_along_track;
            // The loop steps a target distance i from 0 to the track's last distance, each pass
            // covering one step of the chosen length.
            double track_end = nav_distance_along_track[nav_distance_along_track.Length - 1];
            int index = 0;
            int slot = this.sections.Length;
            double i = 0.0;
            while (i <= track_end)
            {
                // With distances that rise along the track, this moves index to the first point at
                // or beyond i.
                if (nav_distance_along_track[index] < i)
                {
                    while (true)
                    {
                        index++;
                        if (index == nav_distance_along_track.Length)
                        {
                            break;
                        }
                        if (nav_distance_along_track[index] >= i)
                        {
                            break;
                        }
                    }
                }
                int length = nav_distance_along_track.Length;
                // No point reaches i, so no further view can start.
                if (index == length)
                {
                    break;
                }
                int start = index;
                // The distance is at least 1, the box's minimum, so each pass moves i forward.
                double step_end = distance + i;
                // Finds the first point at or beyond step_end; that point ends this view and also
                // begins the next one. Trace with distances [0,120,260,400,610] and a step of 250:
                // the views are 0..2, 2..4 and 4..4, then i becomes 750, which is past 610, and
                // the loop ends.
                if (nav_distance_along_track[index] < step_end)
                {
                    while (true)
                    {
                        index++;
                        if (index == length)
                        {
                            break;
                        }
                        if (nav_distance_along_track[index] >= step_end)
                        {
                            break;
                        }
                    }
                }
                if (index == length)
                {
                    // The last step runs past the end of the track, so it is cut at the final
                    // point.
                    index = length - 1;
                }
                Array.Resize<horizongroupFramedescription>(ref this.sections, this.sections.Length + 1);
                // The slot starts at the array's old length, so new views go after the
                // existing ones, as Capture adds them.
                this.sections[slot] = new horizongroupFramedescription();
                this.sections[slot].datecreated = DateTime.Now;
                this.sections[slot].xtimemin = start;
                this.sections[slot].xtimemax = index;
                // Each auto view takes the vertical range shown at the time of the click.
                this.sections[slot].ytimemin = this.digit.tChart1.Axes.Left.Minimum;
                this.sections[slot].ytimemax = this.digit.tChart1.Axes.Left.Maximum;
                this.sections[slot].description = "";
                // This label uses rounded distances and has no prefix, unlike the other labels;
                // RefreshSectionListBox rewrites it the next time the window is shown.
                string item = Math.Round(nav_distance_along_track[start]).ToString() + " to " + Math.Round(nav_distance_along_track[index]).ToString() + ":" + this.sections[slot].description;
                this.listBox1.Items.Add(item);
                slot++;
                i = step_end;
            }
            this.digit.horizon_master.group[0].framedescription = this.sections;
        }

        private void button_edit_section_Click(object sender, System.EventArgs e)
        {
            if (this.listBox1.Items.Count > 0)
            {
                if (this.listBox1.SelectedIndex < 0)
                {
                    // Setting the index raises SelectedIndexChanged, which zooms to view 0 and
                    // loads its description into the text box before the axes and text are read
                    // below.
                    this.listBox1.SelectedIndex = 0;
                }
                // Kept within the track, as Capture does, since the label uses them as indexes.
                double minimum = Math.Max(this.digit.tChart1.Axes.Bottom.Minimum, 0);
                double maximum = Math.Min(this.digit.tChart1.Axes.Bottom.Maximum, this.exportui.nav_distance_along_track.Length - 1);
                double ymin = this.digit.tChart1.Axes.Left.Minimum;
                double ymax = this.digit.tChart1.Axes.Left.Maximum;
                int selectedIndex = this.listBox1.SelectedIndex;
                // The view is replaced in place within the array, so the shared framedescription
                // sees the change whenever it is the same array.
                this.SetSectionByNumber(minimum, maximum, ymin, ymax, selectedIndex);
                int first = (int)Math.Round(this.sections[selectedIndex].xtimemin);
                int last = (int)Math.Round(this.sections[selectedIndex].xtimemax);
                string str = "From  Distance " + exportui.nav_distance_along_track[first].ToString() + " to " + exportui.nav_distance_along_track[last].ToString() + " : " + this.sections[selectedIndex].description;
                this.listBox1.Items[selectedIndex] = str;
            }
        }

        private void button_save_all_Click(object sender, System.EventArgs e)
        {
            // Assigns the array again, so deletes and clears made since the last resize take
            // effect before saving.
            this.digit.horizon_master.group[0].framedescription = this.sections;
            this.digit.SaveHorizons();
        }

        /// <summary>
        /// Returns the number of views, or 0 when no array exists yet.
        /// </summary>
        public int has_sections()
        {
            if (this.sections != null)
            {
                return this.sections.Length;
            }
            return 0;
        }



        public void ZoomToSelectionN(int n)
        {
            // A cleared list reports -1, which is ignored.
            if (n >= 0)
            {
                double xtimemin = this.sections[n].xtimemin;
                double xtimemax = this.sections[n].xtimemax;
                double ytimemin = this.sections[n].ytimemin;
                double ytimemax = this.sections[n].ytimemax;
                // Hold Y keeps the current vertical range and changes only the horizontal one.
                if (this.checkBox_hold_y.Checked)
                {
                    ytimemin = this.digit.tChart1.Axes.Left.Minimum;
                    ytimemax = this.digit.tChart1.Axes.Left.Maximum;
                }
                // Loading the description here makes a later Capture or Edit reuse it unless it is
                // changed.
                this.textBox1.Text = this.sections[n].description;
                this.ZoomTo(xtimemin, xtimemax, ytimemin, ytimemax);
            }
        }

        public void listBox1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
			this.ZoomToSelectionN(this.listBox1.SelectedIndex);
        }

        public void ZoomTo(double x0, double x1, double y0, double y1)
        {
            int bottom;
            int right;
            Rectangle rectangle = new Rectangle();
            // Limits are clamped to the data range of points1, so a view is never zoomed past the
            // plotted data.
            if (x0 < this.points1.XValues.Minimum)
            {
                x0 = this.points1.XValues.Minimum;
            }
            if (x1 > this.points1.XValues.Maximum)
            {
                x1 = this.points1.XValues.Maximum;
            }
            if (y0 < this.points1.YValues.Minimum)
            {
                y0 = this.points1.YValues.Minimum;
            }
            if (y1 > this.points1.YValues.Maximum)
            {
                y1 = this.points1.YValues.Maximum;
            }
            // Data values are turned into pixel positions because ZoomRect takes a screen
            // rectangle.
            rectangle.X = this.digit.tChart1.Axes.Bottom.CalcPosValue(x0);
            right = this.digit.tChart1.Axes.Bottom.CalcPosValue(x1);
            // Abs keeps the width and height positive whichever way an axis runs on screen.
            rectangle.Width = Math.Abs(right - rectangle.X);
            // On the left axis the larger value y1 gives the top edge of the rectangle.
            rectangle.Y = this.digit.tChart1.Axes.Left.CalcPosValue(y1);
            bottom = this.digit.tChart1.Axes.Left.CalcPosValue(y0);
            rectangle.Height = Math.Abs(rectangle.Y - bottom);
            this.digit.tChart1.Zoom.ZoomRect(rectangle);
        }

        private void button_previous_Click(object sender, System.EventArgs e)
        {
            // When nothing is selected, the index would go from -1 to -2, so it is held at 0 and
            // stepping back starts from the first view.
            if ((this.listBox1.Items.Count > 0) && (this.listBox1.SelectedIndex != 0))
            {
                this.listBox1.SelectedIndex = Math.Max(this.listBox1.SelectedIndex - 1, 0);
                this.ZoomToSelectionN(this.listBox1.SelectedIndex);
            }
        }

        private void button_next_Click(object sender, System.EventArgs e)
        {
            if (this.listBox1.Items.Count > 0)
            {
                int last = this.listBox1.Items.Count - 1;
                if (this.listBox1.SelectedIndex != last)
                {
                    // With nothing selected, -1 becomes 0, so stepping forward starts at the first
                    // view.
                    this.listBox1.SelectedIndex = this.listBox1.SelectedIndex + 1;
                    last = this.listBox1.Items.Count - 1;
                    // Keeps the index no higher than the last entry.
                    if (this.listBox1.SelectedIndex > last)
                    {
                        this.listBox1.SelectedIndex = this.listBox1.Items.Count - 1;
                    }
                    this.ZoomToSelectionN(this.listBox1.SelectedIndex);
                }
            }
        }

        private void Section_VisibleChanged(object sender, System.EventArgs e)
        {
            if (this.Visible)
            {
                // The list is rebuilt each time the window is shown, so entries reflect any change
                // made to the array since it was hidden.
                this.RefreshSectionListBox();
            }
        }

        private void button1_Click(object sender, System.EventArgs e)
        {
            // Resizing to 0 gives an empty array; the horizon group keeps its old array until Save
            // All, Capture or Auto assigns the new one.
            Array.Resize<horizongroupFramedescription>(ref this.sections, 0);
            listBox1.Items.Clear();
        }
    }
}
