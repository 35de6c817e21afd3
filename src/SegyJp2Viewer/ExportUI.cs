using System;
using JPEG2000;

namespace SegyJp2Viewer
{
    /// <summary>
    /// The trace navigation that the Sections window labels its views with.
    /// </summary>
    public class ExportUI
    {
        public bool HasNav;
        public double[] nav_distance_along_track;

        /// <summary>
        /// The distance along the track of each trace is the running sum of the straight-line
        /// distances between successive trace positions, from 0 at the first trace. The file has
        /// navigation when some trace has a position other than 0, 0.
        /// </summary>
        public ExportUI(JPEG2000_SEGY jp2)
        {
            var traces = jp2.FileInfo.input_file_contents.segy_contents.binary_trace;
            this.nav_distance_along_track = new double[traces.Length];
            for (int i = 0; i < traces.Length; i++)
            {
                if (traces[i].source_x != 0 || traces[i].source_y != 0)
                {
                    this.HasNav = true;
                }
                if (i > 0)
                {
                    double dx = traces[i].source_x - traces[i - 1].source_x;
                    double dy = traces[i].source_y - traces[i - 1].source_y;
                    this.nav_distance_along_track[i] = this.nav_distance_along_track[i - 1] + Math.Sqrt(dx * dx + dy * dy);
                }
            }
        }
    }
}
