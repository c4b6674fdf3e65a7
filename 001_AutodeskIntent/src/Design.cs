using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Autodesk.Intent.Kernel;
using Autodesk.Intent.Language;
using Autodesk.Intent.Properties;

namespace Autodesk.Intent
{
    /// <summary>
    /// Type representing an Intent Design. 
    /// </summary>
    public sealed class Design : IEquatable<Design>
    {
        /// <summary>
        /// Goes through the constructor, so the name is validated and an invalid one throws.
        /// </summary>
        internal static Design CreateDesignObject(String name)
        {
            return new Design(name);
        }


        string _Name;

        DesignStatus _status;

        /// <summary>
        /// Reduces the kernel status to OK or Error; every non-Ok kernel status maps to Error.
        /// </summary>
        private static void CheckDesignStatus(Design d)
        {
            DFKStatus dfkStatus = DFKWrapper.GetDesignStatus(d.Name);

            if (dfkStatus == DFKStatus.OK)
            {
                d.Status = DesignStatus.OK;
            }
            else
            {
                d.Status = DesignStatus.Error;
            }
        }



        internal Design(String name)
        {
            // Validates with the identifier rule, which may reject the two-part names that the
            // Name docs describe.
            IntentAPI.Instance.Utilities.VerifyValidIdentifier(name);
            _Name = name;
        }

        /// <summary>
        /// Gets a String representing this design as a possibly qualified name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return EqualsUtil.IsEqual(this, obj);
        }

        /// <summary>
        /// Determines whether the two Designs are equal.
        /// </summary>
        public static bool operator ==(Design left, Design right)
        {
            return EqualsUtil.OperatorEquals(left, right);
        }

        /// <summary>
        /// Determines whether a specified Design is equal to the current Design.
        /// </summary>
        public bool Equals(Design other)
        {
            if ((object)other == null) return false;
            if ((object)GetType() != (object)other.GetType()) return false;
            // Names are compared as token IDs, so designs whose names differ only in case and
            // share a library are equal.
            if (!IntentAPI.Instance.Utilities.EqualsName(Name, other.Name)) return false;

            return Library == other.Library;
        }

        /// <summary>
        /// Determines whether the two Designs are not equal.
        /// </summary>
        public static bool operator !=(Design left, Design right)
        {
            return !(left == right);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Case-insensitive hashing keeps this consistent with the token-ID comparison in
            // Equals. After Delete sets the name to null, this call throws.
            return StringComparer.OrdinalIgnoreCase.GetHashCode(Name) ^ Library.GetHashCode();
        }

        /// <summary>
        /// Gets a string naming this design, conforming to ^name|^name.^name.
        /// </summary>
        public string Name
        {
            get { return _Name; }
        }

        /// <summary>
        /// Gets the status of this Design.  This is OK in the common case, but may indicate error
        /// if an attempt was made to recompile this design and there was a syntax or logic error
        /// in the Intent source. 
        /// 
        /// </summary>
        internal DesignStatus Status
        {
            get { return _status; }
            private set { _status = value; }
        }

