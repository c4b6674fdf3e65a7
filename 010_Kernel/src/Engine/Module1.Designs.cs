// Natives of the kernel library `dfk`, written over the managed engine: designs, their rules and
// functions, compiled on first use and written back to their library files.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using Autodesk.Intent;
using Autodesk.Intent.Kernel;

internal static unsafe partial class Module1
{
    #region Handles

    internal static iDesign* Handle(EngineDesign design)
    {
        if (design == null)
            return null;
        if (design.Handle == IntPtr.Zero)
            design.Handle = Handles.New(design, sizeof(IntPtr));
        return (iDesign*)design.Handle;
    }

    internal static iRule_s* Handle(EngineRule rule)
    {
        if (rule == null)
            return null;
        if (rule.Handle == IntPtr.Zero)
        {
            rule.Handle = Handles.New(rule, sizeof(iRule_s));
            ((iRule_s*)rule.Handle)->name = Engine.Token(rule.Name);
        }
        return (iRule_s*)rule.Handle;
    }

    internal static FunObj* Handle(EngineFunction function)
    {
        if (function == null)
            return null;
        if (function.Handle == IntPtr.Zero)
            function.Handle = Handles.New(function, sizeof(FunObj));
        FunObj* record = (FunObj*)function.Handle;
        record->name = Engine.Token(function.Name);
        record->retType = TypeOf(function.ReturnType);
        return record;
    }

    private static EngineDesign Design(iDesign* d)
    {
        return Handles.Get<EngineDesign>(d);
    }

    private static EngineRule Rule(iRule_s* r)
    {
        return Handles.Get<EngineRule>(r);
    }

    private static EngineFunction Function(FunObj* f)
    {
        return Handles.Get<EngineFunction>(f);
    }

    /// <summary>Annotations as keys and values in turn, and their count.</summary>
    private static int AnnotationStrings(Dictionary<string, string> annotations, char*** keysAndValues_out, int* nKeys)
    {
        List<string> strings = new List<string>();
        foreach (KeyValuePair<string, string> pair in annotations)
        {
            strings.Add(pair.Key);
            strings.Add(pair.Value);
        }
        *keysAndValues_out = Handles.Strings(strings);
        *nKeys = annotations.Count;
        return 0;
    }

    #endregion

    #region Designs

    public static iDesign* GetDesign_(uint name)
    {
        return Handle(Engine.LoadDesign(name));
    }

    /// <summary>
    /// The design or function of the name through the getter; if there is none, the error that
    /// its compilation gave, else the kernel error with the resource text.
    /// </summary>
    private static void NotFound(string name, Dictionary<uint, Exception> invalid, string errorResource, int error)
    {
        Exception failure;
        if (invalid.TryGetValue(Engine.Token(name), out failure) && failure is IntentException)
            throw failure;
        throw IntentError.CreateKernelException(error, string.Format(Utils.GetResourceString(errorResource), name));
    }

    public static iDesign* AcquireDesign(string name, delegate*<uint, iDesign*> get, string errorResource, int error)
    {
        iDesign* design = get(Engine.Token(name));
        if (design == null)
            NotFound(name, Engine.InvalidDesigns, errorResource, error);
        return design;
    }

    /// <summary>Refreshes what is kept about a design after a change.</summary>
    public static void RefreshDesign(iDesign* design)
    {
        EngineDesign d = Design(design);
        if (d != null)
            DesignAnnotationCache.Clear(d.Name);
    }

    public static bool dfk_hasDesign(uint name)
    {
        return Engine.Designs.ContainsKey(name);
    }

    public static char** dfk_getAllDesigns()
    {
        return Handles.Strings(Engine.DesignOrder.ConvertAll(d => d.Name));
    }

    /// <summary>Is the design compiled and usable? One not compiled yet is compiled now.</summary>
    public static bool dfk_desIsValid(uint desName)
    {
        EngineDesign design = Engine.LoadDesign(desName);
        return design != null && design.Valid;
    }

    public static bool dfk_isKnownInvalid(uint name, uint objType)
    {
        return (objType == Engine.DesignType ? Engine.InvalidDesigns : Engine.InvalidFunctions).ContainsKey(name);
    }

    /// <summary>Compiles a design from its library, trying again one that failed before.</summary>
    public static int dfk_loadDesign(uint name, int flags)
    {
        Engine.InvalidDesigns.Remove(name);
        if (Engine.LoadDesign(name) != null)
            return 0;
        return Engine.InvalidDesigns.ContainsKey(name) ? EngineError.CompileError : EngineError.NoSuchDesign;
    }

