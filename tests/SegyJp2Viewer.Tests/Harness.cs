/*
 * Test harness that opens a temporary copy of a sample file in Form1, as the program does, and
 * reaches the windows' private fields and event handlers by reflection. Mouse converts chart
 * values to pixels through the chart's axes and raises the chart's protected mouse methods, so
 * tools and handlers see ordinary mouse events. The static helpers open the file with
 * JPEG2000_Manage to list its boxes, read the stored horizons or append a box. Dispose closes the
 * form and deletes the copy, and the assembly attribute makes the tests run one at a time.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using grable_horiz;
using JPEG2000;
using JPEG2000.Boxes;
using SegyJp2Viewer;
using Steema.TeeChart;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace SegyJp2Viewer.Tests
{
    /// <summary>
    /// Opens a copy of a sample through Form1, as the program does, and reaches the windows'
    /// private controls and handlers by reflection.
    /// </summary>
    public sealed class Viewer : IDisposable
    {
        /// <summary>
        /// Reaches public and private instance members alike, since the handlers and controls are
        /// private.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public readonly string Path;
        public Form1 Form;

        public Viewer(string sample, string path = null)
        {
            this.Path = path ?? CopySample(sample);
            this.Open();
        }

        public static string CopySample(string sample)
        {
            // A fresh GUID name in the temp folder keeps each test's copy apart and leaves the
            // sample beside the test assembly untouched.
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".sgyjp2");
            File.Copy(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, sample), path);
            return path;
        }

        public void Open()
        {
            this.Form = new Form1(new[] { this.Path });
            this.Form.Show();
        }

        public void Reopen()
        {
            // Disposing and opening again drops everything held in memory, so later reads come
            // from the file.
            this.Form.Dispose();
            this.Open();
        }

        public digitizer Digit => Get<digitizer>(this.Form, "digit");
        public Section Section => Get<Section>(this.Form, "section");
        public TChart Chart => Get<TChart>(this.Form, "tChart1");
        /// <summary>
        /// Indexes the digitizer's array of display lines, one per horizon in list order.
        /// </summary>
        public Steema.TeeChart.Styles.Line Line(int k) => Get<Steema.TeeChart.Styles.Line[]>(this.Digit, "horizon_display_lines")[k];
        public horizongroup Group => this.Digit.horizon_master.group[0];

        public static T Get<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, Any).GetValue(target);
        }

        public static void Press(object target, string handler)
        {
            // Handlers get a null sender and EventArgs.Empty, so any handler called this way must
            // not use its sender.
            target.GetType().GetMethod(handler, Any).Invoke(target, new object[] { null, EventArgs.Empty });
        }

        public void Check(string radioButton)
        {
            Get<RadioButton>(this.Digit, radioButton).Checked = true;
        }

        /// <summary>The mouse moves to the chart position, and with a button it presses there.</summary>
        public void Mouse(string onEvent, double x, double y, MouseButtons button = MouseButtons.Left)
        {
            // Chart values become pixel coordinates through the axes; the click count is 1 and the
            // wheel delta 0.
            MouseEventArgs e = new MouseEventArgs(button, 1, this.Chart.Axes.Bottom.CalcPosValue(x), this.Chart.Axes.Left.CalcPosValue(y), 0);
            // Invokes Control's protected OnXxx method on the chart, which raises the matching
            // event as a real mouse would.
            typeof(Control).GetMethod(onEvent, Any).Invoke(this.Chart, new object[] { e });
        }

        public void Click(double x, double y)
        {
            // Moving first, with no button, lets tools that track the mouse, such as the nearest
            // point, know the position before the click.
            this.Mouse("OnMouseMove", x, y, MouseButtons.None);
            this.Mouse("OnMouseClick", x, y);
        }

        public static string[] Boxes(string path)
        {
            JPEG2000_Manage manage = new JPEG2000_Manage();
            manage.open(path);
            ArrayList boxes = manage.get_box_data();
            manage.close();
            return boxes.Cast<jp2_box_data>().Select(b => b.box_label).ToArray();
        }

        public static horizontoplevel ReadHorizons(string path)
        {
            JPEG2000_Manage manage = new JPEG2000_Manage();
            manage.open(path);
            horizontoplevel horizons = (horizontoplevel)manage.read_xml_box(typeof(horizontoplevel), "hxml", manage.filestream);
            manage.close();
            return horizons;
        }

        public static void AppendBox(string path, object data, string label)
        {
            JPEG2000_Manage manage = new JPEG2000_Manage();
            manage.open(path);
            // Writes the length of a box that runs to the end of the file, so that the appended
            // box follows it rather than falling inside it.
            manage.fix_zero_length_box();
            manage.filestream.Position = manage.filestream.Length;
            manage.write_compressed_xml_box(data, label, manage.filestream);
            manage.close();
        }

        /// <summary>Appends an sxml box whose trace positions are all 0, 0: a line without navigation.</summary>
        public static void DropNavigation(string path)
        {
            segy_file_info info = new JPEG2000_SEGY(path).FileInfo;
            foreach (var trace in info.input_file_contents.segy_contents.binary_trace)
            {
                trace.source_x = trace.source_y = 0;
            }
            // Reading the file afterwards gives the zeroed positions, as the ExportUI test shows.
            AppendBox(path, info, "sxml");
        }

        public void Dispose()
        {
            // The form is closed before its file is deleted.
            this.Form.Dispose();
            File.Delete(this.Path);
        }
    }
}