        /// <summary>
        /// Gets a value that indicates whether this design was loaded from an .IKB file.
        /// </summary>
        public bool IsBinary
        {
            get
            {
                // Derived from the load path's file extension, compared case-insensitively, so
                // ".ikb" counts too.
                return string.Equals(System.IO.Path.GetExtension(GetLoadPath()), ".IKB", StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Returns true if the the design has no syntax errors or logical errors.
        /// </summary>
        public bool IsValid
        {
            get 
            {
                // A known-invalid design is reported invalid without asking the kernel for a full
                // validity check.
                if (IsKnownInvalid)
                {
                    return false;
                }
                
                return DFKWrapper.DesignIsValid(_Name);
            }
        }
        public bool IsKnownInvalid
        {
            get
            {
                return DFKWrapper.DesignIsKnownInvalid(_Name); 
            }
        }

        /// <summary>
        /// Gets a string to display in lieu of Name.
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (IsKnownInvalid)
                {
                    return Name;
                }
                // An alias rule, e.g. "%Pump.DisplayName%" for a design named Pump. If the
                // localized lookup returns the key unchanged, no alias exists.
                string aliasRule = String.Format("%{0}.DisplayName%", _Name);
                string value = DFKWrapper.GetLocalizedValue(Library.Name, aliasRule);
                if (value != aliasRule)
                { // found an alias rule.
                    return value;
                }
                // If no alias rule, check the annotation directly.
                Annotation displayName = Annotations["%%DisplayName"];
                // This branch may return null when the annotation has no content for the current
                // locale.
                if (displayName != null)
                {
                    // Return the localized content, or null if there is none in the locale, or default.
                    return displayName.LocalizedContent;
                }
                return _Name;
            }
        }

        /// <summary>
        /// Gets the localized description of this design if it exists, otherwise a localized description
        /// indicating that no description is available.
        /// </summary>
        /// <remarks>
        /// The description can be found with the annotation %%Description on designs.
        /// Descriptions are used to provide information about how to use a design, 
        /// e.g. what certain Parameters and Rules mean. 
        /// This information can be displayed in documentation, and in 
        /// Design Studio inspector.
        /// </remarks>
        public String Description
        {
            get
            {
	        string result = null;
	        Annotation descriptionAnnotation = Annotations["%%Description"];
	        // Returns null when there is no %%Description annotation; the "no further info" text
	        // is only used when the annotation exists but has no localized content.
	        if( descriptionAnnotation != null )
	        {
		        result = descriptionAnnotation.LocalizedContent;
		        if( result == null )
		        {
		            result = Resources.NoFurtherInfoAvailable;
	                }
	        }
	        return result;
            }
        }



        /// <summary>
        /// Gets a designs source. This includes any changes made since compilation.
        /// Changes are discarded when compile is called with the full design.
        /// </summary>
        public Source Source
        {
            get
            {
                string source = null;
                // Known-invalid designs skip the compiled source and read straight from storage.
                if (IsKnownInvalid)
                {
                    source = DFKWrapper.SourceFromStorage(Name);
                }
                else
                {
                    if (IsValid)
                    {
                        try
                        {
                            source = DFKWrapper.GetDesignSource(Name);
                        }
                        catch (KernelException)
                        {
                            // A kernel failure marks the design as Error and falls back to the
                            // stored source below.
                            Status = DesignStatus.Error;
                        }
                    }
                    if (source == null)
                    {
                        source = DFKWrapper.SourceFromStorage(Name);
                    }
                }
                return new Source(source);
            }
        }

        internal string GetLoadPath()
        {
            return DFKWrapper.LoadPathOfDesign(Name);
        }

        /// <summary>
        /// Gets either the directory the design comes from, or <c>null</c>.
        /// 
        /// There are several cases when this could return null.
        /// 
        /// - the design is the Rootdesign
        /// - the Rootdesign has no mixins
        /// - the design is of form *Mixin.
        /// </summary>
        public object LoadPath
        {
            get
            {
                String result = GetLoadPath();
                // An empty load path is reported as null.
                if (string.IsNullOrEmpty(result))
                {
                    return null;
                }
                return result;
            }
        }

        /// <summary>
        /// Gets/sets whether this design has been modified.
        /// </summary>
        public Boolean IsModified
        {
            get { return DFKWrapper.DesignIsModified(Name); }
            set { DFKWrapper.DesignIsModified(Name, value); }
        }

        /// <summary>
        /// Returns an enum representing the state of: In/Out/OutInferred parameters
        /// </summary>
        /// <returns></returns>
        private ParameterStatus GetParameterStatus_(IEnumerable<string> parameters)
        {
            DFKInputStatus status = DFKWrapper.GetDesignInputStatus(Name, parameters);
            return new ParameterStatus(status);
        }

        /// <summary>
        /// Given a list of Parameters of this design, returns a status word indicating the potential optimization status of those inputs
        /// """""Either:""""" the inputs cannot be used to reuse any output, or they won't be optimized well, or they don't allow the kernel to provide
        /// recursion prevention (protect against infinite recursion).
        /// 
        /// """""Or, the inputs may indicate:"""""""
        /// 
        /// They are "optimized", i.e., in this context, they permit the kernel to do the following optimizations:
        /// 1. safely use existing results when all of a nodes inputs are the same as an existing nodes inputs,
        /// 2. recursion prevention "Out" semantics
        /// 
        /// They are "optimized and inferred", i.e., they have been determined by the kernel to have sufficiently full coverage
        /// so that afterwards these "inferred" inputs are declared to be "optimized".
        /// </summary>
        public ParameterStatus GetParameterStatus(String[] parameters)
        {
            return GetParameterStatus_(parameters);
        }
        /// <summary>
        /// Given a list of Parameters of this design, returns a status word indicating the potential optimization status of those inputs
        /// """""Either:""""" the inputs cannot be used to reuse any output, or they won't be optimized well, or they don't allow the kernel to provide
        /// recursion prevention (protect against infinite recursion).
        /// 
        /// """""Or, the inputs may indicate:"""""""
        /// 
        /// They are "optimized", i.e., in this context, they permit the kernel to do the following optimizations:
        /// 1. safely use existing results when all of a nodes inputs are the same as an existing nodes inputs,
        /// 2. recursion prevention "Out" semantics
        /// 
        /// They are "optimized and inferred", i.e., they have been determined by the kernel to have sufficiently full coverage
        /// so that afterwards these "inferred" inputs are declared to be "optimized".
        /// </summary>
        public ParameterStatus GetParameterStatus(IEnumerable<String> parameters)
        {
            return GetParameterStatus_(parameters);
        }

        public bool IsLocked
        {
            get
            {
                return DFKWrapper.DesignIsLocked(Name);
            }
        }

        public bool IsHidden
        {
            get
            {
                // The lambda delays building annotations, so names starting with "%" never build
                // them.
                return Utilities.IsHidden(Name, () => Annotations);
            }
        }

        /// <summary>
        /// Gets whether this design comes from a system library.
        /// </summary>
        public bool IsSystem
        {
            get
            {
                var lib = Library;
                // A system library that is also a user library does not count as system.
                return lib.IsSystem && ! lib.IsUserLib;
            }
        }

        /// <summary>
        /// Gets the list of completion categories in the order they should be displayed
        /// by Design Studio.
        /// 
        /// </summary>
        public IList<String> CategoryOrder
        {
            get
            {
                // A copy, so callers may change the list without affecting the kernel.
                return new List<string>(GetCategoryOrder_());
            }
        }
        private String[] GetCategoryOrder_()
        {
                return DFKWrapper.GetDesignCategoryOrder(Name);
        }

        public Library Library
        {
            get
            {
                return new Library(DFKWrapper.LibraryOfDesign(Name));
            }
        }

        internal Rules LocalRules
        {
            get { return new Rules(this, true); }
        }


        /// <summary>
        /// Gets an enumerable collection containing all rules defined locally on this design.
        /// </summary>
        public Rules GetLocalRules()
        {
            return LocalRules;
        }

        /// <summary>
        /// Gets the rule corresponding to the name given, if defined on this design, otherwise null.
        /// </summary>
        /// <param name="ruleName"> Identifier, must be valid.</param>
        public Rule GetLocalRule(String ruleName)
        {
            Rule rule = GetRule(ruleName);
            // Inherited rules come back from GetRule with a different owning design; only rules
            // owned by this design are kept.
            if (rule != null && rule.Design != this)
            {
                rule = null;
            }
            return rule;
        }

        internal RulesEnumerator AllRules
        {
            get { return new RulesEnumerator(this); }
        }

        /// <summary>
        /// Gets an enumerable collection containing all rules, including inherited ones.
        /// 
        /// </summary>
        public RulesEnumerator GetAllRules()
        {
            return AllRules;
        }

        /// <summary>
        /// Gets the Rule corresponding to the name given, or null.
        /// </summary>
        /// <param name="ruleName">Identifier, must be valid and may be one of the reserved names (type, name).</param>
        public Rule GetRule(String ruleName)
        {
            // Throws on an invalid identifier instead of returning null.
            IntentAPI.Instance.Utilities.VerifyValidIdentifier(ruleName);

            RuleInfo ri = DFKWrapper.GetDesignRuleInfo(Name, new TokenID(ruleName));
            if (ri == null)
            {
                return null;
            }
            else
            {
                return Rule.CreateRule(null, ri);
            }
        }

        /// <summary>
        /// Returns the mixin list from this design.  In place of BaseDesign, the string "(model)"
        /// will appear.
        /// </summary>  
        public Designs Mixins
        {
            get
            {
                if (IsKnownInvalid)
                {
                    return new Designs();
                }
                return new MixinDesigns(this);
            }
            set
            {
                Designs designs = value;
                // Only a MixinDesigns collection is accepted, so a plain Designs collection cannot
                // be assigned here.
                if (!(designs is MixinDesigns))
                {
                    throw new NotSupportedException(Resources.MustBeAMixinDesignsCollection);
                }


                // The new mixin list is applied in the kernel, then the current source is
                // recompiled so the design reflects it.
                DFKWrapper.SetDesignKinds(Name, designs.DesignNames);
                Compile(new Source(Source.Text));
            }
        }

        /// <summary>
        /// IsInstantiable requires every one of these to be in the mixin chain.
        /// </summary>
        private static String[] InstantiableDesignMixins = { "AssemblyMixin", "RenderMixin", "BaseDesign" };

        /// <summary>
        /// Returns the DesignAnnotations.
        /// </summary>
        public Annotations Annotations
        {
            get
            {
                return new DesignAnnotations(this);
            }
        }

        private Boolean IsKindOf_(String designName)
        {
            if (IsKnownInvalid)
            {
                return false;
            }

            // Validation is done by the public callers. IsInstantiable calls this directly with
            // the fixed names.
            return DFKWrapper.DesignIsKindOf(Name, new TokenID(designName));
        }

        /// <summary>
        /// Returns whether this design is of the specified design type.
        /// </summary>
        public Boolean IsKindOf(String designName)
        {
            IntentAPI.Instance.Utilities.VerifyValidIdentifier(designName);
            return IsKindOf_(designName);
        }

        /// <summary>
        /// Returns whether this design is of the specified design type.
        /// </summary>
        /// <exception cref="ArgumentNullException">Mixin cannot be null.</exception>
        public Boolean IsKindOf(Design mixin)
        {
            if (mixin == null)
            {
                throw new ArgumentNullException("mixin");
            }

            return IsKindOf_(mixin.Name);
        }

        public Boolean IsKindOfAny(String[] designNames)
        {
            if (IsKnownInvalid)
            {
                return false;
            }
            // Each name is validated through IsKindOf, so an invalid name throws even if an
            // earlier one would have matched.
            foreach (String each in designNames)
            {
                if (IsKindOf(each))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets whether this design can be created.
        /// </summary>
        /// <remarks>
        /// A design is considered instantiable only if it is a kind of each of
        /// <c>AssemblyMixin</c>, <c>RenderMixin</c> and <c>BaseDesign</c>, i.e. they are
        /// directly or indirectly in its mixin list. Known invalid designs are never instantiable.
        /// </remarks>
        public Boolean IsInstantiable
        {
            get
            {
                if (IsKnownInvalid)
                {
                    return false;
                }
                foreach (String instantiableNames in InstantiableDesignMixins)
                {
                    if (!IsKindOf_(instantiableNames))
                        return false; // definitely, not instantiable
                }
                ;
                return true;
            }
        }

        public Boolean IsRootDesign
        {
            get
            {
                Annotation rootDesignAnnotation = Annotations["%%RootDesign"];
                return !(rootDesignAnnotation == null);
            }
        }

        /// <summary>
        /// Returns the icon for this designs (the actual system.Drawing.Icon instance).
        /// </summary>
        /// <remarks>
        /// The default is to look for a file of the %%Icon annotation in the directory
        /// where this design is defined, then in the system icon directory.
        /// </remarks>
        public Icon Icon
        {
            get
            {
                if (IsKnownInvalid)
                {
                    return Resources.InvalidDesign;
                }
                // The result is cached per instance until ClearIcon; the invalid-design icon is
                // never cached.
                if (m_icon != null)
                {
                    return m_icon;
                }
                var result = CustomIcon;
                if (result == null)
                {
                    result = GetGenericIcon();
                }
                m_icon = result;
                return result;
            }
        }

        private void ClearIcon()
        {
            m_customIcon = null;
            m_icon = null;
        }

        private Icon m_icon;

        // this is either a custom icon for this resource (from the %%Icon Annotation),
        // or the custom icon of the first mixin that has one.
        private Icon m_customIcon;

        private static Icon GenericDesignIcon;

        private static Icon RootDesignIcon;

        /// <summary>
        /// Returns the icon for this designs (the actual System.Drawing.Icon instance) or null.
        /// This is the custom icon from the %%Icon annotation, or else the custom icon of
        /// the first mixin that has one.
        /// You can use <cref ref="Design.Icon" /> to retrieve the icon that should be use 
        /// for this design (which might not point to the custom icon as well).
        /// </summary>
        public Icon CustomIcon
        {
            get
            {
                // Only a found icon is cached, so a design without one repeats the annotation and
                // mixin search on every call.
                if (m_customIcon != null)
                {
                    return m_customIcon;
                }
                var iconAnnotation = this.Annotations["%%Icon"];

                if (iconAnnotation != null)
                {
                    string iconName = iconAnnotation.Content;
                    m_customIcon = LoadIcon(iconName);
                }
                else
                {
                    // A mixin's CustomIcon search may walk its own mixins in turn.
                    foreach (Design mixin in Mixins)
                    {
                        if (mixin.CustomIcon != null)
                        {
                            m_customIcon = mixin.CustomIcon;
                            break;
                        }
                    }
                }
                return m_customIcon;
            }
        }

        private Icon LoadIcon(string iconName)
        {
            // The lock guards the static icon cache, which every Design instance shares.
            lock (_AllIcons)
            {
                String loadPath = GetLoadPath();
                // Designs with no load path, such as the root design, get no custom icon even if
                // they have %%Icon.
                if (!string.IsNullOrEmpty(loadPath))
                {
                    // Look in the actual design directory first,
                    // then in the system icon directory.
                    var search_dirs = new[] { Path.GetDirectoryName(loadPath), Settings.GetFolderPath(FolderType.SystemIcons) };
                    foreach (var d in search_dirs)
                    {
                        FileInfo fi = new FileInfo(Path.Combine(d, iconName));
                        if (fi.Exists)
                        {
                            // One Icon per full path is shared by every design that names it;
                            // callers should not dispose it.
                            if (!_AllIcons.ContainsKey(fi.FullName))
                            {
                                _AllIcons.Add(fi.FullName, new Icon(fi.FullName));
                            }
                            return _AllIcons[fi.FullName];
                        }
                        else
                        {
                            // If the file is gone from disk, the cached icon is removed and
                            // disposed. Designs that already hold it in their cache keep a
                            // disposed icon.
                            if (_AllIcons.ContainsKey(fi.FullName))
                            {
                                var obsoleteIcon = _AllIcons[fi.FullName];
                                _AllIcons.Remove(fi.FullName);
                                obsoleteIcon.Dispose();
                            }
                        }
                    }
                }

                return null;
            }
        }

        private Icon GetGenericIcon()
        {
            if (GenericDesignIcon == null)
            {
                GenericDesignIcon = Resources.GenericDesign;
            }
            if (RootDesignIcon == null)
            {
                RootDesignIcon = Resources.RootDesign;
            }
            if (IsRootDesign)
            {
                return RootDesignIcon;
            }
            return GenericDesignIcon;
        }

        public Design GetParentDesign( DesignsEnumerator rootDesigns)
        {
            if (IsRootDesign)
            {
                return null;
            }

            Annotation parent = Annotations["%%ParentDesign"];
            if (parent != null)
            {
                var parentName = parent.Content;
                if (string.IsNullOrEmpty(parentName))
                {
                    return null;
                }
                // The %%ParentDesign annotation is searched only among this design's mixins;
                // naming a design that is not a mixin yields null.
                var parentDesign = Mixins[parentName];
                if (parentDesign == null)
                {
                    return null;
                }
                return parentDesign;
            }
            var isSystem = IsSystem; // only mixins from the same kind of library (system or user)
                                     // as this design qualify.
            foreach (Design m in Mixins)
            {
                // The first matching mixin in mixin-list order wins.
                if (m.InheritsFromAny( rootDesigns ) && (m.IsSystem == isSystem))
                {
                    return m;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns whether this design inherits (or itself) from any
        /// of the given designs.
        /// </summary>
        private bool InheritsFromAny( DesignsEnumerator rootDesigns)
        {
            if (IsKnownInvalid)
            {
                return false;
            }
            foreach (Design d in rootDesigns)
            {
                if (IsKindOf(d))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Deletes this design from the library.
        /// </summary>
        /// <param name="deleteStorage">true to delete the file if it exists on disk, false to leave it alone.</param>
        public void Delete(bool deleteStorage)
        {
            if (IsLocked)
            {
                throw new InvalidOperationException(Resources.LockedItemCannotBeChanged);
            }

            if (String.IsNullOrEmpty(_Name))
            {
                throw new InvalidOperationException(Resources.DesignHasBeenDeleted);
            }
            // The name is cleared after deletion, so later Delete, Rename or Compile calls see a
            // deleted design.
            DFKWrapper.DeleteDesign(_Name, Library.Name, deleteStorage);
            _Name = null;
        }

        /// <summary>
        /// Save the design to its default persistent location.
        /// </summary>
        /// <remarks>
        /// This is either a user library that the design was loaded from,
        /// or the UserDesign library in the case of new designs or system designs.
        /// </remarks>
        public void Save()
        {
            if (IsLocked)
            {
                throw new InvalidOperationException(Resources.LockedItemCannotBeChanged);
            }
            DFKWrapper.SaveDesign(Name, false);
        }

        /// <summary>
        /// Saves a design to its default persistent location after replacing
        /// its source with the source given.
        /// </summary>
        ///
        /// <param name="source"></param>
        public void Save(Source source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (IsLocked)
            {
                throw new InvalidOperationException(Resources.LockedItemCannotBeChanged);
            }

            DFKWrapper.ForceSaveDesign(Name, source.ToString());
            // After a forced save the cached status is refreshed, and icons are cleared in case
            // %%Icon changed.
            CheckDesignStatus(this);
            ClearIcon();
        }

        /// <summary>
        /// Saves the design to the UserDesign library, leaving this design unchanged
        /// and creating a new design whose name must be supplied.
        /// </summary>
        public void SaveAs(String newName)
        {
            IntentAPI.Instance.Utilities.VerifyValidIdentifier(newName);
            // Refreshes the status first, though the check below uses IsValid, which reads the
            // kernel.
            CheckDesignStatus(this);
            if (!IsValid)
            {
                throw new InvalidOperationException(Resources.DesignIsInvalid);
            }
            DFKWrapper.SaveDesignAs(Name, newName);
        }


        internal void Rename(String newName)
        {
            if (IsLocked)
            {
                throw new InvalidOperationException(Resources.LockedItemCannotBeChanged);
            }

            IntentAPI.Instance.Utilities.VerifyValidIdentifier(newName);
            if (String.IsNullOrEmpty(Name))
            {
                throw new ObjectDisposedException("Design", Resources.DesignHasBeenDeleted);
            }
            // Only after the kernel rename succeeds does the local name change; if it throws, the
            // old name stays.
            DFKWrapper.RenameDesign(Name, newName);

            _Name = newName;
        }


        /// <summary>
        /// Reloads this design from its persistent store, possibly discarding any changes.
        ///
        /// </summary>
        public void Reload()
        {
            try
            {
                DFKWrapper.ReloadDesign(Name);
                // On failure the icons are not cleared, but the status is still refreshed and the
                // exception propagates before IsModified is reset.
                ClearIcon();
            }
            finally
            {
                CheckDesignStatus(this);
            }

            // Reset modified to false (false is default).
            IsModified = false;
        }
        /// <summary>
        /// Returns true if the given bits indicate a change in an annotation.
        /// </summary>
        public static bool AnnotationModified(CompileResult changes)
        {
            // Unknown change bits are treated as a modified annotation.
            if (changes == CompileResult.Unknown)
            {
                // To be safe, if compiled as a stream, assume annotation was modified.
                return true;
            }
            // AnnotationModify is 0x380, bits 7 to 9 of the change flags.
            Int32 annotationChanged =
                (Int32)(changes & CompileResult.AnnotationModify);
            return annotationChanged != 0;
        }
        
        /// <summary>
        /// Non-zero while a Compile is running; not thread-safe.
        /// </summary>
        internal static int InCompilationCount { get; private set; }

        /// <summary>
        /// Compiles this design from the given design definition.  This happens atomically within an UndoGroup.
        /// Throws if the source would rename the design.
        /// </summary>
        public CompileResult Compile(Source source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (string.IsNullOrEmpty(Name))
            {
                throw new InvalidOperationException();
            }
            if (IsLocked)
            {
                throw new InvalidOperationException(Resources.LockedItemCannotBeChanged);
            }

            // The whole compile runs in one undo group; the finally keeps the counter balanced
            // even when the rename check throws.
            return WrapIn.UndoGroup("Compile", () =>
                                                   {
                                                       try
                                                       {
                                                           Design.InCompilationCount++;
                                                           DfUpdate result;
                                                           result = DFKWrapper.RevertDesignFromString(source.Text, Name);
                                                           String msg;
                                                           // The source declared a different design name, which
                                                           // is refused rather than renaming the design.
                                                           if (result == DfUpdate.DesignRename)
                                                           {
                                                               msg = string.Format(Resources.AttemptToRenameDesign0ByChangedSource, this.Name);
                                                               throw new InvalidOperationException(msg);
                                                           }
                                                           // Any result other than AllSame marks the design
                                                           // modified.
                                                           CompileResult ret = (CompileResult)result;
                                                           if (ret != CompileResult.None)
                                                           {
                                                               IsModified = true;
                                                           }
                                                           if (Design.AnnotationModified(ret))
                                                           {
                                                               this.ClearIcon();
                                                           }
                                                           return ret;
                                                       } finally
                                                       {
                                                           Design.InCompilationCount--;
                                                       }
                                                   });
        }

        public void CompileRule(Source ruleSource)
        {
            if (ruleSource == null)
            {
                throw new ArgumentNullException("ruleSource");
            }

            if (IsLocked)
            {
                throw new InvalidOperationException(Resources.LockedItemCannotBeChanged);
            }

            // The rule name is taken from the source text itself.
            string rule = IntentSourceUtil.getRuleName(ruleSource.Text);
            DFKWrapper.CompileRule(Name, rule, ruleSource.Text);
        }



        /// <summary>
        /// Keyed by full path, case-insensitively; 123 is only the initial capacity.
        /// </summary>
        static Dictionary<string,Icon> _AllIcons = new Dictionary<string, Icon>(123, StringComparer.OrdinalIgnoreCase);
    }
}
