namespace Autodesk.Intent.Kernel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Runtime.InteropServices;

    /// <summary>
    /// library::kernel wrapper members for libraries, design and function
    /// sources, parts, evaluation and the command line tools.
    /// </summary>
    public static partial class DFKWrapper
    {
        #region Session

        /// <summary>
        /// Check the key a host passes to start an Intent session.
        /// </summary>
        /// <param name="key">The session key.</param>
        /// <returns>True if the key is valid.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool IsValidIntentSessionString(string key)
        {
            // No session key is made for this build, so every key is refused.
            return false;
        }

        #endregion


        #region Libraries

        /// <summary>
        /// Define a library stored as source files in a directory.
        /// </summary>
        public static void CreateTextLibrary(string libraryName, string prettyName, string location,
                [MarshalAs(UnmanagedType.U1)] bool isLocked, [MarshalAs(UnmanagedType.U1)] bool isSystem,
                string resourceAssembly, string resourceCollection)
        {
            CreateLibrary(libraryName, prettyName, "TextFile", new string[] { location },
                          isLocked, isSystem, resourceAssembly, resourceCollection);
        }


        /// <summary>
        /// Define a library of the given registered type, created from its arguments.
        /// </summary>
        public static unsafe void CreateLibrary(string libraryName, string prettyName, string libraryType,
                string[] createArgs, [MarshalAs(UnmanagedType.U1)] bool isLocked,
                [MarshalAs(UnmanagedType.U1)] bool isSystem, string resourceAssembly, string resourceCollection)
        {
            char** args = (char**)NativeKernelBridge.calloc(createArgs.Length + 1, (uint)sizeof(char*));
            for (int i = 0; i < createArgs.Length; i++)
                args[i] = NativeKernelBridge.StrDup(createArgs[i]);

            char* lib = NativeKernelBridge.StrDup(libraryName);
            char* pretty = NativeKernelBridge.StrDup(prettyName);
            char* type = NativeKernelBridge.StrDup(libraryType);
            char* resAssembly = NativeKernelBridge.StrDup(resourceAssembly);
            char* resCollection = NativeKernelBridge.StrDup(resourceCollection);
            int result = Module1.dfk_createLibrary(lib, pretty, type, args, isLocked, isSystem,
                                                   resAssembly, resCollection);
            Module1.freeStrings(args);
            NativeKernelBridge.free(lib);
            NativeKernelBridge.free(pretty);
            NativeKernelBridge.free(type);
            NativeKernelBridge.free(resAssembly);
            NativeKernelBridge.free(resCollection);
            if (result != 0)
                throw IntentError.CreateKernelException(result);
        }


        /// <summary>
        /// Add a library to the search path, before the standard libraries.
        /// </summary>
        public static unsafe void AddLibrarySearchPath(string libraryName)
        {
            LibraryCall(libraryName, &NativeKernelBridge.addLibraryToPath);
        }


        /// <summary>
        /// Delete a library definition.
        /// </summary>
        public static unsafe void DeleteLibrary(string libraryName)
        {
            LibraryCall(libraryName, &NativeKernelBridge.deleteLibrary);
        }


        /// <summary>
        /// Find the designs and functions added to a library's storage since it was read.
        /// </summary>
        public static unsafe void RescanLibrary(string libraryName)
        {
            LibraryCall(libraryName, &NativeKernelBridge.rescanLibrary);
        }


        /// <summary>
        /// The display name of a library.
        /// </summary>
        public static unsafe string LibraryPrettyName(string libraryName)
        {
            return LibraryString(libraryName, &NativeKernelBridge.libraryPrettyName);
        }


        /// <summary>
        /// The storage location of a library.
        /// </summary>
        public static unsafe string LibraryLocation(string libraryName)
        {
            return LibraryString(libraryName, &NativeKernelBridge.libraryLocationDescription);
        }


        /// <summary>
        /// The product a library is defined for.
        /// </summary>
        public static unsafe string LibraryProduct(string libraryName)
        {
            return LibraryString(libraryName, &NativeKernelBridge.libraryDefinedForProduct);
        }


        /// <summary>
        /// The help id of a library.
        /// </summary>
        public static unsafe string LibraryHelpId(string libraryName)
        {
            return LibraryString(libraryName, &NativeKernelBridge.libraryHelpId);
        }


        /// <summary>
        /// The assembly holding a library's resource strings.
        /// </summary>
        public static unsafe string LibraryResourceAssembly(string libraryName)
        {
            return LibraryString(libraryName, &NativeKernelBridge.libraryResourceAssembly);
        }


        /// <summary>
        /// The name of a library's resource string collection.
        /// </summary>
        public static unsafe string LibraryResourceCollection(string libraryName)
        {
            return LibraryString(libraryName, &NativeKernelBridge.libraryResourceCollection);
        }


        /// <summary>
        /// Is the library locked against changes?
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool LibraryIsLocked(string libraryName)
        {
            return LibraryFlag(libraryName, &NativeKernelBridge.libraryIsLocked);
        }


        /// <summary>
        /// Is the library a system library?
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool LibraryIsSystem(string libraryName)
        {
            return LibraryFlag(libraryName, &NativeKernelBridge.libraryIsSystem);
        }


        /// <summary>
        /// Is the library defined for all users?
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool LibraryDefinedForAllUsers(string libraryName)
        {
            return LibraryFlag(libraryName, &NativeKernelBridge.libraryDefinedForAllUsers);
        }


        /// <summary>
        /// Is the library defined for a product?
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool LibraryDefinedForProduct(string libraryName)
        {
            return !string.IsNullOrEmpty(LibraryProduct(libraryName));
        }


        /// <summary>
        /// Is the library in the search path?
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool LibraryIsInSearchPath(string libraryName)
        {
            char* lib = NativeKernelBridge.StrDup(libraryName);
            bool inPath = NativeKernelBridge.isLibraryInPath(lib);
            NativeKernelBridge.free(lib);
            return inPath;
        }


        /// <summary>
        /// The names of all designs in a library, active or not.
        /// </summary>
        public static unsafe List<string> AllDesignNames(string libraryName)
        {
            return LibraryNames(libraryName, 9u, &NativeKernelBridge.libraryGetAllNames);
        }


        /// <summary>
        /// The names of the active designs in a library.
        /// </summary>
        public static unsafe List<string> ActiveDesignNames(string libraryName)
        {
            return LibraryNames(libraryName, 9u, &NativeKernelBridge.libraryGetActiveNames);
        }


        /// <summary>
        /// The names of a library's designs that have parts in the model.
        /// </summary>
        public static unsafe List<string> InstantiatedDesignNames(string libraryName)
        {
            char** names = null;
            char* lib = NativeKernelBridge.StrDup(libraryName);
            int result = NativeKernelBridge.libraryGetInstantiatedDesigns(lib, &names);
            NativeKernelBridge.free(lib);
            return StringList(result, names);
        }


        /// <summary>
        /// The names of all functions in a library, active or not.
        /// </summary>
        public static unsafe List<string> AllFunctionNames(string libraryName)
        {
            return LibraryNames(libraryName, 50u, &NativeKernelBridge.libraryGetAllNames);
        }


        /// <summary>
        /// The names of the active functions in a library.
        /// </summary>
        public static unsafe List<string> ActiveFunctionNames(string libraryName)
        {
            return LibraryNames(libraryName, 50u, &NativeKernelBridge.libraryGetActiveNames);
        }


        /// <summary>
        /// Create a design with the given mixins in a library.
        /// </summary>
        public static unsafe void AddDesign(string libraryName, string designName, string[] mixins)
        {
            int result;
            uint designTok = Utils.GetToken(designName);
            uint[] mixinToks = new uint[mixins.Length + 1];
            for (int i = 0; i < mixins.Length; i++)
                mixinToks[i] = Utils.GetToken(mixins[i]);

            fixed (uint* pMixins = mixinToks)
                result = NativeKernelBridge.addDesign(designTok, mixins.Length, pMixins);

            char* lib = NativeKernelBridge.StrDup(libraryName);
            if (result == 0)
                result = NativeKernelBridge.addDesignToLibrary(designTok, lib);
            NativeKernelBridge.free(lib);
            if (result != 0)
                throw IntentError.CreateKernelException(result);
        }


        /// <summary>
        /// Move a function to a library.
        /// </summary>
        public static unsafe void SetFunctionLibrary(string functionName, string libraryName)
        {
            char* lib = NativeKernelBridge.StrDup(libraryName);
            int result = NativeKernelBridge.addFunctionToLibrary(Utils.GetToken(functionName), lib);
            NativeKernelBridge.free(lib);
            if (result != 0)
                throw IntentError.CreateKernelException(result);
        }

        #endregion


        #region Designs

        /// <summary>
        /// Is the design compiled and usable?
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool DesignIsValid(string designName)
        {
            return NativeKernelBridge.desIsValid(Utils.GetToken(designName));
        }


        /// <summary>
        /// Has the design already failed to compile?
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool DesignIsKnownInvalid(string designName)
        {
            return Module1.dfk_isKnownInvalid(Utils.GetToken(designName), 9u);
        }


        /// <summary>
        /// Does the design have unsaved changes?
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool DesignIsModified(string designName)
        {
            if (!NativeKernelBridge.hasDesign(Utils.GetToken(designName)))
                return false;
            return NativeKernelBridge.desModificationCount(GetDesign(designName)) != 0;
        }


        /// <summary>
        /// Test if a design's source file is protected, hence, not
        /// generally editable.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool DesignIsLocked(string designName)
        {
            uint designTok = Utils.GetToken(designName);
            if (NativeKernelBridge.hasDesign(designTok))
                return NativeKernelBridge.desLock(GetDesign(designName)) != 0;

            // Not loaded: the scanned library entry knows.
            bool isLocked = false;
            int result = NativeKernelBridge.scannerGetDesignIsLocked(designTok, &isLocked);
            if (result != 0)
                throw IntentError.CreateKernelException(result);
            return isLocked;
        }


        /// <summary>
        /// The source of the design as it is compiled now.
        /// </summary>
        public static unsafe string GetDesignSource(string designName)
        {
            iSTRING source = new iSTRING();
            int result = NativeKernelBridge.desWriteToString(GetDesign(designName), &source, false);
            return FromIString(result, &source);
        }


        /// <summary>
        /// The source of the design as it is stored in its library.
        /// </summary>
        public static unsafe string SourceFromStorage(string designName)
        {
            iSTRING source = new iSTRING();
            int result = NativeKernelBridge.forceGetDesign(Utils.GetToken(designName), &source);
            return FromIString(result, &source);
        }


        /// <summary>
        /// Get the full load path of the given design.
        /// </summary>
        /// <seealso cref="DFKWrapper.LoadPathOfFunction"/>
        public static unsafe string LoadPathOfDesign(string designName)
        {
            uint designTok = Utils.GetToken(designName);
            if (NativeKernelBridge.hasDesign(designTok))
                return new string(NativeKernelBridge.desLoadPath(GetDesign(designName)));

            iSTRING path = new iSTRING();
            int result = NativeKernelBridge.scannerGetDesignLoadPath(designTok, &path);
            return FromIString(result, &path);
        }


        /// <summary>
        /// The rule categories of the design, in display order.
        /// </summary>
        public static unsafe string[] GetDesignCategoryOrder(string designName)
        {
            char** categories = null;
            // No category is forced to the start or the end.
            int result = NativeKernelBridge.desGetCategoryOrder(GetDesign(designName), null, null, &categories);
            return StringList(result, categories).ToArray();
        }


        /// <summary>
        /// The name of the library holding the design.
        /// </summary>
        public static string LibraryOfDesign(string designName)
        {
            return LibraryFor(designName, 9u);
        }


        /// <summary>
        /// Write the given source to the design's storage, even if it does not compile.
        /// </summary>
        public static unsafe void ForceSaveDesign(string designName, string source)
        {
            iSTRING src = new iSTRING();
            ToIString(&src, source);
            int result = NativeKernelBridge.forceSaveDesign(Utils.GetToken(designName), &src);
            iSTRING.Destroy(&src);
            if (result != 0)
                throw IntentError.CreateKernelException(result);
        }


        /// <summary>
        /// Replace the design by the given source.
        /// </summary>
        /// <returns>What changed in the design.</returns>
        public static unsafe DfUpdate RevertDesignFromString(string source, string designName)
        {
            uint changes = 0;
            iSTRING src = new iSTRING();
            ToIString(&src, source);
            int result = NativeKernelBridge.updateFromString(&src, &changes, Utils.GetToken(designName));
            iSTRING.Destroy(&src);
            if (result != 0)
            {
                NativeKernelBridge.throwLastIntentException();
                throw IntentError.CreateKernelException(result);
            }

            Module1.RefreshDesign(GetDesign(designName));
            return (DfUpdate)changes;
        }


        /// <summary>
        /// Compile one rule into a design.
        /// </summary>
        public static unsafe void CompileRule(string designName, string ruleName, string ruleSource)
        {
            char* rule = NativeKernelBridge.StrDup(ruleSource);
            int result = NativeKernelBridge.compile_rule(Utils.GetToken(designName),
                                                         Utils.GetToken(ruleName), rule);
            NativeKernelBridge.free(rule);
            if (result != 0)
                throw IntentError.CreateKernelException(result);
        }


        /// <summary>
        /// Delete a design, and its stored source in the library if asked.
        /// </summary>
        public static unsafe void DeleteDesign(string designName, string libraryName,
                [MarshalAs(UnmanagedType.U1)] bool deleteStorage)
        {
            DeleteDesign(designName);
            if (deleteStorage)
            {
                char* lib = NativeKernelBridge.StrDup(libraryName);
                int result = NativeKernelBridge.removeDesignFromLibrary(Utils.GetToken(designName), lib);
                NativeKernelBridge.free(lib);
                if (result != 0)
                    throw IntentError.CreateKernelException(result);
            }
        }

        #endregion


        #region FUNCTIONS

        /// <summary>
        /// Is the function compiled and usable?
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool FunctionIsValid(string functionName)
        {
            return NativeKernelBridge.funIsValid(Utils.GetToken(functionName));
        }


        /// <summary>
        /// Has the function already failed to compile?
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool FunctionIsKnownInvalid(string functionName)
        {
            return Module1.dfk_isKnownInvalid(Utils.GetToken(functionName), 50u);
        }


        /// <summary>
        /// The name of the library holding the function.
        /// </summary>
        public static string FunctionLibraryName(string functionName)
        {
            return LibraryFor(functionName, 50u);
        }


        /// <summary>
        /// The source of the function as it is compiled now.
        /// </summary>
        public static unsafe string FunctionSource(string functionName)
        {
            iSTRING source = new iSTRING();
            int result = Module1.dfk_funWriteToString(GetFunction(functionName), &source);
            return FromIString(result, &source);
        }


        /// <summary>
        /// The source of the function as it is stored in its library.
        /// </summary>
        public static unsafe string FunctionSourceFromStorage(string functionName)
        {
            iSTRING source = new iSTRING();
            int result = NativeKernelBridge.forceGetFunction(Utils.GetToken(functionName), &source);
            return FromIString(result, &source);
        }


        /// <summary>
        /// Reload a function from file, or load it the first time.
        /// </summary>
        public static unsafe void ReloadFunction(string functionName)
        {
            int res;
            uint funTok = Utils.GetToken(functionName);
            if (NativeKernelBridge.hasFunction(funTok) == 0)
            {
                FunObj* function = null;
                res = NativeKernelBridge.getFunction(funTok, &function);
            }
            else
            {
                res = NativeKernelBridge.revertFunction(funTok);
            }
            if (res != 0)
                throw IntentError.CreateKernelException(res);
        }


        /// <summary>
        /// Get the table of name-value annotation pairs of the given function.
        /// </summary>
        public static unsafe NameValueCollection FunctionAnnotations(string functionName)
        {
            uint funTok = Utils.GetToken(functionName);
            if (NativeKernelBridge.hasFunction(funTok) == 0)
            {
                IDictionary<uint, string> table = null;
                int res = NativeKernelBridge.scannerGetFunctionAnnotations(funTok, ref table);
                return AnnotationsFromTable(res, table);
            }

            char** keysAndValues = null;
            int nKeys = 0;
            int result = NativeKernelBridge.funcGetAllAnnotations(GetFunction(functionName), &keysAndValues, &nKeys);
            return AnnotationsFromStrings(result, keysAndValues, nKeys);
        }


        /// <summary>
        /// Write the given source to the function's storage, even if it does not compile.
        /// </summary>
        public static unsafe void ForceSaveFunction(string functionName, string source)
        {
            iSTRING src = new iSTRING();
            ToIString(&src, source);
            int result = NativeKernelBridge.forceSaveFunction(Utils.GetToken(functionName), &src);
            iSTRING.Destroy(&src);
            if (result != 0)
                throw IntentError.CreateKernelException(result);
        }


        /// <summary>
        /// Replace the function by the given source.
        /// </summary>
        public static unsafe void RevertFunctionFromString(string functionName, string source)
        {
            iSTRING src = new iSTRING();
            ToIString(&src, source);
            int result = NativeKernelBridge.revertFunctionFromString(Utils.GetToken(functionName), &src);
            iSTRING.Destroy(&src);
            if (result != 0)
            {
                NativeKernelBridge.throwLastIntentException();
                throw IntentError.CreateKernelException(result);
            }
        }


        /// <summary>
        /// Delete a function, and its stored source in the library if asked.
        /// </summary>
        public static unsafe void DeleteFunction(string functionName, string libraryName,
                [MarshalAs(UnmanagedType.U1)] bool deleteStorage)
        {
            uint funTok = Utils.GetToken(functionName);
            int result = NativeKernelBridge.deleteFunction(funTok, default(DeleteFlags));
            if (result == 0 && deleteStorage)
            {
                char* lib = NativeKernelBridge.StrDup(libraryName);
                result = NativeKernelBridge.removeFunctionFromLibrary(funTok, lib);
                NativeKernelBridge.free(lib);
            }
            if (result != 0)
                throw IntentError.CreateKernelException(result);
        }

        #endregion


        #region Model-level support

        /// <summary>
        /// Gets a part from a native canonical reference, updating the model
        /// as needed.
        /// </summary>
        private static unsafe void* GetPart(uint* canonRef)
        {
            void* part = null;
            int result = Module1.dfk_getPart(canonRef, true, &part);
            if (result != 0)
                throw IntentError.CreateKernelException(result);
            return part;
        }


        /// <summary>
        /// Gets a part from a native canonical reference without evaluating
        /// anything; null if the part does not exist yet.
        /// </summary>
        private static unsafe void* GetPartNoEval(uint* canonRef)
        {
            void* part = null;
            Module1.dfk_getPart(canonRef, false, &part);
            return part;
        }


        /// <summary>
        /// Write the model below the given part as model file source.
        /// </summary>
        public static unsafe string ExportModel(TokenIDList refChain)
        {
            iSTRING source = new iSTRING();
            int result = NativeKernelBridge.exportModelToString(GetPart(refChain), &source);
            return FromIString(result, &source);
        }


        /// <summary>
        /// Write the model below the given part to a model file.
        /// </summary>
        public static unsafe void ExportModel(TokenIDList refChain, string fileName)
        {
            char* file = NativeKernelBridge.StrDup(fileName);
            int result = NativeKernelBridge.exportModel(GetPart(refChain), file);
            NativeKernelBridge.free(file);
            if (result != 0)
                throw IntentError.CreateKernelException(result);
        }


        /// <summary>
        /// Get the dynamic rules of a part as source.
        /// </summary>
        public static unsafe string GetDynamicRules(TokenIDList refChain)
        {
            iSTRING source = new iSTRING();
            int result = NativeKernelBridge.writeDynamicRules(GetPart(refChain), &source);
            return FromIString(result, &source);
        }


        /// <summary>
        /// Add one dynamic rule to a part, keeping its other dynamic rules.
        /// </summary>
        /// <returns>The name of the new rule.</returns>
        public static TokenID CreateDynamicRule(TokenIDList refChain, string ruleSource)
        {
            SetDynamicRules(refChain, GetDynamicRules(refChain) + Environment.NewLine + ruleSource);
            return new TokenID(Autodesk.Intent.Language.IntentSourceUtil.getRuleName(ruleSource));
        }


        /// <summary>
        /// Set the formula of a rule of a part.
        /// </summary>
        /// <param name="setInParentContext">True to add the rule to the part's parent.</param>
        public static unsafe void SetRuleFormula(TokenIDList refChain, string ruleName, string formula,
                [MarshalAs(UnmanagedType.U1)] bool setInParentContext)
        {
            char* text = NativeKernelBridge.StrDup(formula);
            int result = NativeKernelBridge.modifyRule2(GetPart(refChain), Utils.GetToken(ruleName), text,
                                                        true, setInParentContext);
            NativeKernelBridge.free(text);
            if (result != 0)
                throw IntentError.CreateKernelException(result);
        }


        /// <summary>
        /// Set a rule of a part to a string value.
        /// </summary>
        public static void PartSetStringSlot(TokenIDList refChain, string ruleName, string value)
        {
            SetRuleFormula(refChain, ruleName, "\"" + value.Replace("\"", "\"\"") + "\"", false);
        }


        /// <summary>
        /// Can the part have children?
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool PartMayHaveChildren(TokenIDList refChain)
        {
            return NativeKernelBridge.desHasChildRule(NativeKernelBridge.partDesign(GetPart(refChain)));
        }


        /// <summary>
        /// The name of the design of a part.
        /// </summary>
        public static unsafe string GetPartDesignName(TokenIDList refChain)
        {
            return lowapi.getString(NativeKernelBridge.partDesignToken(GetPart(refChain)));
        }


        /// <summary>
        /// The nearest part that both parts are in.
        /// </summary>
        public static unsafe object CommonParent(TokenIDList refChain1, TokenIDList refChain2)
        {
            void* parent = NativeKernelBridge.partCommonParent(GetPart(refChain1), GetPart(refChain2));
            return new DataTypePartHelper(GetPartRefChain(parent).AsString);
        }


        /// <summary>
        /// Get the rule that binds the given slot of a part.
        /// </summary>
        public static unsafe RuleInfo GetPartRuleInfo(TokenIDList refChain, TokenID ruleToken)
        {
            iRule_s* rule = null;
            void* part = GetPart(refChain);
            int result = NativeKernelBridge.partGetRule(part, (uint)(int)ruleToken, &rule);
            if (result != 0)
                throw IntentError.CreateKernelException(result);
            return (rule != null ? new RuleInfo(rule, part) : null);
        }


        /// <summary>
        /// Get the rule that is in force for the given slot of a part.
        /// </summary>
        /// <param name="ignoreDynamicOverride">True to skip dynamic rules.</param>
        /// <returns>The rule, or null if there is none.</returns>
        public static unsafe RuleInfo GetPartActualRuleInfo(TokenIDList refChain, TokenID ruleToken,
                [MarshalAs(UnmanagedType.U1)] bool ignoreDynamicOverride)
        {
            iRule_s* rule = null;
            void* baseRule = null;
            void* part = GetPart(refChain);
            int result = Module1.dfk_partGetActualRule(part, (uint)(int)ruleToken, &rule, &baseRule,
                                                       ignoreDynamicOverride);
            if (result != 0)
                throw IntentError.CreateKernelException(result);
            return (rule != null ? new RuleInfo(rule, part) : null);
        }


        /// <summary>
        /// Get the table of name-value annotation pairs of the given rule.
        /// </summary>
        public static unsafe NameValueCollection GetRuleAnnotations(RuleInfo ruleInfo)
        {
            char** keysAndValues = null;
            int nKeys = 0;
            int result = NativeKernelBridge.ruleGetAllAnnotations(ruleInfo.Rule, &keysAndValues, &nKeys);
            return AnnotationsFromStrings(result, keysAndValues, nKeys);
        }


        /// <summary>
        /// Evaluate an expression in the context of a part.
        /// </summary>
        public static unsafe object EvaluateExpression(TokenIDList refChain, string expression)
        {
            global::Value value = new global::Value();
            void* part = GetPart(refChain);
            char* expr = NativeKernelBridge.StrDup(expression);
            int result = Module1.dfk_evaluateExpression(part, expr, &value);
            NativeKernelBridge.free(expr);
            if (result != 0)
            {
                NativeKernelBridge.throwLastIntentException();
                throw IntentError.CreateKernelException(result);
            }

            object res = Conversion.FromIntentValue(&value);
            NativeKernelBridge.valueFreeContents(&value);
            return res;
        }


        /// <summary>
        /// Get the value of a reference chain from a part.
        /// </summary>
        public static object Part_Ref(TokenIDList partRefChain, TokenIDList refChain)
        {
            return EvaluateExpression(partRefChain, refChain.AsString);
        }


        /// <summary>
        /// Get the bound value of a slot without evaluating anything.
        /// </summary>
        public static unsafe object Part_Ref_Fast(TokenIDList partRefChain, string ruleName)
        {
            void* part = GetPartNoEval(partRefChain);
            CSlot slot = (part != null ? AllPartsSlots.Instance.FindSlot((CiPart*)part,
                              Utils.GetToken(ruleName), false, false) : null);
            if (slot == null || !slot.m_bound)
                throw IntentError.CreateKernelException((int)Autodesk.Intent.Exceptions.KernelStatus.NotFound, String.Format(
                    "Rule {0} of part {1} has no bound value", ruleName, partRefChain.ToString()));
            return Conversion.FromIntentValue(slot.m_value);
        }


        /// <summary>
        /// Turn a set of slots into part reference and rule name pairs.
        /// </summary>
        private static unsafe List<SlotInfo> loadDepsIntoArray(SlotHashSet depTable)
        {
            List<SlotInfo> depsList = new List<SlotInfo>(depTable.Count);
            foreach (CSlot slot in depTable)
                depsList.Add(new SlotInfo(GetPartRefChain(slot.Owner), lowapi.getString(slot.Name)));
            return depsList;
        }

        #endregion


        #region Evaluation

        // Kernel parameter numbers of the evaluator's data stack.
        private const int DataStackSizeParameter = 1;
        private const int DataStackIncrementParameter = 2;

        /// <summary>
        /// The number of data values that the data stack can hold.
        /// </summary>
        public static int DataStackSize
        {
            get { return KernelParameter(DataStackSizeParameter, true, 0); }
            set { KernelParameter(DataStackSizeParameter, false, value); }
        }


        /// <summary>
        /// The size of each data buffer of the data stack.
        /// </summary>
        public static int DataStackIncrement
        {
            get { return KernelParameter(DataStackIncrementParameter, true, 0); }
            set { KernelParameter(DataStackIncrementParameter, false, value); }
        }


        /// <summary>
        /// Read a kernel parameter, or set it; the kernel hands back the
        /// value it had.
        /// </summary>
        private static unsafe int KernelParameter(int parameter, bool getOnly, int value)
        {
            int result = NativeKernelBridge.kernelParameters(getOnly, parameter, &value, null);
            if (result != 0)
                throw IntentError.CreateKernelException(result);
            return value;
        }

        #endregion


        #region Undo

        /// <summary>
        /// Begins an undo-operation group.
        /// </summary>
        /// <returns>The ID of the new group.</returns>
        public static unsafe int BeginUndoGroup(string groupName)
        {
            int transactionID = 0;
            int result = UndoActions.undoBeginGroup(1, groupName, true, &transactionID);
            if (result != 0)
                throw new Autodesk.Intent.KernelException(result);
            return transactionID;
        }

        #endregion


        #region Tools

        /// <summary>
        /// Write the given designs and functions to a binary library file.
        /// </summary>
        /// <remarks>The library and content filters are not passed on: the
        /// kernel call takes none, and the tools pass empty lists.</remarks>
        public static unsafe void WriteBinaryFile(string outFile, string userText,
                [MarshalAs(UnmanagedType.U1)] bool saveRuleSource,
                [MarshalAs(UnmanagedType.U1)] bool saveParamDefaultSource,
                [MarshalAs(UnmanagedType.U1)] bool saveArgDefaultSource,
                TokenIDList designs, TokenIDList functions, TokenIDList saveLibs,
                TokenIDList saveContents, TokenIDList excludeLibs, TokenIDList excludeContents)
        {
            // Source bits: 1 rule formulas, 2 parameter defaults, 4 argument defaults.
            uint includeSource = (saveRuleSource ? 1u : 0u) | (saveParamDefaultSource ? 2u : 0u)
                               | (saveArgDefaultSource ? 4u : 0u);
            uint* pDesigns = TokenIDList.FromList(designs);
            uint* pFunctions = TokenIDList.FromList(functions);
            char* text = NativeKernelBridge.StrDup(userText);
            char* file = NativeKernelBridge.StrDup(outFile);
            int result = NativeKernelBridge.createBinaryFile(includeSource, pDesigns, null, null,
                                                             pFunctions, null, null, null, text, file);
            NativeKernelBridge.free(pDesigns);
            NativeKernelBridge.free(pFunctions);
            NativeKernelBridge.free(text);
            NativeKernelBridge.free(file);
            if (result != 0)
                throw IntentError.CreateKernelException(result);
        }


        /// <summary>
        /// Translate a version 2 source file to the current language.
        /// </summary>
        /// <param name="problems">The number of places left for the user to resolve.</param>
        /// <returns>0 on success, else the kernel error code.</returns>
        public static unsafe int TranslateFile(string inFile, string outFile, string indentChars,
                string headMixin, int maxLine, out int problems)
        {
            int nProblems = 0;
            char* src = NativeKernelBridge.StrDup(inFile);
            char* dst = NativeKernelBridge.StrDup(outFile);
            char* indent = NativeKernelBridge.StrDup(indentChars);
            char* mixin = NativeKernelBridge.StrDup(headMixin);
            int result = Module1.dfk_translateSourceFile(src, dst, indent, mixin, maxLine, &nProblems);
            NativeKernelBridge.free(src);
            NativeKernelBridge.free(dst);
            NativeKernelBridge.free(indent);
            NativeKernelBridge.free(mixin);
            problems = nProblems;
            return result;
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// Get the annotations of a design from the kernel.
        /// </summary>
        private static unsafe NameValueCollection GetAnnotations_(string designName)
        {
            uint designTok = Utils.GetToken(designName);
            if (!NativeKernelBridge.hasDesign(designTok))
            {
                IDictionary<uint, string> table = null;
                int res = NativeKernelBridge.scannerGetDesignAnnotations(designTok, ref table);
                return AnnotationsFromTable(res, table);
            }

            char** keysAndValues = null;
            int nKeys = 0;
            int result = NativeKernelBridge.desGetAllAnnotations(GetDesign(designName), &keysAndValues, &nKeys);
            return AnnotationsFromStrings(result, keysAndValues, nKeys);
        }


        /// <summary>
        /// Copy kernel annotations, keys and values in turn, and free them.
        /// </summary>
        private static unsafe NameValueCollection AnnotationsFromStrings(int result, char** keysAndValues, int nKeys)
        {
            if (result != 0)
                throw IntentError.CreateKernelException(result);

            NameValueCollection annotations = new NameValueCollection(nKeys);
            for (int i = 0; i < nKeys; i++)
                annotations.Add(new string(keysAndValues[2 * i]), new string(keysAndValues[2 * i + 1]));
            Module1.freeStrings(keysAndValues);
            return annotations;
        }


        /// <summary>
        /// Copy annotations read by the library scanner.
        /// </summary>
        private static NameValueCollection AnnotationsFromTable(int result, IDictionary<uint, string> table)
        {
            if (result != 0)
                throw IntentError.CreateKernelException(result);

            NameValueCollection annotations = new NameValueCollection(table.Count);
            foreach (KeyValuePair<uint, string> entry in table)
                annotations.Add(lowapi.getString(entry.Key), entry.Value);
            return annotations;
        }


        /// <summary>
        /// Copy a kernel string array and free it.
        /// </summary>
        private static unsafe List<string> StringList(int result, char** strings)
        {
            if (result != 0)
                throw IntentError.CreateKernelException(result);

            List<string> res = new List<string>();
            if (strings != null)
            {
                for (int i = 0; strings[i] != null; i++)
                    res.Add(new string(strings[i]));
            }
            Module1.freeStrings(strings);
            return res;
        }


        /// <summary>
        /// Copy a kernel string and free it.
        /// </summary>
        private static unsafe string KernelString(int result, char* str)
        {
            string res = new string(str);
            NativeKernelBridge.free(str);
            if (result != 0)
                throw IntentError.CreateKernelException(result);
            return res;
        }


        /// <summary>
        /// Copy the text of a kernel string object and destroy it.
        /// </summary>
        private static unsafe string FromIString(int result, iSTRING* str)
        {
            char* chars = NativeKernelBridge.strdup(str);
            iSTRING.Destroy(str);
            return KernelString(result, chars);
        }


        /// <summary>
        /// Fill a kernel string object with the given text.
        /// </summary>
        private static unsafe void ToIString(iSTRING* str, string text)
        {
            char* chars = NativeKernelBridge.StrDup(text);
            Module1.dfk_iStringAssign(str, chars);
            NativeKernelBridge.free(chars);
        }


        /// <summary>
        /// The name of the library holding a design (9) or function (50).
        /// </summary>
        private static unsafe string LibraryFor(string name, uint objType)
        {
            char* libName = null;
            int result = NativeKernelBridge.getLibraryFor(Utils.GetToken(name), objType, &libName);
            return KernelString(result, libName);
        }


        /// <summary>
        /// Apply a kernel operation to a library.
        /// </summary>
        private static unsafe void LibraryCall(string libraryName, delegate*<char*, int> operation)
        {
            char* lib = NativeKernelBridge.StrDup(libraryName);
            int result = operation(lib);
            NativeKernelBridge.free(lib);
            if (result != 0)
                throw IntentError.CreateKernelException(result);
        }


        /// <summary>
        /// Read a string property of a library.
        /// </summary>
        private static unsafe string LibraryString(string libraryName, delegate*<char*, char**, int> query)
        {
            char* value = null;
            char* lib = NativeKernelBridge.StrDup(libraryName);
            int result = query(lib, &value);
            NativeKernelBridge.free(lib);
            return KernelString(result, value);
        }


        /// <summary>
        /// Read a yes/no property of a library.
        /// </summary>
        private static unsafe bool LibraryFlag(string libraryName, delegate*<char*, bool*, int> query)
        {
            bool value = false;
            char* lib = NativeKernelBridge.StrDup(libraryName);
            int result = query(lib, &value);
            NativeKernelBridge.free(lib);
            if (result != 0)
                throw IntentError.CreateKernelException(result);
            return value;
        }


        /// <summary>
        /// The names of the designs (9) or functions (50) of a library.
        /// </summary>
        private static unsafe List<string> LibraryNames(string libraryName, uint objType,
                delegate*<char*, uint, char***, int> query)
        {
            char** names = null;
            char* lib = NativeKernelBridge.StrDup(libraryName);
            int result = query(lib, objType, &names);
            NativeKernelBridge.free(lib);
            return StringList(result, names);
        }

        #endregion
    }
}
