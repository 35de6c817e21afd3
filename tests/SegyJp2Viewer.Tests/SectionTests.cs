/*
 * Tests the section window, which keeps a list of captured views of the chart, each an x range in
 * traces and a y range in time. A view can be captured from the current zoom, generated
 * automatically at a fixed along-track spacing, selected to zoom back, edited, deleted, stepped
 * through, or cleared, and save all writes the list to the file. The helpers zoom and press the
 * window's private handlers; the checks read the listbox, the section's own array and the horizon
 * group's framedescription array. The sample's traces lie about 10 m apart, so 1000 m spans about
 * 100 traces.
 */
using System.Linq;
using System.Windows.Forms;
using grable_horiz;
using Xunit;

namespace SegyJp2Viewer.Tests
{
    public class SectionTests
    {
        private static ListBox List(Viewer v) => Viewer.Get<ListBox>(v.Section, "listBox1");

        /// <summary>
        /// The section's own array of views, which the group's framedescription refers to as well.
        /// </summary>
        private static horizongroupFramedescription[] Views(Viewer v) => Viewer.Get<horizongroupFramedescription[]>(v.Section, "sections");

        /// <summary>
        /// Zooms to the given traces at times -100 to -20 and captures that view.
        /// </summary>
        private static void Capture(Viewer v, double x0, double x1)
        {
            v.Section.ZoomTo(x0, x1, -100, -20);
            Viewer.Press(v.Section, "button_capture_current_Click");
        }

        /// <summary>
        /// Sets the spacing in metres and generates views along the whole track.
        /// </summary>
        private static void Auto(Viewer v, decimal metres)
        {
            Viewer.Get<NumericUpDown>(v.Section, "numericUpDown1").Value = metres;
            Viewer.Press(v.Section, "button_generate_auto_Click");
        }

        [Fact]
        public void A_captured_view_is_listed_and_selecting_it_zooms_back_to_it()
        {
            using (Viewer v = new Viewer("subbottom.sgyjp2"))
            {
                // The opening view runs to the bottom pick's trace number 300, past the last of
                // the 300 samples; the view is kept within the track.
                Viewer.Press(v.Section, "button_capture_current_Click");
                // The captured view ends at the last trace, 299, and not at the bottom pick's 300.
                Assert.Equal(299, Views(v)[0].xtimemax);
                Capture(v, 50, 150);
                horizongroupFramedescription view = v.Group.framedescription[1];
                Assert.Equal(50, view.xtimemin, 0);
                Assert.Equal(150, view.xtimemax, 0);
                Assert.Equal(-100, view.ytimemin, new Near(1));
                double[] along = v.Section.exportui.nav_distance_along_track;
                // Each entry shows the along-track distances at the view's first and last traces.
                Assert.Equal("From  Distance " + along[50] + " to " + along[150] + " : ", List(v).Items[1]);

                // Zooms away first so that selecting view 1 visibly zooms back to it.
                v.Section.ZoomTo(0, 299, -200, 0);
                List(v).SelectedIndex = 1;
                Assert.Equal(50, v.Chart.Axes.Bottom.Minimum, new Near(1));
                Assert.Equal(-20, v.Chart.Axes.Left.Maximum, new Near(1));

                // A drag up and left zooms back out to the opening view; Edit keeps it within
                // the track too.
                v.Mouse("OnMouseDown", 140, -40);
                v.Mouse("OnMouseUp", 60, -25);
                Viewer.Press(v.Section, "button_edit_section_Click");
                // Edit replaced view 1 with the current, opening view, so there are still two
                // views.
                Assert.Equal(299, Views(v)[1].xtimemax);
                Assert.Equal(2, List(v).Items.Count);
            }
        }

