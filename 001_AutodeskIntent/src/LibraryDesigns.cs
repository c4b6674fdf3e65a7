using System;
using System.Windows.Forms;
using Autodesk.Intent;
using Autodesk.Intent.Kernel;
using Autodesk.Intent.Properties;
using System.Xml.Schema;

namespace Autodesk.Intent
{
    /// <summary>
    /// Holds the enumeration of all designs which the specified library has.
    /// </summary>
    internal class LibraryDesigns : Designs
    {
        private Library m_library;

        /// <summary>
        /// Initializes a new instance of LibraryDesigns class from a library.
        /// </summary>
        /// <param name="lib">The Library whose designs need to be enumerated.</param>
        internal LibraryDesigns(Library lib) :
            base(DFKWrapper.AllDesignNames(lib.Name))
        {
            m_library = lib;
        }

        /// <summary>
        /// The name is checked before the kernel call so that an invalid identifier never reaches
        /// the library.
        /// </summary>
        public override Design Add(string name, string[] mixins)
        {
            IntentAPI.Instance.Utilities.VerifyValidIdentifier(name);

            DFKWrapper.AddDesign(m_library.Name, name, mixins);

            // The cached name list is reloaded after the add so that the indexer below can find
            // the new design.
            Reset(DFKWrapper.AllDesignNames(m_library.Name));

            Design d = this[name];

            // Locked designs are returned as they are, without starter source.
            if (d.IsLocked == false)
            {
                string endDef = "End Design";
                // design rule for the library
                string designRule = string.Format("Design {0}", name);
                // An empty mixins array gives "Design Name" without a colon; a null array throws
                // here.
                bool hasMixins = (mixins.Length > 0);
                string middleSymbol = hasMixins ? " : " : "";
                string mixinsStr = hasMixins ? String.Join(" ", mixins) : "";

                // With name "Box" and mixins "A","B" this gives "Design Box : A B", a blank line,
                // then "End Design".
                string initialContent =
                    designRule + middleSymbol + mixinsStr +
                    Environment.NewLine + Environment.NewLine +
                    endDef + Environment.NewLine;

                d.Compile(new Source(initialContent));
            }

            return d;
        }
    }
}
