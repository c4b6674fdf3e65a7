using System;
using Autodesk.Intent.Kernel;
using System.Diagnostics;
using Autodesk.Intent.Properties;

namespace Autodesk.Intent
{
    /// <summary>
    /// <para>A class that represents the functions within Intent.
    /// Functions are instantiated as separate elements of Intent
    /// and can be called from within rules or scripts.
    /// At their core, functions are objects, similar to rules or designs,
    /// except that they are defined by the user.</para>
    /// <para>This class does not just represent built-in functions. It can
    /// be used to create user-defined functions.</para>
    /// <para>An Intent function is created and edited using Intent's Management
    /// plug-in.  The user is permitted to give the function a name,
    /// which is then used to access the function's properties and invoke
    /// the function within a rule or script.</para>
    /// </summary>
    public sealed class Function : IEquatable<Function>
    {
        /// <summary>
        /// The function is identified by this name in every kernel call; Delete sets it to null,
        /// after which those calls get a null name.
        /// </summary>
        private String _Name;
        private FunctionStatus _status;
        private Library _Library;

        /// <summary>
        /// Without a library the Library property asks the kernel each time it is read.
        /// </summary>
        internal Function(string functionName) : this(functionName, null)
        {
        }

        internal Function(string functionName, Library library)
        {
            // Validation runs before any field is set, so an invalid name never yields an object.
            IntentAPI.Instance.Utilities.VerifyValidIdentifier(functionName);
            this._Name = functionName;
            this._Library = library;
        }

        internal static Function CreateFunctionObject(string name)
        {
            return new Function(name);
        }

        /// <summary>
        /// Any kernel status other than Success marks the function as Error, so later reads of
        /// DisplayName and Source take their fallback paths.
        /// </summary>
        private static void CheckFunctionStatus(Function f)
        {
            var status = DFKWrapper.GetFunctionStatus(f.Name);
            if (status != DFKStatus.OK)
                f.Status = FunctionStatus.Error;
            else
                f.Status = FunctionStatus.OK;
        }

        internal FunctionStatus Status
        {
            get { return this._status; }
            private set { this._status = value; }
        }

        #region override base class implmentation and IEquatable<Function> implmentation

        public override bool Equals(Object obj)
        {
            return EqualsUtil.IsEqual(this, obj);
        }

        public static bool operator ==(Function left, Function right)
        {
            return EqualsUtil.OperatorEquals(left, right);
        }

        public bool Equals(Function other)
        {
            if (Object.ReferenceEquals(other, null))
                return false;

            if (this.GetType() != other.GetType())
                return false;

            if (!IntentAPI.Instance.Utilities.EqualsName(this.Name, other.Name))
                return false;

            // Two functions are equal only when their names match under the shared name comparison
            // and their libraries are equal as well.
            return this.Library == other.Library;
        }

        public static bool operator !=(Function left, Function right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Library may come from the kernel lookup and can be null when no library name is known,
        /// in which case only the name contributes to the hash.
        /// </summary>
        public override int GetHashCode()
        {
            var lib = Library;
            return StringComparer.OrdinalIgnoreCase.GetHashCode(Name) ^ (Object.ReferenceEquals(lib, null) ? 0 : lib.GetHashCode());
        }

        #endregion

        /// <summary>
        /// Gets a more user-friendly name of the object, derived from the name and the docstring, which
        /// can be useful in user interfaces.
        /// </summary>
        public string DisplayName
        {
            get
            {
                // When the status is not OK, annotations are not read and the raw name is returned
                // instead.
                if (Status != FunctionStatus.OK)
                    return Name;

                // A new annotation collection is built on every read of the Annotations property,
                // so each access reloads from the kernel.
                Annotation displayName = Annotations["%%DisplayName"];

                if (displayName == null)
                    return this._Name;

                return displayName.LocalizedContent;
            }
        }

        /// <summary>
        /// Gets the built-in description of the object (if available).
        /// </summary>
        public string Description
        {
            get
            {
                // This stays null when there is no description annotation at all; the resource
                // text is used only when the annotation exists but its localized content is null.
                string description = null;

                Annotation d = Annotations["%%Description"];

                if (d != null)
                {
                    description = d.LocalizedContent;
                    if (description == null)
                        description = Resources.NoFurtherInfoAvailable;
                }
                return description;
            }
        }

        /// <summary>
        /// Gets the function's internal name.
        /// This value is used to uniquely identify the object within Intent.
        /// </summary>
        public string Name
        {
            get { return this._Name; }
        }

        /// <summary>
        /// Returns the signature of the function. This includes the name
        /// of the function, the arguments (including their type information),
        /// and the return type. Optional arguments are distinguished using the 
        /// Optional keyword. Default values for those optional arguments are also
        /// provided in the signature.
        /// 
        /// Example: MyFunc(text As Boolean, Optional something As Integer = 99) As String
        /// </summary>
        public string Signature
        {
            get
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();

                sb.Append(this.Name);
                sb.Append("(");
                // The flag puts ", " between arguments but not before the first one, so a function
                // with no arguments gives "Name() As Type".
                bool firstpass = true;
                foreach (Argument arg in this.Arguments)
                {
                    if (!firstpass)
                        sb.Append(", ");
                    firstpass = false;

                    if (arg.IsOptional)
                        sb.Append("Optional ");

                    sb.Append(arg.Name);
                    sb.Append(" As ");
                    sb.Append(arg.ValueType.ToString());

                    // Only optional arguments show their default, for example "Optional something
                    // As Integer = 99".
                    if (arg.IsOptional)
                    {
                        sb.Append(" = ");
                        sb.Append(arg.DefaultFormula.ToString());
                    }
                }

                sb.Append(") As ");
                sb.Append(this.ReturnType);

                Trace.WriteLine(sb.ToString());
                return sb.ToString();
            }
        }


