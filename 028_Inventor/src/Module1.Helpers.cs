using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.Intent.InventorUtils;
using Autodesk.Intent.Kernel;
using Inventor;
using ivhostlib;

/// <summary>
/// The helpers of the host library that the other pieces call: the values of the kernel calls
/// (through the kernel's value functions), the host objects that the model's parts stand for, the
/// named entities of components, properties, and the drawing helpers.
/// </summary>
internal unsafe partial class Module1
{
	// Set while the host is locked against changes by the library (LibraryGlobals.WriteLockInventor).
	internal static bool bIsInventorWriteLocked;

	// Set once the product id is set (InitializeProductId).
	static bool productIdSet;

	[DllImport("user32.dll")]
	static extern long DispatchMessageW(tagMSG* lpMsg);

	[DllImport("user32.dll")]
	static extern int GetMessageW(tagMSG* lpMsg, HWND__* hWnd, uint wMsgFilterMin, uint wMsgFilterMax);

	#region Values

	/// <summary>Sets the result to the text of a number.</summary>
	internal static void returnStringValue(Value* rv, int value)
	{
		SetStringValue(rv, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	internal static void setValueString(Value* val, string str)
	{
		SetStringValue(val, str);
	}

	internal static void iv_copyString(Value* rv, string str)
	{
		SetStringValue(rv, str);
	}

	internal static void iv_copyInt(Value* rv, int value)
	{
		lowapi.setValue(rv, value);
	}

	/// <summary>Sets a Value to a String.</summary>
	internal static void SetStringValue(Value* val, string str)
	{
		lowapi.setValue(val, str);
	}

	/// <summary>Sets a Value to a Boolean.</summary>
	internal static void SetBoolValue(Value* val, bool b)
	{
		lowapi.setValue(val, b);
	}

	/// <summary>Copies the second Value into the first.</summary>
	internal static void AssignValue(Value* to, Value* from)
	{
		NativeKernelBridge.valcpy(from, to);
	}

	/// <summary>The part that a Value holds, or null.</summary>
	internal static void* ValuePart(Value* val)
	{
		return lowapi.valuePart(val);
	}

	/// <summary>The name token that a Value holds, or 0.</summary>
	internal static uint ValueName(Value* val)
	{
		return lowapi.valueName(val);
	}

	internal static void setDFType(DF_type* type, DF_typeEnum kind)
	{
		*(int*)type = (int)kind;
	}

	static iDesign* dfk_getDesign(uint name, void* reserved)
	{
		iDesign* design = null;
		NativeKernelBridge.getDesignEx(name, &design);
		return design;
	}

	/// <summary>Appends a [name, value] pair of texts to a list.</summary>
	internal static DList* AddPropertyEntry(DList* pList, string strPropertyName, string strPropertyValue, void* p, ArgList* args, Value* rv, void* reserved)
	{
		Value entry;
		lowapi.setValue(&entry, new object[] { strPropertyName, strPropertyValue });
		return NativeKernelBridge.dfk_listAdd(pList, &entry);
	}

	/// <summary>Two values of a part's parameters are equal: numbers within the kernel's precision, else by Equals.</summary>
	internal static bool ParameterValuesEqual(object a, object b)
	{
		if ((a is double || a is int) && (b is double || b is int))
			return Conversion.IsEqual(Convert.ToDouble(a), Convert.ToDouble(b));
		return Equals(a, b);
	}

	/// <summary>Evaluates a rule of a part and copies its value; false when the value has not the desired type.</summary>
	internal static bool evaluateRule(void* part, string rule, DF_type desiredType, Value* pVal, void* p, ArgList* args, Value* rv, void* reserved)
	{
		Value* value = (Value*)lowapi.evalRuleOfPart((uint)(int)new TokenID(rule), part);
		NativeKernelBridge.valcpy(value, pVal);
		return NativeKernelBridge.typeCoerce(pVal, desiredType);
	}

	internal static void evaluateRule(void* part, string rule, ref string strValue, void* p, ArgList* args, Value* rv, void* reserved)
	{
		evaluateRule(part, rule, ref strValue);
	}

	/// <summary>A rule's value of a part as text.</summary>
	internal static void evaluateRule(void* part, string rule, ref string strValue)
	{
		object value = Conversion.FromIntentValue(lowapi.evalRuleOfPart((uint)(int)new TokenID(rule), part));
		strValue = value == null ? null : Autodesk.Intent.Value.ValueFromObject(value).ToString();
	}

	#endregion

	#region The host objects of parts

	/// <summary>
	/// The handle of the host object that a part stands for (iv_findHostObject).
	/// </summary>
	internal static string getHandleFromPart(void* part, void* p, ArgList* args, Value* rv, void* reserved)
	{
		string refChain = null;
		lowapi.refForPart(part, ref refChain);
		if (LibraryGlobals.g_TopLevelAssemblyDocument == null || refChain == null)
			iv_raiseError("There is no top-level assembly for the part " + refChain + ".");
		object found = iv_findHostObject(refChain);
		if (found == null)
			iv_raiseError("The part " + refChain + " stands for nothing in the top-level assembly or an open drawing.");

		IvHandleBase handle = IvHandleBase.GetHandle(found);
		if (handle == null)
			handle = found is Inventor.Document ? new IvxDocumentHandle((Inventor.Document)found)
				: found is ComponentOccurrence ? new IvxComponentOccurrenceHandle((ComponentOccurrence)found, null)
				: new IvHandleBase(found, IvxObjectType.ivUnspecified);
		return handle.Handle;
	}

	/// <summary>
	/// The host object that a ref chain stands for: the top-level assembly for the chain that its
	/// document is registered for (the model's Root when none is), else the object of the assembly,
	/// or of an open drawing, whose Intent name is the chain, from the top or from the assembly's
	/// part; null when there is none.
	/// </summary>
	internal static object iv_findHostObject(string refChain)
	{
		Inventor.AssemblyDocument tla = LibraryGlobals.g_TopLevelAssemblyDocument;
		if (tla == null)
			return null;
		string tlaRefChain = CEIAddin.GetTopLevelDocRefChain((Inventor.Document)tla) ?? TokenIDList.ProjectRootRef.AsString;
		if (string.Equals(refChain, tlaRefChain, StringComparison.OrdinalIgnoreCase))
			return tla;
		string inTla = refChain.StartsWith(tlaRefChain + ".", StringComparison.OrdinalIgnoreCase) ? refChain.Substring(tlaRefChain.Length + 1) : null;
		object found = null;
		List<Inventor.Document> docs = new List<Inventor.Document> { (Inventor.Document)tla };
		foreach (Inventor.Document doc in ThisApplication.Documents)
			if (doc is DrawingDocument)
				docs.Add(doc);
		foreach (Inventor.Document doc in docs)
			if (iv_findByIntentRefChain(doc, refChain, ref found) || inTla != null && iv_findByIntentRefChain(doc, inTla, ref found))
				return found;
		return null;
	}

	/// <summary>
	/// The object of a document whose Intent ref chain is the one given: the object that carries it
	/// as its Intent name (the chain it was made for or adopted as), else an occurrence of the
	/// assembly, or a sheet of the drawing, that no Intent name marks, whose chain is its path or name
	/// (Bolt:1 is Bolt_1, Sheet:1 is Sheet_1).
	/// </summary>
	internal static bool iv_findByIntentRefChain(Inventor.Document doc, string refChain, ref object obj)
	{
		ObjectCollection found = doc.AttributeManager.FindObjects("Intent", "IntentName", refChain);
		obj = found.Count > 0 ? found[1] : null;
		Inventor.AssemblyDocument assembly = doc as Inventor.AssemblyDocument;
		if (obj == null && assembly != null)
			foreach (ComponentOccurrence occ in assembly.ComponentDefinition.Occurrences)
				if (Intent.Adoption.Internal.AdoptUtil.GetRCFromAttset(occ) == null
					&& string.Equals(Intent.Adoption.Internal.AdoptUtil.GetPartPath(occ).ToString(), refChain, StringComparison.OrdinalIgnoreCase))
					obj = occ;
		if (obj == null && doc is DrawingDocument)
			foreach (Sheet sheet in ((DrawingDocument)doc).Sheets)
				if (Intent.Adoption.Internal.AdoptUtil.GetEntityAttribute(sheet, "IntentName") == null
					&& string.Equals(Autodesk.Intent.IntentAPI.Instance.Utilities.CoerceName(sheet.Name), refChain, StringComparison.OrdinalIgnoreCase))
					obj = sheet;
		return obj != null;
	}

	/// <summary>The document that a part stands for: the document itself, or an occurrence's document.</summary>
	internal static Inventor.Document iv_getDocument(void* part, void* p, ArgList* args, Value* rv, void* reserved)
	{
		string handle = getHandleFromPart(part, p, args, rv, reserved);
		Inventor.Document doc = iv_getDocument(handle, p, args, rv, reserved);
		return doc ?? (Inventor.Document)iv_getComponentOccurrence(handle).Definition.Document;
	}

	internal static ComponentOccurrence iv_getComponentOccurrence(void* part, void* p, ArgList* args, Value* rv, void* reserved)
	{
		return iv_getComponentOccurrence(getHandleFromPart(part, p, args, rv, reserved));
	}

	/// <summary>An occurrence as seen from the occurrence above it.</summary>
	internal static ComponentOccurrenceProxy iv_getOccurrenceProxy(ComponentOccurrence parent, ComponentOccurrence occ)
	{
		object proxy;
		parent.CreateGeometryProxy(occ, out proxy);
		return proxy as ComponentOccurrenceProxy;
	}

	/// <summary>
	/// Whether the value that gives a constraint's component holds no part; the path is the part's
	/// ref chain, or the text that the value holds instead (an occurrence's name), or its formula.
	/// </summary>
	internal static bool is_occ_returned_null(Value* occValue, ref string strOccPath)
	{
		void* part = ValuePart(occValue);
		if (part != null)
		{
			strOccPath = iv_getPrettyRefChain(part);
			return false;
		}
		object value = Conversion.FromIntentValue(occValue);
		strOccPath = value as string ?? Autodesk.Intent.Value.ValueFromObject(value).ToFormula();
		return true;
	}

	/// <summary>
	/// The entity of a component, seen from the assembly: the part's component, or with no part the
	/// occurrence of the common parent's assembly that the path names.
	/// </summary>
	internal static object getOccurrenceOrComponent(void* part, string entityName, bool bNull, string strOccPath, void* commonParent,
		Inventor.Document doc, string label, NativeObjectSearchScope scope, void* p, ArgList* args, Value* rv, void* reserved)
	{
		if (!bNull)
			return getEntityProxyFromPart(null, part, entityName, true, scope, p, args, rv, reserved);
		ComponentOccurrence occ = null;
		if (commonParent != null)
			foreach (ComponentOccurrence each in ((Inventor.AssemblyDocument)iv_getDocument(commonParent, p, args, rv, reserved)).ComponentDefinition.Occurrences)
				if (string.Equals(each.Name, strOccPath, StringComparison.OrdinalIgnoreCase))
					occ = each;
		if (occ == null)
			iv_raiseError(string.Format("{0}: there is no component {1}.", label, strOccPath));
		return getEntityProxy(occ, (Inventor.Document)occ.Definition.Document, entityName, true, scope);
	}

	/// <summary>
	/// The named entity of a part's host object: of its document, or of an occurrence's document
	/// seen through the occurrence. Not found, it is an error when asked, else null.
	/// </summary>
	internal static object getEntityProxyFromPart(void* viewModel, void* part, string entityName, bool throwErrors, NativeObjectSearchScope scope,
		void* p, ArgList* args, Value* rv, void* reserved)
	{
		object host = IvHandleBase.GetHandle(getHandleFromPart(part, p, args, rv, reserved)).IvObject;
		ComponentOccurrence occ = host as ComponentOccurrence;
		Inventor.Document doc = occ != null ? (Inventor.Document)occ.Definition.Document : (Inventor.Document)host;
		return getEntityProxy(occ, doc, entityName, throwErrors, scope);
	}

	static object getEntityProxy(ComponentOccurrence occ, Inventor.Document doc, string entityName, bool throwErrors, NativeObjectSearchScope scope)
	{
		object entity = getNativeObject(doc, entityName, scope);
		if (entity == null)
		{
			if (throwErrors)
				iv_raiseError(string.Format("There is no entity \"{0}\" in {1}.", entityName, doc.DisplayName));
			return null;
		}
		if (occ == null)
			return entity;
		object proxy;
		occ.CreateGeometryProxy(entity, out proxy);
		return proxy;
	}

	#endregion

	#region Named objects

	internal static WorkPoint getWorkPointFromWorkPoints(WorkPoints workPoints, string name)
	{
		WorkPoint found = null;
		FindWorkPoint(workPoints, name, ref found);
		return found;
	}

	internal static WorkPlane getWorkPlaneFromWorkPlanes(WorkPlanes workPlanes, string name)
	{
		WorkPlane found = null;
		FindWorkPlane(workPlanes, name, ref found);
		return found;
	}

	/// <summary>The work point of the name (ignoring case), else null.</summary>
	internal static void FindWorkPoint(WorkPoints coll, string name, ref WorkPoint found)
	{
		found = Named<WorkPoint>(coll, name, w => w.Name);
	}

	internal static void FindWorkAxis(WorkAxes coll, string name, ref WorkAxis found)
	{
		found = Named<WorkAxis>(coll, name, w => w.Name);
	}

	internal static void FindWorkPlane(WorkPlanes coll, string name, ref WorkPlane found)
	{
		found = Named<WorkPlane>(coll, name, w => w.Name);
	}

	internal static Sheet findNamedSheet(Sheets sheets, string name)
	{
		return Named<Sheet>(sheets, name, s => s.Name);
	}

	/// <summary>The part feature of the name in a part or assembly, else null.</summary>
	internal static PartFeature getPartFeature(Inventor.Document doc, string name)
	{
		Features features = doc is PartDocument ? ((PartDocument)doc).ComponentDefinition.Features
			: doc is Inventor.AssemblyDocument ? ((Inventor.AssemblyDocument)doc).ComponentDefinition.Features : null;
		return features == null ? null : Named<PartFeature>(features, name, f => f.Name);
	}

	/// <summary>The first item of a collection with the name, ignoring case.</summary>
	static T Named<T>(IEnumerable items, string name, Func<T, string> nameOf) where T : class
	{
		foreach (T item in items)
			if (string.Equals(name, nameOf(item), StringComparison.OrdinalIgnoreCase))
				return item;
		return null;
	}

	/// <summary>The application add-in with the class id, or null when it is not loaded.</summary>
	internal static ApplicationAddIn FindAddin(string guid)
	{
		foreach (ApplicationAddIn addIn in ThisApplication.ApplicationAddIns)
			if (string.Equals(addIn.ClassIdString, guid, StringComparison.OrdinalIgnoreCase))
				return addIn;
		return null;
	}

	#endregion

	#region Properties

	/// <summary>The property of the name (display or internal) in any of the sets.</summary>
	internal static Inventor.Property FindProperty(PropertySets sets, string strPropertyName)
	{
		foreach (PropertySet set in sets)
		{
			Inventor.Property prop = FindPropertyInSet(set, strPropertyName, false);
			if (prop != null)
				return prop;
		}
		return null;
	}

	/// <summary>
	/// Sets a property to a value: the one of the name in any set, or a new one of the user-defined
	/// properties when asked. A string value is a date when asked.
	/// </summary>
	internal static void iv_propertyPutInternal(string strPropertyName, Value* inVal, bool bCreateNew, bool bTreatStringAsDate, PropertySets pset,
		void* p, ArgList* args, Value* rv, void* reserved)
	{
		object value = PropertyValue(inVal, bTreatStringAsDate);
		Inventor.Property prop = FindProperty(pset, strPropertyName);
		if (prop != null)
			prop.Value = value;
		else if (bCreateNew)
			pset["{D5CDD505-2E9C-101B-9397-08002B2CF9AE}"].Add(value, strPropertyName);
		else
			iv_raiseError("There is no property \"" + strPropertyName + "\".");
	}

	static object PropertyValue(Value* inVal, bool bTreatStringAsDate)
	{
		object value = Conversion.FromIntentValue(inVal);
		return bTreatStringAsDate && value is string ? (object)DateTime.Parse((string)value, System.Globalization.CultureInfo.InvariantCulture) : value;
	}

	/// <summary>
	/// Sets a property of a part's document, in the property set of the class id, in a transaction
	/// of its own; the arguments are the part, the property's name and its value. A property the set
	/// has not is added to it.
	/// </summary>
	static void SetDocumentProperty(string strPropertySetCLSID, void* p, ArgList* args, Value* rv, void* reserved)
	{
		Value* partArg = CFunc.GetArg(reserved, 0, 1, p, args);
		void* part = ValuePart(partArg);
		if (part == null)
			iv_raiseError("The first argument is " + Autodesk.Intent.Value.ValueFromObject(Conversion.FromIntentValue(partArg)).ToFormula() + ", not a Part.");
		string name = Conversion.FromIntentValue(CFunc.GetArg(reserved, 0, 2, p, args)) as string;
		object value = PropertyValue(CFunc.GetArg(reserved, 0, 3, p, args), false);
		Inventor.Document doc = iv_getDocument(part, p, args, rv, reserved);
		using (LocalTransaction transaction = new LocalTransaction(doc, "Set " + name))
		{
			PropertySet set = doc.PropertySets[strPropertySetCLSID];
			Inventor.Property prop = FindPropertyInSet(set, name, false);
			if (prop != null)
				prop.Value = value;
			else
				set.Add(value, name);
			transaction.EOT();
		}
	}

	#endregion

	#region Drawings

	/// <summary>The file type of a drawing's extension: .dwg, else .idw.</summary>
	static DefaultDrawingFileTypeEnum DrawingFileTypeOf(string extension)
	{
		return string.Equals(extension.TrimStart('.'), "dwg", StringComparison.OrdinalIgnoreCase)
			? DefaultDrawingFileTypeEnum.kDWGDefaultDrawingFileType : DefaultDrawingFileTypeEnum.kIDWDefaultDrawingFileType;
	}

	internal static string iv_HealthStatusString(HealthStatusEnum status)
	{
		string name = status.ToString();
		return name.StartsWith("k") && name.EndsWith("Health") ? name.Substring(1, name.Length - 7) : name;
	}

	/// <summary>Gives an object the transient attribute set of Intent ("IntentTransient"), which is not saved with it.</summary>
	internal static void CreateTransientAttribute(AttributeSets attributeSets, bool copyWithOwner)
	{
		if (!attributeSets.get_NameIsUsed("IntentTransient"))
			attributeSets.AddTransient("IntentTransient", copyWithOwner);
	}

	/// <summary>Shows or hides an occurrence in a drawing view.</summary>
	internal static void viewOccurrence(DrawingView view, AssemblyComponentDefinition acDef, ComponentOccurrence component, bool visibility)
	{
		view.SetVisibility(component, visibility);
	}

	/// <summary>
	/// Makes a drawing view, a base view or a flat pattern view, in a transaction of its drawing: its
	/// arguments are the sheet's part, the part of the model it shows, the position (x, y) on the
	/// sheet and the scale. The result is its handle.
	/// </summary>
	static void iv_createView(bool flat, void* p, ArgList* args, Value* rv, void* reserved)
	{
		Sheet sheet = GetSheetFromPart(ValuePart(CFunc.GetArg(reserved, 0, 1, p, args)), p, args, rv, reserved);
		Inventor.Document model = iv_getDocument(ValuePart(CFunc.GetArg(reserved, 0, 2, p, args)), p, args, rv, reserved);
		double x = Convert.ToDouble(Conversion.FromIntentValue(CFunc.GetArg(reserved, 0, 3, p, args)));
		double y = Convert.ToDouble(Conversion.FromIntentValue(CFunc.GetArg(reserved, 0, 4, p, args)));
		double scale = Convert.ToDouble(Conversion.FromIntentValue(CFunc.GetArg(reserved, 0, 5, p, args)));
		NameValueMap options = ThisApplication.TransientObjects.CreateNameValueMap();
		if (flat)
			options.Add("SheetMetalFoldedModel", false);
		using (LocalTransaction transaction = new LocalTransaction((Inventor.Document)sheet.Parent, "Make view"))
		{
			DrawingView view = sheet.DrawingViews.AddBaseView(model, TransientPoint2d(x, y), scale, ViewOrientationTypeEnum.kFrontViewOrientation,
				DrawingViewStyleEnum.kHiddenLineDrawingViewStyle, "", null, options);
			iv_copyString(rv, new IvxDrawingViewHandle(view, flat, TidlForPart(p), IvxObjectType.ivDrawingView, new TokenID(0)).Handle);
			transaction.EOT();
		}
	}

	internal static void InternalSketch_DereferenceText(TextBoxes objColl, int startIndex)
	{
		List<IvxSketchTextHandle> markedForDelete = new List<IvxSketchTextHandle>();
		for (int i = startIndex; i <= objColl.Count; i++)
		{
			TextBox textBox = objColl[i];
			if (textBox == null || !Iv.isIntentComponent(textBox))
				continue;
			IvxSketchTextHandle handle = new IvxSketchTextHandle(textBox, null);
			if (handle.IsMarkedForDelete())
				markedForDelete.Add(handle);
			else
				handle.Release();
		}
		foreach (IvxSketchTextHandle handle in markedForDelete)
		{
			handle.deleteObject();
			handle.Release();
		}
	}

	/// <summary>The library's own set-up: the product id of its host.</summary>
	static void InitializeHostLibrary()
	{
		InitializeProductId();
	}

	#endregion
}
