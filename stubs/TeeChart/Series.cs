// Stands in for the Steema TeeChart chart library: the Line and Points series and their value lists.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace Steema.TeeChart.Styles
{
    // Only stored: points always keep the order they were added in.
    public enum ValueListOrder
    {
        None,
        Ascending
    }

    public enum PointerStyles
    {
        Rectangle,
        DiagCross
    }

    /// <summary>The X or Y values of a series, by point index.</summary>
    public class ValueList
    {
        private readonly Series owner;
        private readonly List<double> values;

        internal ValueList(Series owner, List<double> values)
        {
            this.owner = owner;
            this.values = values;
        }

        public ValueListOrder Order { get; set; }

        public int Count
        {
            get { return values.Count; }
        }

        public double this[int index]
        {
            get { return values[index]; }
            set
            {
                values[index] = value;
                owner.Changed();
            }
        }

        // Zero when there are no values.
        public double Minimum
        {
            get { return values.Count > 0 ? values.Min() : 0; }
        }

        public double Maximum
        {
            get { return values.Count > 0 ? values.Max() : 0; }
        }
    }

    /// <summary>
    /// The colour of each point. Color.Empty means the series colour; Color.Transparent marks a
    /// null point, which is not drawn and breaks a line.
    /// </summary>
    public class ColorList
    {
        private readonly Series owner;
        private readonly List<Color> colors;

        internal ColorList(Series owner, List<Color> colors)
        {
            this.owner = owner;
            this.colors = colors;
        }

        public Color this[int index]
        {
            get { return colors[index]; }
            set
            {
                colors[index] = value;
                owner.Changed();
            }
        }
    }

    /// <summary>The mark drawn at each point.</summary>
    public class SeriesPointer
    {
        private readonly Series owner;
        private bool visible;

        internal SeriesPointer(Series owner)
        {
            this.owner = owner;
        }

        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                owner.Changed();
            }
        }

        public PointerStyles Style { get; set; }

        public ChartBrush Brush { get; } = new ChartBrush();

        internal void Draw(Graphics g, PointF p, Color color)
        {
            const float r = 3;
            using (Pen pen = new Pen(color))
            using (SolidBrush brush = new SolidBrush(color))
            {
                if (Style == PointerStyles.DiagCross)
                {
                    g.DrawLine(pen, p.X - r, p.Y - r, p.X + r, p.Y + r);
                    g.DrawLine(pen, p.X - r, p.Y + r, p.X + r, p.Y - r);
                }
                else
                {
                    g.FillRectangle(brush, p.X - r, p.Y - r, 2 * r, 2 * r);
                }
            }
        }
    }

    /// <summary>Points in the order they were added, each with an X, a Y and a colour.</summary>
    public abstract class Series
    {
        private readonly List<double> xs = new List<double>();
        private readonly List<double> ys = new List<double>();
        private readonly List<Color> colors = new List<Color>();
        private Color color = Color.Empty;
        private int transparency;

        protected Series()
        {
            XValues = new ValueList(this, xs);
            YValues = new ValueList(this, ys);
            Colors = new ColorList(this, colors);
            Pointer = new SeriesPointer(this);
        }

        internal TChart Chart { get; set; }

        public string Title { get; set; }

        public Color Color
        {
            get { return color; }
            set
            {
                color = value;
                Changed();
            }
        }

        public ChartBrush Brush { get; } = new ChartBrush();

        /// <summary>0 (opaque) to 100 (invisible).</summary>
        public int Transparency
        {
            get { return transparency; }
            set
            {
                transparency = Math.Max(0, Math.Min(100, value));
                Changed();
            }
        }

        public SeriesPointer Pointer { get; }

        public ValueList XValues { get; }

        public ValueList YValues { get; }

        public ColorList Colors { get; }

        public int Count
        {
            get { return xs.Count; }
        }

        /// <summary>Appends a point and returns its index.</summary>
        public int Add(double x, double y)
        {
            xs.Add(x);
            ys.Add(y);
            colors.Add(Color.Empty);
            Changed();
            return xs.Count - 1;
        }

        public void Delete(int index)
        {
            xs.RemoveAt(index);
            ys.RemoveAt(index);
            colors.RemoveAt(index);
            Changed();
        }

        public bool IsNull(int index)
        {
            return colors[index] == Color.Transparent;
        }

        public void SetNull(int index)
        {
            Colors[index] = Color.Transparent;
        }

        internal void Changed()
        {
            if (Chart != null)
            {
                Chart.DataChanged();
            }
        }

        // The point's own colour, else the given one, else the series colour; with transparency.
        internal Color PointColor(int index, Color fallback)
        {
            Color c = colors[index];
            if (c.IsEmpty)
            {
                c = fallback.IsEmpty ? color : fallback;
            }
            if (c.IsEmpty)
            {
                c = Color.Black;
            }
            return Color.FromArgb(c.A * (100 - transparency) / 100, c);
        }

        internal virtual void Draw(Graphics g, TChart chart)
        {
            if (!Pointer.Visible)
            {
                return;
            }
            for (int i = 0; i < Count; i++)
            {
                if (!IsNull(i))
                {
                    Pointer.Draw(g, chart.ToPixel(xs[i], ys[i]), PointColor(i, Pointer.Brush.Color));
                }
            }
        }
    }

    /// <summary>Draws a segment between successive points unless either end is null.</summary>
    public class Line : Series
    {
        internal override void Draw(Graphics g, TChart chart)
        {
            for (int i = 1; i < Count; i++)
            {
                if (IsNull(i - 1) || IsNull(i))
                {
                    continue;
                }
                using (Pen pen = new Pen(PointColor(i, Color.Empty)))
                {
                    g.DrawLine(pen, chart.ToPixel(XValues[i - 1], YValues[i - 1]), chart.ToPixel(XValues[i], YValues[i]));
                }
            }
            base.Draw(g, chart);
        }
    }

    /// <summary>Draws a mark at each point.</summary>
    public class Points : Series
    {
        public Points()
        {
            Pointer.Visible = true;
        }
    }
}
