using System;

namespace Autodesk.Intent.UI.DesignEditor
{
    /// <summary>
    /// Event arguments for the DesignRequested event of the DesignEditor.
    /// </summary>
    public class DesignRequestedEventArgs : EventArgs
    {
        /// <summary>
        /// A requested design
        /// Set by the handler.
        /// </summary>
        public Design Design { get; set; }

        /// <summary>
        /// A default parent design name.
        ///</summary>
        public string DefaultParentDesignName { get; set; }

        /// <summary>
        /// A predicate that indicates whether a requested design is a custom design.
        /// </summary>
        public Predicate<Design> IsCustomDesign { get; set; }
    }
}