        //A generic icon we can use for all built-in DFK functions
        private static System.Drawing.Icon GenericFunctionIcon;

        private System.Drawing.Icon GetGenericIcon()
        {
            // The icon is loaded once and then shared by every Function instance; there is no
            // lock, so two threads may both load it.
            if (GenericFunctionIcon == null)
                GenericFunctionIcon = Resources.GenericFunction;
            return GenericFunctionIcon;
        }

        /// <summary>
        /// Gets the icon for the object.
        /// </summary>
        public System.Drawing.Icon Icon
        {
            get
            {
                return GetGenericIcon();
            }
        }

        /// <summary>
        /// Gets the collection of annotations associated with the function.
        /// </summary>
        public Annotations Annotations
        {
            get
            {
                return new FunctionAnnotations(this);
            }
        }

        /// <summary>
        /// Gets the library containing the object.
        /// </summary>
        public Library Library
        {
            get
            {
                // A library passed to the constructor takes priority; otherwise the library is
                // looked up by function name on every read.
                return this._Library ?? GetFunctionLibrary();
            }
        }

        internal String GetLoadPath()
        {
            return DFKWrapper.LoadPathOfFunction(this.Name);
        }

        /// <summary>
        /// Gets the load path of the function, or null if there is none.
        /// </summary>
        public Object LoadPath
        {
            get
            {
                string loadPath = GetLoadPath();
                // An empty kernel path is reported as null, so callers see one "no path" value.
                return String.IsNullOrEmpty(loadPath) ? null : loadPath;
            }
        }

        private Library GetFunctionLibrary()
        {
            string libName = DFKWrapper.FunctionLibraryName(this._Name);
            // Returns null when the kernel reports no library for the name.
            return String.IsNullOrEmpty(libName) ? null : new Library(libName);
        }

        /// <summary>
        /// Gets the collection of formal arguments, with their default values, if any.
        /// </summary>
        public Arguments Arguments
        {
            get
            {
                return new Arguments(DFKWrapper.FunctionArguments(this._Name));
            }
        }

        /// <summary>
        /// Gets the enumerated data type of the value returned by this function.
        /// </summary>
        public DataType ReturnType
        {
            get
            {
                return DataTypeConverter.FromIntent(DFKWrapper.FunctionReturnType(this._Name));
            }
        }

