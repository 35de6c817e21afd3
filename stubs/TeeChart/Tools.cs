// Stands in for the Steema TeeChart chart library: the NearestPoint and DragPoint tools.
using System.Drawing;
using System.Windows.Forms;
using Steema.TeeChart.Styles;

namespace Steema.TeeChart.Tools
{
    /// <summary>A tool follows the mouse events of the chart it was added to.</summary>
    public abstract class Tool
    {
        private bool active = true;

        internal TChart Chart { get; set; }

        public bool Active
        {
            get { return active; }
            set
            {
                active = value;
                if (Chart != null)
                {
                    Chart.Invalidate();
                }
            }
        }

        // True when the tool takes the press, so that the chart does not start a zoom.
        internal virtual bool MouseDown(MouseEventArgs e)
        {
            return false;
        }

        internal virtual void MouseMove(MouseEventArgs e)
        {
        }

        internal virtual void MouseUp(MouseEventArgs e)
        {
        }

        internal virtual void Draw(Graphics g)
        {
        }

        // The index of the point of the series nearest the pixel and within reach of it, or -1.
        // Of equally near points the first wins.
        internal int Nearest(Series series, Point pixel, double reach)
        {
            if (Chart == null || series == null)
            {
                return -1;
            }
            int best = -1;
            double bestSquare = reach * reach;
            for (int i = 0; i < series.Count; i++)
            {
                PointF p = Chart.ToPixel(series.XValues[i], series.YValues[i]);
                double dx = p.X - pixel.X;
                double dy = p.Y - pixel.Y;
                if (dx * dx + dy * dy < bestSquare)
                {
                    best = i;
                    bestSquare = dx * dx + dy * dy;
                }
            }
            return best;
        }
    }

    /// <summary>
    /// Tracks the point of its series nearest the mouse (whether active or not); when active the
    /// chart circles that point in Pen.Color.
    /// </summary>
    public class NearestPoint : Tool
    {
        private Point mouse;
        private bool hasMouse;
        private int shown = -1;

        public Series Series { get; set; }

        public ChartPen Pen { get; } = new ChartPen { Color = Color.Blue };

        /// <summary>
        /// The index of the point nearest the last mouse position over the chart, or -1 when there
        /// is no series, no point or no mouse position yet.
        /// </summary>
        public int Point
        {
            get { return hasMouse ? Nearest(Series, mouse, double.PositiveInfinity) : -1; }
        }

        internal override void MouseMove(MouseEventArgs e)
        {
            mouse = e.Location;
            hasMouse = true;
            if (Active && Chart != null && Point != shown)
            {
                Chart.Invalidate();
            }
        }

        internal override void Draw(Graphics g)
        {
            shown = Point;
            if (shown < 0)
            {
                return;
            }
            PointF p = Chart.ToPixel(Series.XValues[shown], Series.YValues[shown]);
            using (Pen pen = new Pen(Pen.Color, 2))
            {
                g.DrawEllipse(pen, p.X - 6, p.Y - 6, 12, 12);
            }
        }
    }

    /// <summary>
    /// Pressing the left button within a few pixels of a point of its series and dragging moves
    /// that point; Cursor shows meanwhile.
    /// </summary>
    public class DragPoint : Tool
    {
        private const double Reach = 4;

        private Series dragged;
        private int index = -1;
        private Cursor previousCursor;

        public Series Series { get; set; }

        public Cursor Cursor { get; set; } = Cursors.Hand;

        internal override bool MouseDown(MouseEventArgs e)
        {
            index = Nearest(Series, e.Location, Reach);
            if (index < 0)
            {
                return false;
            }
            dragged = Series;
            Chart.HoldAxes(true);
            previousCursor = Chart.Cursor;
            Chart.Cursor = Cursor;
            return true;
        }

        internal override void MouseMove(MouseEventArgs e)
        {
            if (index < 0 || index >= dragged.Count)
            {
                return;
            }
            dragged.XValues[index] = Chart.Axes.Bottom.CalcPosPoint(e.X);
            dragged.YValues[index] = Chart.Axes.Left.CalcPosPoint(e.Y);
        }

        internal override void MouseUp(MouseEventArgs e)
        {
            if (index < 0)
            {
                return;
            }
            index = -1;
            dragged = null;
            Chart.HoldAxes(false);
            Chart.Cursor = previousCursor;
        }
    }
}
