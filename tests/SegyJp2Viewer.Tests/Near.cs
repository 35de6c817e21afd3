using System;
using System.Collections.Generic;

namespace SegyJp2Viewer.Tests
{
    /// <summary>Chart values come back through pixels, so they match within a pixel's worth.</summary>
    public class Near : IEqualityComparer<double>
    {
        private readonly double within;

        public Near(double within)
        {
            this.within = within;
        }

        public bool Equals(double a, double b) => Math.Abs(a - b) <= this.within;

        public int GetHashCode(double value) => 0;
    }
}
