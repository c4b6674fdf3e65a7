using System;
using System.Linq;
using Autodesk.Intent.Kernel;
using Autodesk.Intent.Properties;

namespace Autodesk.Intent
{
	/// <summary>
	/// This class represents an Intent library. It can be used to provide library
	/// level operations to an external application.
	/// </summary>
	public sealed class Library : IEquatable<Library>
	{
        /// <summary>
        /// The name of the library
        /// </summary>
        private string _Name;

        private bool? _IsUserLib = null;

		/// <summary>
		/// Creates a library object. Users cannot instantiate library objects 
		/// directly; use IntentAPI.Instance.ActiveLibraries to get library objects.
		/// </summary>
        internal Library() { }

        internal Library(string name)
        {
            Name = name;
        }

		/// <summary>
		/// Get the name of this library.
		/// </summary>
		/// <returns>Library name</returns>
		public override string ToString()
		{
			return _Name;
		}

        #region Equality

        /// <summary>
        /// Tests for equality with other objects
        /// </summary>
        /// <param name="other">Some other object</param>
        /// <returns>Test result</returns>
        public bool Equals(Library other)
        {
            // A null argument is never equal, so Equals(null) returns false instead of throwing.
            if (Object.ReferenceEquals(other, null)) return false;
            // The exact runtime types must match; the class is sealed, so in practice this only
            // rules out nothing but keeps the check symmetric.
            if (this.GetType() != other.GetType()) return false;
            // Library names are compared ordinally and case-insensitively, so "MyLib" and "mylib"
            // name the same library.
            return string.Equals(this.Name, other.Name, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Tests for equality
        /// </summary>
        /// <param name="obj">Some object to test</param>
        /// <returns>Test result</returns>
        public override bool Equals(object obj)
        {
            return EqualsUtil.IsEqual(this, obj);
        }

        /// <summary>
        /// Tests for Equality
        /// </summary>
        /// <param name="left">Left object</param>
        /// <param name="right">Right object</param>
        /// <returns>Test result</returns>
        public static bool operator ==(Library left, Library right)
        {
            return EqualsUtil.OperatorEquals(left, right);
        }

        /// <summary>
        /// Tests for inequality
        /// </summary>
        /// <param name="left">Left object</param>
        /// <param name="right">Right object</param>
        /// <returns>Test result</returns>
        public static bool operator !=(Library left, Library right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Gets a hashcode for use in hash containers.
        /// </summary>
        /// <returns>Hashcode</returns>
        public override int GetHashCode()
        {
            // GetHashCode uses a case-insensitive ordinal string hash to match Equals. A null Name throws here.
            return StringComparer.OrdinalIgnoreCase.GetHashCode(this.Name);
        }

        #endregion

        /// <summary>
        /// Library name
        /// </summary>
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }

		/// <summary>
		/// Get the display name of this library.
        /// <remarks>The display name is different than the Name property (which is used
        /// as an identifier). The display name may be localized to the current LCID</remarks>
        /// <remarks>In the current release, we don't have localized library names. For now, this property
        /// will simply call Description.</remarks>
		/// </summary>
		/// <value>The library display name.</value>
		public string DisplayName
		{
			get { return Description; }
		}

		/// <summary>
		/// Get the description for this library.
		/// </summary>
		/// <value>The library description.</value>
		public string Description
		{
			get { return DFKWrapper.LibraryPrettyName( _Name ); }
		}

		/// <summary>
		/// Get the location of the files associated with this library.
		/// </summary>
		/// <value>The string which defines the library's location.</value>
		/// <remarks>
		/// This is the disk location of the library including the library name (folder.)
		/// For example <library location>\library.alu
		/// </remarks>
		public string Location
		{
			get { return DFKWrapper.LibraryLocation( _Name ); }
		}

		/// <summary>
		/// Returns a value indicating whether the library is locked.
		/// </summary>
		/// <value>True if the library is locked. False otherwise.</value>
		/// <remarks>
		/// In order to change a locked library, the library will have to be 
        /// unlocked first.
		/// </remarks>
		public bool IsLocked
		{
			get { return DFKWrapper.LibraryIsLocked( _Name ); }
		}

        /// <summary>
        /// Get the product name from the library .version file
        /// </summary>
        public string Product
        {
            get
            {
                return DFKWrapper.LibraryProduct(_Name);
            }
        }

        /// <summary>
        /// Gets a value indicating if this library is a system library 
        /// </summary>
        public bool IsSystem
        {
            get
            {
                return DFKWrapper.LibraryIsSystem(_Name);
            }
        }

        /// <summary>
        /// Gets a value indicating if this library is the user library 
        /// </summary>
        internal bool IsUserLib
        {
            get
            {
                // The lookup is done once and cached; later changes to the user library option are
                // not seen by this instance.
                if (!_IsUserLib.HasValue)
                {
                    // making IsUserLib lazy evaluated cause it would
                    // have been evaluated too early causing
                    // IntentApi to initialize libraries in the incorrect
                    // order which could cause circular references
                    _IsUserLib = this == IntentAPI.Instance.Options.UserLibrary;
                }

                return _IsUserLib.Value;
            }
        }

        /// <summary>
        /// Get a value describing if the library is marked as modified.
        /// </summary>
        /// <returns>If any of the designs in the library are in the modified state returns true, false otherwise</returns>
        public bool IsModified
        {
            get
            {
                // Each access builds a new designs collection and stops at the first modified
                // design, so an empty library reports false.
                foreach (Design design in Designs)
                {
                    if (design.IsModified)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Get a value describing if the library is in the Intent search path.
        /// </summary>
        public bool IsInSearchPath
        {
            get
            {
                return DFKWrapper.LibraryIsInSearchPath( _Name );
            }
        }

		/// <summary>
        /// Gets the help file id for this library.
		/// </summary>
        /// <value>The help id in string format.</value>
		/// <remarks>
		/// If the helpID was not defined in the library, then the library
		/// name will be returned. For example, if the library name is
		/// zabProduct, then the help id would be zabProduct.
		/// </remarks>
		public string HelpId
		{
			get
			{
                string help = DFKWrapper.LibraryHelpId( _Name );
                // Null or empty help ids from the kernel fall back to the library name, e.g. a
                // library "zabProduct" without a help id yields "zabProduct".
                return string.IsNullOrEmpty( help ) ? Name : help;
			}
		}

        /// <summary>
        /// Gets a designs object which contains all designs in the library.
        /// </summary>
        internal Designs Designs
        {
            get
            {
                // A new collection object is created on every access; callers holding one do not
                // see designs added later through Rescan.
                return new LibraryDesigns(this);
            }
        }

        /// <summary>
		/// Gets the designs in a library as a Designs object.
        /// </summary>
        /// <returns>The designs object containing all of the designs in the library.</returns>
        public Designs GetDesigns()
        {
            return Designs;
        }

        /// <summary>
        /// Finds and returns a design object, given the design name
        /// </summary>
        /// <param name="designName"></param>
        /// <returns></returns>
        public Design GetDesign(string designName)
        {
            return Designs.Find(designName);
        }


        /// <summary>
        /// Gets a functions object which contains all functions in the library.
        /// </summary>
        internal Functions Functions
        {
            get
            {
                // A new functions collection is created on every access.
                return new Functions(this);
            }
        }

        /// <summary>
        /// Gets the functions in a library as a Functions object.
        /// </summary>
        /// <returns></returns>
        public Functions GetFunctions()
        {
            return Functions;
        }

        /// <summary>
        /// Finds and returns a function object, given the function name
        /// </summary>
        /// <param name="functionName"></param>
        /// <returns></returns>
        public Function GetFunction(string functionName)
        {
            return Functions.Find(functionName);
        }

        /// <summary>
        /// Gets the active functions as a Functions object.
        /// </summary>
        /// <returns>The functions object containing all of the functions in the library.</returns>
        public FunctionsEnumerator ActiveFunctions
        {
            get
            {
                return new FunctionsEnumerator(this, LibraryFunctionSelection.Active);
            }
        }

		/// <summary>
		/// Gets an Designs enumerator instance which contains all of the active designs in the library.
		/// </summary>
		/// <returns></returns>
		public DesignsEnumerator ActiveDesigns
		{
			get
			{
                // The enumerator is built from the names the kernel reports at the time of the
                // call, not kept live.
                return new DesignsEnumerator(DFKWrapper.ActiveDesignNames( _Name ));
			}
		}

		/// <summary>
		/// Gets an Designs enumerator instance which contains all of the instantiated designs in the library.
		/// </summary>
		/// <returns></returns>
		public DesignsEnumerator InstantiatedDesigns
		{
			get
			{
                return new DesignsEnumerator(DFKWrapper.InstantiatedDesignNames( _Name ));
			}
		}

		/// <summary>
		/// Deletes a library.
		/// </summary>
		public void Delete()
		{
            // Only the kernel call is made here; this object keeps its name and can still be
            // compared after deletion.
            DFKWrapper.DeleteLibrary( this.Name );
		}

		/// <summary>
		/// Finds any new designs in the library, and adds them to the library, assuming they
		/// stored by the name of a library.
		/// </summary>
		public void Rescan()
		{
            DFKWrapper.RescanLibrary( _Name );
		}
	}
}
