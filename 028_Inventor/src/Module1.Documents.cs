/*
 * Static helpers for Module1 that connect Inventor documents with the Intent kernel. Most lookups
 * walk an Inventor collection with a raw enumerator and return the first item whose name matches
 * without regard to case, or null when none does. GetPartOfComponent turns a component occurrence
 * into a reference chain and then into a kernel part pointer, and GetParentAssemblyDesign
 * continues from that part to its assembly's design. The methods taking (p, args, rv, reserved)
 * are kernel-callable entry points: each runs inside an IvFuncTimer, writes its result into rv and
 * passes any exception to iv_handleSystemException. Shared state is limited to
 * InventorApplication, whose drawing options iv_getTemplateFile changes for a while, and the
 * productIdSet flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Autodesk.Intent.InventorUtils;
using InventorApplication = Autodesk.Intent.InventorUtils.ThisApplication;
using dfk = Autodesk.Intent.Kernel.lowapi;

internal unsafe partial class Module1
{
/// <summary>
/// Only part and assembly documents carry iMate definitions here; any other document type returns
/// null before any search. The first definition whose Name matches without regard to case is
/// returned.
/// </summary>
internal static Inventor.iMateDefinition FindiMateDefinition (Inventor.Document oDoc, string name) {
    Inventor.PartDocument oPart = null;
    Inventor.AssemblyDocument oAsm = null;
    Inventor.iMateDefinitions oiMateDefs = null;
    IEnumerator oEnumerator;
    Inventor.iMateDefinition oiMateDef = null;
    
    oEnumerator = null;
    
    oiMateDef = null;
    
    switch (oDoc.DocumentType) {
        case Inventor.DocumentTypeEnum.kPartDocumentObject: {
            oPart = oDoc as Inventor.PartDocument;
            oiMateDefs = oPart.ComponentDefinition.iMateDefinitions;
            break;
        }
        case Inventor.DocumentTypeEnum.kAssemblyDocumentObject: {
            oAsm = oDoc as Inventor.AssemblyDocument;
            oiMateDefs = oAsm.ComponentDefinition.iMateDefinitions;
            break;
        }
        default: {
            return null;
        }
    }
    
    oEnumerator = oiMateDefs.GetEnumerator();
    while (oEnumerator.MoveNext()) {
        oiMateDef = ((Inventor.iMateDefinition)(oEnumerator.Current));
        if (string.Equals (name, oiMateDef.Name, StringComparison.OrdinalIgnoreCase)) {
            return oiMateDef;
        }
    }
    return null;
}

/// <summary>
/// Proxies are tested before the plain Edge, Face and Vertex types, and each resolves through its
/// own GetSource call with true passed in. Null input, or an object of any other type, gives null.
/// </summary>
internal static object GetSourceObject(object inventorObject) {
    Inventor.EdgeProxy proxyEdge = null;
    Inventor.FaceProxy proxyFace = null;
    Inventor.VertexProxy proxyVertex = null;
    Inventor.Edge edge = null;
    Inventor.Face face = null;
    Inventor.Vertex vertex = null;
    
    if ((inventorObject == null)) {
        return null;
    }
    
    proxyEdge = inventorObject as Inventor.EdgeProxy;
    if ((proxyEdge != null)) {
        return proxyEdge.GetSourceEdge(true);
    }
    
    proxyFace = inventorObject as Inventor.FaceProxy;
    if ((proxyFace != null)) {
        return proxyFace.GetSourceFace(true);
    }
    
    proxyVertex = inventorObject as Inventor.VertexProxy;
    if ((proxyVertex != null)) {
        return proxyVertex.GetSourceVertex(true);
    }
    
    edge = inventorObject as Inventor.Edge;
    if ((edge != null)) {
        return edge.GetSourceEdge(true);
    }
    
    face = inventorObject as Inventor.Face;
    if ((face != null)) {
        return face.GetSourceFace(true);
    }
    
    vertex = inventorObject as Inventor.Vertex;
    if ((vertex != null)) {
        return vertex.GetSourceVertex(true);
    }
    
    return null;
}

/// <summary>
/// Scans the document's property sets by InternalName, ignoring case, and adds a set called "Intent
/// Properties" under that same identifier only when none matches. Repeated calls therefore create
/// the set at most once.
/// </summary>
internal static void EnsureIntentPropertySet (Inventor.Document doc) {
    Inventor.PropertySets propSets = null;
    IEnumerator oEnumerator;
    bool isAdopted;
    string strPSInternalName;
    Inventor.PropertySet ps = null;
    
    oEnumerator = null;
    
    strPSInternalName = null;
    isAdopted = false;
    
    propSets = doc.PropertySets;
    oEnumerator = propSets.GetEnumerator();
    while (oEnumerator.MoveNext()) {
        ps = ((Inventor.PropertySet)(oEnumerator.Current));
        strPSInternalName = ps.InternalName;
        // The comparison uses the set's InternalName, not its display name, so a user-renamed set
        // still counts as present.
        if ((0 == string.Compare (strPSInternalName, "{B7609B0C-BAE9-4440-BAF2-461DA97182E9}", StringComparison.OrdinalIgnoreCase))) {
            isAdopted = true;
            break;
        }
    }
    
    if (!isAdopted)    {
        propSets.Add("Intent Properties", "{B7609B0C-BAE9-4440-BAF2-461DA97182E9}");
    }
}

/// <summary>
/// Reads the object's "Type" property through InventorObjectUtil and unboxes it, so the returned
/// value must be an ObjectTypeEnum or its underlying integer, or the cast throws.
/// </summary>
internal static Inventor.ObjectTypeEnum iv_getObjectType (object pComponent) {
    return (Inventor.ObjectTypeEnum)InventorObjectUtil.GetPropertyValue (pComponent, "Type");
}
    
/// <summary>
/// For a drawing with a non-empty extension, the application's default drawing file type is
/// switched for the duration of the GetTemplateFile call so the template matching that extension is
/// chosen. The earlier setting is put back afterwards.
/// </summary>
internal static string iv_getTemplateFile (Inventor.DocumentTypeEnum docType, Inventor.SystemOfMeasureEnum systemOfMeasure, Inventor.DraftingStandardEnum draftingStandard, string extension) {
    Inventor.DrawingOptions oDrawingOptions = null;
    Inventor.DefaultDrawingFileTypeEnum prevFileType = 0;
    string templateFile = null;
    Inventor.FileManager fileMgr = null;
    
    templateFile = null;
    
    // Zero marks "nothing was changed", so the restore step below runs only when the default type
    // was actually switched.
    prevFileType = 0;
    if (((docType == Inventor.DocumentTypeEnum.kDrawingDocumentObject) 
                && (!String.IsNullOrEmpty (extension)))) {
        oDrawingOptions = InventorApplication.DrawingOptions;
        Inventor.DefaultDrawingFileTypeEnum fileType = DrawingFileTypeOf (extension);
        // If the requested type already is the default, prevFileType stays zero and the global
        // option is never touched.
        if ((fileType != oDrawingOptions.DefaultDrawingFileType)) {
            prevFileType = oDrawingOptions.DefaultDrawingFileType;
            oDrawingOptions.DefaultDrawingFileType = fileType;
        }
    }
    
    fileMgr = InventorApplication.FileManager;
    templateFile = fileMgr.GetTemplateFile (docType, systemOfMeasure, draftingStandard, Type.Missing);
    
    if ((prevFileType != 0)) {
        oDrawingOptions.DefaultDrawingFileType = prevFileType;
    }
    
    return templateFile;
}

/// <summary>
/// The flag is kept as a string Intent attribute on the assembly definition, read back by
/// iv_isSharedAssemblyModeled.
/// </summary>
internal static void iv_setSharedAssemblyModeledFlag (Inventor.AssemblyComponentDefinition compDef, string value) {
    Iv.setIntentAttribute (compDef, "SharedAssemblyModeled", value);
}
    
/// <summary>
/// True only when the attribute exists and equals "TRUE" ignoring case, so "true" counts but "1" or
/// a missing attribute gives false.
/// </summary>
internal static bool iv_isSharedAssemblyModeled (Inventor.AssemblyComponentDefinition compDef) {
    string value = null;
    if ((Iv.getIntentAttribute (compDef, "SharedAssemblyModeled", out value) 
                && value.Equals ("TRUE", StringComparison.OrdinalIgnoreCase))) {
        return true;
    }
    return false;
}

/// <summary>
/// Looks only at the occurrences in the given collection whose definition is virtual, comparing the
/// definition's DisplayName without regard to case. Nested occurrences are not visited.
/// </summary>
internal static Inventor.ComponentOccurrence FindVirtualComponentByName (Inventor.ComponentOccurrences occs, string componentName) {
    IEnumerator oEnumerator = null;
    Inventor.ComponentOccurrence occ = null;
    Inventor.VirtualComponentDefinition def = null;
    
    def = null;
    
    string name = null;
    oEnumerator = occs.GetEnumerator();
    while (oEnumerator.MoveNext()) {
        occ = ((Inventor.ComponentOccurrence)(oEnumerator.Current));
        def = occ.Definition as Inventor.VirtualComponentDefinition;
        if ((def != null)) {
            name = def.DisplayName;
            if ((string.Compare (componentName, name, StringComparison.OrdinalIgnoreCase) == 0)) {
                return occ;
            }
        }
    }
    return null;
}

/// <summary>
/// Matches on the Intent "Name" attribute, not on any native Inventor name; edges without that
/// attribute are skipped. The first match wins.
/// </summary>
internal static object FindNamedEdge (Inventor.Edges coll, string name) {
    IEnumerator oEnumerator = null;
    object itemVal = null;
    int count = coll.Count;
    string itemName = null;
    
    oEnumerator = coll.GetEnumerator();
    while (oEnumerator.MoveNext()) {
        itemVal = oEnumerator.Current;
        if ((Iv.getIntentAttribute (itemVal, "Name", out itemName) 
                    && string.Equals (itemName, name, StringComparison.OrdinalIgnoreCase))) {
            return itemVal;
        }
    }
    
    return null;
}

/// <summary>
/// Same search as FindNamedEdge, applied to faces: the Intent "Name" attribute is compared ignoring
/// case, and the first face that matches is returned.
/// </summary>
internal static object FindNamedFace (Inventor.Faces coll, string name) {
    IEnumerator oEnumerator = null;
    object itemVal = null;
    int count = coll.Count;
    string itemName = null;
    
    oEnumerator = coll.GetEnumerator();
    while (oEnumerator.MoveNext()) {
        itemVal = oEnumerator.Current;
        if ((Iv.getIntentAttribute (itemVal, "Name", out itemName) 
                    && string.Equals (itemName, name, StringComparison.OrdinalIgnoreCase))) {
            return itemVal;
        }
    }
    
    return null;
}

/// <summary>
/// Same attribute-based search for vertices; null when no vertex carries a matching "Name"
/// attribute.
/// </summary>
internal static object FindNamedVertex (Inventor.Vertices coll, string name) {
    IEnumerator oEnumerator = null;
    object itemVal = null;
    int count = coll.Count;
    string itemName = null;
    
    oEnumerator = coll.GetEnumerator();
    while (oEnumerator.MoveNext()) {
        itemVal = oEnumerator.Current;
        if ((Iv.getIntentAttribute (itemVal, "Name", out itemName) 
                    && string.Equals (itemName, name, StringComparison.OrdinalIgnoreCase))) {
            return itemVal;
        }
    }
    
    return null;
}

/// <summary>
/// The constraint is wrapped in a transient ObjectCollection because Retrieve takes a collection.
/// The sketch's parent is expected to be a DrawingView, since its Parent supplies the sheet whose
/// dimensions are searched.
/// </summary>
internal static Inventor.GeneralDimension RetrieveGeneralDimension (Inventor.DrawingSketch spSketch, Inventor.DimensionConstraint spConstraint) {
    Inventor.ObjectCollection inColl = null;
    Inventor.DrawingView view = null;
    Inventor.Sheet sheet = null;
    Inventor.GeneralDimensionsEnumerator generalDimsEnum = null;
    
    view = null;
    sheet = null;
    generalDimsEnum = null;
    
    inColl = InventorApplication.TransientObjects.CreateObjectCollection (Type.Missing);
    inColl.Add (spConstraint);
    view = spSketch.Parent as Inventor.DrawingView;
    sheet = view.Parent;
    generalDimsEnum = sheet.DrawingDimensions.GeneralDimensions.Retrieve (spSketch, inColl);
    // Inventor collections are indexed from 1, so this is the first dimension Retrieve produced
    // for the constraint.
    return generalDimsEnum[1];
}

/// <summary>
/// Searches the sheet-metal definition's own styles by Name, ignoring case, and returns null when
/// none matches.
/// </summary>
internal static Inventor.SheetMetalStyle FindSheetMetalStyle (Inventor.SheetMetalComponentDefinition smDef, string styleToFind) {
    Inventor.SheetMetalStyles styles = null;
    IEnumerator styleEnum;
    Inventor.SheetMetalStyle style = null;
    
    styleEnum = null;
    
    style = null;
    
    styles = smDef.SheetMetalStyles;
    styleEnum = styles.GetEnumerator();
    while (styleEnum.MoveNext()) {
        style = ((Inventor.SheetMetalStyle)(styleEnum.Current));
        if (string.Equals ((styleToFind), style.Name, StringComparison.OrdinalIgnoreCase)) {
            return style;
        }
    }
    return null;
}

/// <summary>
/// Forwards to AssignValue with b as its first argument and v as its second.
/// </summary>
internal static void CopyValue (Value* b, Value* v) {
    AssignValue (b, v);
}

/// <summary>
/// Kernel entry point that returns the sheet-metal punches root path from the application's
/// iFeature options as a string in rv.
/// </summary>
internal static void iv_getPunchesPath (void* p, ArgList* args, Value* rv, void* reserved) {
    IvFuncTimer timer = null;
    Exception e;
    string routineName = null;
    string punchPath;
    
    timer = null;
    
    punchPath = null;
    
    e = null;
    
    string uiMsg = null;
    
    routineName = "iv_getPunchesPath";
    
    try {
        using (timer = new IvFuncTimer("iv_getPunchesPath", p, args, rv, reserved)) {
            punchPath = InventorApplication.iFeatureOptions.SheetMetalPunchesRootPath;
            SetStringValue (rv, punchPath);
        }
    } catch (Exception ex) {
        e = ex;
        iv_handleSystemException (routineName, uiMsg, e);
    }
}

/// <summary>
/// Returns NotAnOccurrence, leaving strRCout and *part untouched, when pComponent is not a
/// ComponentOccurrence. The chain comes from the occurrence's attribute set when one is stored
/// there, otherwise from its part path, and strRCin, when given, is placed in front of it. *part is
/// written only on Success.
/// </summary>
internal static getPartResult GetPartOfComponent (object pComponent, void** part, string strRCin, ref string strRCout) {
    Inventor.ComponentOccurrence occ = null;
    string strRC = null;
    Autodesk.Intent.RefChain refChain = null;
    Autodesk.Intent.RefChain prefix = null;
    Autodesk.Intent.Kernel.TokenIDList tokens = null;
    
    occ = pComponent as Inventor.ComponentOccurrence;
    if ((occ == null)) {
        return getPartResult.NotAnOccurrence;
    }
    
    strRC = Intent.Adoption.Internal.AdoptUtil.GetRCFromAttset (occ);
    if (!string.IsNullOrEmpty (strRC)) {
        refChain = new Autodesk.Intent.RefChain (strRC);
    } else {
        refChain = Intent.Adoption.Internal.AdoptUtil.GetPartPath (occ);
    }
    
    if (!string.IsNullOrEmpty (strRCin)) {
        prefix = Autodesk.Intent.IntentAPI.Instance.Utilities.MakeRefChain (strRCin);
        refChain = prefix + refChain;
    }
    
    // strRCout is set before the emptiness test, so a caller receives the chain text even when
    // EmptyRefChain is returned.
    strRCout = refChain.ToString();
    if ((refChain.Count == 0)) {
        return getPartResult.EmptyRefChain;
    }
    
    // The chain is rebuilt as a token list and canonicalized before the kernel part is looked up.
    tokens = Autodesk.Intent.Kernel.TokenIDList.MakeRefChain (refChain.ToString());
    tokens = Autodesk.Intent.Kernel.TokenIDList.Canonicalize (tokens);
    *part = Autodesk.Intent.Kernel.DFKWrapper.GetPart (tokens);
    return getPartResult.Success;
}

/// <summary>
/// Uses an empty prefix and discards the chain string, for callers that need only the part pointer
/// and the result code.
/// </summary>
internal static getPartResult GetPartOfComponent (object pComponent, void** part) {
    string strRCin = "";
    string strRCout = null;
    return GetPartOfComponent (pComponent, part, strRCin, ref strRCout);
}

/// <summary>
/// Evaluates the part's "parentAssembly" rule, then evaluates "DesignName" on the part that value
/// refers to. The resulting name is passed to dfk_getDesign; a null parentAssembly result returns
/// null at once.
/// </summary>
internal static iDesign* GetParentAssemblyDesign (void* part) {
    Autodesk.Intent.Kernel.TokenID parentAssemblyRule = new Autodesk.Intent.Kernel.TokenID ("parentAssembly");
    Value* parentAssembly = (Value*)Autodesk.Intent.Kernel.lowapi.evalRuleOfPart ((uint)(int)parentAssemblyRule, part);
    if ((parentAssembly == null)) {
        return null;
    }
    
    Autodesk.Intent.Kernel.TokenID designNameRule = new Autodesk.Intent.Kernel.TokenID ("DesignName");
    Value* designName = (Value*)Autodesk.Intent.Kernel.lowapi.evalRuleOfPart ((uint)(int)designNameRule, ValuePart (parentAssembly));
    return dfk_getDesign (ValueName (designName), null);
}

internal static Intent.Adoption.IAdoptWizard CreateAdoptWizard() { 
    return new Intent.Adoption.AdoptWizard();
}

/// <summary>
/// Null constraints, and those whose status is up-to-date or suppressed, add nothing. Any other
/// constraint adds one line: two spaces and the constraint name, followed by " - Status: " and the
/// status text when the status is not kNoHealthStatus and its text is non-empty.
/// </summary>
internal static void AddConstraintError (Inventor.AssemblyConstraint constraint, List<string> updateErrors) {
    Inventor.HealthStatusEnum healthStatus;
    string msg = null;
    string desc = null;
    string errMsg = null;
    if ((constraint != null)) {
        healthStatus = constraint.HealthStatus;
        if (((healthStatus != Inventor.HealthStatusEnum.kUpToDateHealth) 
                    && (healthStatus != Inventor.HealthStatusEnum.kSuppressedHealth))) {
            msg = string.Format("  {0}", constraint.Name);
            if ((healthStatus != Inventor.HealthStatusEnum.kNoHealthStatus)) {
                desc = iv_HealthStatusString (healthStatus);
                if (!String.IsNullOrEmpty (desc)) {
                    errMsg = string.Format (" - Status: {0}", desc);
                    msg = (msg + errMsg);
                }
            }
            updateErrors.Add (msg);
        }
        
    }
}

/// <summary>
/// Calls AddConstraintError for every constraint in the collection, so updateErrors collects one
/// line per unhealthy, unsuppressed constraint, in enumeration order.
/// </summary>
internal static void AddConstraintErrors (Inventor.AssemblyConstraints constraints, List<string> updateErrors) {
    IEnumerator oEnumerator = null;
    Inventor.AssemblyConstraint item = null;
    oEnumerator = constraints.GetEnumerator();
    while (oEnumerator.MoveNext()) {
        item = ((Inventor.AssemblyConstraint)(oEnumerator.Current));
        AddConstraintError (item, updateErrors);
    }
}

/// <summary>
/// Returns the options string unchanged.
/// </summary>
internal static string GetOptionsString (string strOptions) {
    return strOptions;
}

/// <summary>
/// The modeler is disabled before the host library is initialized; the method always returns 0.
/// </summary>
internal static int per_drawing_init() {
    dfk.disableModeler();
    InitializeHostLibrary();
    return 0;
}

internal static int per_drawing_exit() {
    return 0;
}

/// <summary>
/// The path from FileLocations is preferred, and FileOptions is used only when that one is null or
/// empty. The result is never null: when both are empty, an empty string is returned.
/// </summary>
internal static string GetDesignDataPath () { 
    string path = null;
    string returnValue;
    
    path = null;
    Inventor.FileOptions oFileOptions = null;
    Inventor.FileLocations oFileLocations = null;
    oFileLocations = InventorApplication.FileLocations;
    path = oFileLocations.DesignDataPath;
    if (string.IsNullOrEmpty (path)) {
        oFileOptions = InventorApplication.FileOptions;
        path = oFileOptions.DesignDataPath;
    }
    
    if (!String.IsNullOrEmpty (path)) {
        returnValue = path;
    } else {
        returnValue = string.Empty;
    }
    
    return returnValue;
}

/// <summary>
/// For fileName "Styles" this loads "Styles.xml" from the design data folder with root query
/// "//Styles/Style" and the application's locale id.
/// </summary>
internal static XmlDictionary LoadStyleDictionary (string fileName) {
    string rootElement = null;
    int localeId;
    
    rootElement = null;
    
    localeId = InventorApplication.Locale;
    rootElement = string.Format ("//{0}/Style", fileName);
    return new XmlDictionary (Path.Combine (GetDesignDataPath(), (fileName + ".xml")), rootElement, localeId);
}

/// <summary>
/// Kernel entry point that returns DocumentUtil.PartNumberInLocale1033 as a string in rv.
/// </summary>
internal static void iv_PartNumberInLocale (void* p, ArgList* args, Value* rv, void* reserved) {
    IvFuncTimer timer = null;
    Exception e;
    string routineName = null;
    
    timer = null;
    
    e = null;
    
    string uiMsg = null;
    
    routineName = "iv_PartNumberInLocale";

    try {
        using (timer = new IvFuncTimer("iv_PartNumberInLocale", p, args, rv, reserved)) {
            SetStringValue (rv, DocumentUtil.PartNumberInLocale1033);
        }
    } catch (Exception ex) {
        e = ex;
        iv_handleSystemException (routineName, uiMsg, e);
    }
}

/// <summary>
/// Matches the exact runtime type only, so long, float or a derived type gives an empty string, as
/// does null. IntPtr is reported as "IDispatch", and the Boolean name is returned in lower case as
/// "bool".
/// </summary>
internal static string GetValueTypeString (object value) {
    Type type = null;
    
    type = null;
    if ((value != null)) {
        type = value.GetType();
        if ((type == typeof(string))) {
            return "String";
        }
        
        if ((type == typeof(System.IntPtr))) {
            return "IDispatch";
        }
        
        if ((type == typeof(System.DateTime))) {
            return "Date";
        }
        
        if ((type == typeof(System.Decimal))) {
            return "Currency";
        }
        
        if ((type == typeof(Int32))) {
            return "Integer";
        }
        
        if ((type == typeof(Double))) {
            return "Double";
        }
        
        if ((type == typeof(System.Boolean))) {
            return "bool";
        }
        
    }
    return string.Empty;
}

/// <summary>
/// Uses the invariant culture with a 24-hour clock, so the text does not depend on the current
/// locale.
/// </summary>
internal static string GetDateString (System.DateTime value) {
    return value.ToString ("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
}

/// <summary>
/// Divisible by 400 is a leap year; otherwise divisible by 100 is not; otherwise divisible by 4 is.
/// Traced: 300 passes the %4 test, fails %400, hits %100 and gives false; 400 gives true; 8 gives
/// true.
/// </summary>
internal static bool IsLeapYear (int year) {
    bool isLeap;
    if (((year % 4) != 0)) {
        isLeap = false;
    } else if (((year % 400) == 0)) {
        isLeap = true;
    } else if (((year % 100) == 0)) {
        isLeap = false;
    } else {
        isLeap = true;
    }
    
    return isLeap;
}

/// <summary>
/// The "C" format uses the current thread culture, so the currency symbol and separators follow the
/// running locale.
/// </summary>
internal static string GetCurrencyString (decimal value) {
    return value.ToString ("C");
}

/// <summary>
/// A null set returns null. Each property's DisplayName is checked first and then, unless
/// bDisplayNameOnly is set, its internal Name. Because properties are scanned in order, an earlier
/// property matching by internal name wins over a later one matching by display name.
/// </summary>
internal static Inventor.Property FindPropertyInSet (Inventor.PropertySet ps, string strPropertyName, bool bDisplayNameOnly) {
    Inventor.Property prop = null;
    IEnumerator oEnumerator = null;
    
    prop = null;
    
    if ((ps == null)) {
        return prop;
    }
    
    oEnumerator = ps.GetEnumerator();
    while (oEnumerator.MoveNext()) {
        prop = ((Inventor.Property)(oEnumerator.Current));
        if ((0 == string.Compare (strPropertyName, prop.DisplayName, StringComparison.OrdinalIgnoreCase))) {
            return prop;
        }
        if (((!bDisplayNameOnly) 
                    && (0 == string.Compare (strPropertyName, prop.Name, StringComparison.OrdinalIgnoreCase)))) {
            return prop;
        }
    }
    return null;
}

/// <summary>
/// Delegates to the FindProperty overload that takes the document's PropertySets collection.
/// </summary>
internal static Inventor.Property FindProperty (Inventor.Document doc, string strPropertyName) {
    Inventor.PropertySets properties = null;
    properties = doc.PropertySets;
    return FindProperty (properties, strPropertyName);
}

/// <summary>
/// Delegates to the overload that takes a PropertySets collection, passing every other argument
/// through unchanged.
/// </summary>
internal static void iv_propertyPutInternal (string strPropertyName, Value* inVal, bool bCreateNew, bool bTreatStringAsDate, Inventor.Document doc, void* p, ArgList* args, Value* rv, void* reserved) {
    Inventor.PropertySets pset = null;
    pset = doc.PropertySets;
    iv_propertyPutInternal (strPropertyName, inVal, bCreateNew, bTreatStringAsDate, pset, p, args, rv, reserved);
}

/// <summary>
/// Writes a document property through SetDocumentProperty under the braced identifier below, then
/// sets the reply in rv to false.
/// </summary>
internal static void iv_setSummaryProperty (void* p, ArgList* args, Value* rv, void* reserved) {
    IvFuncTimer timer = null;
    Exception e;
    string routineName = null;
    string strPropertySetCLSID;
    
    timer = null;
    
    strPropertySetCLSID = null;
    
    e = null;
    
    string uiMsg = null;
    
    routineName = "iv_setSummaryProperty";
    
    try {
        using (timer = new IvFuncTimer("iv_setSummaryProperty", p, args, rv, reserved)) {
            strPropertySetCLSID = "{" + "F29F85E0-4FF9-1068-AB91-08002B27B3D9" + "}";
            SetDocumentProperty (strPropertySetCLSID, p, args, rv, reserved);
            SetBoolValue (rv, false);
        }
    } catch (Exception ex) {
        e = ex;
        iv_handleSystemException (routineName, uiMsg, e);
    }
}

/// <summary>
/// Same pattern as iv_setSummaryProperty, but with a different property-set identifier.
/// </summary>
internal static void iv_setDocumentSummaryProperty (void* p, ArgList* args, Value* rv, void* reserved) {
    IvFuncTimer timer = null;
    Exception e;
    string routineName = null;
    string strPropertySetCLSID;
    
    timer = null;
    
    strPropertySetCLSID = null;
    
    e = null;
    
    string uiMsg = null;
    
    routineName = "iv_setDocumentSummaryProperty";
    
    try {
        using (timer = new IvFuncTimer("iv_setDocumentSummaryProperty", p, args, rv, reserved)) {
            strPropertySetCLSID = "{" + "D5CDD502-2E9C-101B-9397-08002B2CF9AE" + "}";
            SetDocumentProperty (strPropertySetCLSID, p, args, rv, reserved);
            SetBoolValue (rv, false);
        }
    } catch (Exception ex) {
        e = ex;
        iv_handleSystemException (routineName, uiMsg, e);
    }
}

/// <summary>
/// Same pattern again, with a third property-set identifier; rv ends as false once the write
/// returns.
/// </summary>
internal static void iv_setDesignTrackingProperty (void* p, ArgList* args, Value* rv, void* reserved) {
    IvFuncTimer timer = null;
    Exception e;
    string routineName = null;
    string strPropertySetCLSID;
    
    timer = null;
    
    strPropertySetCLSID = null;
    
    e = null;
    
    string uiMsg = null;
    
    routineName = "iv_setDesignTrackingProperty";
    
    try {
        using (timer = new IvFuncTimer("iv_setDesignTrackingProperty", p, args, rv, reserved)) {
            strPropertySetCLSID = "{" + "32853F0F-3444-11d1-9E93-0060B03C1CA6" + "}";
            SetDocumentProperty (strPropertySetCLSID, p, args, rv, reserved);
            SetBoolValue (rv, false);
        }
    } catch (Exception ex) {
        e = ex;
        iv_handleSystemException (routineName, uiMsg, e);
    }
}

/// <summary>
/// The static productIdSet flag makes the product id be set at most once for the process; later
/// calls do nothing.
/// </summary>
internal static void InitializeProductId() {
    if (!productIdSet) {
        Autodesk.Intent.Settings.SetProductId ("Inventor");
        productIdSet = true;
    }
}
}