    /// <summary>Compiles the design again from its stored source, dropping changes not saved.</summary>
    public static int dfk_revertDesign(uint designName)
    {
        EngineDesign design;
        Engine.Designs.TryGetValue(designName, out design);
        string library = design != null ? design.Library : null;
        string path = design != null && design.LoadPath != null ? design.LoadPath : Engine.StoredPath(designName, Engine.DesignType, library);
        if (path == null)
            return EngineError.NoSuchDesign;
        if (library == null)
        {
            EngineLibrary holder = Engine.LibraryHolding(designName, Engine.DesignType);
            library = holder != null ? holder.Name : null;
        }
        return Engine.RecordDesigns(Engine.DesignSources(), Engine.Load(designName, Engine.DesignType, library, path));
    }

    public static int dfk_desModificationCount(iDesign* d)
    {
        return Design(d).ModificationCount;
    }

    public static int dfk_desSetModificationCount(iDesign* d, int newCount)
    {
        Design(d).ModificationCount = newCount;
        return 0;
    }

    public static uint dfk_desLock(iDesign* d)
    {
        EngineDesign design = Design(d);
        return design.Locked || Engine.IsLocked(design.Library, design.LoadPath) ? 1u : 0u;
    }

    public static char* dfk_desLoadPath(iDesign* d)
    {
        return Handles.String(Design(d).LoadPath ?? string.Empty);
    }

    public static int dfk_desWriteToString(iDesign* d, iSTRING* @string, bool isAutoSave)
    {
        SetIString(@string, Design(d).Source);
        return 0;
    }

    public static int dfk_desGetAllAnnotations(iDesign* d, char*** keysAndValues_out, int* nKeys)
    {
        return AnnotationStrings(Design(d).Annotations, keysAndValues_out, nKeys);
    }

    public static bool dfk_desIsaKindOf(iDesign* d, uint kindName)
    {
        return Engine.Linearize(Design(d)).Exists(m => Engine.Token(m.Name) == kindName);
    }

    public static iRule_s* dfk_desGetRule(iDesign* d, uint label)
    {
        return Handle(Engine.FindRule(Design(d), label));
    }

    /// <summary>Sets an annotation of a design; it is written with the design's source when saved.</summary>
    public static int dfk_desAddAnnotation(iDesign* d, uint name, char* value)
    {
        EngineDesign design = Design(d);
        if (design.Locked)
            return EngineError.Locked;
        design.Annotations[Engine.Name(name)] = new string(value);
        Engine.WriteAnnotations(design);
        return 0;
    }

    public static int dfk_desRemoveAnnotation(iDesign* d, uint name)
    {
        EngineDesign design = Design(d);
        if (design.Locked)
            return EngineError.Locked;
        design.Annotations.Remove(Engine.Name(name));
        Engine.WriteAnnotations(design);
        return 0;
    }

    /// <summary>The categories (%%Category) of the design's rules in rule order; first and last, if given, lead and end.</summary>
    public static int dfk_desGetCategoryOrder(iDesign* d, char* first, char* last, char*** categories_out)
    {
        List<string> categories = new List<string>();
        foreach (EngineRule rule in Engine.AllRules(Design(d)))
        {
            string category;
            if (rule.Annotations.TryGetValue(Annotation.CategoryId, out category) && !categories.Contains(category))
                categories.Add(category);
        }
        if (first != null)
        {
            categories.Remove(new string(first));
            categories.Insert(0, new string(first));
        }
        if (last != null)
        {
            categories.Remove(new string(last));
            categories.Add(new string(last));
        }
        *categories_out = Handles.Strings(categories);
        return 0;
    }

    /// <summary>
    /// How far the names given so far supply the design's parameters: a name that is no parameter
    /// overspecifies, a parameter not given whose formula is empty or NoValue leaves them
    /// incomplete, and the parameters not given are those remaining.
    /// </summary>
    public static Input_Pack* dfk_desInputs(iDesign* d, uint* soFar)
    {
        List<uint> given = new List<uint>();
        for (uint* t = soFar; t != null && *t != 0; t++)
            given.Add(*t);
        List<EngineRule> parameters = Engine.AllRules(Design(d)).FindAll(r => r.Has("Parameter"));
        List<EngineRule> remaining = parameters.FindAll(p => !given.Contains(Engine.Token(p.Name)));
        EngineInputPack pack = new EngineInputPack();
        pack.Status = given.Exists(t => !parameters.Exists(p => Engine.Token(p.Name) == t)) ? DFKInputStatus.CompletionStatus.Overspecified
            : remaining.Count == 0 ? DFKInputStatus.CompletionStatus.Complete
            : remaining.Exists(p => Engine.Formula(p).Length == 0 || Engine.Formula(p).Equals("NoValue", StringComparison.OrdinalIgnoreCase))
            ? DFKInputStatus.CompletionStatus.Incomplete
            : DFKInputStatus.CompletionStatus.Sufficient;
        pack.Remaining = (IntPtr)Handles.Tokens(remaining.ConvertAll(p => new TokenID(p.Name)));
        return (Input_Pack*)Handles.New(pack, sizeof(IntPtr));
    }

