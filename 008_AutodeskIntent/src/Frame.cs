using System;
using System.Globalization;

namespace Autodesk.Intent
{
    /// <summary>
    /// Frame class representing transformation matrix.
    /// </summary>
    public sealed class Frame
    {
        private const string FrameToFormula = "Frame<{0}, {1}, {2}, {3}>";
        /// <summary>
        /// Placeholder 4 is the list separator, placed after X, Y and Z; with a comma this gives
        /// "Frame&lt;x, y, z, p&gt;".
        /// </summary>
        private const string FrameToString = "Frame<{0}{4} {1}{4} {2}{4} {3}>";

        /// <summary>
        /// Default frame axis.
        /// </summary>
        public Vector X { get; set; }

        /// <summary>
        /// Default frame axis.
        /// </summary>
        public Vector Y { get; set; }

        /// <summary>
        /// Default frame axis.
        /// </summary>
        public Vector Z { get; set; }

        /// <summary>
        /// Default frame origin.
        /// </summary>
        public Point P { get; set; }

        /// <summary>
        /// Initialize the frame to identity transformation.
        /// </summary>
        public Frame()
        {
            // Unit axes at the origin form the identity transform.
            X = new Vector(1.0, 0.0, 0.0);
            Y = new Vector(0.0, 1.0, 0.0);
            Z = new Vector(0.0, 0.0, 1.0);
            P = new Point(0.0, 0.0, 0.0);
        }

        /// <summary>
        /// Construct a frame from specified axis vector and origin point.
        /// </summary>
        /// <param name="x">Frame x axis that defines the column 0 of rubber matrix.</param>
        /// <param name="y">Frame y axis that defines the column 1 of rubber matrix.</param>
        /// <param name="z">Frame z axis that defines the column 2 of rubber matrix.</param>
        /// <param name="p">Frame origin point that defines the row 3 of rubber matrix.</param>
        public Frame(Vector x, Vector y, Vector z, Point p)
        {
            // Components are copied into new instances, so later writes through the indexer never
            // reach the caller's vectors or point. A null argument throws here.
            X = new Vector(x.DX, x.DY, x.DZ);
            Y = new Vector(y.DX, y.DY, y.DZ);
            Z = new Vector(z.DX, z.DY, z.DZ);
            P = new Point(p.X, p.Y, p.Z);
        }

        /// <summary>
        /// Frame X, Y, Z are column vectors of the transformation matrix and P is a point. The last row is [0,0,0,1]
        ///    | X.DX Y.DX Z.DX P.X |
        ///    | X.DY Y.DY Z.DY P.Y |
        ///    | X.DZ Y.DZ Z.DZ P.Z |
        ///    |  0    0    0    1  |
        /// </summary>
        /// <param name="row">Frame row index.</param>
        /// <param name="col">Frame column index.</param>
        /// <returns>Frame matrix element.</returns>
        public double this[int row, int col]
        {
            // The first index picks X, Y, Z or P in that order, and the second goes to that
            // object's own indexer. Only the first index is range-checked here.
            get
            {
                switch (row)
                {
                    case 0:
                        return X[col];
                    case 1:
                        return Y[col];
                    case 2:
                        return Z[col];
                    case 3:
                        return P[col];
                    default:
                        throw new ArgumentOutOfRangeException("row");
                }
            }
            set
            {
                switch (row)
                {
                    case 0:
                        // The write goes into the existing axis or point object, so anyone holding
                        // that reference sees the change.
                        X[col] = value;
                        break;
                    case 1:
                        Y[col] = value;
                        break;
                    case 2:
                        Z[col] = value;
                        break;
                    case 3:
                        P[col] = value;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("row");
                }
            }
        }

        /// <summary>
        /// Gets a parser-friendly string corresponding tho this instance.
        /// </summary>
        /// <returns>String</returns>
        public string ToFormula()
        {
            // Invariant culture keeps this text the same on every locale, as the parser-friendly
            // form needs. The components supply their own formula text.
            return string.Format(CultureInfo.InvariantCulture, FrameToFormula, X.ToFormula(), Y.ToFormula(), Z.ToFormula(), P.ToFormula());
        }

        /// <summary>
        /// Gets user presentable string representation of the object.
        /// </summary>
        /// <returns>String</returns>
        public override string ToString()
        {
            // The current culture and list separator make this text for display only; ToFormula
            // gives the form meant for parsing.
            return string.Format(CultureInfo.CurrentCulture, FrameToString, X.ToString(), Y.ToString(), Z.ToString(), P.ToString(), Formatter.ListSeparator);
        }

        /// <summary>
        /// Equality operator for frames.
        /// </summary>
        /// <param name="frame1">First frame.</param>
        /// <param name="frame2">Second frame.</param>
        /// <returns>Returns true if two frames are the same.</returns>
        public static bool operator ==(Frame frame1, Frame frame2)
        {
            // If both are null, return true.
            if ((object)frame1 == null && (object)frame2 == null)
                return true;
        
            // If one is null, but not both, return false.
            if ((object)frame1 != null && (object)frame2 == null)
                return false;

            if ((object)frame1 == null && (object)frame2 != null)
                return false;

            // Both frames are non-null from here on, so the component operators decide equality,
            // starting with the origin.
            return (frame1.P == frame2.P && frame1.X == frame2.X && frame1.Y == frame2.Y && frame1.Z == frame2.Z);
        }

        /// <summary>
        /// Inequality operator for frames.
        /// </summary>
        /// <param name="frame1">First frame.</param>
        /// <param name="frame2">Second frame.</param>
        /// <returns>Returns true if two frames are not the same.</returns>
        public static bool operator !=(Frame frame1, Frame frame2)
        {
            // Defined through == so that null handling stays the same in both operators.
            return !(frame1 == frame2);
        }

        /// <summary>
        /// Equality based only on vector differencies.
        /// </summary>
        /// <param name="obj">Object to compare with.</param>
        /// <returns>True if objects are equal.</returns>
        public override bool Equals(object obj)
        {
            // A null or non-Frame argument becomes null and so compares unequal, because this
            // instance is never null.
            Frame frame = obj as Frame;
            return this == frame;
        }

        /// <summary>
        /// Get hash code of the frame.
        /// </summary>
        /// <returns>Frame hash code.</returns>
        public override int GetHashCode()
        {
            // Equality compares the point and axes with a tolerance, and points and vectors share
            // one hash code for that reason, so every frame shares one too.
            return 0;
        }
    }
}
