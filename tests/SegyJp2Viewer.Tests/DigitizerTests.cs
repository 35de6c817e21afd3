using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using grable_horiz;
using Xunit;

namespace SegyJp2Viewer.Tests
{
    public class DigitizerTests
    {
        /// <summary>
        /// Sets the text of the name box and invokes the add handler, which reads that text; an
        /// empty text makes the handler pick a default name.
        /// </summary>
        private static void AddHorizon(Viewer v, string name)
        {
            Viewer.Get<ComboBox>(v.Digit, "textBox_horizon_name").Text = name;
            Viewer.Press(v.Digit, "button_add_horizon_Click");
        }

        [Fact]
        public void A_horizon_added_and_picked_on_the_chart_is_saved_and_opened_again()
        {
            using (Viewer v = new Viewer("subbottom.sgyjp2"))
            {
                // An empty name box gives "horizon k".
                AddHorizon(v, "");
                v.Click(50, -50);
                v.Click(100, -60);
                v.Click(150, -55);
                // A click on the last point again adds nothing.
                v.Click(150, -55);
                // Three points, not four, because the repeated click on the last point was
                // ignored.
                Assert.Equal(3, v.Line(1).Count);
                Viewer.Press(v.Digit, "button_save_horizon_Click");

                // Reopen throws away the form and its memory, so the checks below see only what
                // the save wrote to the file.
                v.Reopen();
                horizon h = v.Group.horizons[1];
                Assert.Equal("horizon 1", h.horizon_name);
                // Near(1) allows for the round trip from chart values to pixels and back.
                Assert.Equal(new[] { 50.0, 100, 150 }, h.picks.Select(p => p.x), new Near(1));
                Assert.Equal(new[] { -50.0, -60, -55 }, h.picks.Select(p => p.y), new Near(1));
                Assert.Equal(3, v.Line(1).Count);
            }
        }

        [Fact]
        public void Deleting_a_horizon_removes_it_from_the_list_and_the_chart()
        {
            using (Viewer v = new Viewer("subbottom.sgyjp2"))
            {
                AddHorizon(v, "Reflector");
                v.Click(50, -50);
                // The lines are rebuilt from the stored picks.
                v.Digit.SaveHorizons();
                // Index 0 is the bottom pick, so after the delete only Reflector is left in the
                // list and in the group.
                Viewer.Get<ListBox>(v.Digit, "listBox_horizons").SelectedIndex = 0;
                Viewer.Press(v.Digit, "button_delete_horizon_Click");

                Assert.Equal(new[] { "Reflector" }, Viewer.Get<ListBox>(v.Digit, "listBox_horizons").Items.Cast<string>());
                Assert.Equal("Reflector", v.Group.horizons.Single().horizon_name);
                Assert.Equal(50, v.Line(0).XValues[0], 0);
            }
        }

        [Fact]
        public void Editing_a_horizon_renames_and_recolours_it_and_keeps_its_points()
        {
            using (Viewer v = new Viewer("subbottom.sgyjp2"))
            {
                ListBox list = Viewer.Get<ListBox>(v.Digit, "listBox_horizons");
                // Counted before the edit so that the last check can show the points survived the
                // rename.
                int points = v.Line(0).Count;
                Viewer.Get<ComboBox>(v.Digit, "textBox_horizon_name").Text = "Seafloor";
                // Edit takes the new colour from the colour button's BackColor.
                Viewer.Get<Button>(v.Digit, "button_colour").BackColor = Color.Blue;
                Viewer.Press(v.Digit, "button2_Click");

                Assert.Equal("Seafloor", v.Group.horizons[0].horizon_name);
                // The colour is stored as the ARGB integer written as text.
                Assert.Equal(Color.Blue.ToArgb().ToString(), v.Group.horizons[0].color);
                Assert.Equal(Color.Blue, v.Line(0).Color);
                Assert.StartsWith("Seafloor : ", (string)list.Items[0]);
                Assert.Equal(points, v.Line(0).Count);

                // With no horizon selected, Edit does nothing.
                list.SelectedIndex = -1;
                Viewer.Get<Button>(v.Digit, "button_colour").BackColor = Color.Green;
                Viewer.Press(v.Digit, "button2_Click");
                Assert.Equal(Color.Blue, v.Line(0).Color);
            }
        }

        [Fact]
        public void Insert_delete_break_and_move_edit_the_selected_line()
        {
            using (Viewer v = new Viewer("subbottom.sgyjp2"))
            {
                // Before the mouse has been over the chart no point is nearest, and Insert adds
                // nothing to the selected bottom pick.
                int bottom = v.Line(0).Count;
                v.Check("radioButton_insert");
                v.Mouse("OnMouseClick", 40, -20);
                Assert.Equal(bottom, v.Line(0).Count);

                v.Check("radioButton_add");
                AddHorizon(v, "Reflector");
                v.Click(40, -20);
                v.Click(80, -40);
                v.Click(120, -60);
                // The series is held once; the later checks read it live as the tool edits it. Its
                // points are at x 40, 80 and 120.
                var line = v.Line(1);

                // Insert puts the midpoint after the point nearest the click.
                v.Check("radioButton_insert");
                // The click is nearest point 0 at x 40, so the midpoint of 40 and 80, which is 60,
                // goes in after it.
                v.Click(41, -21);
                Assert.Equal(new[] { 40.0, 60, 80, 120 }, Enumerable.Range(0, line.Count).Select(i => line.XValues[i]), new Near(1));

                v.Check("radioButton_del");
                // The click is nearest x 80, which is removed, leaving 40, 60, 120.
                v.Click(79, -41);
                Assert.Equal(new[] { 40.0, 60, 120 }, Enumerable.Range(0, line.Count).Select(i => line.XValues[i]), new Near(1));

                // Break copies the last point as a null one, once; the next pick starts a new segment.
                v.Check("radioButton_add");
                Viewer.Press(v.Digit, "button_break_Click");
                Viewer.Press(v.Digit, "button_break_Click");
                v.Click(160, -80);
                // Five points: 40, 60, 120, the null copy of 120 added by the single break, and
                // the new pick at 160, with the null at index 3.
                Assert.Equal(5, line.Count);
                Assert.True(line.IsNull(3));

                // Deleting the point before the break takes the break with it; a null copy of the
                // point two back keeps the line broken before the new segment.
                v.Check("radioButton_del");
                // Removes 120 at index 2 together with its null copy at 3, and puts in a null copy
                // of 60, giving 40, 60, 60 (null), 160.
                v.Click(120, -60);
                Assert.Equal(new[] { 40.0, 60, 60, 160 }, Enumerable.Range(0, line.Count).Select(i => line.XValues[i]), new Near(1));
                Assert.True(line.IsNull(2) && !line.IsNull(3));

                v.Check("radioButton_move");
                // In move mode, pressing on point 0, moving and releasing drags that point to the
                // release position.
                v.Mouse("OnMouseDown", 40, -20);
                v.Mouse("OnMouseMove", 30, -90);
                v.Mouse("OnMouseUp", 30, -90);
                Assert.Equal(30, line.XValues[0], 0);
                Assert.Equal(-90, line.YValues[0], 0);

                v.Digit.SaveHorizons();
                horizonpick[] picks = Viewer.ReadHorizons(v.Path).group[0].horizons[1].picks;
                // The null point at index 2 is saved as the pick with line_break set.
                Assert.Equal(new[] { false, false, true, false }, picks.Select(p => p.line_break));
            }
        }
    }
}