    public static int dfk_inputPackStatus(Input_Pack* pack)
    {
        return (int)Handles.Get<EngineInputPack>(pack).Status;
    }

    public static uint* dfk_inputPackRemaining(Input_Pack* pack)
    {
        return (uint*)Handles.Get<EngineInputPack>(pack).Remaining;
    }

    public static void dfk_inputPackFree(Input_Pack* ip)
    {
        EngineInputPack pack = Handles.Get<EngineInputPack>(ip);
        if (pack == null)
            return;
        dfk_free((void*)pack.Remaining);
        Handles.Release((IntPtr)ip);
    }

    /// <summary>A new empty design with the mixins, in the top library of the search path until it is moved.</summary>
    public static int dfk_addDesign(uint designName, int mixinsCount, uint* mixins)
    {
        if (Engine.Designs.ContainsKey(designName) || Engine.LibraryHolding(designName, Engine.DesignType) != null)
            return EngineError.AlreadyDefined;
        List<string> names = new List<string>();
        for (int i = 0; i < mixinsCount; i++)
            names.Add(Engine.Name(mixins[i]));
        string source = "Design " + Engine.Name(designName) + (names.Count != 0 ? " : " + string.Join(" ", names.ToArray()) : string.Empty)
            + "\r\nEnd Design\r\n";
        return Engine.RecordDesigns(Engine.DesignSources(), Engine.CompileSource(source, null, null));
    }

    /// <summary>The source of a design in its library's folder.</summary>
    public static int dfk_forceGetDesign(uint desName, iSTRING* source)
    {
        EngineDesign design;
        Engine.Designs.TryGetValue(desName, out design);
        string path = design != null && design.LoadPath != null ? design.LoadPath
            : Engine.StoredPath(desName, Engine.DesignType, design != null ? design.Library : null);
        if (path == null)
            return EngineError.NoSuchDesign;
        try
        {
            SetIString(source, Engine.StoredText(path, Engine.DesignType, desName));
        }
        catch (Exception e)
        {
            Engine.LastError = e;
            return EngineError.FileError;
        }
        return 0;
    }

    /// <summary>Writes a design's source to its library's folder, then compiles the design from there.</summary>
    private static int SaveDesignSource(uint name, string library, string path, string source, bool compile)
    {
        if (Engine.IsLocked(library, path))
            return EngineError.Locked;
        EngineDesign design;
        path = path ?? Engine.NewPath(library, Engine.Designs.TryGetValue(name, out design) ? design.Name : Engine.Name(name));
        if (path == null)
            return EngineError.NoSuchLibrary;
        int result = Engine.Store(path, Engine.DesignType, name, source);
        EngineLibrary holder = Engine.FindLibrary(library);
        if (result == 0 && holder != null)
            result = Engine.Scan(holder);
        if (result == 0 && compile && Engine.Load(name, Engine.DesignType, library, path) != 0)
        {
            // Stored but not compiled: the design is known invalid until its source compiles.
            Engine.Designs.Remove(name);
            Engine.DesignOrder.RemoveAll(d => Engine.Token(d.Name) == name);
        }
        else if (result == 0)
        {
            Engine.Designs[name].LoadPath = path;
            Engine.Designs[name].ModificationCount = 0;
        }
        return result;
    }

    public static int dfk_saveDesign(uint name, bool isAutoSave)
    {
        EngineDesign design;
        if (!Engine.Designs.TryGetValue(name, out design))
            return EngineError.NoSuchDesign;
        if (design.Locked)
            return EngineError.Locked;
        return SaveDesignSource(name, design.Library, design.LoadPath, design.Source, false);
    }

    /// <summary>Writes the source as the design's stored source even if it doesn't compile; the design is compiled from it.</summary>
    public static int dfk_forceSaveDesign(uint desName, iSTRING* source)
    {
        EngineDesign design;
        Engine.Designs.TryGetValue(desName, out design);
        string library = design != null ? design.Library : Engine.NewItemLibrary();
        string path = design != null && design.LoadPath != null ? design.LoadPath : Engine.StoredPath(desName, Engine.DesignType, library);
        if (design == null && path != null)
            library = Engine.LibraryHolding(desName, Engine.DesignType).Name;
        return SaveDesignSource(desName, library, path, IString(source), true);
    }

