using System;
using Autodesk.Intent.Kernel;

namespace Autodesk.Intent
{
    /// <summary>
    /// Represents options that can be applied during generative model construction
    /// </summary>
    public sealed class Options
    {
        internal Options()
        {
        }

        /// <summary>
        /// Gets the <see cref="LibrariesEnumerator"/> representing the active LibrarySearchPath in Designer Intent.
        /// </summary>
        public LibrariesEnumerator SearchPath
        {
            get
            {
                return new LibrariesEnumerator(DFKWrapper.GetLibrarySearchPath());
            }
        }

        /// <summary>
        /// Gets the <see cref="Library"/> that represents ModelLib object
        /// </summary>
        public Library ModelLibrary
        {
            get
            {
                // ModelLibrary looks up the library named "ProjectLib".
                return IntentAPI.Instance.Libraries.Find("ProjectLib");
            }
        }

        /// <summary>
        /// This is static and shared across all Options instances, and it is null until set
        /// internally; until then ProjectLibrary looks up a null name.
        /// </summary>
        private static string _ProjectLibraryName = null;
        /// <summary>
        /// Gets the <see cref="Library"/> that represents ProjectLib object
        /// </summary>
        public Library ProjectLibrary
        {
            get
            {
                return IntentAPI.Instance.Libraries.Find(_ProjectLibraryName);
            }
        }

        internal static string ProjectLibraryName
        {
            set { _ProjectLibraryName = value; }
        }

        /// <summary>
        /// Gets the <see cref="Library"/> that represents UserLib object
        /// </summary>
        public Library UserLibrary
        {
            get
            {
                return IntentAPI.Instance.Libraries.Find("UserLib");
            }
        }

        /// <summary>
        /// Gets all %% libraries in the library search path.
        /// %% libraries are viewed as a legacy form of Intent applications
        /// </summary>
        public LibrariesEnumerator ProjectLibrariesAlt
        {
            get
            {
                return SearchPath.FindAll(IsPercentPercentLibrary);
            }
        }

        private static bool IsPercentPercentLibrary(Library lib)
        {
            // The current project library is left out even though its name may also start with
            // "%%". The comparison is ordinal.
            return lib.Name.StartsWith("%%", StringComparison.Ordinal) 
                && lib.Name != _ProjectLibraryName;
        }

        /// <summary>
        /// These tolerance properties forward to global Tolerance settings, so setting them affects
        /// the whole process.
        /// </summary>
        internal double NumericTolerance
        {
            get
            {
                return Tolerance.FloatPrecision;
            }
            set
            {
                Tolerance.FloatPrecision = value;
            }
        }

        internal double AngularTolerance
        {
            get
            {
                return Tolerance.AngularEpsilon;
            }
            set
            {
                Tolerance.AngularEpsilon = value;
            }
        }

        internal double LinearTolerance
        {
            get
            {
                return Tolerance.LinearPrecision;
            }
            set
            {
                Tolerance.LinearPrecision = value;
            }
        }

        /// <summary>
        /// Gets and Sets the number of significant figures displayed when
        /// converting a number to a string.  Especially relevant to conversion
        /// of Real or Double values.
        /// </summary>
        public int OutputPrecision
        {
            get
            {
                return Formatter.OutputPrecision;
            }
            set
            {
                Formatter.OutputPrecision = value;
            }
        }

        internal string ToString(double d)
        {
            return Formatter.ToString(d);
        }

        internal string ToFormula(double d)
        {
            return Formatter.ToFormula(d);
        }

        internal string DecimalSeparator
        {
            get
            {
                return System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
            }
        }

        internal string ListSeparator
        {
            get
            {
                return System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            }
        }

        /// <summary>
        /// Gets the path(s) to help files
        /// </summary>
        public string HelpDirectory
        {
            get
            {
                return Settings.GetFolderPath(FolderType.HelpFolder);
            }
        }

        /// <summary>
        /// Gets and Sets whether render progress notifications are enabled
        /// </summary>
        public bool IsRenderProgressEnabled { get; set; }

        /// <summary>
        /// Gets the language version supported by Designer Intent
        /// </summary>
        public string LanguageVersion
        {
            // This is a fixed string and does not depend on the loaded libraries.
            get { return @"3.0"; }
        }

        /// <summary>
        /// Gets and Sets whether Undo operation calls are enabled
        /// </summary>
        public bool IsUndoEnabled
        {
            get
            {
                return UndoGroup.IsUndoEnabled;
            }
            set
            {
                UndoGroup.IsUndoEnabled = value;
            }
        }

        internal void SetupRenderEvents()
        {
            // Each call adds one more handler, so calling this twice would double-count progress.
            // It also resets the totals.
            DFKWrapper.Host.RenderProgress += new EventHandler<RenderProgressEventArgs>(Host_RenderProgress);
            _curVal = 0;
            _maxVal = 0;
        }

        long _curVal = 0, _maxVal = 0;
        int PercentDone(long cur, long total)
        {
            // A zero or negative total gives 0 percent and avoids dividing by zero. For example,
            // cur 3 and total 8 gives 37.5, which rounds to 38.
            if (total <= 0) return 0;
            return (int)Math.Round((double)cur / total * 100);
        }

        void Host_RenderProgress(object sender, RenderProgressEventArgs e)
        {
            // The percentage is taken before applying this event so a notification fires only when
            // the rounded value changes.
            int curPctDone = PercentDone(_curVal, _maxVal);

            long curVal = e.CurValue;
            long maxVal = e.MaxValue;

            // Both values negative means restart. A negative cur with a positive max adds to the
            // total. A negative max adds to the progress done. If both are non-negative, nothing
            // is applied.
            if (curVal < 0 && maxVal < 0)
            {
                // Restart
                _curVal = 0;
                _maxVal = 0;
            }
            else if (curVal < 0)
            {
                _maxVal += maxVal;
            }
            else if (maxVal < 0)
            {
                _curVal += curVal;
            }
            int newPctDone = PercentDone(_curVal, _maxVal);
            if (curPctDone != newPctDone)
            {
                // Only fire event if status actually changed
                IntentAPI.Instance.ModelEvents.FireModelRenderProgress(_curVal, _maxVal);
            }
        }
    }
}
