using System;
using System.Globalization;

namespace Autodesk.Intent
{
    /// <summary>
    /// The Point class describes vectors which do not describe direction, but magnitude.
    /// They are quite often the start or end of lines, faces, meshes, triangles, and play
    /// and essential in Intent's model space understanding.
    /// </summary>
    public sealed class Point
    {
        /// <summary>
        /// Constructs a new point at 0,0,0.
        /// </summary>
        public Point() : this(0.0, 0.0, 0.0)
        {
        }
        /// <summary>
        /// Constructs a new point at x,y,0.
        /// </summary>
        public Point(double x, double y) : this(x, y, 0.0)
        {
        }

        /// <summary>
        /// Constructs a new point at X,Y,Z = <see paramref="x"/>,<see paramref="y"/>,<see paramref="z"/>.
        /// </summary>
        /// <param name="x">The X member.</param>
        /// <param name="y">The Y member.</param>
        /// <param name="z">The Z member.</param>
        public Point(double x, double y, double z)
        {
            // Mutable point. Equality uses a distance tolerance, not exact coordinates.
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// Gets the indexer member of this point object.
        /// </summary>
        public double this[int index]
        {
            get
            {
                // 0, 1 and 2 map to X, Y and Z. Any other index throws
                // ArgumentOutOfRangeException.
                switch(index)
                {
                    case 0: return X;
                    case 1: return Y;
                    case 2: return Z;
                }
                throw new ArgumentOutOfRangeException("index");
            }
            set
            {
                switch (index)
                {
                    case 0: X = value; return;
                    case 1: Y = value; return;
                    case 2: Z = value; return;
                    default: throw new ArgumentOutOfRangeException("index"); 
                }
            }
        }

        /// <summary>
        /// Returns an Intent formula representation of this point.
        /// </summary>
        /// <returns>The Intent formula as a string.</returns>
        const string PointToFormula = "Point_({0}, {1}, {2}, WorldFrame())";
        public string ToFormula()
        {
            // Invariant culture keeps the formula text the same across locales. The frame is
            // always WorldFrame().
            string formula = string.Format(CultureInfo.InvariantCulture, PointToFormula,
                             Formatter.ToFormula(X), Formatter.ToFormula(Y), Formatter.ToFormula(Z));
            
            return formula;
        }

        /// <summary>
        /// Returns a CML string representation of this point.
        /// This is in the form of "p&lt;{x} {y} {z}&gt;" with
        /// formatting proper for text locales and numeric formats.
        /// </summary>
        const string PointToStringStart = "p<";
        const string PointToStringEnd = ">";
        /// <summary>
        /// See <see cref="object.ToString"/>.
        /// </summary>
        public override string ToString()
        {
            // The separator is followed by a space, e.g. "," gives "p<a, b, c>". This is the same
            // layout Vector builds in its format string.
            var separator = Formatter.ListSeparator + " ";
            return PointToStringStart + Formatter.ToString(X) + separator + Formatter.ToString(Y) + separator + Formatter.ToString(Z) + PointToStringEnd;
        }

        /// <summary>
        ///  Check if two points are the same (but not necessarily the same part)
        /// </summary>
        public static bool operator ==(Point p1, Point p2)
        {
            // Two nulls are equal; one null is unequal to anything else.
            if ((Object)p1 == null && (Object)p2 == null) return true; 
            if ((Object)p1 != null && (Object)p2 == null) return false; 
            if ((Object)p1 == null && (Object)p2 != null) return false;
            // Tolerance equality is not transitive. With a tolerance of 1, points at 0, 0.6 and
            // 1.2 on one axis give a == b and b == c but a != c.
            return (Distance(p1, p2) < Tolerance.LinearPrecision);
        }
        /// <summary>
        /// Check if two points are NOT the same (but not necessarily the same part)
        /// </summary>
        public static bool operator !=(Point p1, Point p2)
        {
            return !(p1 == p2);
        }
        public override bool Equals(Object obj)
        {
            // A non-Point argument becomes null through as, so it compares unequal.
            var c = obj as Point;
            return this == c;
        }
        public override int GetHashCode()
        {
            // Equality uses a distance tolerance and the point is mutable, so every point
            // shares one hash code to stay consistent with Equals.
            return 0;
        }
        /// <summary>
        /// Calulates the distance between two given points.
        /// </summary>
        /// <param name="p1">Input, the first point.</param>
        /// <param name="p2">Input, the second point.</param>
        public static double Distance(Point p1, Point p2)
        {
            // Straight-line distance, e.g. (0,0,0) to (1,2,2) gives 3.
            var dx = p1.X - p2.X;
            var dy = p1.Y - p2.Y;
            var dz = p1.Z - p2.Z;
            return Math.Sqrt(dx*dx + dy*dy + dz*dz);
        }

        /// <summary>
        /// Gets and sets the X member of this point.
        /// </summary>
        public double X { get; set; }
        /// <summary>
        /// Gets and sets the Y member of this point.
        /// </summary>
        public double Y { get; set; }
        /// <summary>
        /// Gets and sets the Z member of this point.
        /// </summary>
        public double Z { get; set; }
    }
}
