/*
 * Tests the main form and ExportUI. Opening a sample fills the outline series with its extent,
 * disables the open menu and shows the digitizer and section windows, whose view menu items then
 * toggle them. ExportUI builds the along-track distance at each trace, and a line whose positions
 * are all zero has no navigation.
 */
using System.Windows.Forms;
using grable_horiz;
using JPEG2000;
using Steema.TeeChart.Styles;
using Xunit;

namespace SegyJp2Viewer.Tests
{
    public class Form1Tests
    {
        [Fact]
        public void Opening_a_file_shows_its_outline_and_the_view_menu_hides_and_shows_the_windows()
        {
            using (Viewer v = new Viewer("subbottom.sgyjp2"))
            {
                Points outline = Viewer.Get<Points>(v.Form, "points1");
                // The outline spans traces 0 to 299 and times 0 to -200 of the 300-trace, 200 ms
                // sample.
                Assert.Equal(new[] { 0.0, 299 }, new[] { outline.XValues[0], outline.XValues[1] });
                Assert.Equal(new[] { 0.0, -200 }, new[] { outline.YValues[0], outline.YValues[1] });
                Assert.False(Viewer.Get<ToolStripMenuItem>(v.Form, "openToolStripMenuItem").Enabled);
                Assert.True(v.Digit.Visible && v.Section.Visible);

                // Each menu click toggles its window, so two clicks hide both and a third shows
                // the digitizer again.
                Viewer.Get<ToolStripMenuItem>(v.Form, "horizonsToolStripMenuItem").PerformClick();
                Viewer.Get<ToolStripMenuItem>(v.Form, "sectionsToolStripMenuItem").PerformClick();
                Assert.False(v.Digit.Visible || v.Section.Visible);
                Viewer.Get<ToolStripMenuItem>(v.Form, "horizonsToolStripMenuItem").PerformClick();
                Assert.True(v.Digit.Visible);
            }
        }

        [Fact]
        public void ExportUI_sums_the_distances_between_trace_positions()
        {
            string path = Viewer.CopySample("subbottom.sgyjp2");
            JPEG2000_SEGY jp2 = new JPEG2000_SEGY(path);
            ExportUI nav = new ExportUI(jp2);
            Assert.True(nav.HasNav);
            Assert.Equal(0, nav.nav_distance_along_track[0]);
            // Trace positions in the sample lie about 10 m apart, so trace 299 is near 299 × 10 =
            // 2990 m.
            Assert.Equal(10, nav.nav_distance_along_track[1], new Near(0.01));
            Assert.Equal(2990, nav.nav_distance_along_track[299], new Near(1));

            // With every position 0, 0 all distances stay 0, and HasNav is false.
            Viewer.DropNavigation(path);
            nav = new ExportUI(new JPEG2000_SEGY(path));
            Assert.False(nav.HasNav);
            Assert.Equal(0, nav.nav_distance_along_track[299]);
        }
    }
}
