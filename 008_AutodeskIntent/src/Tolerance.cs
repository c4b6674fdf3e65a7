namespace Autodesk.Intent
{
    /// <summary>
    /// Process-wide tolerances of the geometry and number comparisons.
    /// </summary>
    public static class Tolerance
    {
        /// <summary>Largest distance at which two points or vectors are equal.</summary>
        public static double LinearPrecision { get; set; } = 1e-6;

        /// <summary>Largest difference at which two numbers are equal.</summary>
        public static double FloatPrecision { get; set; } = 1e-10;

        /// <summary>Largest angle, in radians, at which two directions are equal.</summary>
        public static double AngularEpsilon { get; set; } = 1e-8;
    }
}
