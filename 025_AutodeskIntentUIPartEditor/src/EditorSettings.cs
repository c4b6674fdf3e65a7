using System;

namespace Autodesk.Intent.UI.PartEditor
{
    /// <summary>
    /// Window settings for controls 
    /// </summary>
    internal class EditorSettings {

        #region Private attributes

        /// <summary>
        /// Max Value for data
        /// </summary>
        private double maxValue = 0;

        /// <summary>
        /// Min value for data
        /// </summary>
        private double minValue = 0;

        /// <summary>
        /// Max value was specified
        /// </summary>
        private bool maxValueSpecified = false;

        /// <summary>
        /// Min value was specified
        /// </summary>
        private bool minValueSpecified = false;


        /// <summary>
        /// Data that is being stored in control
        /// </summary>
        private DataType dataType;

        #endregion

        #region Public properties

        /// <summary>
        /// Max value
        /// </summary>
        public double MaxValue
        {
            get
            {
                return maxValue;
            }
            set
            {
                // Assigning through the setter marks the limit as specified, so even setting 0
                // counts as a real limit and is not the same as leaving it unset.
                maxValue = value;
                // The flag never goes back to false once set, because there is no setter for
                // MaxValueSpecified.
                maxValueSpecified = true;
            }
        }

        /// <summary>
        /// Min value
        /// </summary>
        public double MinValue
        {
            get
            {
                return minValue;
            }
            set
            {
                // Same rule as MaxValue: any assignment, including 0, turns the minimum on, and it
                // cannot be turned off again.
                minValue = value;
                minValueSpecified = true;
            }
        }

        /// <summary>
        /// Maximum value was specified
        /// </summary>
        public bool MaxValueSpecified
        {
            // When this is false, MaxValue is only the default 0 and should not be read as a
            // limit.
            get
            {
                return maxValueSpecified;
            }
        }

        /// <summary>
        /// Minimum value was specified
        /// </summary>
        public bool MinValueSpecified
        {
            // When this is false, MinValue is only the default 0 and should not be read as a
            // limit.
            get
            {
                return minValueSpecified;
            }
        }


        /// <summary>
        /// Type of control data
        /// </summary>
        public DataType DataType
        {
            get
            {
                return dataType;
            }
            set
            {
                dataType = value;
            }
        }

        #endregion
    }
}