    /// <summary>The design's source with another name on its Design line.</summary>
    private static string Renamed(EngineDesign design, string newName)
    {
        return WithDesignLine(design, string.Empty, "${1}" + newName.Replace("$", "$$"));
    }

    /// <summary>
    /// The design's source with its Design line edited: "Design", then the design's name (groups 1
    /// and 2), then what the pattern after them matches, all replaced by the replacement.
    /// </summary>
    private static string WithDesignLine(EngineDesign design, string after, string replacement)
    {
        string header = Regex.Replace(design.Header, @"(\bDesign\s+)(" + Regex.Escape(design.Name) + @")(?![\w%])" + after,
                                      replacement, RegexOptions.IgnoreCase);
        return design.Source.Replace(design.Header, header);
    }

    /// <summary>The kinds become the design's mixins: its Design line names them, and the design is compiled from that source.</summary>
    public static int dfk_desSetKinds(iDesign* d, uint* kinds)
    {
        EngineDesign design = Design(d);
        // A design's name as the design spells it; the token's string is the first spelling seen.
        List<string> names = new TokenIDList(kinds).ConvertAll(t => Engine.LoadDesign(Engine.Token(t.AsString)) is EngineDesign mixin ? mixin.Name : t.AsString);
        // The mixins run from the colon after the name to the line's end or comment, over continued lines.
        string source = WithDesignLine(design, @"[ \t]*(?::(?:[^\r\n']*_[ \t]*\r?\n)*[^\r\n']*?)?(?=[ \t]*(?:'|\r|\n|$))",
                                       "${1}${2}" + (names.Count != 0 ? " : " + string.Join(" ", names.ToArray()).Replace("$", "$$") : string.Empty));
        return Engine.RecordDesigns(Engine.DesignSources(), Engine.CompileSource(source, null, null));
    }

    /// <summary>Saves a copy of the design under a new name in the design's library.</summary>
    public static int dfk_desSaveAs(uint desName, uint newName)
    {
        EngineDesign design = Engine.LoadDesign(desName);
        if (design == null)
            return EngineError.NoSuchDesign;
        if (Engine.Designs.ContainsKey(newName) || Engine.LibraryHolding(newName, Engine.DesignType) != null)
            return EngineError.AlreadyDefined;
        return SaveDesignSource(newName, design.Library, null, Renamed(design, Engine.Name(newName)), true);
    }

    /// <summary>Gives a compiled design a new name; it is stored under that name when saved.</summary>
    public static int dfk_renameDesign(uint oldName, uint newName)
    {
        EngineDesign design = Engine.LoadDesign(oldName);
        if (design == null)
            return EngineError.NoSuchDesign;
        if (design.Locked)
            return EngineError.Locked;
        if (Engine.Designs.ContainsKey(newName) || Engine.LibraryHolding(newName, Engine.DesignType) != null)
            return EngineError.AlreadyDefined;
        string library = design.Library;
        int count = design.ModificationCount;
        int result = Engine.CompileSource(Renamed(design, Engine.Name(newName)), library, null);
        if (result != 0)
            return result;
        Engine.Designs.Remove(oldName);
        Engine.DesignOrder.Remove(design);
        Engine.Designs[newName].Library = library;
        Engine.Designs[newName].LoadPath = null;
        Engine.Designs[newName].ModificationCount = count + 1;
        return 0;
    }

    /// <summary>Forgets a compiled design; one in a library's folder is compiled again when next asked for.</summary>
    public static int dfk_deleteDesign(uint name, bool recursive)
    {
        EngineDesign design;
        if (!Engine.Designs.TryGetValue(name, out design))
            return Engine.LibraryHolding(name, Engine.DesignType) != null ? 0 : EngineError.NoSuchDesign;
        if (design.Locked)
            return EngineError.Locked;
        Dictionary<EngineDesign, string> before = Engine.DesignSources();
        Engine.Designs.Remove(name);
        Engine.DesignOrder.Remove(design);
        Engine.InvalidDesigns.Remove(name);
        return Engine.RecordDesigns(before, 0);
    }

