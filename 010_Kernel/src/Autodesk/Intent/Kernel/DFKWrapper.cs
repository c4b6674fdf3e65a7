namespace Autodesk.Intent.Kernel
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Runtime.InteropServices;
    using System.IO;
    using Autodesk.Intent;

    /// <summary>
    /// library::kernel wrapper for C# language use by non-geometric
    /// components.
    /// This class includes only methods which access the Intent kernel. See
    /// the other DFKWrapper classes for geometric entity support.
    /// </summary>
    public static partial class DFKWrapper
    {
        #region Host support
        private static CADHost _cadHost;
        
        /// <summary>
        /// Returns CADHost instance of current dataflow
        /// </summary>
        
        public static CADHost Host
        {
            get
            {
                if (_cadHost == null)
                {
                    _cadHost = new CADHost();
                }
                return _cadHost;
            }
        }

        /// <summary>
        /// Indicates whether HOST CAD container has been initialized
        /// </summary>
        public static bool HostInitialized
        {
            get { return (_cadHost != null); }
        }

        /// <summary>
        /// Gets the version of the host CAD system.
        /// </summary>
        public static Version HostVersion
        {
            get { return Host.HostInfo.Version; }
        }
        #endregion

        #region kernel support
        /// <summary>
        /// Get a string containing info on how Intent.NET was configured.
        /// </summary>
        public static string ConfigurationReport
        {
            get
            {
                unsafe
                {
                    char* str = null;
                    string configDescr = null;
                    str = NativeKernelBridge.debugInfo();
                    configDescr = new string(str);
                    NativeKernelBridge.free(str);
                    return configDescr;
                }
            }
        }


        /// <summary>
        /// Does the host have MDI behaviors enabled?  Used for tests that
        /// need to behave differently with different hosts or under regression
        /// test.
        /// </summary>
        public static bool IsMDI
        {
            get { unsafe { return (NativeKernelBridge.hostIsMDI()); } }
        }


        /// <summary>
        /// Return a list of all archives in order of priority.
        /// </summary>
        public static List<string> AllLibraries
        {
            get
            {
                unsafe
                {
                    List<string> res = null;
                    string excMsg = null;
                    char** ppEntry = NativeKernelBridge.definedLibraries();

                    if (ppEntry == null)
                    {
                        excMsg = string.Format("Exceeded the maximum number of " +
                            "the defined libraries {0}",
                            200);
                        Utils.ThrowException(excMsg);
                    }

                    res = new List<string>();
                    for (int i = 0; ppEntry[i] != null; i++)
                        res.Add(new string(ppEntry[i]));

                    return res;
                }
            }
        }


        /// <summary>
        /// Get the current search path used to find archives and designs,
        /// in order of search priority.
        /// </summary>
        public static string[] GetLibrarySearchPath()
        {
            unsafe
            {
                char** ppEntry;
                List<string> searchPath = null;

                if ((ppEntry = NativeKernelBridge.librarySearchPath()) == null)
                    throw new OutOfMemoryException();

                try
                {
                    searchPath = new List<string>();

                    for (char** entry = ppEntry; *entry != null; entry++)
                        searchPath.Add(new string(*entry));
                    return searchPath.ToArray();
                }
                finally
                {
                    Module1.freeStrings(ppEntry);
                }
            }
        }


        /// <summary>
        /// Set the search path.  Newer modules are searched first.  Full
        /// paths can be used to select a non-current version of a module.
        /// </summary>
        /// <param name="searchPath">New search path, items in order of
        /// priority.  The top entry is used to define the current working
        /// directory, which becomes the target for created items and the
        /// seed for relative path translation.
        /// Notes:
        ///   1 Do NOT include an empty entry at the end of the search path.
        ///   2 Re-setting the path to the same value does NOT cause discrepacy
        ///     checking, unlike .NET.  
        /// </param>
        public static void SetLibrarySearchPath(string[] searchPath)
        {
            unsafe
            {
                char** dfkCharArray ;
                int j;
                // allocate space for the searchpath length plus null entry at end
                dfkCharArray = (char**)NativeKernelBridge.calloc(searchPath.Length +1 , (uint)sizeof(char*));

                char** move = dfkCharArray;
                for(int i=0 ; i < searchPath.Length ; i++)
                {

                    string item = searchPath[i];
                    *move = NativeKernelBridge.StrDup(item) ;
                    move++;
                }
                //null the end
                *move = null;
                bool discrepancies = true;
                int result = NativeKernelBridge.setLibrarySearchPath(dfkCharArray, discrepancies);

                //free up allocated data
                for (j = 0; dfkCharArray[j] != null; j++)
                    Module1.dfk_free(dfkCharArray[j]);
                Module1.dfk_free(dfkCharArray);

                if (result != 0)
                    throw IntentError.CreateKernelException(result);
            }
        }


        /// <summary>
        /// Get the design file associated with this design name.
        /// </summary>
        /// <param name="designName">The name of the design.
        ///     The name is the object name including any file type extension.
        /// </param>
        /// <returns></returns>
        private static unsafe iDesign* GetDesign(string designName)
        {
            // Call 'AcquireDesign' on the design name:
            iDesign* design =
                Module1.AcquireDesign(designName, &Module1.GetDesign_, "Error_NoSuchDesign",
                            EngineError.NoSuchDesign);

            return design;
        }


        /// <summary>
        /// Retrieve the design's mixins.
        /// </summary>
        /// <param name="designName">The design name.</param>
        /// <returns>A TokenIDList of mixins.</returns>
        static TokenIDList GetDesignMixins_(TokenID designName)
        {
            TokenIDList mixins = null;
            IEnumerable<uint> bits = null;
            IEnumerator<uint> iter = null;
            if (!NativeKernelBridge.hasDesign((uint)(int)designName)
                &&
                NativeKernelBridge.scannerGetDesignMixins((uint)(int)designName, ref bits) == 0)
            {
                mixins = new TokenIDList();
                iter = bits.GetEnumerator();
                try
                {
                    while (iter.MoveNext())
                    {
                        uint val = iter.Current;

                        TokenID newid = new TokenID((int)val);
                        mixins.Add(newid);
                    }
                }
                finally
                {
                    if (iter != null) iter.Dispose();
                }
                return mixins;
            }
            else
            {
                return lowapi.designKinds((uint)(int)designName);
            }
        }


        /// <summary>
        /// Just checks for circular mixing.
        /// </summary>
        /// <param name="design">The design name.</param>
        /// <param name="mixins">The design mixins.</param>
        /// <returns>True if mixins are circular.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        static bool IsCircularMix(TokenID design, TokenIDList mixins)
        {
            foreach (TokenID mix in mixins)
            {
                if (mix == design)
                {
                    Autodesk.Intent.ParserException
                        ex = new Autodesk.Intent.ParserException(ParserStatus.CircularKind);
                    ex.TokenText = lowapi.getString((uint)(int)design);
                    throw ex;
                }

                if (!NativeKernelBridge.hasDesign((uint)(int)mix))
                {
                    TokenIDList mixins2 = GetDesignMixins(mix);
                    IsCircularMix(design, mixins2);
                }
            }
            return false;
        }
        #endregion

        #region Designs

        /// <summary>
        /// Return true if a design of the given name has been loaded
        /// into Intent.
        /// </summary>
        /// <param name="designName">The name of the design.</param>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool HasDesign(string designName)
        {
            return Utils.Has(designName, 9u);
        }


        /// <summary>
        /// List all of the currently loaded designs, ordered oldest to newest.
        /// </summary>
        public static List<string> AllDesigns
        {
            get
            {
                unsafe
                {
                    char** ppEntry = NativeKernelBridge.getAllDesigns();
                    List<string> res = null;

                    try
                    {
                        res = new List<string>();

                        for (int i = 0; ppEntry[i] != null; i++)
                            res.Add(new string(ppEntry[i]));
                        return res;
                    }
                    finally
                    {
                        Module1.freeStrings(ppEntry);
                    }
                }
            }
        }


        /// <summary>
        /// Get the design file associated with this design name.
        /// </summary>
        /// <param name="designName">The name of the design.</param>
        public static DFKStatus GetDesignStatus(string designName)
        {
            TokenID designNameTid = new TokenID(designName);

            bool validFlag = NativeKernelBridge.desIsValid((uint)(int)designNameTid);

            if (!validFlag)
                return DFKStatus.Error;
            else
                return DFKStatus.OK;
        }


        /// <summary>
        /// Set or clear the modified state of a design.
        /// </summary>
        public static unsafe void DesignIsModified(string designName,
                [MarshalAs(UnmanagedType.U1)] bool dirtyFlag)
        {
            iDesign* design = GetDesign(designName);
            if(dirtyFlag)
            NativeKernelBridge.desSetModificationCount(design, NativeKernelBridge.desModificationCount(design)+1);
            else
            NativeKernelBridge.desSetModificationCount(design, 0);
        }


        /// <summary>
        /// Get the complete table of name-value annotation pairs for the
        /// given design.  Do not store the returned collection, as it is
        /// a snapshot that will not be updated.
        /// </summary>
        /// <param name="designName">The design name.</param>
        /// <returns>NameValueCollection of annotations.</returns>
        public static NameValueCollection GetAnnotations(string designName)
        {
            NameValueCollection annotations = null;
            NameValueCollection nameAnnotPairs = null;
            if (DesignAnnotationCache.TryGetValue(designName, ref annotations))
                return annotations;

            nameAnnotPairs = GetAnnotations_(designName);
            DesignAnnotationCache.Add(designName, nameAnnotPairs);
            return nameAnnotPairs;
        }


        /// <summary>
        /// Return the design's mixins.
        /// </summary>
        /// <param name="designName">The design name.</param>
        /// <returns>List of type TokenIDList.</returns>
        public static TokenIDList GetDesignMixins(TokenID designName)
        {
            TokenIDList mixins = null;

            if (GetDesignMixinsCache.TryGetValue(designName, ref mixins))
                return mixins;

            mixins = GetDesignMixins_(designName);
            GetDesignMixinsCache.Add(designName, mixins);
            return mixins;
        }


        /// <summary>
        /// Gets the mixins included in the kind definition of the design.
        /// </summary>
        /// <param name="designName">Name of the design.
        ///     The name is the object name including any file type extension.</param>
        /// <returns>Returns a list of the design's mixins.</returns>
        /// <exception cref="Autodesk.Intent.ParserException">Thrown when a circular mix is found.</exception>
        public static List<string> GetDesignMixins(string designName)
        {
            TokenIDList mixins = null;
            List<string> mixinNames = null;

            TokenID design = new TokenID(designName);
            mixins = GetDesignMixins(design);

            if (mixins != null)
            {
                mixinNames = new List<string>(mixins.Count);
                foreach (TokenID mixin in mixins)
                    mixinNames.Add(lowapi.getString((uint)(int)mixin));
                return mixinNames;
            }
            else
                return new List<string>();
        }

        /// <summary>
        /// Adds an annotation to the Annotation named record of specied Design
        /// </summary>
        /// <param name="designName">Design Name For Annotation application</param>
        /// <param name="AnnotationName">Named annotation used to label the Annotation Value</param>
        /// <param name="AnnotationValue">Value string for the design tagged with the Annotation Name</param>
        public static unsafe void AddAnnotation(string designName, string AnnotationName, string AnnotationValue)
        {
            iDesign* design = GetDesign(designName);

            //Clear the cache and neg cache since we are going to change annotations
            DesignAnnotationCache.Clear(designName);
            int result;
            if (AnnotationValue == null)
            {
                TokenID annotTokID1 = new TokenID(AnnotationName);
                result = NativeKernelBridge.desRemoveAnnotation(design, (uint)(int)annotTokID1);
            }
            else
            {
                TokenID annotTokID2 = new TokenID(AnnotationName);
                result = NativeKernelBridge.desAddAnnotation(design, (uint)(int)annotTokID2, AnnotationValue);
            }
            if (result != 0)
                throw IntentError.CreateKernelException(result);

            Module1.RefreshDesign(design);
            NativeKernelBridge.desSetModificationCount(design, NativeKernelBridge.desModificationCount(design)+1);
        }


        /// <summary>
        /// Add kind and mixins to a design.
        /// </summary>
        /// <param name="designName">The design name.</param>
        /// <param name="mixinNames">The collection of mixin names.</param>
        public static unsafe void SetDesignKinds(string designName,
            IEnumerable<string> mixinNames)
        {
            uint* list = NativeKernelBridge.tlistCreate();

            using (IEnumerator<string> addtarg_ = mixinNames.GetEnumerator())
                while (addtarg_.MoveNext())
                {
                    string mixinName = addtarg_.Current;

                    TokenID mixinNameId = new TokenID(mixinName);
                    uint* prev = list;
                    list = NativeKernelBridge.tlistAdd(prev, (uint)(int)mixinNameId);
                    NativeKernelBridge.free(prev);
                }

            iDesign* design = GetDesign(designName);
            int result = NativeKernelBridge.desSetKinds(design, list);

            NativeKernelBridge.free(list);
            Module1.RefreshDesign(design);
            if (result != 0)
                throw IntentError.CreateKernelException(result);
        }


        /// <summary>
        /// Is the given design a mixin or instance of the given kind?
        /// </summary>
        /// <param name="designName">The design name.</param>
        /// <param name="kind">The kind to check against.</param>
        /// <returns></returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool DesignIsKindOf(string designName, TokenID kind)
        {
            TokenID designTok = new TokenID(designName);
            if (!NativeKernelBridge.hasDesign((uint)(int)designTok))
            {
                if (designTok == kind)
                    return true;

                TokenIDList mixinNames = GetDesignMixins(designTok);

                // Unfortunately, we have to special case for error.
                IsCircularMix(designTok, mixinNames);

                foreach (TokenID mixinName in mixinNames)
                {
                    if (mixinName == designTok)
                    {
                        ParserException ex =
                                 new ParserException(ParserStatus.CircularKind);
                        throw ex;
                    }

                    string mixin = lowapi.getString((uint)(int)mixinName);
                    if (DesignIsKindOf(mixin, kind))
                        return true;
                }
                return false;
            }

            iDesign* design = GetDesign(designName);
            return NativeKernelBridge.desIsaKindOf(design, (uint)(int)kind);
        }


        /// <summary>
        /// Reload a design from file.
        /// </summary>
        /// <param name="designName">The design name.</param>
        public static unsafe void ReloadDesign(string designName)
        {
            int res;
            TokenID designTok = new TokenID(designName);
            if (!NativeKernelBridge.hasDesign((uint)(int)designTok))
            {
                res = Module1.dfk_loadDesign((uint)(int)designTok, 0);
            }
            else
            {
                res = NativeKernelBridge.revertDesign((uint)(int)designTok);
            }
            if (res != 0)
                throw IntentError.CreateKernelException(res);
        }


        /// <summary>
        /// Save or autosave a design.
        /// </summary>
        /// <param name="designName">The design name.</param>
        /// <param name="isAutoSave">True if design should be autosaved.</param>
        public static void SaveDesign(string designName,
                [MarshalAs(UnmanagedType.U1)] bool isAutoSave)
        {
            TokenID designNameTid = new TokenID(designName);
            int result = NativeKernelBridge.saveDesign((uint)(int)designNameTid,
							isAutoSave);

            if (result != 0)
            {
                if (result == EngineError.FileError)
                    throw new IOException(
                        Utils.Error_String(result));
                else
                    throw IntentError.CreateKernelException(result);
            }
        }


        /// <summary>
        /// Save design with new name, converting design if needed.
        /// </summary>
        /// <param name="designName">The design name.</param>
        /// <param name="asName">The new name.</param>
        public static void SaveDesignAs(string designName, string asName)
        {
            TokenID designNameTid = new TokenID(designName);
            TokenID asNameTid = new TokenID(asName);
            int result = NativeKernelBridge.desSaveAs((uint)(int)designNameTid, (uint)(int)asNameTid);

            if (result != 0)
            {
                if (result == EngineError.FileError)
                    throw new IOException(Utils.Error_String(result));
				else
                    throw IntentError.CreateKernelException(result);
            }
        }


        /// <summary>
        /// Compile a command and assign it to a design.
        /// </summary>
        /// <param name="designName">The design name.</param>
        /// <param name="source">The command source.</param>
        public static void CompileString(string designName, string source)
        {
            TokenID designNameTid = new TokenID(designName);
            int result = lowapi.compileString(source, (uint)(int)designNameTid);

            // To minimize inconsistencies between kernel and DFK,
            // throw exception if result's value was set in low-level.
            if (result != 0)
            {
                NativeKernelBridge.throwLastIntentException();
                throw IntentError.CreateKernelException(result);
            }
        }

        #endregion


        #region Design rules

        /// <summary>
        /// Gets the design rules associated with this design name.
        /// </summary>
        /// <param name="designName">The name of the design.
        ///     The name is the object name including any file type extension.
        /// </param>
        public static unsafe TokenIDList GetAllDesignRules(String designName)
        {
            TokenIDList rules = null;

            // If found, get appropriate rule list.
            iDesign* design = GetDesign(designName);
            rules = lowapi.desAllRules(design);

            return rules;
        }
        

        /// <summary>
        /// Gets a rule by the specified rule name and design name.
        /// </summary>
        public static unsafe RuleInfo GetDesignRuleInfo(String designName, TokenID ruleToken)
        {
            iDesign* design = GetDesign(designName);
            iRule_s* rule = NativeKernelBridge.desGetRule(design, (uint)(int)ruleToken);
            return (rule != null ? new RuleInfo(rule) : null);
        }


        /// <summary>
        /// Deletes a specified design rule from the specified design.
        /// </summary>
        /// <param name="designName">The name of the design from
        ///      which the rule will be removed.The name is the object name
        ///      including any file type extension.</param>
        /// <param name="ruleName">The name of the rule you wish to delete. The
        ///      name is the object name including any file type extension.</param>
        public static void DeleteDesignRule(string designName, string ruleName)
        {
            int result;
            string excMsg = null;
            uint ruleNameTok;
            TokenID ruleTid = new TokenID(designName);
            uint designNameTok = (uint)(int) ruleTid;
            
            ruleTid = new TokenID(ruleName);
            ruleNameTok = (uint)(int) ruleTid;

            result = NativeKernelBridge.delete_rule(designNameTok, ruleNameTok);

            if (result != 0)
            {
                excMsg = string.Format(
                    Utils.GetResourceString("Error_DeleteDesignRuleFailed"),
                    ruleName, designName, Utils.Error_String(result));
                throw IntentError.CreateKernelException(result, excMsg);
            }
        }


        /// <summary>
        /// Return status of design inputs:
        ///     'not set', 'invalid' or 'valid'
        /// </summary>
        public static unsafe DFKInputStatus GetDesignInputStatus(string designName,
                IEnumerable<string> parameterNames)
        {
            TokensBackConverter argsConv = null;
            IEnumerator<string> argsIter = null;
            TokenIDList argsToks = null;

            argsIter = null;
            try
            {
                Input_Pack *status;
                string excMsg;
                TokenID tok;
                
                iDesign *design = GetDesign(designName);

                argsToks = new TokenIDList();
                argsIter = parameterNames.GetEnumerator();
                while (argsIter.MoveNext())
                {
                    string arg = argsIter.Current;

                    tok = new TokenID(arg);
                    argsToks.Add(tok);
                }

                argsConv = new TokensBackConverter(argsToks);

                status = NativeKernelBridge.desInputs(design, argsConv.Tokens());

                if (status == null)
                {
                    excMsg = string.Format("Unable to get InputStatus " +
                        "for design '{0}'", designName);
                    throw new KernelException(
                            14, excMsg);
                }

                DFKInputStatus res = new DFKInputStatus(status);

                return res;
            }
            finally
            {
                if (argsConv != null) argsConv.Dispose();
                if (argsIter != null) argsIter.Dispose();
            }
        }


        /// <summary>
        /// Delete a design.
        /// 
        /// </summary>
        /// <param name="designName"></param>
        /// <remarks>If design "XYZ" is already unmixed, then the call 
        /// DeleteDesign("XYZ") will succeed even if there are design instances 
        /// outstanding.</remarks>
        public static void DeleteDesign(string designName)
        {
            int result;
            string excMsg = null;

            if (DesignIsLocked(designName))
            {
                excMsg = string.Format(Utils.GetResourceString("Design0IsLocked"),
                    designName);
                throw IntentError.CreateKernelException(2, excMsg);
            }
            
            // Make the kernel call and check for error status.
            TokenID designNameTid = new TokenID(designName);
            result = NativeKernelBridge.deleteDesign((uint)(int)designNameTid, false);
            if (result != 0)
                throw IntentError.CreateKernelException(result);
        }


        /// <summary>
        /// Rename a design.
        /// </summary>
        /// <param name="designName">Design name.
        ///     The name is the object name including any file type extension.</param>
        /// <param name="newName">New design name.
        ///     The name is the object name including any file type extension.</param>
        public static unsafe void RenameDesign(string designName, string newName)
        {

            TokenID oldNameId = new TokenID(designName);
            TokenID newNameId = new TokenID(newName);
            int result = NativeKernelBridge.renameDesign((uint)(int)oldNameId, (uint)(int)newNameId);

            if (result != 0)
                throw IntentError.CreateKernelException(result);

            Module1.RefreshDesign(GetDesign(newName));
        }


        /// <summary>
        /// Get the endSource of a design
        /// </summary>
        /// <param name="designName">The design to get the endsource from.</param>
        /// <returns>The design's end source.</returns>
        public static unsafe string GetDesignEndSource(string designName)
        {
            string endSource;
            iDesign* design = GetDesign(designName);
            char* source = NativeKernelBridge.desEndComment(design);
            endSource = new string(source);
            return endSource;
        }

        #endregion


        #region Model-level support


        /// <summary>
        /// The current hostModel is dirty wrt a file based data source.
        /// </summary>
        public static bool ModelIsModified
        {
            get
            {
                unsafe
                {
                    bool shadowSaved = false;
                    int result = NativeKernelBridge.getShadowSaved(&shadowSaved);
                    if (result != 0)
                        throw IntentError.CreateKernelException(result);
                    return !shadowSaved;
                }
            }

            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                bool shadowSavedArg = !value;
                NativeKernelBridge.setShadowSaved(shadowSavedArg);
            }
        }


        /// <summary>
        /// Clear all dynamically added rules from the design refChain.
        /// The design refChain is identified by its designName.
        /// Bindings between this design and models emminating from it are
        /// also broken - so that any changes to the models following the reset
        /// will be processed through the model modifiers created.
        /// </summary>
        /// <param name="refChain">The ref chain to reset.</param>
        public static void ResetModel(TokenIDList refChain)
        {
            // Delete all dynamic rules in refChain and children then terminate
            // all binding references into this tree or its descendants.
            int resultCleanup = lowapi.cacheClearSubtree(refChain);

            if (resultCleanup != 0)
                throw IntentError.CreateKernelException(resultCleanup,
                        "ResetModel: Error deleting dynamic rules from Model tree.");
        }


        /// <summary>
        /// Import data from the given exchanged dataset into the current model.
        /// </summary>
        /// <param name="fileName">File name of the data set</param>
        /// <remarks>
        ///     The parameter fileName is required for certain sources and formats,
        ///     however:  By convention, fileName is not specified here.  Each
        ///     port and InputData object specifies fileName for its managed set. 
        ///     When a file name is used, then this API attempts to match the
        ///     filename with managed ports and/or input data objects.
        ///     The behavior is undefined if the supplied filename does not
        ///     match any defined ports or input objects.
        ///     </remarks>
        public static void ImportModel(String fileName)
        {
            Module1.ImportModelFile(null, fileName, 0x31);

            int result;
            result = NativeKernelBridge.setShadowSaved(true);
            if (result != 0)
                throw IntentError.CreateKernelException(result);

            return;
        }


        /// <summary>
        /// Import data from the given exchanged dataset into the indicated parent
        /// model part
        /// </summary>
        /// <param name="refChain">Ref chain defining the parent into which the
        ///      model is imported.</param>
        /// <param name="fileName">File name of the data set.</param>
        /// <param name="childName">Name of child to be updated. If 0, all available
        ///     data will be read into the parent model part.</param>
        public static void ImportModel(TokenIDList refChain, String fileName, TokenID childName)
        {
            TokenIDList retRefChain = null;

            retRefChain = TokenIDList.Canonicalize(refChain);

            Module1.ImportModelFile(retRefChain, fileName, (uint)(int)childName);
        }


        /// <summary>
        /// Import data from the given exchanged dataset into the indicated parent
        /// model part
        /// </summary>
        /// <param name="refChain">Ref chain defining the parent into which the
        ///      model is imported.</param>
        /// <param name="fileName">File name of the data set.</param>
        /// <param name="childName">Name of child to be updated. If empty,
        ///     all available data will be read into the parent model part.</param>
        public static void ImportModel(TokenIDList refChain, String fileName, String childName)
        {
            TokenID childNameTok = new TokenID(0);

            if (!string.IsNullOrEmpty(childName))
            {
                TokenID tok = new TokenID(childName);
                childNameTok = tok;
            }

            ImportModel(refChain, fileName, childNameTok);
        }


        /// <summary>
        /// Get all dynamic rules used to bind the given model part.
        /// </summary>
        /// <param name="partRefChain">The refchain of the model part.</param>
        /// <param name="includeDel">True to also return deleted dynamic
        ///     rules.</param>
        /// <returns>A TokenIDList of all dynamic rules.</returns>
        public static unsafe TokenIDList GetAllRules(TokenIDList partRefChain,
                [MarshalAs(UnmanagedType.U1)] bool includeDel)
        {
            TokenIDList rulesList = null;

            void* part = GetPart(partRefChain);

            rulesList = GetAllRules(part, includeDel);

            return rulesList;
        }


        /// <summary>
        /// Get all dynamic rules used to bind the given model part.
        /// </summary>
        /// <param name="part">The model part.</param>
        /// <param name="includeDel">True also return deleted dynamic rules.</param>
        /// <returns>A TokenIDList of all dynamic rules.</returns>
        private static unsafe TokenIDList GetAllRules(void* part, [MarshalAs(UnmanagedType.U1)] bool includeDel)
        {
            TokenIDList res = null;

            res = lowapi.partGetAllRules(part, includeDel);

            return res;
        }


        /// <summary>
        /// Get the refChain for the given model pointer in its current model.
        /// </summary>
        /// <param name="part">The model part pointer.</param>
        /// <returns>The model part refChain.</returns>
        internal static unsafe TokenIDList GetPartRefChain(void* part)
        {
            int result;
            TokenIDList originalRef, fullRef = null;

            originalRef = null;

            result = lowapi.refForPart(part, ref fullRef);

            if (result != 0)
                throw IntentError.CreateKernelException(result,
                    string.Format("Error getting refchain for part: {0}", Utils.Error_String(result)));

            originalRef = fullRef.FromRoot;

            return originalRef;
        }


        /// <summary>
        /// Get the cookie for the specified refChain.
        /// </summary>
        /// <param name="canonRef">The refChain.</param>
        /// <returns>The intent fpointer.</returns>
        public static unsafe IntPtr GetPartHandle(TokenIDList canonRef)
        {
            IntPtr handle;
            void *part = GetPart(canonRef);
            handle = new IntPtr(part);
            return handle;
        }


        /// <summary>
        /// Is the given rule bound?  Unbound rules will request a value to
        /// use for their first access.
        /// </summary>
        /// <param name="partRefChain">Ref chain for part to query.</param>
        /// <param name="ruleName">Name of rule to query.</param>
        /// <returns>True if rule is bound.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool SlotIsBound(TokenIDList partRefChain, string ruleName)
        {
            void* part = GetPartNoEval(partRefChain);

            if (part == null)
                return false;

            TokenID ruleToken = new TokenID(ruleName);
            return lowapi.isBound(part, (uint)(int)ruleToken);
        }


        /// <summary>
        /// Reset the given slot back to the unbound condition.
        /// </summary>
        /// <param name="partRefChain">RefChain to the part containing the slot to reset.</param>
        /// <param name="ruleName">Rule to unbind.</param>
        /// <exception cref="IntentKernelException">Error unbinding slot=rule refChain.</exception>
        public static unsafe void UnbindSlot(TokenIDList partRefChain, string ruleName)
        {
            int result;

            void *part = GetPart(partRefChain);

            TokenID ruleToken = new TokenID(ruleName);
            result = lowapi.partUnbindSlot(part, (uint)(int)ruleToken, true);

            if (result != 0)
                throw IntentError.CreateKernelException(result, String.Format("Error "
                    + "unbinding rule {0} in part {1}", ruleName, partRefChain.ToString()));
        }


        /// <summary>
        /// Request temporary suspension of the Unbind method.  Use this method
        /// to improve performance if you are calling commands that may unbind
        /// rules, but you want maintain the binding state.  It is important that
        /// you re-enable unbind when your command is complete.
        /// </summary>
        /// <exception cref="IntentKernelException">Kernel error unbinding rule.</exception>
        public static void SuspendModelerUnbind()
        {
            int result = NativeKernelBridge.setModelerUnbindingMode(true);

            if (result != 0)
                throw IntentError.CreateKernelException(result,
                    string.Format("Unable to set Unbind mode"));
        }


        /// <summary>
        /// Enable byte wise unbinding (default).
        /// In DFK the default is on.  This API is provided for efficiency and
        /// customer ability to cache valid states.  After
        /// disabling bytewise unbinding, if the command fails, you should reload
        /// the model from the initial state.   
        /// </summary>
        /// <exception cref="IntentKernelException">Kernel error unbinding rule.</exception>
        public static void EnableModelerUnbinding()
        {
            int result = NativeKernelBridge.setModelerUnbindingMode(false);

            if (result != 0)
                throw IntentError.CreateKernelException(result,
                    string.Format("Unable to set Unbind mode"));
        }


        /// <summary>
        /// Inquire byte wise unbinding mode.  Kernel default is enabled.
        /// Applications may wish to disable to inquire before executing
        /// custom commands and returning the pre mode after command completion
        /// to insure app unbinding occurs properly.
        /// </summary>
        /// <returns>True if modeler unbind mode is enabled; else False.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsModelerUnbindingEnabled()
        {
            return NativeKernelBridge.modelerUnbindingMode();
        }


        /// <summary>
        /// Get all rule tokens that depend on the given part slot.
        /// </summary>
        /// <param name="partRefChain">The ref chain to the part.</param>
        /// <param name="ruleName">The name of the rule.
        ///     The name is the object name including any file type extension.</param>
        /// <returns>A list of SlotInfo objects returned.</returns>
        /// <seealso cref="Autodesk.Intent.Kernel.SlotInfo"/>
        public static unsafe List<SlotInfo> GetSlotDependents(TokenIDList partRefChain,
                string ruleName)
        {
            int result;
            List<SlotInfo> depsList = null;
            SlotHashSet depTable = null;
            void *part = GetPart(partRefChain);
            TokenID ruleToken = new TokenID(ruleName);
            result = lowapi.partGetDependents(part, (uint)(int)ruleToken, ref depTable);
            if (result != 0)
                throw IntentError.CreateKernelException(result,
                    String.Format("Error getting dependents for rule {0} "
                        + "in part {1}: {2}", ruleName, partRefChain.ToString(),
                                Utils.Error_String(result)));

            depsList = loadDepsIntoArray(depTable);
            return depsList;
        }


        /// <summary>
        /// Get all rule tokens that this slot requires (non-pull).
        /// </summary>
        /// <param name="partRefChain">The ref chain to the part.</param>
        /// <param name="ruleName">The name of the rule.
        ///     The name is the object name including any file type extension.</param>
        /// <returns>A list of SlotInfo objects returned.</returns>
        public static unsafe List<SlotInfo> GetSlotDependencies(TokenIDList partRefChain,
                string ruleName)
        {
            int result;
            List<SlotInfo> depsList = null;
            SlotHashSet depTable = null;
            void *part = GetPart(partRefChain);
            TokenID ruleToken = new TokenID(ruleName);
            result = lowapi.partGetDependencies(part, (uint)(int)ruleToken, ref depTable);
            if (result != 0)
                throw IntentError.CreateKernelException(result,
                    String.Format("Error getting dependencies for rule {0} "
                        + "in part {1}: {2}", ruleName, partRefChain.ToString(),
                                Utils.Error_String(result)));

            depsList = loadDepsIntoArray(depTable);
            return depsList;
        }


        /// <summary>
        /// Get the current rule for the model part identified by refChain.
        /// </summary>
        /// <param name="refChain">The refchain of the object pointer.</param>
        /// <returns>A TokenID</returns>
        public static unsafe TokenID GetPartRule(TokenIDList refChain)
        {
            TokenID res;
            uint tok;
            void *part = GetPart(refChain);

            tok = lowapi.partRule(part);
            res = new TokenID((int)tok);
            return res;
        }


        /// <summary>
        /// Returns just the rule using api call partGetRule with just the
        /// rule and no math info.
        /// </summary>
        /// <param name="refChain">The vertical ref chain to the model geom</param>
        /// <param name="ruleName">The name of the rule that you wish to get the 
        ///      formula for.The name is the object name
        ///      including any file type extension.</param>
        /// <returns></returns>
        public static String GetRuleFormula(TokenIDList refChain, string ruleName)
        {
            RuleInfo ruleInfo = null;
            ruleInfo = GetPartRuleInfo(refChain, new TokenID(ruleName));

            string ruleFormula = null;
            char [] delimiter;
            RuleKind partRuleKind = ruleInfo.Kind;
            switch (partRuleKind)
            {
                case RuleKind.Computed:
                    ruleFormula = ruleInfo.Formula;
                    delimiter = new char[2];
                    delimiter[0] = ';';
                    delimiter[1] = ',';
                    return ruleFormula.Trim().TrimEnd(delimiter);

                case RuleKind.Child:
                    // search the parameter list for subName.
                    List<Parameter> parameters = ruleInfo.Parameters;
                    foreach (Parameter rp in parameters)
                        if (rp.Name == ruleName)
                        {
                            ruleFormula = rp.Formula;
                            delimiter = new char[2];
                            delimiter[0] = ';';
                            delimiter[1] = ',';
                            return ruleFormula.Trim().TrimEnd(delimiter);
                        }
                    break;

                case RuleKind.Binding:
                case RuleKind.Missing:
                default:
                    break;
            }
            return null;
        }


        /// <summary>
        /// Install dynamic rules into the given part.
        /// </summary>
        /// <param name="refChain">Part receiving the rules.</param>
        /// <param name="rulesSource">Source text containing the dynamic rules.</param>
        public static unsafe void SetDynamicRules(TokenIDList refChain, String rulesSource)
        {
            int result;
            void *part = GetPart(refChain);
            result = NativeKernelBridge.loadDynamicRules(part, rulesSource);
            if (result != 0)
            {
                throw IntentError.CreateKernelException(result);
            }
        }


        /// <summary>
        /// DeleteDynamicRule each time this method is called, we can delete one rule
        /// from some other dynamic shadow under the applicable design.
        /// </summary>
        /// <remarks> If the modeler has been unbound, this will mark the binding stale and release
        /// any upstream bindings dependent upon this rule.  However, dependent
        /// local bindings will remain valid allowing dependency invalidation handlers
        /// to receive appropriate notification on the next model evaluation.
        /// If modeler unbind mode is disabled, always unbind the modeler after
        /// calling this method.
        /// </remarks>
        /// <param name="refChain">The refchain to the dynamic rule.</param>
        /// <param name="ruleName">The name of the rule.</param>
        /// <exception cref="IntentKernelException">Kernel error deleting
        /// dynamic rule.</exception>
        public static unsafe void DeleteDynamicRule(TokenIDList refChain, String ruleName)
        {
            int res;
            TokenIDList currentRefChain, rootTargetRefChain = null;
            TokenID ruleToken;
            uint ruleTok;
            void *part = GetPart(refChain);
            ruleToken = new TokenID(ruleName);
            ruleTok = (uint)(int)ruleToken;

            // If modeler unbind mode is disabled, do not break the binding state with this operation.
            // Since kernel rule invalidation will not result from this APIs call,
            // an unbind will be requested when the EventProcessing object goes out of scope.
            // This request will be ignored if we are in bytewise unbind.
            using (new EventProcessing(part, !IsModelerUnbindingEnabled()))
            {
                int result = lowapi.shadowRefForPart(part, ref rootTargetRefChain);
                if (result != 0)
                {
                    throw IntentError.CreateKernelException(result);
                }
                ruleToken = new TokenID((int)ruleTok);
                currentRefChain = rootTargetRefChain + ruleToken;
                res = lowapi.cacheClearKey(currentRefChain);

                if (res != 0)
                {
                    
                    throw IntentError.CreateKernelException(res);
                }
            }
        }


        /// <summary>
        /// Removes all dynamic rules for the object identified by the referece chain.
        /// </summary>
        /// <remarks>If the modeler has been unbound, this will mark the binding stale and release
        /// any upstream bindings dependent upon this rule.  However, dependent
        /// local bindings will remain valid allowing dependency invalidation handlers
        /// to receive appropriate notification on the next model evaluation.
        /// If modeler unbind mode is disabled, always unbind the modeler after
        /// calling this method.
        /// </remarks>
        /// <param name="refChain">The canonical ref chain identifying the part.</param>
        /// <exception cref="IntentKernelException">Error deleting dynamic rules.</exception>
        public static unsafe void DeleteAllDynamicRules(TokenIDList refChain)
        {
            int res;
            void *part = GetPart(refChain);

            //Delete rules and start new shadow levels
            res = lowapi.cacheClearSubtree(part);
            if (res != 0)
            {
                throw IntentError.CreateKernelException(res,
                    "DeleteAllDynamicRules: Error deleting dynamic rules from subtree.");
            }
        }

        #endregion



        #region Text support


        /// <summary>
        /// Get localized strings from the design.
        /// </summary>
        /// <param name="libraryName">Name of the library.</param>
        /// <param name="rawValue">Raw value to be resolved.</param>
        /// <returns>Resource strings as a string.</returns>
        public static string GetLocalizedValue(String libraryName, String rawValue)
        {
            string value = null;
            LibraryResources libResources = null;

            value = rawValue;
            if (!LibraryResources.StringContainsResourceReference(value))
                return value;

            // Get the text service instance for this library and use it.
            libResources = LibraryResources.GetLibraryResources(libraryName);
            if (libResources != null)
            {
                value = libResources.ResolveResourceReferences(value);
            }

            return value;
        }


        #endregion


        #region Undo

        /// <summary>
        /// Clear all undo information.
        /// </summary>
        public static void ClearUndoHistory()
        {
            UndoActions.undoReset();
        }


        /// <summary>
        /// Ends an undo-operation group
        /// </summary>
        public static void EndUndoGroup()
        {
            UndoActions.undoEndGroup(true);
        }


        /// <summary>
        /// Aborts an undo-operation group.
        /// </summary>
        public static void Abort()
        {
            if(UndoGroupUserIsOpen)
                UndoActions.undoAbort();			
            else	// ..no open undo-group
                throw new Autodesk.Intent.KernelException(1000);
        }


        /// <summary>
        /// Undoes the latest undo-operation(s).
        /// </summary>
        public static void Undo(int levels)
        {
            int result = UndoActions.undo(levels);
            if ((result == 1001) ||
                (result == 1002))
            {
                // ignore stack empty condition
            }
            else if ( (result != 0) &&
                      (result != 1000) )
            {
                throw new Autodesk.Intent.KernelException(result);
            }
        }


        /// <summary>
        /// Restores the latest undone operation(s).
        /// </summary>
        public static void Redo(int levels)
        {
            int result = UndoActions.undoRedo(levels);
            if ((result == 1001) ||
                (result == 1002))
            {
                // ignore stack empty condition
            }
            else if ( (result != 0) &&
                      (result != 1000) )
            {
                throw new Autodesk.Intent.KernelException(result);
            }
        }


        /// <summary>
        /// Get/Set the total number (undo/redo) of allowable undo- or redo-operations.
        /// </summary>
        public static int UndoManagerCapacity
        {
            get // UndoManagerCapacity
            {
                return UndoActions.undoHistorySize();
            }
            
            set // UndoManagerCapacity
            {
                UndoActions.setUndoHistorySize(value);
            }
        }


        /// <summary>
        /// The current levels of nesting in undo groups.
        /// </summary>
        public static int UndoGroupLevel
        {
            get // UndoGroupLevel
            {
                if (UndoGroupUserIsOpen)
                    return UndoActions.undoGroupLevel();
                else // no open undo group
                    throw new Autodesk.Intent.KernelException(1000);
            }
        }


        /// <summary>
        /// Get the ID of the undo-operation to retrieve from the undo-stack.
        /// </summary>
        public static int TransactionID
        {
            get // TransactionID
            {
                if (UndoGroupUserIsOpen)
                    return UndoActions.undoTransactionID();
                else // no open undo group
                    throw new Autodesk.Intent.KernelException(1000);
            }
        }


        /// <summary>
        /// String describing the active undo-operation.
        /// </summary>
        public static string GroupName
        {
            get // GroupName
            {
                if (UndoGroupUserIsOpen)
                    return UndoActions.undoTransactionName();
                else	// ..no open undo-group
                    throw new Autodesk.Intent.KernelException(1000);
            }
        }


        /// <summary>
        /// Number of operation groups that comprise active undo-operation.
        /// </summary>
        public static int UndoGroupOpCount
        {
            get // UndoGroupOpCount
            {
                if (UndoGroupUserIsOpen)
                    return UndoActions.undoGroupOpCount();
                else	// ..no open undo-group
                    throw new Autodesk.Intent.KernelException(1000);
            }
        }


        /// <summary>
        /// Flags support of nested undo-operations.  
        /// </summary>
        public static bool UndoSupportsNesting
        {
            get
            {
                if (UndoActions.undoSupportsNesting())
                    return true;
                else
                    return false;
            }
            
            [param: MarshalAs(UnmanagedType.U1)]
            set // UndoSupportsNesting
            {
                UndoActions.undoSupportsNesting(value);
            }
        }


        /// <summary>
        /// Flags the open state of the undo-group by the System.
        /// </summary>
        public static bool UndoGroupSystemIsOpen
        {
            get
            {
                if (UndoActions.undoGroupIsOpen(2))
                    return true;
                else
                    return false;
            }
        }


        /// <summary>
        /// Flags the open state of the undo-group by the user.  
        /// </summary>
        public static bool UndoGroupUserIsOpen
        {
            get
            {
                CUndoStack undoStack = null;
                undoStack = CUndoStack.g_undoStack;
                if((undoStack.topGroup() != null) && (undoStack.topGroup().IsOpen))
                    return true;
                else
                    return false;
            }
        }


        /// <summary>
        /// Debug information about undo/redo history.
        /// </summary>
        public static string UndoStatus
        {
            get // UndoStatus
            {
                return UndoActions.undoInfo();
            }
        }


        /// <summary>
        /// Gets the undo names from the specified stack.
        /// </summary>
        /// <param name="stack">The stack to get the undo names from.</param>
        /// <returns>A list of strings.</returns>
        private static List<string> GetUndoGroupNames(CUndoStack stack)
        {
            CUndoGroup group = null;
            List<string> undoOrRedoGroupNames = null;
            string groupName = null;
            int i;
            undoOrRedoGroupNames = new List<string>();
            for (i = 0; i < stack.size(); i++)
            {
                group = stack.At(i);
                if (group != null)
                {
                    groupName = group.GroupName;
                    if (group.IsOpen) 
                        groupName = "[" + groupName + "]";
                    undoOrRedoGroupNames.Add(groupName);
                }
            }
            return undoOrRedoGroupNames;
        }


        /// <summary>
        /// Gets the undo-group names from the undo-stack.  
        /// </summary>
        /// <returns>A list of strings.</returns>
        public static List<string> GetUndoGroupNames()
        {
            CUndoStack undoStack = null;
            undoStack = CUndoStack.g_undoStack;
            List<string> undoGroupNames = GetUndoGroupNames(undoStack); 
            
            return undoGroupNames ;
        }


        /// <summary>
        /// Gets the undo-group name from the redo-stack.  
        /// </summary>
        /// <returns>A list of strings.</returns>
        public static List<string> GetRedoGroupNames()
        {
            CUndoStack undoStack = null;
            undoStack = CUndoStack.g_redoStack;
            List<string> redoGroupNames = GetUndoGroupNames(undoStack);
            
            return redoGroupNames ;
        }


        /// <summary>
        /// Gets the undo-group IDs from the specified stack.
        /// </summary>
        /// <returns>A list of ints.</returns>
        private static List<int> GetUndoGroupIDs(CUndoStack stack)
        {
            CUndoGroup group = null;
            List<int> undoOrRedoGroupIDs = null;
            int i;
            undoOrRedoGroupIDs = new List<int>();
            for (i = 0; i < stack.size(); i++)
            {
                group = stack.At(i);
                if (group != null)
                {
                    if(group.IsOpen)
                        undoOrRedoGroupIDs.Add(group.ID);
                    else
                        undoOrRedoGroupIDs.Add(-(group.ID));
                }
            }
            return undoOrRedoGroupIDs ;
        }


        /// <summary>
        /// Gets the undo-group ID from the undo-stack.  
        /// </summary>
        /// <returns>A list of ints</returns>
        public static List<int> GetUndoGroupIDs()
        {
            CUndoStack undoStack = null;
            undoStack = CUndoStack.g_undoStack;
            List<int> undoGroupIDs = GetUndoGroupIDs(undoStack); 
            
            return undoGroupIDs ;
        }


        /// <summary>
        /// Gets the undo-group ID from the redo-stack.  
        /// </summary>
        /// <returns>A list of ints</returns>
        public static List<int> GetRedoGroupIDs()
        {
            CUndoStack undoStack = null;
            undoStack = CUndoStack.g_redoStack;
            List<int> redoGroupIDs = GetUndoGroupIDs(undoStack);
            
            return redoGroupIDs ;
        }

        #endregion


        #region FUNCTIONS

        /// <summary>
        /// Query function presence within Intent.
        /// </summary>
        /// <param name="functionName">The function name to query.</param>
        /// <returns>True if the function exist, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool HasFunction(string functionName)
        {
            return Utils.Has(functionName, 50u);
        }


        /// <summary>
        /// Get all loaded functions.
        /// </summary>
        /// <returns>All functions in a List.</returns>
        public static unsafe List<string> AllFunctionNames()
        {
            int i;
            char** ppEntry = NativeKernelBridge.getAllFunctions();
            List<string> res = null;

            res = new List<string>(32);
            if (ppEntry != null)
            {
                for (i = 0; ppEntry[i] != null; i++)
                    res.Add(new string(ppEntry[i]));
            }

            Module1.freeStrings(ppEntry);
            return res;
        }


        /// <summary>
        /// Return the return type of the given function.
        /// </summary>
        /// <param name="functionName">The function name to query.</param>
        /// <returns>The return type.</returns>
        public static unsafe DataType FunctionReturnType(string functionName)
        {
            FunObj* fun = GetFunction(functionName);
            return Intent.Kernel.Conversion.ConvertDataType(fun->retType);
        }


        /// <summary>
        /// Set this function to dirty or not.
        /// </summary>
        /// <param name="functionName">The function name to be set.</param>
        /// <param name="isModified">True if the function is modified.</param>
        public static unsafe void FunctionIsModified(string functionName,
                [MarshalAs(UnmanagedType.U1)] bool isModified)
        {
            FunObj* function = GetFunction(functionName);
            int modCount = isModified ? NativeKernelBridge.funModificationCount(function) + 1 : 0;
            NativeKernelBridge.funSetModificationCount(function, modCount);
        }


        /// <summary>
        /// Is this function dirty?
        /// </summary>
        /// <param name="functionName">The function name to query</param>
        /// <returns>True if the function has unsaved changes, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool FunctionIsModified(string functionName)
        {
            return Module1.FunctionIsModified(functionName, &NativeKernelBridge.hasFunction,
                               &NativeKernelBridge.funModificationCount, &GetFunction);
        }


        /// <summary>
        /// Test if a function's source file is protected, hence, not
        /// generally editable.
        /// </summary>
        /// <param name="functionName">The function name to query</param>
        /// <returns>True if locked, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool FunctionIsLocked(string functionName)
        {
            return Module1.FunctionIsLocked(functionName, &NativeKernelBridge.hasFunction,
                               &NativeKernelBridge.scannerGetFunctionIsLocked, &GetFunction, &NativeKernelBridge.funLock);
        }


        /// <summary>
        /// Return the name and types of this function's arguments.
        /// </summary>
        /// <param name="functionName">The function name.</param>
        /// <returns>A list of method function arguments.</returns>
        public static unsafe List<MethodFunctionArgument> FunctionArguments(string functionName)
        {
            List<MethodFunctionArgument> args;
            FunObj* function = GetFunction(functionName);
            args = MethodFunctionArgument.ExtractFunctionArguments(function);
            return args;
        }


        /// <summary>
        /// Query on the validity of a registered function.
        /// Return the status of the function object
        /// OK if expected state else error pertaining to the name of the function
        /// required.
        /// </summary>
        public static DFKStatus GetFunctionStatus(string functionName)
        {
            bool validFlag;
            TokenID funNameTid = new TokenID(functionName);
            validFlag = NativeKernelBridge.funIsValid((uint)(int)funNameTid);

            if (!validFlag)
                return DFKStatus.Error;
            else
                return DFKStatus.OK;
        }


        /// <summary>
        /// Rename a function.
        /// </summary>
        /// <param name="functionName">Function name.
        ///     The name is the object name including any file type extension.</param>
        /// <param name="newName">New function name.
        ///     The name is the object name including any file type extension.</param>
        public static unsafe void RenameFunction(string functionName, string newName)
        {
            FunObj* function = GetFunction(functionName);
        }


        /// <summary>
        /// Update function's source file, if modified.
        /// </summary>
        /// <param name="functionName"></param>
        public static unsafe void SaveFunction(string functionName)
        {
            int res;

            TokenID funName = new TokenID(functionName);
            FunObj *function = GetFunction(functionName);
            res = NativeKernelBridge.saveFunction(*(uint*)function);
            if(res != 0)
            {
                if(res == EngineError.FileError)
                    throw new IOException(Utils.Error_String(res));
                else
                  throw IntentError.CreateKernelException(res);
            }
        }


        /// <summary>
        /// Get the full load path of the given function, typically a source
        /// file, now; but later could be an operator library or other
        /// indicator of how to load the function.
        /// </summary>
        /// <param name="functionName">The function name to query</param>
        /// <returns>The load path.</returns>
        /// <seealso cref="DFKWrapper.GetDesignLoadPath"/>
        public static unsafe String LoadPathOfFunction(string functionName)
        {
            string res = Module1.LoadPathOfFunction(functionName, &NativeKernelBridge.hasFunction,
                                     &NativeKernelBridge.scannerGetFunctionLoadPath, &NativeKernelBridge.getFunction, &NativeKernelBridge.funLoadPath);
            return res;
        }

        #region Private Methods

        /// <summary>
        /// Get across the DLL back end to get the function from Intent and return it to
        /// the callers.
        /// </summary>
        /// <param name="functionName">The function name to query</param>
        /// <returns>A pointer to a function object.</returns>
        private static unsafe FunObj* GetFunction(string functionName)
        {
            FunObj* function = Module1.AcquireFunction( functionName, &Module1.GetFunction_,
                                            "Error_NoSuchFunction",
                                            EngineError.NoSuchFunction);
            return function;
        }

        #endregion
        #endregion


    }
}