        [Fact]
        public void Auto_sections_of_1000_metres_go_after_the_views_already_listed()
        {
            using (Viewer v = new Viewer("subbottom.sgyjp2"))
            {
                Capture(v, 50, 150);
                // The 2990 m track gives views from 0, 1000 and 2000 m, 100 traces apart.
                Auto(v, 1000);
                Assert.Equal(4, List(v).Items.Count);
                // The captured view stays first and the automatic ones follow at 0, 100 and 200
                // traces, 1000 m apart.
                Assert.Equal(new[] { 50.0, 0, 100, 200 }, Views(v).Select(s => s.xtimemin), new Near(1));
                // The last automatic view stops at the last trace, not at 300.
                Assert.Equal(299, Views(v)[3].xtimemax);
                // The same array, so saving the group saves the views.
                Assert.Same(Views(v), v.Group.framedescription);
                // Refreshing rebuilds the list from the views without adding duplicates.
                v.Section.RefreshSectionListBox();
                Assert.Equal(4, List(v).Items.Count);

                // A distance of 0 would never move the walk forward; the box takes 1 m at least.
                NumericUpDown distance = Viewer.Get<NumericUpDown>(v.Section, "numericUpDown1");
                // The box's minimum turns a typed 0 into 1.
                distance.Text = "0";
                Assert.Equal(1, distance.Value);
            }
        }

        [Fact]
        public void A_line_without_navigation_lists_its_saved_views_when_opened_again()
        {
            string path = Viewer.CopySample("subbottom.sgyjp2");
            // Without navigation every distance is 0, so the views are kept by trace number alone.
            Viewer.DropNavigation(path);
            using (Viewer v = new Viewer(null, path))
            {
                Capture(v, 50, 150);
                Viewer.Press(v.Section, "button_save_all_Click");
                v.Reopen();
                Assert.Single(List(v).Items);
                // A new capture goes after the saved view, not over it.
                Capture(v, 100, 200);
                Assert.Equal(new[] { 50.0, 100 }, Views(v).Select(s => s.xtimemin), new Near(1));
            }
        }

        [Fact]
        public void Next_and_previous_step_through_the_views_from_no_selection()
        {
            using (Viewer v = new Viewer("subbottom.sgyjp2"))
            {
                Auto(v, 1000);
                // With nothing selected, Previous selects the first view.
                Viewer.Press(v.Section, "button_previous_Click");
                Assert.Equal(0, List(v).SelectedIndex);
                Viewer.Press(v.Section, "button_next_Click");
                Viewer.Press(v.Section, "button_next_Click");
                Viewer.Press(v.Section, "button_next_Click");
                // Three presses of Next from 0 stop at 2, the last of the three views.
                Assert.Equal(2, List(v).SelectedIndex);
                Viewer.Press(v.Section, "button_previous_Click");
                Assert.Equal(1, List(v).SelectedIndex);
                // View 1 spans traces 100 to 200.
                Assert.Equal(100, v.Chart.Axes.Bottom.Minimum, new Near(1));
                Assert.Equal(200, v.Chart.Axes.Bottom.Maximum, new Near(1));
            }
        }

        [Fact]
        public void Deleting_a_view_is_kept_by_save_all()
        {
            using (Viewer v = new Viewer("subbottom.sgyjp2"))
            {
                Capture(v, 50, 150);
                Capture(v, 100, 200);
                List(v).SelectedIndex = 0;
                // Deletes the selected view, the capture at trace 50.
                Viewer.Press(v.Section, "button2_Click");
                Assert.Single(List(v).Items);
                Viewer.Press(v.Section, "button_save_all_Click");

                v.Reopen();
                // Only the second capture, from trace 100, was saved.
                Assert.Equal(100, v.Group.framedescription.Single().xtimemin, 0);
                Assert.Single(List(v).Items);
            }
        }

        [Fact]
        public void Deleting_the_list_is_kept_by_save_all()
        {
            using (Viewer v = new Viewer("subbottom.sgyjp2"))
            {
                Auto(v, 1000);
                Viewer.Press(v.Section, "button_save_all_Click");
                // Clears the whole list; the following save all writes the empty list over the
                // saved one.
                Viewer.Press(v.Section, "button1_Click");
                Assert.Empty(List(v).Items);
                Viewer.Press(v.Section, "button_save_all_Click");

                v.Reopen();
                // Reopening finds no views at all, so the clear was saved.
                Assert.Equal(0, v.Section.has_sections());
            }
        }
    }
}