    /// <summary>
    /// Compiles source that defines the intended design in its place, and reports what changed;
    /// source that names another design changes nothing and reports a rename.
    /// </summary>
    public static int dfk_updateFromString(iSTRING* source, uint* changes, uint intendedDesign)
    {
        *changes = 0;
        XmlElement root = Engine.Parse(IString(source));
        if (root == null)
            return EngineError.CompileError;
        XmlElement element = Engine.Elements(root).Find(e => e.Name == "Design");
        if (element == null)
        {
            Engine.LastError = new ParserException(ParserStatus.SyntaxError);
            return EngineError.CompileError;
        }
        if (Engine.Token(element.GetAttribute("name")) != intendedDesign)
        {
            *changes = (uint)DfUpdate.DesignRename;
            return 0;
        }

        EngineDesign old = Engine.LoadDesign(intendedDesign);
        Dictionary<uint, string> oldRules = new Dictionary<uint, string>();
        List<string> oldMixins = new List<string>();
        Dictionary<string, string> oldAnnotations = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        string oldComment = null;
        if (old != null)
        {
            old.Rules.ForEach(r => oldRules[Engine.Token(r.Name)] = r.Source.Trim());
            oldMixins.AddRange(old.Mixins);
            oldAnnotations = old.Annotations;
            oldComment = old.Comment + old.EndComment;
        }
        int result = Engine.RecordDesigns(Engine.DesignSources(), Engine.CompileSource(IString(source), null, null));
        if (result != 0)
            return result;

        EngineDesign design = Engine.Designs[intendedDesign];
        DfUpdate update = DfUpdate.NoChange;
        if (oldComment != null && oldComment != design.Comment + design.EndComment)
            update |= DfUpdate.CommentChange;
        foreach (EngineRule rule in design.Rules)
        {
            string before;
            if (!oldRules.TryGetValue(Engine.Token(rule.Name), out before))
                update |= DfUpdate.RuleAdd;
            else if (before != rule.Source.Trim())
                update |= DfUpdate.RuleChange;
            oldRules.Remove(Engine.Token(rule.Name));
        }
        if (oldRules.Count != 0)
            update |= DfUpdate.RuleDelete;
        if (design.Mixins.Exists(m => !oldMixins.Exists(o => Engine.Token(o) == Engine.Token(m))))
            update |= DfUpdate.MixinAdd;
        if (oldMixins.Exists(o => !design.Mixins.Exists(m => Engine.Token(o) == Engine.Token(m))))
            update |= DfUpdate.MixinDelete;
        else if (oldMixins.Count == design.Mixins.Count && !oldMixins.ConvertAll(Engine.Token).TrueForAll(
                     t => oldMixins.ConvertAll(Engine.Token).IndexOf(t) == design.Mixins.ConvertAll(Engine.Token).IndexOf(t)))
            update |= DfUpdate.MixinChange;
        foreach (KeyValuePair<string, string> pair in design.Annotations)
        {
            string before;
            if (!oldAnnotations.TryGetValue(pair.Key, out before))
                update |= DfUpdate.AnnotationAdd;
            else if (before != pair.Value)
                update |= DfUpdate.AnnotationChange;
        }
        foreach (string key in oldAnnotations.Keys)
            if (!design.Annotations.ContainsKey(key))
                update |= DfUpdate.AnnotationDelete;
        *changes = (uint)update;
        return 0;
    }

    /// <summary>Compiles one rule into a design, in place of its rule of that name or after its rules.</summary>
    public static int dfk_compile_rule(uint parentDesign, uint ruleName, char* rule)
    {
        EngineDesign design = Engine.LoadDesign(parentDesign);
        if (design == null)
            return EngineError.NoSuchDesign;
        if (design.Locked)
            return EngineError.Locked;
        string text = Engine.Normalize(new string(rule));
        XmlElement root = Engine.Parse("Design %%CompileRule\r\n" + text + "End Design\r\n");
        if (root == null)
        {
            ParserException parse = Engine.LastError as ParserException;
            if (parse != null && parse.LineNumber > 0)
                Engine.LastError = new ParserException(parse.ParserStatus, parse.LineNumber - 1, parse.LinePosition, parse.LineText, parse.TokenText);
            return EngineError.CompileError;
        }
        XmlElement element = (XmlElement)root.SelectSingleNode("Design/Rules/*");
        if (element == null)
        {
            Engine.LastError = new ParserException(ParserStatus.SyntaxError);
            return EngineError.CompileError;
        }
        EngineRule compiled = Engine.NewRule(element, design);
        int index = design.Rules.FindIndex(r => Engine.Token(r.Name) == Engine.Token(compiled.Name));
        Engine.RecordDesignRule(design, Engine.Token(compiled.Name), index >= 0 ? design.Rules[index].Source : null, compiled.Source);
        if (index >= 0)
            design.Rules[index] = compiled;
        else
            design.Rules.Add(compiled);
        return DesignEdited(design);
    }

    private static int DesignEdited(EngineDesign design)
    {
        design.Source = Engine.DesignText(design);
        design.ModificationCount++;
        DesignAnnotationCache.Clear(design.Name);
        if (Engine.DesignChanged != null)
            Engine.DesignChanged(design);
        return 0;
    }

