using System;
using System.Globalization;

namespace Autodesk.Intent
{
    /// <summary>
    /// The Vector class describes quantities which have magnitude and direction in 3D space.
    /// Vectors are an essential part of modeling in 3D, as all of the more complex constructs
    /// start with vectors.
    /// </summary>
    public sealed class Vector
    {
        /// <summary>
        /// Constructs a new Vector with the given values for its members.
        /// </summary>
        /// <param name="x">The X member.</param>
        /// <param name="y">The Y member.</param>
        /// <param name="z">The Z member.</param>
        public Vector(double x, double y, double z)
        {
            DX = x;
            DY = y;
            DZ = z;
        }

        /// <summary>
        /// All components stay 0.
        /// </summary>
        public Vector()
        {

        }

        #region Implementation of IVector

        /// <summary>
        /// Gets the indexer member of this Vector object.
        /// </summary>
        public double this[int index]
        {
            get
            {
                // 0, 1 and 2 map to DX, DY and DZ. Any other index throws
                // ArgumentOutOfRangeException.
                switch (index)
                {
                    case 0: return DX;
                    case 1: return DY;
                    case 2: return DZ;
                }
                throw new ArgumentOutOfRangeException("index");
            }
            set
            {
                switch (index)
                {
                    case 0:
                        DX = value;
                        return;
                    case 1:
                        DY = value;
                        return;
                    case 2:
                        DZ = value;
                        return;
                    default:
                        throw new ArgumentOutOfRangeException("index");
                }
            }
        }

        /// <summary>
        /// Converts the current Vector to its Intent formula representation.
        /// </summary>
        /// <returns>An Intent formula string representation of this vector.</returns>
        private const string VectorToFormula = "Vector_({0}, {1}, {2}, WorldFrame())";
        public string ToFormula()
        {
            // Invariant culture keeps the formula text the same across locales. The frame is
            // always WorldFrame().
            return string.Format(CultureInfo.InvariantCulture, VectorToFormula,
                       Formatter.ToFormula(DX), Formatter.ToFormula(DY), Formatter.ToFormula(DZ));
        }

        /// <summary>
        /// Converts the current Vector to its CML string representation.
        /// This is of the form "vec&lt;{x} {y} {z}&gt;" where the values
        /// are formatted to meet Intent's numeric formatting rules. 
        /// The delimiters are of the current locale, as specified by <see cref="Autodesk.Intent.Formatter.FormatInfo"/>.
        /// </summary>
        /// <returns>The CML string representation of this vector.</returns>
        private const string VectorToString = "vec<{0}{3} {1}{3} {2}>";
        public override string ToString()
        {
            // Index 3 in the format places the separator after DX and DY, e.g. ";" gives "vec<a;
            // b; c>".
            var sep = Formatter.ListSeparator;
            return string.Format(CultureInfo.CurrentCulture, VectorToString,
                                  Formatter.ToString(DX), Formatter.ToString(DY),
                                  Formatter.ToString(DZ), sep);
        }

        #endregion

        /// <summary>
        /// Check if two vectors are the same (but not necessarily the same part)
        /// </summary>
        public static bool operator ==(Vector v1, Vector v2)
        {
            // Two nulls are equal; one null is unequal to anything else.
            if ((Object)v1 == null && (Object)v2 == null) return true;
            if ((Object)v1 != null && (Object)v2 == null) return false;
            if ((Object)v1 == null && (Object)v2 != null) return false;

            // Used only for the zero-length test. The final comparison uses
            // Tolerance.LinearPrecision.
            const double tol = 0.00001;

            //normalize + compute the distance
            double norm = v1.Length;
            // A near-zero v1 equals only a near-zero v2.
            if (norm < tol)
                return v2.Length < tol;

            // Both vectors are divided by v1's length, so relative magnitude still counts. (2,0,0)
            // and (4,0,0) become (1,0,0) and (2,0,0), distance 1, not equal.
            var nv1 = new Vector(v1.DX/norm, v1.DY/norm, v1.DZ/norm);
            var nv2 = new Vector(v2.DX/norm, v2.DY/norm, v2.DZ/norm);
            double diffx = nv1.DX - nv2.DX;
            double diffy = nv1.DY - nv2.DY;
            double diffz = nv1.DZ - nv2.DZ;
            double dist = Math.Sqrt(diffx * diffx + diffy * diffy + diffz * diffz);

            // Relative to v1: the allowed absolute difference is about LinearPrecision times
            // v1.Length.
            return (dist < Tolerance.LinearPrecision);
        }

        /// <summary>
        /// Check if two vectors are NOT the same (but not necessarily the same part)
        /// </summary>
        public static bool operator !=(Vector v1, Vector v2)
        {
            return !(v1 == v2);
        }
        public override bool Equals(Object obj)
        {
            var c = obj as Vector;
            // A non-Vector argument becomes null through as, so it compares unequal.
            return this == c;
        }
        public override int GetHashCode()
        {
            // Equality uses a tolerance and the vector is mutable, so every vector shares one
            // hash code to stay consistent with Equals.
            return 0;
        }

        /// <summary>
        /// Extent calculation
        /// </summary>
        public double Length
        {
            // Euclidean length, e.g. (3,4,0) gives 5.
            get { return Math.Sqrt(DX * DX + DY * DY + DZ * DZ); }
        }

        /// <summary>
        /// Gets and sets the X member of this vector.
        /// </summary>
        public double DX { get; set; }
        /// <summary>
        /// Gets and sets the Y member of this vector.
        /// </summary>
        public double DY { get; set; }
        /// <summary>
        /// Gets and sets the Z member of this vector.
        /// </summary>
        public double DZ { get; set; }
    }
}
