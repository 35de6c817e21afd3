/*
 * Tests how the viewer stores horizons in the file and reads its file information. Opening a
 * sample makes a seafloor pick from the trace water depths and saves it in an hxml box, one pick
 * per trace. Saving again rewrites a trailing hxml box in place, but appends a new one when
 * another box follows it, and the last one is read on opening. Horizons in an older format, with
 * dates as x values, are turned into trace numbers when opened.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using grable_horiz;
using JPEG2000;
using Xunit;

namespace SegyJp2Viewer.Tests
{
    public class HorizonFileTests
    {
        [Fact]
        public void Opening_a_subbottom_line_saves_its_seafloor_pick_from_the_receiver_depth()
        {
            using (Viewer v = new Viewer("subbottom.sgyjp2"))
            {
                var traces = v.Digit.jp2.FileInfo.input_file_contents.segy_contents.binary_trace;
                horizon pick = Viewer.ReadHorizons(v.Path).group[0].horizons.Single();
                Assert.Equal("Bottom pick", pick.horizon_name);
                // Subbottom picks are numbered from 1 to the trace count, so trace index x - 1
                // below.
                Assert.Equal(1.0, pick.picks.First().x);
                Assert.Equal(traces.Length, pick.picks.Last().x);
                // Each pick is minus the depth in metres, taken as milliseconds, so the line follows
                // the seafloor between the minimum and maximum trace times.
                foreach (horizonpick p in pick.picks)
                {
                    // For example a water_depth_at_rx of 75000 gives a pick at y = -75.
                    Assert.Equal(-traces[(int)p.x - 1].water_depth_at_rx / 1000.0, p.y, 3);
                }
                // The seafloor varies by more than 50 along this line, so a flat line would fail.
                Assert.True(pick.picks.Max(p => p.y) - pick.picks.Min(p => p.y) > 50);
            }
        }

        [Fact]
        public void Opening_a_sidescan_line_saves_its_seafloor_pick_at_1500_metres_a_second()
        {
            using (Viewer v = new Viewer("sidescan.sgyjp2"))
            {
                var traces = v.Digit.jp2.FileInfo.input_file_contents.segy_contents.binary_trace;
                horizon pick = Viewer.ReadHorizons(v.Path).group[0].horizons.Single();
                Assert.Equal("Sidescan Bottom pick", pick.horizon_name);
                // Sidescan picks are numbered from 0, so x is the trace index itself.
                Assert.Equal(traces.Length - 1, pick.picks.Last().x);
                foreach (horizonpick p in pick.picks)
                {
                    // Depth times 2000 over 1500: a water_depth_at_tx of 75 gives y = -100.
                    Assert.Equal(-traces[(int)p.x].water_depth_at_tx * 2000.0 / 1500.0, p.y, 3);
                }
            }
        }

        [Fact]
        public void Saving_again_overwrites_the_last_hxml_box_and_a_save_behind_another_box_appends_one()
        {
            using (Viewer v = new Viewer("subbottom.sgyjp2"))
            {
                // The first save, on open, wrote the length of the jp2c box that ran to the end of
                // the file, so that the hxml box could follow it.
                string[] saved = { "jP  ", "ftyp", "jp2h", "sxml", "jp2c", "hxml" };
                Assert.Equal(saved, Viewer.Boxes(v.Path));
                v.Digit.SaveHorizons();
                // A second save leaves the box list unchanged: the trailing hxml box is rewritten,
                // not added to.
                Assert.Equal(saved, Viewer.Boxes(v.Path));

                // An appended sxml box means the hxml box is no longer last.
                Viewer.AppendBox(v.Path, v.Digit.jp2.FileInfo, "sxml");
                v.Digit.AddHorizon("Reflector", "", "");
                // Any modal dialog the save opens is closed by this timer, whose ticks run on the
                // dialog's message loop, so that SaveHorizons returns.
                Timer closer = new Timer { Interval = 100 };
                closer.Tick += (sender, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                    {
                        form.Close();
                    }
                };
                closer.Start();
                v.Digit.SaveHorizons();
                closer.Stop();
                // The new hxml follows the new sxml, and the earlier hxml is left where it was.
                Assert.Equal(saved.Concat(new[] { "sxml", "hxml" }), Viewer.Boxes(v.Path));

                v.Reopen();
                // Opening again reads the appended hxml, which holds both horizons.
                Assert.Equal(new[] { "Bottom pick", "Reflector" }, v.Group.horizons.Select(h => h.horizon_name));
            }
        }

        [Fact]
        public void The_file_information_is_read_from_the_sxml_box()
        {
            segy_file_info info = new JPEG2000_SEGY(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "subbottom.sgyjp2")).FileInfo;
            Assert.Equal(300u, info.bounding_box.number_of_traces);
            Assert.Equal(300, info.input_file_contents.segy_contents.binary_trace.Length);
            Assert.Equal(1, info.input_file_contents.segy_contents.binary_trace[0].trace_id_code);
            Assert.Equal(200f, info.bounding_box.maximum_trace_time);
            Assert.True(info.bounding_box.starttime < info.bounding_box.endtime);
        }

        [Fact]
        public void Opening_horizons_from_before_2_0_turns_their_dates_into_trace_numbers()
        {
            string path = Viewer.CopySample("subbottom.sgyjp2");
            bounding_box box = new JPEG2000_SEGY(path).FileInfo.bounding_box;
            // Dates become OLE Automation day numbers, the form the older picks use for x.
            double start = box.starttime.ToOADate(), end = box.endtime.ToOADate();
            double middle = (start + end) / 2;
            horizontoplevel old = new horizontoplevel
            {
                group = new[]
                {
                    new horizongroup
                    {
                        horizons = new[]
                        {
                            new horizon
                            {
                                horizon_name = "Old", color = "-65536",
                                // A date past the end is left as it is; the rest is converted.
                                picks = new[] { new horizonpick { x = middle, y = -50 }, new horizonpick { x = end + 1, y = -60 } },
                            },
                        },
                        pointmarkers = new[] { new horizongroupPointmarkers { xtime = middle } },
                        // Without a tie line the group would be stamped 2.0 and left as it is.
                        tieline = new tieLines(),
                    },
                },
            };
            Viewer.AppendBox(path, old, "hxml");

            // The path is given, so no new copy is made and the file with the appended old box is
            // opened.
            using (Viewer v = new Viewer(null, path))
            {
                // The middle date maps linearly onto traces 0 to 299, halfway being 299 / 2 =
                // 149.5.
                Assert.Equal(149.5, v.Group.horizons[0].picks[0].x, 6);
                Assert.Equal(149.5, v.Line(0).XValues[0], 6);
                // end + 1 lies past the last date, so it is kept as it was.
                Assert.Equal(end + 1, v.Group.horizons[0].picks[1].x);
                // Point markers are converted in the same way as picks.
                Assert.Equal(149.5, v.Group.pointmarkers[0].xtime, 6);
            }
        }
    }
}