    public static int dfk_delete_rule(uint parentDesign, uint ruleName)
    {
        EngineDesign design = Engine.LoadDesign(parentDesign);
        if (design == null)
            return EngineError.NoSuchDesign;
        if (design.Locked)
            return EngineError.Locked;
        EngineRule rule = design.Rules.Find(r => Engine.Token(r.Name) == ruleName);
        if (rule == null)
            return EngineError.NoSuchRule;
        Engine.RecordDesignRule(design, ruleName, rule.Source, null);
        design.Rules.RemoveAll(r => Engine.Token(r.Name) == ruleName);
        return DesignEdited(design);
    }

    #endregion

    #region Rules

    public static bool dfk_isCachedRule(iRule_s* rule)
    {
        EngineRule r = Rule(rule);
        return r.Kind != EngineRuleKind.Method && !r.Has("Uncached");
    }

    public static bool dfk_isCanonicalRule(iRule_s* rule)
    {
        return Rule(rule).Has("Canonical");
    }

    public static bool dfk_isChildRule(iRule_s* rule)
    {
        EngineRule r = Rule(rule);
        return r.Kind == EngineRuleKind.Child && r.Element.SelectSingleNode("Quantity") == null;
    }

    public static bool dfk_isChildListRule(iRule_s* rule)
    {
        EngineRule r = Rule(rule);
        return r.Kind == EngineRuleKind.Child && r.Element.SelectSingleNode("Quantity") != null;
    }

    public static bool dfk_isDeletedRule(iRule_s* rule)
    {
        return Rule(rule).Deleted;
    }

    public static bool dfk_isShadowRule(iRule_s* rule)
    {
        return Rule(rule).Dynamic;
    }

    public static bool dfk_isExternalRule(iRule_s* rule)
    {
        return Rule(rule).Has("External");
    }

    public static bool dfk_isGroupRule(iRule_s* rule)
    {
        return Rule(rule).Kind == EngineRuleKind.Group;
    }

    public static bool dfk_isLookupRule(iRule_s* rule)
    {
        return Rule(rule).Has("Lookup");
    }

    public static bool dfk_isMethodRule(iRule_s* rule)
    {
        return Rule(rule).Kind == EngineRuleKind.Method;
    }

    public static bool dfk_isModifiableRule(iRule_s* rule)
    {
        return Rule(rule).Has("Modifiable");
    }

    public static bool dfk_isInputRule(iRule_s* rule)
    {
        return Rule(rule).Has("Parameter");
    }

    public static bool dfk_isPassiveRule(iRule_s* rule)
    {
        return Rule(rule).Has("Passive");
    }

    public static bool dfk_isPermanentRule(iRule_s* rule)
    {
        return Rule(rule).Has("Permanent");
    }

    public static bool dfk_isParentRule(iRule_s* rule)
    {
        return Rule(rule).Has("Parent");
    }

    public static bool dfk_isSharedRule(iRule_s* rule)
    {
        return Rule(rule).Has("Shared");
    }

    public static char* dfk_ruleFormula(iRule_s* r)
    {
        return Handles.String(Engine.Formula(Rule(r)));
    }

    public static char* dfk_ruleBody(iRule_s* r)
    {
        return Handles.String(Rule(r).Source.Trim());
    }

    public static DF_type dfk_ruleType(iRule_s* rule)
    {
        return TypeOf(Rule(rule).TypeName);
    }

    public static uint dfk_ruleDesign(iRule_s* rule)
    {
        EngineRule r = Rule(rule);
        EngineDesign design = r.Design ?? (r.Dynamic ? Engine.DesignOfDynamicRule(r) : null);
        return design != null ? Engine.Token(design.Name) : 0u;
    }

    public static FunObj* dfk_ruleMethod(iRule_s* rule)
    {
        EngineRule r = Rule(rule);
        return r.Kind == EngineRuleKind.Method ? Handle(Engine.MethodOf(r)) : null;
    }

    /// <summary>The names given to a group rule.</summary>
    public static uint* dfk_ruleGivens(iRule_s* rule)
    {
        EngineRule r = Rule(rule);
        List<TokenID> givens = new List<TokenID>();
        if (r.Kind == EngineRuleKind.Group)
            foreach (XmlElement arg in r.Element.SelectNodes("FormalArgs/FormalArg"))
                givens.Add(new TokenID(arg.GetAttribute("name")));
        return Handles.Tokens(givens);
    }

