// Stands in for the Steema TeeChart chart library: the chart control, its axes, zoom and collections.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using Steema.TeeChart.Styles;
using Steema.TeeChart.Tools;

namespace Steema.TeeChart
{
    /// <summary>
    /// A chart of Line and Points series over a bottom and a left axis. A left-button drag zooms
    /// (down-right) or shows all data again (up-left), unless it starts on a point an active
    /// DragPoint tool can move.
    /// </summary>
    public class TChart : Control
    {
        private const int MarginLeft = 64;
        private const int MarginRight = 12;
        private const int MarginTop = 10;
        private const int MarginBottom = 24;
        // A press that moves more than this many pixels is a drag, not a click.
        private const int DragSlop = 3;

        private bool autoRepaint = true;
        private bool zooming;
        private bool moved;
        private Tool dragTool;
        private Point pressPoint;
        private Point mousePoint;

        public TChart()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            BackColor = Color.White;
            Size = new Size(400, 300);
            Series = new SeriesCollection(this);
            Tools = new ToolCollection(this);
            Axes = new Axes(this);
            Zoom = new Zoom(this);
        }

        public SeriesCollection Series { get; }

        public ToolCollection Tools { get; }

        public Axes Axes { get; }

        public Zoom Zoom { get; }

        /// <summary>
        /// While false, changes to series data do not repaint the chart; setting it true again or
        /// calling Refresh does.
        /// </summary>
        public bool AutoRepaint
        {
            get { return autoRepaint; }
            set
            {
                autoRepaint = value;
                if (value)
                {
                    Invalidate();
                }
            }
        }

        // Counts data and view changes, so the axes know when to recompute their range.
        internal int Version { get; private set; }

        // The client area less the margins for the axis labels.
        internal Rectangle PlotArea
        {
            get
            {
                Size size = ClientSize;
                return new Rectangle(MarginLeft, MarginTop,
                    Math.Max(1, size.Width - MarginLeft - MarginRight),
                    Math.Max(1, size.Height - MarginTop - MarginBottom));
            }
        }

        internal void DataChanged()
        {
            Version++;
            if (autoRepaint)
            {
                Invalidate();
            }
        }

        internal void ViewChanged()
        {
            Version++;
            Invalidate();
        }

        internal PointF ToPixel(double x, double y)
        {
            return new PointF((float)Axes.Bottom.Pos(x), (float)Axes.Left.Pos(y));
        }

        // Keeps automatic axes at their present range while a point is dragged.
        internal void HoldAxes(bool on)
        {
            Axes.Bottom.Hold(on);
            Axes.Left.Hold(on);
        }

        /// <summary>
        /// This stub draws only the plot frame, the series, the active tools and one label at each
        /// end of each axis, unlike TeeChart, which also draws labels at steps along each axis.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(Color.White);
            Rectangle plot = PlotArea;
            DrawLabel(g, Axes.Bottom.Minimum, plot.Left, plot.Bottom + 3, StringAlignment.Near, StringAlignment.Near);
            DrawLabel(g, Axes.Bottom.Maximum, plot.Right, plot.Bottom + 3, StringAlignment.Far, StringAlignment.Near);
            DrawLabel(g, Axes.Left.Maximum, plot.Left - 4, plot.Top, StringAlignment.Far, StringAlignment.Center);
            DrawLabel(g, Axes.Left.Minimum, plot.Left - 4, plot.Bottom, StringAlignment.Far, StringAlignment.Center);
            g.DrawRectangle(Pens.Gray, plot);

            g.SetClip(new Rectangle(plot.X, plot.Y, plot.Width + 1, plot.Height + 1));
            foreach (Styles.Series series in Series.Items)
            {
                series.Draw(g, this);
            }
            foreach (Tool tool in Tools.Items)
            {
                if (tool.Active)
                {
                    tool.Draw(g);
                }
            }
            g.ResetClip();

