/*
 * Runs a floating tool window that digitizes horizons over a seismic image drawn in a TeeChart
 * chart supplied by the caller. It also loads and saves those horizons inside the image's JPEG2000
 * file. The model lives in horizon_master (only group[0] is used). Each horizon at index k has a
 * chart Line at horizon_display_lines[k] and a list box entry at item k, and the code keeps these
 * three in step. Chart clicks are routed by the checked mode radio button to add, delete, insert
 * or drag points, with the NearestPoint and DragPoint tools switched on only for the modes that
 * need them. SaveHorizons copies every series back into picks and writes the model as a compressed
 * "hxml" box. OpenHorizonData and PopulateSeries rebuild the chart from that box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using Steema.TeeChart;
using Steema.TeeChart.Styles;
using Steema.TeeChart.Tools;
using System.Drawing.Drawing2D;
using grable_horiz;
using System.IO;
using JPEG2000.Boxes;
using JPEG2000;

namespace SegyJp2Viewer
{
    public partial class digitizer : Form
    {
        /// <summary>
        /// Chart owned by the caller; this form adds its tools and one Line series per horizon to
        /// it, and removes those series again in ClearDisplayLines.
        /// </summary>
        public TChart tChart1;
        /// <summary>
        /// Chart series parallel to horizon_master.group[0].horizons: entry k draws horizon k, so
        /// any resize of one array must be matched on the other.
        /// </summary>
        private Line[] horizon_display_lines;
        private Color current_color;
        public string input_segyjp2;
        /// <summary>
        /// Index of the horizon that mouse edits act on; kept equal to the list box selection by
        /// AddHorizon, PopulateSeries and the SelectedIndexChanged handler.
        /// </summary>
        private int selected_horizon;
      public JPEG2000_SEGY jp2;
        /// <summary>
        /// Serialized model; only group[0] is ever read or written here.
        /// </summary>
        public horizontoplevel horizon_master;

        /// <summary>
        /// Reports the point under the mouse in the active series; the del and insert branches of
        /// tChart1_MouseClick read its Point to pick their target.
        /// </summary>
        private NearestPoint nearestPoint1;
        private DragPoint dragPoint1;

        /// <summary>
        /// Replaces the model with a fresh default: one group tied to the given file, version
        /// "2.0", a tie line with zero static correction, empty marker and frame arrays, and a
        /// horizons array holding a single null slot. The display array is reset to one null Line
        /// and the list box is emptied; chart series are not touched, so OpenHorizonData clears
        /// them first.
        /// </summary>
        public void AddHorizonStuff(string fin)
        {
            grable_horiz.horizontoplevel h = new horizontoplevel();
            this.horizon_master = h;
            this.horizon_master.group = new horizongroup[1];
            this.horizon_master.group[0] = new horizongroup();


            this.horizon_master.group[0].sourcesgyjp2file = fin;
            this.horizon_master.group[0].groupname = "Default Group";


            // A one-element array whose slot stays null; the constructor tests for that null slot
            // to tell "no hxml box was found" and then creates a bottom pick.
            this.horizon_master.group[0].horizons = new horizon[1];
            this.horizon_master.group[0].pointmarkers = new horizongroupPointmarkers[0];
            this.horizon_master.group[0].framedescription = new horizongroupFramedescription[0];
            this.horizon_master.group[0].tieline = new tieLines();
            this.horizon_master.group[0].tieline.static_correctionmsec = 0.0;
            this.horizon_master.group[0].version = "2.0";




            this.horizon_display_lines = new Line[1];
            this.listBox_horizons.Items.Clear();



        }

        /// <summary>
        /// Builds a "Sidescan Bottom pick" horizon from each trace's water_depth_at_tx, converted
        /// to two-way time, with the trace index (starting at 0) as x, and then saves it into the
        /// file at once.
        /// </summary>
        public void LoadSidescanBottomPicks()
        {
            // Must run first: AddHorizon appends the new series that every AddPoints call below
            // writes into at index 0.
            this.AddHorizon("Sidescan Bottom pick", "Derived from SEGY water_depth_at_tx ", "Klien");

            int number = this.jp2.FileInfo.input_file_contents.segy_contents.binary_trace.Length;


            double[] linearray = new double[number];

            int y;

            float f_soundspeed;

            for (y = 0; y < number; y++)
            {
                float f_wdepthattx;
                // A trace without its own depth field falls back to trace 0's depth.
                if (jp2.FileInfo.input_file_contents.segy_contents.binary_trace[y].water_depth_at_txSpecified)
                {
                    f_wdepthattx = jp2.FileInfo.input_file_contents.segy_contents.binary_trace[y].water_depth_at_tx;
                }
                else
                {
                    f_wdepthattx = jp2.FileInfo.input_file_contents.segy_contents.binary_trace[0].water_depth_at_tx;
                }

                // Sound speed defaults to 1500 unless the trace carries a positive subweathering
                // velocity. When the trace has no velocity field, the first trace's value is used
                // instead, if it is positive.
                f_soundspeed = 1500f;

                if (jp2.FileInfo.input_file_contents.segy_contents.binary_trace[y].subweathering_velocitySpecified)
                {
                    if (jp2.FileInfo.input_file_contents.segy_contents.binary_trace[y].subweathering_velocity > 0)
                    {
                        f_soundspeed = jp2.FileInfo.input_file_contents.segy_contents.binary_trace[y].subweathering_velocity;
                    }
                }
                else
                {
                    if (jp2.FileInfo.input_file_contents.segy_contents.binary_trace[0].subweathering_velocity > 0)
                    {
                        f_soundspeed = jp2.FileInfo.input_file_contents.segy_contents.binary_trace[0].subweathering_velocity;
                    }
                }

                // Two-way time in milliseconds from depth and sound speed: depth × 2000 / speed.
                // For example, a depth of 75 at a speed of 1500 gives 75 × 2000 / 1500 = 100.
                // Stored negated, as the bottom pick, so the pick plots downward on the chart.
                linearray[y] = 0 - (float)(f_wdepthattx * 2000d / f_soundspeed);
            }

            double last;

            last = linearray[0];

            // Thinning: the first and last traces are always kept, and an inner trace is added
            // only when it differs from the last kept value by more than 0.01. For example, values
            // -100, -100.005, -100.02 keep the first and third (0.02 > 0.01). With a single trace,
            // the first and last calls add the same point.
            AddPoints(0.0, linearray[0], this.tChart1, this.horizon_display_lines[0]);
            for (y = 1; y < linearray.Length - 1; y++)
            {
                if (Math.Abs(linearray[y] - last) > 0.01)
                {
                    AddPoints((double)y, linearray[y], this.tChart1, this.horizon_display_lines[0]);
                    last = linearray[y];


                }


            }
            // Adds the final trace whether or not it differs, so the line reaches the end of the
            // section.
            y = linearray.Length;
            AddPoints(y - 1.0, linearray[y - 1], this.tChart1, this.horizon_display_lines[0]);
            // Persists at once, so the next open finds an hxml box and skips this derivation.
            this.SaveHorizons();
        }

        /// <summary>
        /// Builds a "Bottom pick" horizon from each trace's water_depth_at_rx divided by 1000.
        /// Values outside the file's trace-time window are replaced by the minimum trace time. It
        /// uses the same thinning as the sidescan version, but x runs from 1 (trace index + 1).
        /// </summary>
        public void LoadBottomPicks()
        {
            // Writes into the last display line, which is the series AddHorizon has just appended.
            this.AddHorizon("Bottom pick", "Derived from Input file", "Dejitter");

            int number = this.jp2.FileInfo.input_file_contents.segy_contents.binary_trace.Length;


            double[] linearray = new double[number];

            int y;

            float f_wdepthatrx;

            for (y = 0; y < number; y++)
            {
                if (jp2.FileInfo.input_file_contents.segy_contents.binary_trace[y].water_depth_at_rxSpecified)
                {
                    // Example: a stored value of 85000 becomes 85 on the time axis; if the window
                    // is 0–80, it is outside and is replaced by 0.
                    f_wdepthatrx = (float)(jp2.FileInfo.input_file_contents.segy_contents.binary_trace[y].water_depth_at_rx / 1000d);
                }
                else
                {
                    f_wdepthatrx = (float)(jp2.FileInfo.input_file_contents.segy_contents.binary_trace[0].water_depth_at_rx / 1000d);
                }

                if (f_wdepthatrx < this.jp2.FileInfo.bounding_box.minimum_trace_time ||
              f_wdepthatrx > this.jp2.FileInfo.bounding_box.maximum_trace_time)
                {
                    f_wdepthatrx = this.jp2.FileInfo.bounding_box.minimum_trace_time;
                }

                // Negated so the pick plots downward, as in the sidescan version.
                linearray[y] = 0-f_wdepthatrx;
            }

            double last;

            last = linearray[0];

            // x is trace index + 1 here, so the first trace sits at x = 1 and the last at x =
            // Length.
            AddPoints(1.0, linearray[0], this.tChart1, this.horizon_display_lines[this.horizon_display_lines.Length - 1]);
            for (y = 1; y < linearray.Length - 1; y++)
            {
                if (Math.Abs(linearray[y] - last) > 0.01)
                {
                    AddPoints((double)(y + 1), linearray[y],this.tChart1, this.horizon_display_lines[this.horizon_display_lines.Length - 1]);
                    last = linearray[y];


                }


            }
            y = linearray.Length;
            // Final point at x = Length, matching the +1 offset above.
            AddPoints(y , linearray[y - 1], this.tChart1, this.horizon_display_lines[this.horizon_display_lines.Length - 1]);
            SaveHorizons();
        }



        /// <summary>
        /// Order matters: the controls must exist before OpenHorizonData fills the list box, and
        /// jp2 and input_segyjp2 must be set before it, because it reads the file and may convert
        /// old pick times using jp2's bounding box. Both chart tools start inactive; the mode radio
        /// buttons and VisibleChanged turn them on.
        /// </summary>
        public digitizer(TChart tin,string fin,JPEG2000_SEGY input_jp2)
        {
            InitializeComponent();
             this.tChart1 = tin;
           this.jp2 = input_jp2;
             // Created here and not in InitializeComponent because they are attached to the
             // caller's chart.
             this.dragPoint1 = new Steema.TeeChart.Tools.DragPoint();
             this.nearestPoint1 = new Steema.TeeChart.Tools.NearestPoint();

             //add the tools to the chart

             this.tChart1.Tools.Add(this.dragPoint1);
             this.dragPoint1.Active = false;


            this.dragPoint1.Cursor = System.Windows.Forms.Cursors.Cross;
            this.tChart1.Tools.Add(this.nearestPoint1);
            this.nearestPoint1.Active = false;



             this.input_segyjp2 = fin;
       
             // Leaves horizons null, a single null slot (no hxml box found), or the loaded
             // horizons with their series drawn.
             this.OpenHorizonData();

             // A trace_id_code of 25 on the first trace selects the sidescan derivation. Other
             // data gets a bottom pick only if its first trace has a nonzero water_depth_at_rx.
             if (this.horizon_master.group[0].horizons == null)
             {

                 //no horizons exist so create seafloor pick and save

                 if(this.jp2.FileInfo.input_file_contents.segy_contents.binary_trace[0].trace_id_code == 25)
                 {
                       //sidescan type
                     this.LoadSidescanBottomPicks();

                     }
                     else
                 {
                     if(this.jp2.FileInfo.input_file_contents.segy_contents.binary_trace[0].water_depth_at_rx != 0) {
                         this.LoadBottomPicks();
                     }
                 }
                }

             // The usual path when the file had no hxml box: AddHorizonStuff left one null slot.
             // The list box is still empty, so AddHorizon replaces the arrays and the derived pick
             // becomes horizon 0.
             if (this.horizon_master.group[0].horizons != null)
             {
                 if (this.horizon_master.group[0].horizons[0] == null)
                 {

                     if (jp2.FileInfo.input_file_contents.segy_contents.binary_trace[0].trace_id_code == 25)
                     {
                         //sidescan type
                         this.LoadSidescanBottomPicks();

                     }
                     else
                     {
                         if (jp2.FileInfo.input_file_contents.segy_contents.binary_trace[0].water_depth_at_rx != 0)
                         {
                             this.LoadBottomPicks();
                         }


                     }
                 }
            }
        }
        /// <summary>
        /// Called from Dispose(true) in the designer part before the base form is disposed.
        /// </summary>
        private void DisposeComponents()
        {
            if (components != null)
                components.Dispose();
        }


        /// <summary>
        /// Builds the left panel (horizon list, name combo, description, colour, add/delete/edit
        /// and file buttons) and the lower mode panel with add as the initial mode. It also builds
        /// a hidden, disabled break radio button. The form is TopMost with no control box, so it is
        /// closed only by hiding it.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.textBox_horizon_name = new System.Windows.Forms.ComboBox();
            this.button1 = new System.Windows.Forms.Button();
            this.label_modified = new System.Windows.Forms.Label();
            this.label_created = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.textBox_mapper = new System.Windows.Forms.TextBox();
            this.button2 = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.button_colour = new System.Windows.Forms.Button();
            this.button_save_horizon = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.button_open_horizon = new System.Windows.Forms.Button();
            this.button_delete_horizon = new System.Windows.Forms.Button();
            this.button_add_horizon = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.textBox_horizon_description = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textBox_horizon_name_old = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.listBox_horizons = new System.Windows.Forms.ListBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.button_break = new System.Windows.Forms.Button();
            this.radioButton_insert = new System.Windows.Forms.RadioButton();
            this.radioButton_del = new System.Windows.Forms.RadioButton();
            this.radioButton_move = new System.Windows.Forms.RadioButton();
            this.radioButton_add = new System.Windows.Forms.RadioButton();
            this.radioButton_apick = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.radioButton_break = new System.Windows.Forms.RadioButton();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            this.panel1.Controls.Add(this.textBox_horizon_name);
            this.panel1.Controls.Add(this.button1);
            this.panel1.Controls.Add(this.label_modified);
            this.panel1.Controls.Add(this.label_created);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.textBox_mapper);
            this.panel1.Controls.Add(this.button2);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.button_colour);
            this.panel1.Controls.Add(this.button_save_horizon);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.button_open_horizon);
            this.panel1.Controls.Add(this.button_delete_horizon);
            this.panel1.Controls.Add(this.button_add_horizon);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.textBox_horizon_description);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.textBox_horizon_name_old);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.listBox_horizons);
            this.panel1.Location = new System.Drawing.Point(14, 16);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(198, 579);
            this.panel1.TabIndex = 0;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)); 

            this.textBox_horizon_name.FormattingEnabled = true;
            this.textBox_horizon_name.Location = new System.Drawing.Point(8, 169);
            this.textBox_horizon_name.Name = "textBox_horizon_name";
            this.textBox_horizon_name.Size = new System.Drawing.Size(174, 21);
            this.textBox_horizon_name.TabIndex = 21;
            // 
            // button1
            // 
            this.button1.Anchor = AnchorStyles.Left;


            this.button1.Location = new System.Drawing.Point(95, 446);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(87, 19);
            this.button1.TabIndex = 20;
            this.button1.Text = "Save HList";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click_1);
            // 
            // label_modified
            // 
            this.label_modified.AutoSize = true;
            this.label_modified.Anchor = AnchorStyles.Bottom;
            this.label_modified.Location = new System.Drawing.Point(10, 539);
            this.label_modified.Name = "label_modified";
            this.label_modified.Size = new System.Drawing.Size(72, 13);
            this.label_modified.TabIndex = 19;
            this.label_modified.Text = "Date modified";
            // 
            // label_created
            // 
            this.label_created.AutoSize = true;
            this.label_created.Anchor = AnchorStyles.Bottom;
            this.label_created.Location = new System.Drawing.Point(9, 517);
            this.label_created.Name = "label_created";
            this.label_created.Size = new System.Drawing.Size(70, 13);
            this.label_created.TabIndex = 18;
            this.label_created.Text = "Date Created";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Anchor = AnchorStyles.Left;


            this.label7.Location = new System.Drawing.Point(7, 468);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(43, 13);
            this.label7.TabIndex = 17;
            this.label7.Text = "Mapper";
            // 
            // textBox_mapper
            // 
            this.textBox_mapper.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));

            this.textBox_mapper.Location = new System.Drawing.Point(9, 484);
            this.textBox_mapper.Name = "textBox_mapper";
            this.textBox_mapper.Size = new System.Drawing.Size(173, 20);
            this.textBox_mapper.TabIndex = 16;
            // 
            // button2
            // 
            this.button2.Anchor = AnchorStyles.Left;
            this.button2.Location = new System.Drawing.Point(8, 377);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(72, 19);
            this.button2.TabIndex = 15;
            this.button2.Text = "Edit";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Anchor = AnchorStyles.Left;
            this.label6.Location = new System.Drawing.Point(7, 407);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(42, 13);
            this.label6.TabIndex = 14;
            this.label6.Text = "File I/O";
            // 
            // button_colour
            // 
            this.button_colour.Anchor = AnchorStyles.Left;
            this.button_colour.BackColor = System.Drawing.Color.Red;
            this.button_colour.Location = new System.Drawing.Point(79, 300);
            this.button_colour.Name = "button_colour";
            this.button_colour.Size = new System.Drawing.Size(75, 23);
            this.button_colour.TabIndex = 12;
            this.button_colour.UseVisualStyleBackColor = false;
            this.button_colour.Click += new System.EventHandler(this.button_colour_Click);
            // 
            // button_save_horizon
            // 
            this.button_save_horizon.Anchor = AnchorStyles.Left;
            this.button_save_horizon.Location = new System.Drawing.Point(10, 423);
            this.button_save_horizon.Name = "button_save_horizon";
            this.button_save_horizon.Size = new System.Drawing.Size(172, 19);
            this.button_save_horizon.TabIndex = 11;
            this.button_save_horizon.Text = "Save Digitized Horizons";
            this.button_save_horizon.UseVisualStyleBackColor = true;
            this.button_save_horizon.Click += new System.EventHandler(this.button_save_horizon_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(9, 6);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(48, 13);
            this.label5.TabIndex = 10;
            this.label5.Text = "Horizons";
            // 
            // button_open_horizon
            // 
            this.button_open_horizon.Anchor = AnchorStyles.Left;
            this.button_open_horizon.Location = new System.Drawing.Point(9, 446);
            this.button_open_horizon.Name = "button_open_horizon";
            this.button_open_horizon.Size = new System.Drawing.Size(80, 19);
            this.button_open_horizon.TabIndex = 9;
            this.button_open_horizon.Text = "Open HList";
            this.button_open_horizon.UseVisualStyleBackColor = true;
            this.button_open_horizon.Click += new System.EventHandler(this.button_open_horizon_Click);
            // 
            // button_delete_horizon
            // 
            this.button_delete_horizon.Anchor = AnchorStyles.Left;
            this.button_delete_horizon.Location = new System.Drawing.Point(82, 352);
            this.button_delete_horizon.Name = "button_delete_horizon";
            this.button_delete_horizon.Size = new System.Drawing.Size(72, 19);
            this.button_delete_horizon.TabIndex = 8;
            this.button_delete_horizon.Text = "Delete";
            this.button_delete_horizon.UseVisualStyleBackColor = true;
            this.button_delete_horizon.Click += new System.EventHandler(this.button_delete_horizon_Click);
            // 
            // button_add_horizon
            // 
            this.button_add_horizon.Anchor = AnchorStyles.Left;
            this.button_add_horizon.Location = new System.Drawing.Point(8, 352);
            this.button_add_horizon.Name = "button_add_horizon";
            this.button_add_horizon.Size = new System.Drawing.Size(72, 19);
            this.button_add_horizon.TabIndex = 7;
            this.button_add_horizon.Text = "Add";
            this.button_add_horizon.UseVisualStyleBackColor = true;
            this.button_add_horizon.Click += new System.EventHandler(this.button_add_horizon_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 305);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(37, 13);
            this.label4.TabIndex = 5;
            this.label4.Text = "Colour";
            this.label4.Anchor = AnchorStyles.Left;
            // 
            // textBox_horizon_description
            // 
            this.textBox_horizon_description.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));

            this.textBox_horizon_description.Location = new System.Drawing.Point(10, 220);
            this.textBox_horizon_description.Multiline = true;
            this.textBox_horizon_description.Name = "textBox_horizon_description";
            this.textBox_horizon_description.Size = new System.Drawing.Size(173, 60);
            this.textBox_horizon_description.TabIndex = 4;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 198);
            this.label3.Anchor = ((AnchorStyles)(((AnchorStyles.Left | AnchorStyles.Right))));

            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(99, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "Horizon Description";
            // 
            // textBox_horizon_name_old
            // 
            this.textBox_horizon_name_old.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));

            this.textBox_horizon_name_old.Location = new System.Drawing.Point(8, 326);
            this.textBox_horizon_name_old.Name = "textBox_horizon_name_old";
            this.textBox_horizon_name_old.Size = new System.Drawing.Size(173, 20);
            this.textBox_horizon_name_old.Visible = false;
            this.textBox_horizon_name_old.TabIndex = 2;
            // 
            // label2
            this.label2.Anchor = ((AnchorStyles)((AnchorStyles.Left | AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 153);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(74, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Horizon Name";
            // 
            // listBox_horizons
            // 
            this.listBox_horizons.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right));
            this.listBox_horizons.FormattingEnabled = true;
            this.listBox_horizons.Location = new System.Drawing.Point(10, 22);
            this.listBox_horizons.Name = "listBox_horizons";
            this.listBox_horizons.Size = new System.Drawing.Size(173, 108);
            this.listBox_horizons.TabIndex = 0;
            this.listBox_horizons.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBox_horizons_DrawItem);
            this.listBox_horizons.SelectedIndexChanged += new System.EventHandler(this.listBox_horizons_SelectedIndexChanged);
            // 
            // panel2
            // 
            this.panel2.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right));
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.button_break);
            this.panel2.Controls.Add(this.radioButton_insert);
            this.panel2.Controls.Add(this.radioButton_del);
            this.panel2.Controls.Add(this.radioButton_move);
            this.panel2.Controls.Add(this.radioButton_add);
            this.panel2.Controls.Add(this.radioButton_apick);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Location = new System.Drawing.Point(14, 601);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(197, 91);
            this.panel2.TabIndex = 1;
            // 
            // button_break
            // 
            this.button_break.Location = new System.Drawing.Point(121, 56);
            this.button_break.Name = "button_break";
            this.button_break.Size = new System.Drawing.Size(49, 23);
            this.button_break.TabIndex = 7;
            this.button_break.Text = "break";
            this.button_break.UseVisualStyleBackColor = true;
            this.button_break.Click += new System.EventHandler(this.button_break_Click);
            // 
            // radioButton_insert
            // 
            this.radioButton_insert.AutoSize = true;
            this.radioButton_insert.Location = new System.Drawing.Point(12, 59);
            this.radioButton_insert.Name = "radioButton_insert";
            this.radioButton_insert.Size = new System.Drawing.Size(50, 17);
            this.radioButton_insert.TabIndex = 6;
            this.radioButton_insert.Text = "insert";
            this.radioButton_insert.UseVisualStyleBackColor = true;
            this.radioButton_insert.CheckedChanged += new System.EventHandler(this.radioButton_insert_CheckedChanged);
            // 
            // radioButton_del
            // 
            this.radioButton_del.AutoSize = true;
            this.radioButton_del.Location = new System.Drawing.Point(121, 25);
            this.radioButton_del.Name = "radioButton_del";
            this.radioButton_del.Size = new System.Drawing.Size(39, 17);
            this.radioButton_del.TabIndex = 5;
            this.radioButton_del.Text = "del";
            this.radioButton_del.UseVisualStyleBackColor = true;
            this.radioButton_del.CheckedChanged += new System.EventHandler(this.radioButton_del_CheckedChanged);
            // 
            // radioButton_move
            // 
            this.radioButton_move.AutoSize = true;
            this.radioButton_move.Location = new System.Drawing.Point(67, 59);
            this.radioButton_move.Name = "radioButton_move";
            this.radioButton_move.Size = new System.Drawing.Size(51, 17);
            this.radioButton_move.TabIndex = 4;
            this.radioButton_move.Text = "move";
            this.radioButton_move.UseVisualStyleBackColor = true;
            this.radioButton_move.CheckedChanged += new System.EventHandler(this.radioButton_move_CheckedChanged);
            // 
            // radioButton_add
            // 
            this.radioButton_add.AutoSize = true;
            this.radioButton_add.Checked = true;
            this.radioButton_add.Location = new System.Drawing.Point(67, 25);
            this.radioButton_add.Name = "radioButton_add";
            this.radioButton_add.Size = new System.Drawing.Size(43, 17);
            this.radioButton_add.TabIndex = 2;
            this.radioButton_add.TabStop = true;
            this.radioButton_add.Text = "add";
            this.radioButton_add.UseVisualStyleBackColor = true;
            this.radioButton_add.CheckedChanged += new System.EventHandler(this.radioButton_add_CheckedChanged);
            // 
            // radioButton_apick
            // 
            this.radioButton_apick.AutoSize = true;
            this.radioButton_apick.Location = new System.Drawing.Point(10, 25);
            this.radioButton_apick.Name = "radioButton_apick";
            this.radioButton_apick.Size = new System.Drawing.Size(51, 17);
            this.radioButton_apick.TabIndex = 1;
            this.radioButton_apick.Text = "apick";
            this.radioButton_apick.UseVisualStyleBackColor = true;
            this.radioButton_apick.VisibleChanged += new System.EventHandler(this.radioButton_apick_VisibleChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(45, 7);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(74, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Digitizer Mode";
            // 
            // radioButton_break
            // 
            this.radioButton_break.AutoSize = true;
            this.radioButton_break.Enabled = false;
            this.radioButton_break.Location = new System.Drawing.Point(121, 504);
            this.radioButton_break.Name = "radioButton_break";
            this.radioButton_break.Size = new System.Drawing.Size(52, 17);
            this.radioButton_break.TabIndex = 3;
            this.radioButton_break.Text = "break";
            this.radioButton_break.UseVisualStyleBackColor = true;
            this.radioButton_break.Visible = false;

            this.colorDialog1.AnyColor = true;
            this.openFileDialog1.FileName = "openFileDialog1";
            this.openFileDialog1.Filter = "Horizon files (*.hor)|*.hor|All files|*.*";
            this.openFileDialog1.Title = "Enter Horizon File ";
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(223, 704);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.ControlBox = false;
            this.Controls.Add(this.radioButton_break);
            this.Name = "digitizer";
            this.Text = "Horizons";
            this.TopMost = true;

            this.Load += new System.EventHandler(this.digitizer_Load);
            this.VisibleChanged += new System.EventHandler(this.digitizer_VisibleChanged);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void digitizer_Load(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Appends one point in chart coordinates; used by the bottom-pick loaders. Order None
        /// keeps points in the order they are added rather than sorting them by x, so a horizon can
        /// double back.
        /// </summary>
        private void AddPoints(double x, double y, Steema.TeeChart.TChart tChart1, Line fastline)
        {
            fastline.XValues.Order = ValueListOrder.None;
            fastline.Add(x, y);
            this.tChart1.Refresh();
        }

        /// <summary>
        /// Converts the click's pixel position to axis values. It ignores a click that lands within
        /// 0.1% of both axis spans from the last point, to avoid near-duplicate picks from double
        /// clicks. Example: with a bottom axis of 0–1000 and a left axis of -200–0, a click 0.5 to
        /// the right and 0.1 lower than the last point gives ratios 0.0005 and 0.0005, so it is
        /// skipped.
        /// </summary>
        private void AddPoints(MouseEventArgs e, Steema.TeeChart.TChart tChart1, Line fastline)
        {
            double dx = tChart1.Axes.Bottom.CalcPosPoint(e.X);
            double dy = tChart1.Axes.Left.CalcPosPoint(e.Y);

            // An empty series always accepts the first click.
            if (fastline.Count > 0)
            {
                double dxx = dx - fastline.XValues[fastline.Count - 1];
                double ratioX = Math.Abs(dxx / (tChart1.Axes.Bottom.Maximum - tChart1.Axes.Bottom.Minimum));

                double dyy = dy - fastline.YValues[fastline.Count - 1];
                double ratioY = Math.Abs(dyy / (tChart1.Axes.Left.Maximum - tChart1.Axes.Left.Minimum));

                if (ratioX <= 0.001 && ratioY <= 0.001)
                    return;
            }
            fastline.XValues.Order = ValueListOrder.None;
            fastline.Add(dx, dy);
            this.tChart1.Refresh();
        }
        /// <summary>
        /// Has an empty body, so a click in break mode adds nothing; breaks are made by
        /// button_break_Click instead.
        /// </summary>
        private void BreakPoints(MouseEventArgs e, Steema.TeeChart.TChart tchart1, Line fastline)
        { }
        /// <summary>
        /// Routes a chart click by digitizer mode to the selected horizon's series. Clicks are
        /// ignored when no list entry is selected.
        /// </summary>
        public void tChart1_MouseClick(object sender, MouseEventArgs e)
        {
            if (listBox_horizons.SelectedIndex < 0 ||  listBox_horizons.SelectedIndex >= listBox_horizons.Items.Count)
                return;
            if (radioButton_add.Checked)
                AddPoints(e, tChart1, this.horizon_display_lines[selected_horizon]);
            else if (radioButton_break.Checked)
                BreakPoints(e, tChart1, this.horizon_display_lines[selected_horizon]);
            else if (radioButton_move.Checked)
                dragPoint1.Active = true;
            else if (radioButton_del.Checked)
            {
                // Delete works on the point the NearestPoint tool reports; a negative index means
                // no point is near the mouse.
                if (this.horizon_display_lines[selected_horizon].Count <= 0)
                    return;

                try
                {
                    int lasta = this.nearestPoint1.Point;
                    if (lasta < 0)
                        return;
                    int nextpoint = lasta + 1;

                    // If the next point is a break marker (a null copy of this point), the marker
                    // is deleted rather than the point, so clicking the end of a segment removes
                    // the break.
                    if (nextpoint < this.horizon_display_lines[selected_horizon].XValues.Count)
                    {
                        lasta = this.horizon_display_lines[selected_horizon].IsNull(nextpoint) ? nextpoint : lasta;
                    }

                    bool isnull = this.horizon_display_lines[selected_horizon].IsNull(lasta);
                    if (lasta >= 0)
                        this.horizon_display_lines[selected_horizon].Delete(lasta);

                    // Deleting a break marker also removes the point before it. In its place the
                    // point two back is duplicated and its copy nulled, so the line stays broken;
                    // with no point two back there is nothing to keep apart.
                    if (isnull &&
                        this.horizon_display_lines[selected_horizon].Count > 0)// insert NULL point
                    {
                        // Example: points 0,1,2, marker 3, then 4. Deleting marker 3 leaves a = 2
                        // and b = 1. Point 2 then takes point 1's coordinates and becomes null, so
                        // the gap now falls after point 1.
                        int a = lasta - 1;
                        int b = lasta - 2;
                        if (b < 0)
                            this.horizon_display_lines[selected_horizon].Delete(a);
                        else
                        {
                            this.horizon_display_lines[selected_horizon].XValues[a] = this.horizon_display_lines[selected_horizon].XValues[b];
                            this.horizon_display_lines[selected_horizon].YValues[a] = this.horizon_display_lines[selected_horizon].YValues[b];
                            this.horizon_display_lines[selected_horizon].SetNull(a);
                        }
                    }
                }
                catch (Exception)
                {

                }
            }
            else if (radioButton_insert.Checked)
            {

                // Insert puts the midpoint between the nearest point and its successor right after
                // the nearest point. The last point has no successor, so clicking it does nothing.
                int lasta = this.nearestPoint1.Point;
                if (lasta >= 0 && lasta < this.horizon_display_lines[selected_horizon].XValues.Count - 1)
                {
                    // Repaint is held off while coordinates are rewritten one by one, then
                    // restored for a single refresh.
                    this.tChart1.AutoRepaint = false;
                    int nextpoint = lasta + 1;
                    double ddx = (this.horizon_display_lines[selected_horizon].XValues[nextpoint] +
                       this.horizon_display_lines[selected_horizon].XValues[lasta]) * 0.5f;
                    double ddy = (this.horizon_display_lines[selected_horizon].YValues[nextpoint] +
                      this.horizon_display_lines[selected_horizon].YValues[lasta]) * 0.5f;

                    double yy;
                    double xx;
                    // Shifts each later point one slot to the right by carrying the previous value
                    // forward, then appends the carried-out last point. Example: x = 0,10,20 with
                    // nearest point 0 gives a midpoint of 5; the loop writes 5 over 10 and 10 over
                    // 20, and Add(20) yields 0,5,10,20.
                    for (int i = nextpoint; i < this.horizon_display_lines[selected_horizon].XValues.Count; i++)
                    {

                        xx = this.horizon_display_lines[selected_horizon].XValues[i];
                        yy = this.horizon_display_lines[selected_horizon].YValues[i];
                        this.horizon_display_lines[selected_horizon].XValues[i] = ddx;
                        this.horizon_display_lines[selected_horizon].YValues[i] = ddy;
                        ddx = xx;
                        ddy = yy;
                    }
                    this.horizon_display_lines[selected_horizon].Add(ddx, ddy);

                    this.tChart1.AutoRepaint = true;
                    // Re-targets the tool at the edited series so the next nearest-point lookup
                    // sees the new point count.
                    this.nearestPoint1.Series = this.horizon_display_lines[selected_horizon];
                    this.tChart1.Refresh();
                }
            }
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Move mode shows point markers so there is something to grab, and hands dragging to the
        /// DragPoint tool while this mode is checked.
        /// </summary>
        private void radioButton_move_CheckedChanged(object sender, EventArgs e)
        {
            if (listBox_horizons.SelectedIndex < 0)
                return;
            this.horizon_display_lines[selected_horizon].Pointer.Visible = true;
            if (radioButton_move.Checked)
                dragPoint1.Active = true;
            else
                dragPoint1.Active = false;
            this.tChart1.Refresh();
        }

        /// <summary>
        /// Delete mode shows markers and enables NearestPoint, whose Point index the click handler
        /// uses.
        /// </summary>
        private void radioButton_del_CheckedChanged(object sender, EventArgs e)
        {
            if (listBox_horizons.SelectedIndex < 0)
                return;
            this.horizon_display_lines[selected_horizon].Pointer.Visible = true;
            if (radioButton_del.Checked)
                nearestPoint1.Active = true;
            else
                nearestPoint1.Active = false;
        }




        /// <summary>
        /// Appends a horizon built from the given name, description and mapper, with the current
        /// colour button's colour, and makes it the selected one. Used by the bottom-pick loaders.
        /// An empty list box means a first horizon, and the arrays are replaced rather than grown.
        /// </summary>
        public void AddHorizon(string horizon_name,string horizon_description, string mapper)
        {
            horizon[] temp = null;

            int k;

            // Both arrays are grown by one together so index k addresses the same horizon in each.
            if (this.listBox_horizons.Items.Count > 0)
            {
                temp = this.horizon_master.group[0].horizons;
                Array.Resize(ref temp, temp.Length + 1);
                this.horizon_master.group[0].horizons = temp;
                Array.Resize(ref horizon_display_lines, horizon_display_lines.Length + 1);
            }
            else
            {
                // first horizon added!!
                this.horizon_master.group[0].horizons = new horizon[1];
                this.horizon_display_lines = new Line[1];
            }

            k = this.horizon_master.group[0].horizons.Length - 1;
            this.horizon_master.group[0].horizons[k] = new horizon();


            horizon horizon_temp = this.horizon_master.group[0].horizons[k];

            // A new series is added to the chart and both tools are aimed at it, so it becomes the
            // target of mouse editing at once.
            this.horizon_display_lines[k] = new Line();


            this.horizon_display_lines[k].Title = horizon_name;


            this.horizon_display_lines[k].Color = button_colour.BackColor;
            this.horizon_display_lines[k].Pointer.Brush.Color = this.horizon_display_lines[k].Color;
            this.horizon_display_lines[k].Pointer.Style = PointerStyles.DiagCross;
            this.horizon_display_lines[k].Pointer.Visible = false;

            this.tChart1.Series.Add(this.horizon_display_lines[k]);
            dragPoint1.Series = this.horizon_display_lines[k];
            nearestPoint1.Series = this.horizon_display_lines[k];

            //Add current colour;

            horizon_master.group[0].horizons[k].color = System.Convert.ToString(button_colour.BackColor.ToArgb());
            // The colour is stored as the decimal string of the ARGB integer;
            // SelectedIndexChanged, PopulateSeries and DrawItem parse it back with
            // Convert.ToInt32.
            horizon_master.group[0].horizons[k].horizon_name = horizon_name;
            horizon_master.group[0].horizons[k].description = horizon_description;

            horizon_temp.mapper = mapper; 

            // Both stamps start as the same UTC time; SaveHorizons later moves datemodified
            // forward on each save.
            horizon_temp.datecreated = System.DateTime.UtcNow;
            horizon_temp.datemodified = System.DateTime.UtcNow;

            horizon_temp.color = System.Convert.ToString(button_colour.BackColor.ToArgb());

                this.label_created.Text = "Created  on " + horizon_temp.datecreated.ToString();
                 this.label_modified.Text = "Modified on " + horizon_temp.datemodified.ToString();

                this.current_color = button_colour.BackColor;

                // The list entry is added at index k, matching the arrays, and selecting it also
                // runs SelectedIndexChanged for the new horizon.
                this.listBox_horizons.Items.Add(horizon_master.group[0].horizons[k].horizon_name);
                this.listBox_horizons.SelectedIndex = k;
                this.selected_horizon = k;

        }

        /// <summary>
        /// Same as the public overload, but it takes the name, description and mapper from the
        /// form's fields; it is called by the Add button.
        /// </summary>
        private void AddHorizon()
        {
            horizon[] temp = null;
            int k;

            if (this.listBox_horizons.Items.Count > 0)
            {
                temp = this.horizon_master.group[0].horizons;
                Array.Resize(ref temp, temp.Length + 1);
                this.horizon_master.group[0].horizons = temp;
                Array.Resize(ref horizon_display_lines, horizon_display_lines.Length + 1);
            }
            else
            {
                // first horizon added!!
                this.horizon_master.group[0].horizons = new horizon[1];
                this.horizon_display_lines = new Line[1];
            }

            k = this.horizon_master.group[0].horizons.Length - 1;
            this.horizon_master.group[0].horizons[k] = new horizon();


            horizon horizon_temp = this.horizon_master.group[0].horizons[k];

            this.horizon_display_lines[k] = new Line();


            this.horizon_display_lines[k].Title = this.textBox_horizon_name.Text;


            this.horizon_display_lines[k].Color = button_colour.BackColor;
            this.horizon_display_lines[k].Pointer.Brush.Color = this.horizon_display_lines[k].Color;
            this.horizon_display_lines[k].Pointer.Style = PointerStyles.DiagCross;
            this.horizon_display_lines[k].Pointer.Visible = false;

            this.tChart1.Series.Add(this.horizon_display_lines[k]);
            dragPoint1.Series = this.horizon_display_lines[k];
            nearestPoint1.Series = this.horizon_display_lines[k];

            //Add current colour;

            horizon_master.group[0].horizons[k].color = System.Convert.ToString(button_colour.BackColor.ToArgb());
            // An empty name becomes "horizon " plus the index, e.g. "horizon 3" for the fourth
            // horizon.
            if (this.textBox_horizon_name.Text != "")
            {
                horizon_master.group[0].horizons[k].horizon_name = this.textBox_horizon_name.Text;
            }
            else 
            {
                horizon_master.group[0].horizons[k].horizon_name = "horizon " + Convert.ToString(k);

            }
            horizon_master.group[0].horizons[k].description = this.textBox_horizon_description.Text;

            horizon_temp.mapper = this.textBox_mapper.Text;
           

            horizon_temp.datecreated = System.DateTime.UtcNow;
            horizon_temp.datemodified = System.DateTime.UtcNow;

            horizon_temp.color = System.Convert.ToString(button_colour.BackColor.ToArgb());

                this.label_created.Text = "Created  on " + horizon_temp.datecreated.ToString();
                 this.label_modified.Text = "Modified on " + horizon_temp.datemodified.ToString();

                this.current_color = button_colour.BackColor;

                this.listBox_horizons.Items.Add(horizon_master.group[0].horizons[k].horizon_name);
                this.listBox_horizons.SelectedIndex = k;
                this.selected_horizon = k;


        }

        private void button_add_horizon_Click(object sender, EventArgs e)
        {
            AddHorizon();
        }

        /// <summary>
        /// A chosen colour only changes the button; it reaches a horizon when Add or Edit is
        /// pressed.
        /// </summary>
        private void button_colour_Click(object sender, EventArgs e)
        {
            DialogResult lOK = this.colorDialog1.ShowDialog();

            if (lOK == System.Windows.Forms.DialogResult.OK)
            {
                var color = this.colorDialog1.Color;
                this.button_colour.BackColor = color;

            }
        }

        /// <summary>
        /// Loads the selected horizon's name, description and colour into the editors and points
        /// both chart tools at its series.
        /// </summary>
        private void listBox_horizons_SelectedIndexChanged(object sender, EventArgs e)
        {
            int t = this.listBox_horizons.SelectedIndex;

            // No selection (-1) is treated as horizon 0.
            if (t < 0) t = 0;

            horizon horizon_temp = this.horizon_master.group[0].horizons[t];


            this.textBox_horizon_name.Text = horizon_temp.horizon_name;
            this.textBox_horizon_description.Text = horizon_temp.description;


            // Sets the colour button, so a later Edit or Add uses this horizon's colour unless the
            // user picks another.
            this.button_colour.BackColor = System.Drawing.Color.FromArgb(Convert.ToInt32(horizon_temp.color));

            this.dragPoint1.Series = this.horizon_display_lines[t];
            this.nearestPoint1.Series = this.horizon_display_lines[t];
            this.nearestPoint1.Pen.Color = System.Drawing.Color.Red;

            this.selected_horizon = t;
        }

        /// <summary>
        /// Entering add mode hides the point markers that the move, delete and insert modes show.
        /// </summary>
        private void radioButton_add_CheckedChanged(object sender, EventArgs e)
        {
            if (listBox_horizons.SelectedIndex < 0)
                return;

            if (!radioButton_add.Checked)
                return;

            this.horizon_display_lines[selected_horizon].Pointer.Visible = false;
        }

        /// <summary>
        /// Insert mode, like delete, relies on NearestPoint to find the point after which the
        /// midpoint goes.
        /// </summary>
        private void radioButton_insert_CheckedChanged(object sender, EventArgs e)
        {
            if (listBox_horizons.SelectedIndex < 0)
                return;
            this.horizon_display_lines[selected_horizon].Pointer.Visible = true;
            if (radioButton_insert.Checked)
                nearestPoint1.Active = true;
            else
                nearestPoint1.Active = false;
        }

        /// <summary>
        /// Removes every horizon series from the chart and empties the display array. The model is
        /// left unchanged, so PopulateSeries can rebuild the series from it.
        /// </summary>
        private void ClearDisplayLines()
        {
            if (this.horizon_display_lines != null)
            {
                for (int i = 0; i < this.horizon_display_lines.Length; i++)
                    this.tChart1.Series.Remove(this.horizon_display_lines[i]);
                Array.Resize(ref this.horizon_display_lines, 0);
                this.tChart1.Refresh();
            }
        }

        /// <summary>
        /// Removes the selected horizon from the model by shifting later entries down one and
        /// shrinking the array. It then rebuilds the list box and all chart series from the model,
        /// so display and model stay aligned. Points not yet saved into picks are not carried over
        /// by the rebuild.
        /// </summary>
        private void button_delete_horizon_Click(object sender, EventArgs e)
        {
            if (listBox_horizons.SelectedIndex >= 0)
            {
                int selected = listBox_horizons.SelectedIndex;

                // Example: with horizons A,B,C and B selected, the loop gives A,C,C and the resize
                // gives A,C.
                for (int i = selected; i < listBox_horizons.Items.Count - 1; i++)
                {


                    this.horizon_master.group[0].horizons[i] = this.horizon_master.group[0].horizons[i + 1];

                }
                horizon[] t;

                t = this.horizon_master.group[0].horizons;

                Array.Resize(ref t, t.Length - 1);
                this.horizon_master.group[0].horizons = t;

                
                this.listBox_horizons.Items.Clear();
                 ClearDisplayLines();
                 PopulateSeries();
             }
        }

        /// <summary>
        /// Copies every series into its horizon's picks, then writes the whole model into the
        /// JPEG2000 file as an hxml box. The box replaces the existing hxml box when that box is
        /// the file's last box; otherwise it is appended.
        /// </summary>
        public void SaveHorizons()
        {
            

            this.horizon_master.group[0].version = "2.0";

            // Null horizon slots are skipped. Each other slot needs a series at the same index in
            // horizon_display_lines.
            if (horizon_master.group[0].horizons != null)
            {

                for (int j = 0; j < this.horizon_master.group[0].horizons.Length; j++)
                {
                    horizon temp_horizon;
                    temp_horizon = this.horizon_master.group[0].horizons[j];

                    if (temp_horizon != null)
                    {
                        temp_horizon.datemodified = System.DateTime.UtcNow;

                        int pick_count;
                        // Picks are rebuilt from scratch, so the saved order and count follow the
                        // series exactly.
                        pick_count = this.horizon_display_lines[j].XValues.Count;

                        this.horizon_master.group[0].horizons[j].picks = new horizonpick[pick_count];

                        for (int i = 0; i < pick_count; i++)
                        {
                            this.horizon_master.group[0].horizons[j].picks[i] = new horizonpick();
                            this.horizon_master.group[0].horizons[j].picks[i].x = this.horizon_display_lines[j].XValues[i];
                            this.horizon_master.group[0].horizons[j].picks[i].y = this.horizon_display_lines[j].YValues[i];


                            

                            // A point whose series colour is transparent is saved as a line break;
                            // RefreshLine turns line_break back into a transparent colour on load.
                            if (this.horizon_display_lines[j].Colors[i] == Color.Transparent)
                                this.horizon_master.group[0].horizons[j].picks[i].line_break = true;
                            else
                                this.horizon_master.group[0].horizons[j].picks[i].line_break = false;
                        }


                    }
                }
            }

            // Works on the file by path, separately from the jp2 object used for display.
            JPEG2000_Manage j2k8 = new JPEG2000_Manage();

            j2k8.open(this.input_segyjp2);


            //fix the embedded zero length boxes
            j2k8.fix_zero_length_box();

            jp2_box_data last_box;

            //look at the last box in the stream.
            if (j2k8.find_box("hxml"))
            {
                // Inspects the last box in the file; only a trailing hxml box can be overwritten
                // in place without disturbing later boxes.
                System.Collections.ArrayList my_array = j2k8.get_box_data();

                last_box = (jp2_box_data)my_array[my_array.Count - 1];

                if (string.Compare("hxml", last_box.box_label) != 0)
                {

                    System.Windows.Forms.MessageBox.Show("Last box is not a horizon file - consider cleaning sgyjp2 file ");
                    
                    // A trailing non-hxml box means the new box is appended, so the file then
                    // holds more than one hxml box.
                    j2k8.filestream.Position = j2k8.filestream.Length;//since last box is not a horizon box, add it at end of file.
                }
                else
                {
                    //we have an existing hxml box at the end of the file.
                        j2k8.filestream.Position = (long)last_box.position;

                }
            }
          else
            {
                //start writing at the end of file because there is no previous hxml box.
                j2k8.filestream.Position = j2k8.filestream.Length;


            }

           
            j2k8.write_compressed_xml_box(this.horizon_master,"hxml",j2k8.filestream);


                //there was a previous hxml box
            if (j2k8.filestream.Length > j2k8.filestream.Position)
            {
                // When the new box is shorter than the old trailing one, the leftover bytes after
                // it are cut off so no old tail remains.
                j2k8.filestream.SetLength(j2k8.filestream.Position);
            }



            j2k8.close();
        }

        public void button_save_horizon_Click(object sender, EventArgs e)
        {
            SaveHorizons();
        }

        /// <summary>
        /// Ends the current segment by appending a null copy of the last point; the next click then
        /// starts a new, unconnected run. Nothing is added to an empty series.
        /// </summary>
        private void button_break_Click(object sender, EventArgs e)
        {
            if (listBox_horizons.SelectedIndex < 0)
                return;

            Line breakline = this.horizon_display_lines[selected_horizon];
            breakline.XValues.Order = ValueListOrder.None;
            if (breakline.XValues.Count > 0)
            {
                int lastpoint = breakline.XValues.Count - 1;
                // A last point that is already a break is not marked twice.
                if (!breakline.IsNull(lastpoint))
                {
                    breakline.Add(breakline.XValues[lastpoint], breakline.YValues[lastpoint]);
                    breakline.SetNull(lastpoint + 1);
                    this.tChart1.Refresh();
                }
            }
        }

        /// <summary>
        /// Edit: applies the colour, name and description fields to the selected horizon and its
        /// series. An empty name leaves the old name in place.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (listBox_horizons.SelectedIndex < 0)
                return;

            int k = listBox_horizons.SelectedIndex;

            horizon_master.group[0].horizons[k].color = System.Convert.ToString(this.button_colour.BackColor.ToArgb());
            this.horizon_display_lines[k].Pointer.Brush.Color = this.button_colour.BackColor;
            this.horizon_display_lines[k].Color = this.button_colour.BackColor;

            // Reapplies per-point colours from the saved picks so break points stay transparent
            // after the series colour changes; this uses the last saved picks, not points added
            // since.
            if (horizon_master.group[0].horizons[k].picks != null)
            {
                for (int i = 0; i < horizon_master.group[0].horizons[k].picks.Length; i++)
                {
                    if (horizon_master.group[0].horizons[k].picks[i].line_break)
                        this.horizon_display_lines[k].Colors[i] = Color.Transparent;
                    else
                        this.horizon_display_lines[k].Colors[i] = this.horizon_display_lines[k].Color;
                }
            }

            if (this.textBox_horizon_name.Text != "")
            {
                horizon_master.group[0].horizons[k].horizon_name = this.textBox_horizon_name.Text;
            }
            horizon_master.group[0].horizons[k].description = this.textBox_horizon_description.Text;

            // The list entry then reads like "Top : Color [Red]", name plus the colour's text
            // form.
            this.listBox_horizons.Items[k] = horizon_master.group[0].horizons[k].horizon_name + " : " + this.button_colour.BackColor.ToString();
            this.tChart1.Refresh();
        }

        /// <summary>
        /// Fills a series from its horizon's saved picks. Colors[i] is paired with the i-th added
        /// point, so the series is expected to start empty, as it does in PopulateSeries.
        /// </summary>
        private void RefreshLine(int horizon_number)
        {
            this.horizon_display_lines[horizon_number].XValues.Order = ValueListOrder.None;
            this.tChart1.AutoRepaint = false;

            if (horizon_master.group[0].horizons[horizon_number].picks != null)
            {
                horizonpick[] picks = horizon_master.group[0].horizons[horizon_number].picks;
                for (int i = 0; i < picks.Length; i++)
                {
                    this.horizon_display_lines[horizon_number].Add(picks[i].x, picks[i].y);
                    if (picks[i].line_break)
                        this.horizon_display_lines[horizon_number].Colors[i] = Color.Transparent;
                    else
                        this.horizon_display_lines[horizon_number].Colors[i] = this.horizon_display_lines[horizon_number].Color;
                }
            }

            this.tChart1.AutoRepaint = true;
            this.tChart1.Refresh();
        }

        /// <summary>
        /// Rebuilds the display array, list box and chart series from the model, one series per
        /// horizon, coloured from its stored ARGB string. Each pass selects its entry, so it ends
        /// with the last horizon selected and its details shown in the form.
        /// </summary>
        private void PopulateSeries()
        {
            this.horizon_display_lines = null;

            if (this.horizon_master.group[0].horizons == null)
                return;

            // Resizing a null array creates one of the needed length, sized to the horizon count.
            Array.Resize(ref this.horizon_display_lines, this.horizon_master.group[0].horizons.Length);

            for (int a = 0; a < this.horizon_master.group[0].horizons.Length; a++)
            {
                this.horizon_display_lines[a] = new Line();
                this.tChart1.Series.Add(this.horizon_display_lines[a]);

                Color v = Color.FromArgb(Convert.ToInt32(this.horizon_master.group[0].horizons[a].color));
                this.horizon_display_lines[a].Color = v;
                this.horizon_display_lines[a].Brush.Color = v;
                this.horizon_display_lines[a].Pointer.Brush.Color = v;
                this.horizon_display_lines[a].Pointer.Style = PointerStyles.DiagCross;
                this.horizon_display_lines[a].Pointer.Visible = false;
                this.horizon_display_lines[a].Transparency = 0;

                // The tools end up on the last horizon's series, matching the final selection.
                dragPoint1.Series = this.horizon_display_lines[a];
                nearestPoint1.Series = this.horizon_display_lines[a];

                this.current_color = v;

                this.listBox_horizons.Items.Add(this.horizon_master.group[0].horizons[a].horizon_name);
                this.horizon_display_lines[a].Title = this.horizon_master.group[0].horizons[a].horizon_name;

                horizon b = this.horizon_master.group[0].horizons[a];
                this.textBox_mapper.Text = b.mapper;
                this.textBox_horizon_description.Text = b.description;
                this.label_created.Text = "Created  on " + b.datecreated.ToString();
                this.label_modified.Text = "Modified on " + b.datemodified.ToString();

                // The series at index a already exists, so the SelectedIndexChanged handler this
                // triggers can aim the tools at it.
                this.listBox_horizons.SelectedIndex = a;
                this.selected_horizon = a;
                RefreshLine(a);
            }
        }

        /// <summary>
        /// Resets to a default model and then, if the file has an hxml box, replaces it with the
        /// deserialized contents. It adds a tie line when the box lacks one, upgrades older
        /// time-based picks, and draws every horizon. Without a box the model keeps its single null
        /// horizon slot and nothing is drawn.
        /// </summary>
        public void OpenHorizonData()
        {
            ClearDisplayLines();
            this.listBox_horizons.Items.Clear();
            // Fresh default first, so the form has a valid group[0] even when no box exists.
            AddHorizonStuff(this.input_segyjp2);

            JPEG2000_Manage j2k8 = new JPEG2000_Manage();
            j2k8.open(this.input_segyjp2);

            if (!j2k8.find_box("hxml"))
            {
                j2k8.close();
                return;
            }

            // The default model's type is passed only so the reader knows which type to
            // deserialize.
            horizontoplevel loaded = (horizontoplevel)j2k8.read_xml_box(this.horizon_master.GetType(), "hxml", j2k8.filestream);
            this.horizon_master = loaded;

            if (loaded.group[0].tieline == null)
            {
                this.horizon_master.group[0].tieline = new tieLines();
                this.horizon_master.group[0].version = "2.0";
                this.horizon_master.group[0].tieline.static_correctionmsec = 0.0;
            }

            j2k8.close();
            // Must run before PopulateSeries so the series are drawn from converted x values.
            CheckToSeeIfHxmlShouldBeUpdated();
            PopulateSeries();
        }
        /// <summary>
        /// A box with no version is treated as older data whose x values are OLE Automation dates.
        /// Those are mapped linearly onto trace numbers across the file's start–end span, for
        /// horizon picks, point markers and frame descriptions.
        /// </summary>
        public void CheckToSeeIfHxmlShouldBeUpdated()
            {
                if (this.horizon_master.group[0].version == "" || this.horizon_master.group[0].version == null) //version not found in horizon file
                {
                //check to see if the data is from previous versions
                //update the hxml from times to trace numbers

                if (this.jp2.FileInfo.bounding_box.starttime != this.jp2.FileInfo.bounding_box.endtime)
                {
                    // The guard above keeps end minus start nonzero, so the scale factor is
                    // defined.
                    double start_dbl = this.jp2.FileInfo.bounding_box.starttime.ToOADate();
                    double end_dbl = this.jp2.FileInfo.bounding_box.endtime.ToOADate();
                    // Traces per day: (traces - 1) over the span. Example: start 10.0, end 10.5
                    // and 101 traces give 100 / 0.5 = 200, so x = 10.25 maps to trace 50 and x =
                    // 10.5 to trace 100.
                    double scale_factor = (jp2.FileInfo.bounding_box.number_of_traces - 1) / (end_dbl - start_dbl);
                    double origin = this.jp2.FileInfo.bounding_box.starttime.ToOADate();
                    int num_traces = (int)jp2.FileInfo.bounding_box.number_of_traces;


                    if (horizon_master.group[0].horizons != null)
                    {
                        for (int a = 0; a < horizon_master.group[0].horizons.Length; a++)
                        {
                            if (horizon_master.group[0].horizons[a].picks == null)
                                continue;

                            for (int f = 0; f < horizon_master.group[0].horizons[a].picks.Length; f++)
                            {
                                // Horizons without picks are skipped by the check above.
                                double tracenumber = oadate_to_tracenumber(horizon_master.group[0].horizons[a].picks[f].x, origin, scale_factor, num_traces);
                                // A value outside the start/end span is no date of this file, so it
                                // is left as it is and the conversion goes on with the next.
                                if (horizon_master.group[0].horizons[a].picks[f].x < start_dbl || horizon_master.group[0].horizons[a].picks[f].x > end_dbl)
                                    continue;
                                horizon_master.group[0].horizons[a].picks[f].x = tracenumber;
                            }
                        }
                    }

                    if (horizon_master.group[0].pointmarkers != null)
                    {
                        for (int e = 0; e < horizon_master.group[0].pointmarkers.Length; e++)
                        {
                            double tracenumber = oadate_to_tracenumber(horizon_master.group[0].pointmarkers[e].xtime, origin, scale_factor, num_traces);
                            if (horizon_master.group[0].pointmarkers[e].xtime < start_dbl || horizon_master.group[0].pointmarkers[e].xtime > end_dbl)
                                continue;
                            horizon_master.group[0].pointmarkers[e].xtime = tracenumber;
                        }
                    }

                    if (horizon_master.group[0].framedescription != null)
                    {
                        for (int b = 0; b < horizon_master.group[0].framedescription.Length; b++)
                        {
                            double tracenumber = oadate_to_tracenumber(horizon_master.group[0].framedescription[b].xtimemin, origin, scale_factor, num_traces);
                            if (horizon_master.group[0].framedescription[b].xtimemin < start_dbl || horizon_master.group[0].framedescription[b].xtimemin > end_dbl)
                                continue;
                            horizon_master.group[0].framedescription[b].xtimemin = tracenumber;
                            // The upper bound is converted whenever the lower one is in range, and
                            // is clamped by oadate_to_tracenumber.
                            horizon_master.group[0].framedescription[b].xtimemax = oadate_to_tracenumber(horizon_master.group[0].framedescription[b].xtimemax, origin, scale_factor, num_traces);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Linear map from an OLE Automation date to a trace number, clamped to 0 through
        /// num_traces - 1.
        /// </summary>
        public double oadate_to_tracenumber(double oadate, double orig, double trans, int num_traces)
        {
            double tracenumber = (oadate - orig) * trans;
            if (tracenumber < 0.0)
                tracenumber = 0.0;
            // Example: with 101 traces a result of 130 becomes 100, and -3 becomes 0 above.
            if (tracenumber >= num_traces)
                tracenumber = num_traces - 1;
            return tracenumber;
        }

        /// <summary>
        /// Loads a plain text file, one horizon name per line, as the choices in the name combo
        /// box; existing choices are replaced.
        /// </summary>
        public void button_open_horizon_Click(object sender, EventArgs e)
        {
            this.openFileDialog1.Title = "Open ASCII list of Horizon Names";
            this.openFileDialog1.CheckFileExists = true;

            if (this.openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                TextReader reader = new StreamReader(this.openFileDialog1.FileName);
                this.textBox_horizon_name.Items.Clear();
                while (reader.Peek() != -1)
                {
                    this.textBox_horizon_name.Items.Add(reader.ReadLine());
                }
                reader.Close();
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Showing the form re-enables the tool for the checked mode. Hiding it disables both
        /// tools, hides markers on the selected horizon when it is not horizon 0, and resets to add
        /// mode, so clicks on the chart while hidden only add points.
        /// </summary>
        private void digitizer_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                if (radioButton_del.Checked)
                    nearestPoint1.Active = true;
                if (radioButton_move.Checked)
                    dragPoint1.Active = true;
            }
            else
            {
                dragPoint1.Active = false;
                nearestPoint1.Active = false;
                if (this.selected_horizon != 0)
                    this.horizon_display_lines[selected_horizon].Pointer.Visible = false;
                radioButton_add.Checked = true;
            }
        }

        /// <summary>
        /// Draws each list entry in its horizon's stored colour, for entries past index 0 whose
        /// model slot is set.
        /// </summary>
        private void listBox_horizons_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();

            if (this.horizon_master.group[0].horizons != null && e.Index > 0)
            {
                if (this.horizon_master.group[0].horizons[e.Index] != null)
                {
                    SolidBrush brush = new SolidBrush(Color.FromArgb(Convert.ToInt32(this.horizon_master.group[0].horizons[e.Index].color)));
                    e.Graphics.DrawString(((System.Windows.Forms.ListBox)sender).Items[e.Index].ToString(), e.Font, brush, e.Bounds, StringFormat.GenericDefault);
                }
            }

            e.DrawFocusRectangle();
        }

        /// <summary>
        /// Merges the current horizon names into the combo box choices without duplicates, then
        /// writes all choices to a chosen text file, one per line, in the format
        /// button_open_horizon_Click reads back.
        /// </summary>
        private void button1_Click_1(object sender, EventArgs e)
        {
            for (int i = 0; i < this.listBox_horizons.Items.Count; i++)
            {
                if (!this.textBox_horizon_name.Items.Contains(this.listBox_horizons.Items[i]))
                    this.textBox_horizon_name.Items.Add(this.listBox_horizons.Items[i]);
            }

            this.openFileDialog1.Title = "Enter file to write horizon names";
            // Turned off so a new file name can be entered; the open dialog is reused as a save
            // prompt.
            this.openFileDialog1.CheckFileExists = false;

            if (this.openFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Each StreamWriter here replaces any existing file content.
                TextWriter writer = new StreamWriter(this.openFileDialog1.FileName);
                for (int i = 0; i < this.textBox_horizon_name.Items.Count; i++)
                {
                    writer.WriteLine(this.textBox_horizon_name.Items[i]);
                }
                writer.Close();
            }
        }

        private void radioButton_apick_VisibleChanged(object sender, EventArgs e)
        {
        }
        }
}