    public static int dfk_ruleParameters(iRule_s* rule, int* len_out, uint** names_out, char*** formulas_out)
    {
        List<KeyValuePair<string, string>> parameters = Engine.Parameters(Rule(rule));
        *len_out = parameters.Count;
        *names_out = Handles.Tokens(parameters.ConvertAll(p => new TokenID(p.Key)));
        *formulas_out = Handles.Strings(parameters.ConvertAll(p => p.Value));
        return 0;
    }

    public static int dfk_ruleGetAllAnnotations(iRule_s* rule, char*** keysAndValues_out, int* nKeys)
    {
        return AnnotationStrings(Rule(rule).Annotations, keysAndValues_out, nKeys);
    }

    #endregion

    #region Functions

    public static FunObj* GetFunction_(uint name)
    {
        return Handle(Engine.LoadFunction(name));
    }

    public static FunObj* AcquireFunction(string name, delegate*<uint, FunObj*> get, string errorResource, int error)
    {
        FunObj* function = get(Engine.Token(name));
        if (function == null)
            NotFound(name, Engine.InvalidFunctions, errorResource, error);
        return function;
    }

    /// <summary>FunctionIsModified: a function not compiled has no changes.</summary>
    public static bool FunctionIsModified(string name, delegate*<uint, int> has, delegate*<FunObj*, int> modificationCount, delegate*<string, FunObj*> get)
    {
        return has(Engine.Token(name)) != 0 && modificationCount(get(name)) != 0;
    }

    /// <summary>FunctionIsLocked: asks the function if compiled, else the library scanner.</summary>
    public static bool FunctionIsLocked(string name, delegate*<uint, int> has, delegate*<uint, bool*, int> scannerIsLocked, delegate*<string, FunObj*> get, delegate*<FunObj*, uint> funLock)
    {
        uint token = Engine.Token(name);
        if (has(token) != 0)
            return funLock(get(name)) != 0;
        bool isLocked = false;
        int result = scannerIsLocked(token, &isLocked);
        if (result != 0)
            throw IntentError.CreateKernelException(result);
        return isLocked;
    }

    /// <summary>LoadPathOfFunction: asks the function if compiled, else the library scanner.</summary>
    public static string LoadPathOfFunction(string name, delegate*<uint, int> has, delegate*<uint, iSTRING*, int> scannerLoadPath, delegate*<uint, FunObj**, int> get, delegate*<FunObj*, char*> funLoadPath)
    {
        uint token = Engine.Token(name);
        if (has(token) != 0)
        {
            FunObj* function = null;
            int res = get(token, &function);
            if (res != 0)
                throw IntentError.CreateKernelException(res);
            return new string(funLoadPath(function));
        }
        iSTRING path = new iSTRING();
        int result = scannerLoadPath(token, &path);
        string loadPath = IString(&path);
        FreeIString(&path);
        if (result != 0)
            throw IntentError.CreateKernelException(result);
        return loadPath;
    }

    public static int dfk_hasFunction(uint name)
    {
        return Engine.Functions.ContainsKey(name) ? 1 : 0;
    }

    public static int dfk_getFunction(uint name, FunObj** fObj_out)
    {
        EngineFunction function = Engine.LoadFunction(name);
        *fObj_out = Handle(function);
        return function != null ? 0 : Engine.InvalidFunctions.ContainsKey(name) ? EngineError.CompileError : EngineError.NoSuchFunction;
    }

    public static char** dfk_getAllFunctions()
    {
        return Handles.Strings(Engine.FunctionOrder.ConvertAll(f => f.Name));
    }

    public static bool dfk_funIsValid(uint funName)
    {
        EngineFunction function = Engine.LoadFunction(funName);
        return function != null && function.Valid;
    }

    public static int dfk_funModificationCount(FunObj* f)
    {
        return Function(f).ModificationCount;
    }

    public static int dfk_funSetModificationCount(FunObj* f, int newCount)
    {
        Function(f).ModificationCount = newCount;
        return 0;
    }

    public static uint dfk_funLock(FunObj* f)
    {
        EngineFunction function = Function(f);
        return function.Locked || Engine.IsLocked(function.Library, function.LoadPath) ? 1u : 0u;
    }

    public static char* dfk_funLoadPath(FunObj* f)
    {
        return Handles.String(Function(f).LoadPath ?? string.Empty);
    }

    public static int dfk_funWriteToString(FunObj* f, iSTRING* str)
    {
        SetIString(str, Function(f).Source);
        return 0;
    }

    public static int dfk_funcGetAllAnnotations(FunObj* f, char*** keysAndValues_out, int* nKeys)
    {
        return AnnotationStrings(Function(f).Annotations, keysAndValues_out, nKeys);
    }

    public static int dfk_funArgumentCount(FunObj* function)
    {
        return Function(function).Element.SelectNodes("FormalArgs/FormalArg").Count;
    }