            if (zooming && moved)
            {
                using (Pen pen = new Pen(Color.Black))
                {
                    pen.DashStyle = DashStyle.Dash;
                    g.DrawRectangle(pen, Math.Min(pressPoint.X, mousePoint.X), Math.Min(pressPoint.Y, mousePoint.Y),
                        Math.Abs(mousePoint.X - pressPoint.X), Math.Abs(mousePoint.Y - pressPoint.Y));
                }
            }
            base.OnPaint(e);
        }

        private void DrawLabel(Graphics g, double value, float x, float y, StringAlignment across, StringAlignment down)
        {
            using (StringFormat format = new StringFormat())
            {
                format.Alignment = across;
                format.LineAlignment = down;
                g.DrawString(value.ToString("0.###", CultureInfo.InvariantCulture), Font, Brushes.Black, x, y, format);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                moved = false;
                pressPoint = e.Location;
                mousePoint = e.Location;
                dragTool = null;
                foreach (Tool tool in Tools.Items)
                {
                    if (tool.Active && tool.MouseDown(e))
                    {
                        dragTool = tool;
                        break;
                    }
                }
                zooming = dragTool == null;
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (zooming || dragTool != null)
            {
                mousePoint = e.Location;
                int dx = e.X - pressPoint.X;
                int dy = e.Y - pressPoint.Y;
                if (Math.Abs(dx) > DragSlop || Math.Abs(dy) > DragSlop || (dragTool != null && (dx != 0 || dy != 0)))
                {
                    moved = true;
                }
                if (zooming)
                {
                    Invalidate();
                }
            }
            foreach (Tool tool in Tools.Items)
            {
                tool.MouseMove(e);
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                foreach (Tool tool in Tools.Items)
                {
                    tool.MouseUp(e);
                }
                dragTool = null;
                if (zooming)
                {
                    zooming = false;
                    int dx = e.X - pressPoint.X;
                    int dy = e.Y - pressPoint.Y;
                    if (dx > DragSlop && dy > DragSlop)
                    {
                        Zoom.ZoomRect(new Rectangle(pressPoint.X, pressPoint.Y, dx, dy));
                    }
                    else if (dx < -DragSlop && dy < -DragSlop)
                    {
                        Zoom.Undo();
                    }
                    Invalidate();
                }
            }
            base.OnMouseUp(e);
        }

        // The click that ends a zoom drag or a point drag does not reach the program.
        protected override void OnMouseClick(MouseEventArgs e)
        {
            if (moved)
            {
                moved = false;
                return;
            }
            base.OnMouseClick(e);
        }
    }

    public class Axes
    {
        internal Axes(TChart chart)
        {
            Bottom = new Axis(chart, true);
            Left = new Axis(chart, false);
        }

        public Axis Bottom { get; }

        public Axis Left { get; }
    }

    /// <summary>
    /// Maps values to pixels linearly over the plot area. The range spans every series' values
    /// (X for the bottom axis, Y for the left) until a zoom fixes it. A range of zero width is
    /// widened by one on each side.
    /// </summary>
    public class Axis
    {
        // Pixel positions are kept within this distance so that far-off points still draw.
        private const double PixelLimit = 1e6;

        private readonly TChart chart;
        private readonly bool horizontal;
        private bool automatic = true;
        private bool held;
        private double fixedMin;
        private double fixedMax;
        private int cachedVersion = -1;
        private double min;
        private double max;

        internal Axis(TChart chart, bool horizontal)
        {
            this.chart = chart;
            this.horizontal = horizontal;
        }

        /// <summary>
        /// Minimum and Maximum are read-only in this stub, and the range changes only through a
        /// zoom or through holding the axes while a point is dragged; in TeeChart these can be set,
        /// along with Automatic, and SetMinMax fixes both ends at once.
        /// </summary>
        public double Minimum
        {
            get
            {
                Update();
                return min;
            }
        }

        public double Maximum
        {
            get
            {
                Update();
                return max;
            }
        }

        /// <summary>Value to pixel.</summary>
        public int CalcPosValue(double value)
        {
            return (int)Math.Round(Pos(value));
        }

        /// <summary>Pixel to value.</summary>
        public double CalcPosPoint(int pixel)
        {
            Update();
            Rectangle plot = chart.PlotArea;
            double fraction = horizontal
                ? (pixel - plot.Left) / (double)plot.Width
                : (plot.Bottom - pixel) / (double)plot.Height;
            return min + fraction * (max - min);
        }

        internal double Pos(double value)
        {
            Update();
            Rectangle plot = chart.PlotArea;
            double fraction = (value - min) / (max - min);
            double pixel = horizontal ? plot.Left + fraction * plot.Width : plot.Bottom - fraction * plot.Height;
            return Math.Max(-PixelLimit, Math.Min(PixelLimit, pixel));
        }

        internal void SetRange(double a, double b)
        {
            fixedMin = Math.Min(a, b);
            fixedMax = Math.Max(a, b);
            automatic = false;
            held = false;
            chart.ViewChanged();
        }

        internal void SetAutomatic()
        {
            automatic = true;
            held = false;
            chart.ViewChanged();
        }

        internal void Hold(bool on)
        {
            if (on && automatic)
            {
                Update();
                fixedMin = min;
                fixedMax = max;
                automatic = false;
                held = true;
                chart.ViewChanged();
            }
            else if (!on && held)
            {
                SetAutomatic();
            }
        }

        private void Update()
        {
            if (cachedVersion == chart.Version)
            {
                return;
            }
            cachedVersion = chart.Version;
            if (automatic)
            {
                min = double.MaxValue;
                max = double.MinValue;
                foreach (Series series in chart.Series.Items)
                {
                    ValueList values = horizontal ? series.XValues : series.YValues;
                    if (values.Count > 0)
                    {
                        min = Math.Min(min, values.Minimum);
                        max = Math.Max(max, values.Maximum);
                    }
                }
                if (min > max)
                {
                    min = 0;
                    max = 0;
                }
            }
            else
            {
                min = fixedMin;
                max = fixedMax;
            }
            if (!(max > min))
            {
                min -= 1;
                max += 1;
            }
        }
    }

    public class Zoom
    {
        private readonly TChart chart;

        internal Zoom(TChart chart)
        {
            this.chart = chart;
        }

        /// <summary>Fixes both axes to the values under a rectangle of chart pixels.</summary>
        public void ZoomRect(Rectangle rectangle)
        {
            Axis bottom = chart.Axes.Bottom;
            Axis left = chart.Axes.Left;
            double x0 = bottom.CalcPosPoint(rectangle.Left);
            double x1 = bottom.CalcPosPoint(rectangle.Right);
            double y0 = left.CalcPosPoint(rectangle.Bottom);
            double y1 = left.CalcPosPoint(rectangle.Top);
            bottom.SetRange(x0, x1);
            left.SetRange(y0, y1);
        }

        // Back to automatic axes spanning all data.
        internal void Undo()
        {
            chart.Axes.Bottom.SetAutomatic();
            chart.Axes.Left.SetAutomatic();
        }
    }

    public class SeriesCollection
    {
        private static readonly Color[] Palette = { Color.Red, Color.Green, Color.Blue, Color.Orange, Color.Purple, Color.Teal };

        private readonly TChart chart;

        internal SeriesCollection(TChart chart)
        {
            this.chart = chart;
        }

        internal List<Series> Items { get; } = new List<Series>();

        public void Add(Series series)
        {
            Items.Add(series);
            series.Chart = chart;
            if (series.Color.IsEmpty)
            {
                series.Color = Palette[(Items.Count - 1) % Palette.Length];
            }
            chart.DataChanged();
        }

        public void Remove(Series series)
        {
            if (Items.Remove(series))
            {
                series.Chart = null;
                chart.DataChanged();
            }
        }
    }

    public class ToolCollection
    {
        private readonly TChart chart;

        internal ToolCollection(TChart chart)
        {
            this.chart = chart;
        }

        internal List<Tool> Items { get; } = new List<Tool>();

        public void Add(Tool tool)
        {
            Items.Add(tool);
            tool.Chart = chart;
            chart.Invalidate();
        }
    }

    public class ChartBrush
    {
        public Color Color { get; set; }
    }

    public class ChartPen
    {
        public Color Color { get; set; }
    }
}