        /// <summary>
        /// Gets a value indicating whether or not the function is locked.
        /// If locked, no changes can be made.
        /// 
        /// The underlying "locked" nature of a function must be set by the function's creator in 
        /// Autodesk Intent Studio. For more information please see Intent UA 4.0.x Customization-Libraries
        /// and Intent UA 4.0.x Customization-Runnable Base.
        /// </summary>
        public bool IsLocked
        {
            get
            {
                return DFKWrapper.FunctionIsLocked(this._Name);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not the function has
        /// been modified (but not saved).
        /// </summary>
        public bool IsModified
        {
            get
            {
                return DFKWrapper.FunctionIsModified(this._Name);
            }

            set
            {
                DFKWrapper.FunctionIsModified(this.Name, value);
            }
        }

        /// <summary>
        /// Returns whether or not the function is hidden.
        /// </summary>
        public bool IsHidden
        {
            get
            {
                return Utilities.IsHidden(this.Name, () => this.Annotations);
            }
        }


        /// <summary>
        /// Returns whether or not the function is from a system library.
        /// </summary>
        public bool IsSystem
        {
            get
            {
                var lib = this.Library;
                // The Library property can return null, and the function is then not a system one.
                return !Object.ReferenceEquals(lib, null) && lib.IsSystem && !lib.IsUserLib;
            }
        }

        /// <summary>
        /// Gets the source of the function.
        /// </summary>
        public Source Source
        {
            get
            {
                string source = null;
                // Source for a function known to be invalid always comes from storage, and the
                // kernel's compiled source is never read.
                if (this.IsKnownInvalid)
                {
                    source = DFKWrapper.FunctionSourceFromStorage(this.Name);
                }
                else
                {
                    if (this.IsValid)
                    {
                        try
                        {
                            source = DFKWrapper.FunctionSource(this.Name);
                        }
                        catch (KernelException)
                        {
                            // A kernel failure is remembered as Error so that the storage fallback
                            // below is used, both now and in DisplayName.
                            this.Status = FunctionStatus.Error;
                        }
                    }

                    if (source == null)
                        source = DFKWrapper.FunctionSourceFromStorage(this.Name);

                    // A status set to Error earlier, by CheckFunctionStatus or a failed read, also
                    // forces the stored source, even when the kernel just returned text.
                    if (this.Status != FunctionStatus.OK)
                        source = DFKWrapper.FunctionSourceFromStorage(this.Name);
                }
                return new Source(source);
            }
            private set
            {
            }
        }

        /// <summary>
        /// Deletes the function.  Note that this object cannot be restored. Instead, the function should be
        /// recreated completely.
        /// 
        /// All designs referencing this function, or any previous versions of this function, will continue
        /// to work, but cannot be modified.
        /// </summary>
        /// <param name="deleteStorage">Whether to delete the storage associated with the function.</param>
        public void Delete(bool deleteStorage)
        {
            // A null name is the marker Delete leaves behind, so calling Delete a second time
            // throws here.
            if (String.IsNullOrEmpty(_Name))
                throw new InvalidOperationException(Resources.FunctionHasAlreadyBeenDeleted);

            if (this.IsLocked)
                throw new InvalidOperationException(Resources.LockedItemCannotBeChanged);

            // A function that no library holds has no storage to delete.
            Library library = this.Library;
            DFKWrapper.DeleteFunction(this.Name, library == null ? null : library.Name, deleteStorage && library != null);

            // Clearing the name makes the object unusable, and it cannot be restored.
            _Name = null;
        }

        /// <summary>
        /// Gets the string representation of the function
        /// </summary>
        /// <returns>The string name of the function</returns>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Saves the function to its storage.
        /// </summary>
        public void Save()
        {
            if (this.IsLocked)
                throw new InvalidOperationException(Resources.LockedItemCannotBeChanged);

            DFKWrapper.SaveFunction(this.Name);
        }

        /// <summary>
        /// Saves the function to its storage, forcing it to be saved if the function source is not valid.
        /// </summary>
        public void Save(Source source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            if (this.IsLocked)
                throw new InvalidOperationException(Resources.LockedItemCannotBeChanged);

            // The forced save writes the given source even if it does not compile, then the status
            // is refreshed so it reflects whether the result is valid.
            DFKWrapper.ForceSaveFunction(this.Name, source.ToString());
            CheckFunctionStatus(this);
        }

        /// <summary>
        /// Indicates whether or not the function is compiled.
        /// A function might be not compiled if there's a problem compiling it.
        /// </summary>
        public bool IsBinary
        {
            get
            {
                // Compiled means the load path ends in ".IKB", in any letter case; any other
                // extension, or no path, gives false.
                return String.Compare(System.IO.Path.GetExtension(GetLoadPath()), ".IKB", StringComparison.OrdinalIgnoreCase) == 0;
            }
        }

        /// <summary>
        /// Indicates whether or not the function's source code is valid.
        /// The source for a function might not be valid if there's a problem with the source.
        /// </summary>
        public bool IsValid
        {
            get
            {
                // Known-invalid functions do not reach the kernel validity check.
                if (this.IsKnownInvalid)
                    return false;
                else
                    return DFKWrapper.FunctionIsValid(_Name);
            }
        }

        /// <summary>
        /// Indicates whether or not the function is known to be invalid.
        /// This function might be invalid if Intent failed to find all the function's arguments.
        /// </summary>
        public bool IsKnownInvalid
        {
            get
            {
                return DFKWrapper.FunctionIsKnownInvalid(_Name);
            }
        }

        /// <summary>
        /// Reloads the function from its storage. The function source and state
        /// become what they currently are in the library.
        /// </summary>
        public void Reload()
        {
            try
            {
                // The status is refreshed even when the reload throws; IsModified is cleared only
                // if the reload succeeds.
                DFKWrapper.ReloadFunction(this.Name);
            }
            finally
            {
                CheckFunctionStatus(this);
            }
            this.IsModified = false;
        }

        /// <summary>
        /// Sets the source of the function and then compiles it.
        /// </summary>
        public void Compile(Source source)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            if (this.IsLocked)
                throw new InvalidOperationException(Resources.LockedItemCannotBeChanged);

            // Replacing the source and flagging it as modified are grouped so one undo reverses
            // both.
            WrapIn.UndoGroup("Compile", delegate
            {
                DFKWrapper.RevertFunctionFromString(this.Name, source.Text);

                this.IsModified = true;
            });
        }
    }
}