    /// <summary>An argument of a function or method: name, type, kind (optional with a default) and default source.</summary>
    public static int dfk_funArgument(FunObj* function, int index, uint* name, DF_type* type, int* kind, char** defaultSource)
    {
        XmlElement arg = (XmlElement)Function(function).Element.SelectNodes("FormalArgs/FormalArg")[index];
        XmlElement argType = arg["Type"];
        XmlNode defaultValue = arg.LastChild as XmlCDataSection;
        *name = Engine.Token(arg.GetAttribute("name"));
        *type = TypeOf(argType != null ? argType.GetAttribute("name") : null);
        *kind = (int)(defaultValue != null ? ArgumentKind.Optional : ArgumentKind.Required);
        *defaultSource = defaultValue != null ? Handles.String(defaultValue.Value.Trim()) : null;
        return 0;
    }

    private static int FunctionPath(uint name, out string library, out string path)
    {
        EngineFunction function;
        Engine.Functions.TryGetValue(name, out function);
        library = function != null ? function.Library : Engine.NewItemLibrary();
        path = function != null && function.LoadPath != null ? function.LoadPath : Engine.StoredPath(name, Engine.FunctionType, library);
        if (function == null && path != null)
            library = Engine.LibraryHolding(name, Engine.FunctionType).Name;
        if (Engine.IsLocked(library, path))
            return EngineError.Locked;
        path = path ?? Engine.NewPath(library, function != null ? function.Name : Engine.Name(name));
        return path != null ? 0 : EngineError.NoSuchLibrary;
    }

    /// <summary>Writes a function's source to its library's folder; forced, it is compiled from there.</summary>
    private static int SaveFunctionSource(uint name, string source, bool compile)
    {
        string library, path;
        int result = FunctionPath(name, out library, out path);
        if (result == 0)
            result = Engine.Store(path, Engine.FunctionType, name, source);
        EngineLibrary holder = Engine.FindLibrary(library);
        if (result == 0 && holder != null)
            result = Engine.Scan(holder);
        if (result == 0 && compile && Engine.Load(name, Engine.FunctionType, library, path) != 0)
        {
            Engine.Functions.Remove(name);
            Engine.FunctionOrder.RemoveAll(f => Engine.Token(f.Name) == name);
        }
        else if (result == 0)
        {
            Engine.Functions[name].LoadPath = path;
            Engine.Functions[name].ModificationCount = 0;
        }
        return result;
    }

    public static int dfk_saveFunction(uint name)
    {
        EngineFunction function;
        if (!Engine.Functions.TryGetValue(name, out function))
            return EngineError.NoSuchFunction;
        return SaveFunctionSource(name, function.Source, false);
    }

    public static int dfk_forceSaveFunction(uint funName, iSTRING* source)
    {
        return SaveFunctionSource(funName, IString(source), true);
    }

    public static int dfk_forceGetFunction(uint funName, iSTRING* source)
    {
        string library, path;
        FunctionPath(funName, out library, out path);
        if (path == null || !System.IO.File.Exists(path))
            return EngineError.NoSuchFunction;
        SetIString(source, Engine.StoredText(path, Engine.FunctionType, funName));
        return 0;
    }

    public static int dfk_revertFunction(uint funcname)
    {
        string library, path;
        FunctionPath(funcname, out library, out path);
        if (path == null || !System.IO.File.Exists(path))
            return EngineError.NoSuchFunction;
        return Engine.Load(funcname, Engine.FunctionType, library, path);
    }

    /// <summary>Compiles source that defines the function in its place.</summary>
    public static int dfk_revertFunctionFromString(uint fName, iSTRING* source)
    {
        XmlElement root = Engine.Parse(IString(source));
        if (root == null)
            return EngineError.CompileError;
        if (!Engine.Elements(root).Exists(e => e.Name == "Function" && Engine.Token(e.GetAttribute("name")) == fName))
        {
            Engine.LastError = new ParserException(ParserStatus.SyntaxError, 0, 0, null, Engine.Name(fName));
            return EngineError.CompileError;
        }
        return Engine.CompileSource(IString(source), null, null);
    }

    public static int dfk_deleteFunction(uint fName, DeleteFlags flags)
    {
        EngineFunction function;
        if (!Engine.Functions.TryGetValue(fName, out function))
            return Engine.LibraryHolding(fName, Engine.FunctionType) != null ? 0 : EngineError.NoSuchFunction;
        if (function.Locked)
            return EngineError.Locked;
        Engine.Functions.Remove(fName);
        Engine.FunctionOrder.Remove(function);
        Engine.InvalidFunctions.Remove(fName);
        return 0;
    }

    #endregion
}
