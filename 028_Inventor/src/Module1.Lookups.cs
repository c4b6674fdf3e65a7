/*
 * Helper routines that mark Intent-owned drawing annotations for deletion, resolve string handles
 * to Inventor documents and occurrences, and find named geometry. Named lookups usually run from
 * the handle overload of getNativeObject to the document overload, which tries attribute-tagged
 * entities, then work points, planes and axes (with a translated-name retry), then sketches, part
 * features and iMate definitions, and returns the first hit. The work-geometry and sketch finders
 * search the model and/or the sheet-metal flat pattern, as the NativeObjectSearchScope allows.
 * Other helpers wrap Win32 message calls, show messages as a dialog or on the console, walk part
 * parent chains and tidy reference-chain text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Intent;
using Autodesk.Intent.InventorUtils;
using Autodesk.Intent.Kernel;
using dfk = Autodesk.Intent.Kernel.lowapi;
using Inventor;
using Common;


internal partial class Module1
{
	/// <summary>
	/// Walks the 1-based Inventor collection from startIndex through Count inclusive. It wraps each
	/// item in a handle, marks the item for deletion only when the handle reports it as
	/// Intent-owned, and releases every handle. For startIndex 3 and Count 5 it visits items 3, 4
	/// and 5; a startIndex above Count visits nothing.
	/// </summary>
	internal static void MarkIntentSketchedSymbolsForDelete(SketchedSymbols objColl, int startIndex)
	{
		SketchedSymbol sObject = null;
		IvxSketchedSymbolHandle handle = null;
		int i = 0;
		int limit = default;

		// Count is read once before the loop, so the upper bound stays fixed for the whole pass.
		limit = objColl.Count;

		for (i = startIndex; i <= limit; i++)
		{
			sObject = objColl[i];
			handle = new IvxSketchedSymbolHandle(sObject, null);
			if (handle.IsIntent)
			{
				handle.MarkForDelete();
			}
			// Release runs on every iteration, whether or not the item was marked, so each wrapper
			// is given up before the next is made.
			handle.Release();
		}
	}

	/// <summary>
	/// Does the same startIndex-to-Count pass as the sketched-symbol routine, here over general
	/// notes, marking only the Intent-owned ones.
	/// </summary>
	internal static void MarkIntentGeneralNotesForDelete(GeneralNotes objColl, int startIndex)
	{
		GeneralNote sObject = null;
		IvxGeneralNoteHandle handle = null;
		int i = 0;
		int limit = default;

		limit = objColl.Count;

		for (i = startIndex; i <= limit; i++)
		{
			sObject = objColl[i];
			handle = new IvxGeneralNoteHandle(sObject, null);
			if (handle.IsIntent)
			{
				handle.MarkForDelete();
			}
			handle.Release();
		}
	}

	/// <summary>
	/// Does the same marking pass over custom tables: each Intent-owned table from startIndex
	/// onward is marked, and each wrapper is released.
	/// </summary>
	internal static void MarkIntentCustomTablesForDelete(CustomTables objColl, int startIndex)
	{
		CustomTable sObject = null;
		IvxCustomTableHandle handle = null;
		int i = 0;
		int limit = default;

		limit = objColl.Count;

		for (i = startIndex; i <= limit; i++)
		{
			sObject = objColl[i];
			handle = new IvxCustomTableHandle(sObject, null);
			if (handle.IsIntent)
			{
				handle.MarkForDelete();
			}
			handle.Release();
		}
	}

	/// <summary>
	/// Does the same marking pass over parts lists, inclusive of the last index.
	/// </summary>
	internal static void MarkIntentPartsListsForDelete(PartsLists objColl, int startIndex)
	{
		PartsList sObject = null;
		IvxPartsListHandle handle = null; 
		int i = 0;
		int limit = default;

		limit = objColl.Count;

		for (i = startIndex; i <= limit; i++)
		{
			sObject = objColl[i];
			handle = new IvxPartsListHandle(sObject, null);
			if (handle.IsIntent)
			{
				handle.MarkForDelete();
			}
			handle.Release();
		}
	}

	/// <summary>
	/// Does the same marking pass over centermarks; other centermarks are left as they are.
	/// </summary>
	internal static void MarkIntentCentermarksForDelete(Centermarks objColl, int startIndex)
	{
		Centermark sObject = null;
		IvxCentermarkHandle handle = null;
		int i = 0;
		int limit = default;

		limit = objColl.Count;

		for (i = startIndex; i <= limit; i++)
		{
			sObject = objColl[i];
			handle = new IvxCentermarkHandle(sObject, null);
			if (handle.IsIntent)
			{
				handle.MarkForDelete();
			}
			handle.Release();
		}
	}

	/// <summary>
	/// Does the same marking pass over centerlines.
	/// </summary>
	internal static void MarkIntentCenterlinesForDelete(Centerlines objColl, int startIndex)
	{
		Centerline sObject = null;
		IvxCenterlineHandle handle = null;
		int i = 0;
		int limit = default;

		limit = objColl.Count;

		for (i = startIndex; i <= limit; i++)
		{
			sObject = objColl[i];
			handle = new IvxCenterlineHandle(sObject, null);
			if (handle.IsIntent)
			{
				handle.MarkForDelete();
			}
			handle.Release();
		}
	}

	/// <summary>
	/// Does the same marking pass over balloons.
	/// </summary>
	internal static void MarkIntentBalloonsForDelete(Balloons objColl, int startIndex)
	{
		Balloon sObject = null;
		IvxBalloonHandle handle = null;
		int i = 0;
		int limit = default;

		limit = objColl.Count;

		for (i = startIndex; i <= limit; i++)
		{
			sObject = objColl[i];
			handle = new IvxBalloonHandle(sObject, null);
			if (handle.IsIntent)
			{
				handle.MarkForDelete();
			}
			handle.Release();
		}
	}

	/// <summary>
	/// Does the same marking pass over drawing sketches.
	/// </summary>
	internal static void MarkIntentDrawingSketchesForDelete(DrawingSketches objColl, int startIndex)
	{
		DrawingSketch sObject = null;
		IvxDrawingSketchHandle handle = null;
		int i = 0;
		int limit = default;

		limit = objColl.Count; 

		for (i = startIndex; i <= limit; i++)
		{
			sObject = objColl[i];
			handle = new IvxDrawingSketchHandle(sObject, null);
			if (handle.IsIntent)
			{
				handle.MarkForDelete();
			}
			handle.Release();
		}
	}

	/// <summary>
	/// Does the same marking pass over break operations.
	/// </summary>
	internal static void MarkIntentBreakOperationsForDelete(BreakOperations objColl, int startIndex)
	{
		BreakOperation sObject = null;
		IvxBreakOperationHandle handle = null;
		int i = 0;
		int limit = default;

		limit = objColl.Count;

		for (i = startIndex; i <= limit; i++)
		{
			sObject = objColl[i];
			handle = new IvxBreakOperationHandle(sObject, null);
			if (handle.IsIntent)
			{
				handle.MarkForDelete();
			}
			handle.Release();
		}
	}


	/// <summary>
	/// Case insensitive substring search
	/// </summary>
	internal static  bool containsIgnoreCase(string strString, string strFilter)
	{
		int      i = 0;
		string strFirstCharacter = null;

		// Slides a window the length of strFilter across strString and compares each window
		// ordinally, ignoring case. For "Bracket_A" and "k" it tries windows at i = 0 to 8 and
		// returns true at i = 4. A filter longer than the string makes the bound negative, so the
		// loop is skipped and false is returned. An empty filter matches at i = 0.
		for (i = 0; i <= strString.Length - strFilter.Length; i = i + 1)
		{
			strFirstCharacter = strString.Substring(i, strFilter.Length);
			if (string.Compare(strFilter, strFirstCharacter, StringComparison.OrdinalIgnoreCase) == 0)
			{
				return true;
			}
		}

		return false;

	}

	internal unsafe static DList* AddPropertyEntry(DList* pList, string strPropertyName, double dPropertyValue, void* p, ArgList* args, Value* rv, void* reserved)
	{
		string pPropertyValue = null;

		// The number is formatted with the current culture, so 2.5 may become "2.5" or "2,5". The
		// string overload then adds the entry.
		pPropertyValue = String.Format("{0}", dPropertyValue);
		return AddPropertyEntry(pList, strPropertyName, pPropertyValue, p, args, rv, reserved);
	}

	/// <summary>
	/// Returns true for a work point, work axis or work plane.
	/// </summary>
	internal static bool isWorkFeature(object pEntity)
	{
		
		WorkPoint pWrkPnt = null;
		WorkAxis pWrkAxs = null;
		WorkPlane pWrkPln = null;
		
		// Each as-cast yields null for a non-matching type and for a null argument, so null and
		// any other object fall through to false.
		pWrkPnt = pEntity as WorkPoint;
		if (pWrkPnt != null)
		{
			return true;
		}

		pWrkAxs = pEntity as WorkAxis;
		if (pWrkAxs != null)
		{
			return true;
		}

		pWrkPln = pEntity as WorkPlane;
		if (pWrkPln != null)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Show a message using the appropriate message box based on the current configuration
	/// </summary>
	internal static int MsgBox(string message, string caption, int Flags)
	{
		int returnValue = 0;
		string buffer = null;
		string caption1 = null;
		int length = 0;

		buffer = null;
		caption1 = null;

		// In Inventor mode a dialog is shown and its DialogResult is returned as an int. Server
		// mode writes to the console and returns 0, as does any other mode.
		if (InventorGlobals.IsInventor)
		{
			returnValue = (int)System.Windows.Forms.MessageBox.Show(message, caption);
		}
		else if (InventorGlobals.IsServer)
		{
			// Write message to stdout
			buffer = message;
			caption1 = caption;
			// The rule width is the longer of message and caption, capped one short of the console
			// width. A 10-character message with a 30-character caption in an 80-column window
			// gives 30 '=' characters, while a 200-character message gives 79.
			length = buffer.Length > caption1.Length ? buffer.Length : caption1.Length;
			length = length < Console.WindowWidth - 1 ? length : Console.WindowWidth - 1;
			
			Console.WriteLine(new string('=', length));
			Console.WriteLine(caption1);
			Console.WriteLine(new string('=', length));
			
			Console.WriteLine(buffer);
			Console.WriteLine(new string('=', length));
			
		}

		return returnValue;
	}

	unsafe internal static Int64 DispatchMessage(tagMSG* lpMsg)
	{
		// Forwards to the wide-character Win32 DispatchMessageW.
		return DispatchMessageW(lpMsg);
	}

	unsafe internal static int GetMessage(tagMSG* lpMsg, HWND__* hWnd, UInt32 wMsgFilterMin, UInt32 wMsgFilterMax)
	{
		// Forwards to GetMessageW, which returns 0 when it retrieves WM_QUIT and -1 on error, so a
		// message loop has to tell these apart rather than just test for nonzero.
		return GetMessageW(lpMsg, hWnd, wMsgFilterMin, wMsgFilterMax);
	}

	internal static Inventor.Document GetGenericDocument(string strHandle)
	{
		return IvxDocumentHandle.GetGenericDocument(strHandle);
	}

	unsafe internal static bool evaluateRule(string rule, DF_type desiredType, Value* pVal, void* p, ArgList* args, Value* rv, void* reserved)
	{
		// Delegates to the overload that takes the context pointer first, passing p both as that
		// context and in its usual position.
		return evaluateRule(p, rule, desiredType, pVal, p, args, rv, reserved);
	}

	unsafe internal static void evaluateRule(string rule, ref string strValue, void* p, ArgList* args, Value* rv, void* reserved)
	{
		evaluateRule(p, rule, ref strValue, p, args, rv, reserved);
	}

	unsafe internal static void* getUltimateAncestorUnder(void* ancestor, void* descendant)
	{
		void* parent = null;
		// Climbs one parent at a time. When the parent equals ancestor, the current node is
		// ancestor's child on the path. With a chain world > A > B > C, ancestor A and descendant
		// C, the first step reaches B, the second reaches A, and B is returned. If the climb
		// reaches the world part without meeting ancestor, null is returned.
		do
		{
			parent = dfk.partNHA(descendant);
			if (parent == ancestor)
			{
				return descendant;
			}
			descendant = parent;
		} while (parent != dfk.worldPart());
		return null;
	}

	// Raises a managed exception with the given message.
	internal static void iv_raiseError(string msg)
	{
		throw new InventorHostException(msg);
	}

	internal static string removeDotAtEndOfString(string refChain)
	{
		int rcLen = refChain.Length;
		// Only a single trailing dot is removed: "root.a.b." becomes "root.a.b", "a.." becomes
		// "a.", and an empty string comes back unchanged.
		if (rcLen != 0 && refChain[rcLen - 1] == '.')
		{
			refChain = refChain.Substring(0, rcLen - 1);
		}
		
		return refChain;
	}

	unsafe internal static string iv_getPrettyRefChain(void* part)
	{
		string prettyRefChain;
		string refChain = null;

		int nrc = dfk.refForPart(part, ref refChain);
		// A nonzero result from refForPart keeps the chain as returned; the trailing dot is
		// trimmed only when the result is zero.
		if (nrc != 0)
		{
			prettyRefChain = refChain;
		}
		else
		{
			prettyRefChain = removeDotAtEndOfString(refChain);
		}

		return prettyRefChain;
	}

	internal static bool iv_namesMatch(string name1, string name2)
	{
		string legal1 = null;
		legal1 = null;
		string legal2 = null;
		legal2 = null;

		// Both names are first coerced to legal names, so two inputs that coerce to the same legal
		// form match regardless of letter case.
		legal1 = dfk.coerceToLegalName(name1);
		legal2 = dfk.coerceToLegalName(name2);

		return String.Equals(legal1, legal2, StringComparison.OrdinalIgnoreCase);

	}

	unsafe internal static ComponentOccurrence iv_getComponentOccurrence(string handleStr)
	{
		return IvHandle<ComponentOccurrence>.Get(handleStr);
	}

	unsafe internal static IvxAssemblyDocumentHandle iv_getAssemblyDocumentHandle(string handleStr, void* p, ArgList* args, Value* rv, void* reserved)
	{
		IvHandleBase ivHandle = null;

		ivHandle = IvHandleBase.GetHandle(handleStr);
		// The as-cast gives null when the handle is of another kind.
		return ivHandle as IvxAssemblyDocumentHandle;
	}

	unsafe internal static AssemblyDocument iv_getAssemblyDocument(string handleStr, void* p, ArgList* args, Value* rv, void* reserved)
	{
		IvxAssemblyDocumentHandle handle = null;

		handle = iv_getAssemblyDocumentHandle(handleStr, p, args, rv, reserved);
		// The handle from the lookup above is dereferenced here, so the handle string must name an
		// assembly document.
		return handle.InventorObject as AssemblyDocument;
	}


	unsafe internal static Inventor.Document iv_getDocument(string handleStr, void* p, ArgList* args, Value* rv, void* reserved)
	{
		return IvxDocumentHandle.GetGenericDocument(handleStr);
	}


	internal static object getNativeObject(string handleStr, string name1, NativeObjectSearchScope scope)
	{
		string workPointName = name1;

		IvHandleBase rtnObjHandle = null;
		rtnObjHandle = null;
		Inventor.Document doc = null;
		doc = null;
		object rtnObject = null;
		PartFeature rtnPF = null;
		ComponentOccurrence skpOccurrence = null;

		// The handle's object type decides which document is searched.
		rtnObjHandle = IvHandleBase.GetHandle(handleStr);
		IvxObjectType ivxType = rtnObjHandle.ObjectType;

		if (ivxType == IvxObjectType.ivAssemblyDocument)
		{
			doc = rtnObjHandle.IvObject as Inventor.Document;
		}
		else if (ivxType == IvxObjectType.ivAssemblyFeature)
		{
			// For an assembly feature, the definition document of each participating occurrence is
			// searched in turn, and the first hit returns. Failing that, the document that owns
			// the feature is searched below.
			rtnPF = rtnObjHandle.IvObject as PartFeature;

			foreach (ComponentOccurrence occ in rtnPF.Participants)
			{
				ComponentDefinition def = occ.Definition;
				doc = def.Document as Inventor.Document;

				rtnObject = getNativeObject(doc, name1, scope);
				if (rtnObject != null)
					return rtnObject;
			}

			ComponentDefinition pDef = rtnPF.Parent;
			doc = pDef.Document as Inventor.Document;
		}
		else
		{
			// Any other handle is read as a component occurrence, which is kept for the
			// body-override search below.
			skpOccurrence = iv_getComponentOccurrence(handleStr);
			doc = skpOccurrence.Definition.Document as Inventor.Document;
		}

		rtnObject = getNativeObject(doc, name1, scope);
		if (rtnObject != null)
			return rtnObject;

		// For occurrences with body overrides, search the edges, faces and
		// vertices of the overriding bodies
		if (skpOccurrence != null &&skpOccurrence.HasBodyOverride)
		{
			SurfaceBodies ss = skpOccurrence.SurfaceBodies;
			if (skpOccurrence.SurfaceBodies != null)
			{
				// Bodies are searched in order, each checking edges, then faces, then vertices;
				// the first named match returns.
				foreach (SurfaceBody sb in ss)
				{
					rtnObject = FindNamedEdge(sb.Edges, workPointName);
					if (rtnObject != null)
						return rtnObject;

					rtnObject = FindNamedFace(sb.Faces, workPointName);
					if (rtnObject != null)
						return rtnObject;

					rtnObject = FindNamedVertex(sb.Vertices, workPointName);
					if (rtnObject != null)
						return rtnObject;
				}
			}
		}

		return null;

	}

	internal static bool isNamedEntityObject(object pObj)
	{
		ObjectTypeEnum otObjTp = iv_getObjectType(pObj);
		// Matches the object type, as a raw integer, against a fixed list. Only the listed values
		// count as named entities; every other type gives false.
		switch ((int)otObjTp)
		{
			default:
				return false;
			case 67119408:
			case 67119520:
			case 67120176:
			case 67120288:
			case 67120432:
			case 67120544:
			case 83896064:
			case 83896176:
			case 83898880:
			case 83898992:
				return true;
		}
	}

	internal static Object getNativeObject(PartDocument doc, string name, NativeObjectSearchScope scope)
	{
		// Widens to the common document type and runs the general search.
		return getNativeObject(doc as Inventor.Document, name, scope);
	}


	internal static Object getNativeObject(AssemblyDocument doc, string name, NativeObjectSearchScope scope)
	{
		return getNativeObject(doc as Inventor.Document, name, scope);
	}

	internal static Object getNativeObject(Inventor.Document doc, string name, NativeObjectSearchScope scope)
	{
		string localName = null;
		IEnumerator enumerator = null;
		WorkPoint pWP = null;
		WorkPlane pWPln = null;
		WorkAxis pWAx = null;
		Object obj = null;
		iMateDefinition tmpiMtDef = null;

		PartFeature tmpPrtFeat = null;
		PlanarSketch tmpSkt = null;
		AttributeManager atrMngr = null;
		ObjectCollection objCol = null;
		enumerator = null;
		obj = null;
		pWP = null;
		pWPln = null;
		pWAx = null;
		localName = null;
		tmpSkt = null;
		tmpPrtFeat = null;
		tmpiMtDef = null;
		atrMngr = doc.AttributeManager;
		// Starts with entities that carry an attribute set "Intent" whose "Name" attribute equals
		// name. The first such object whose type passes isNamedEntityObject wins; tagged objects
		// of other types are skipped.
		objCol = atrMngr.FindObjects("Intent", "Name", name);
		if (objCol.Count > 0)
		{
			enumerator = objCol.GetEnumerator();
			while (enumerator.MoveNext())
			{
				obj = enumerator.Current;
				if (isNamedEntityObject(obj))
				{
					return obj;
				}

			}
		}

		// Next tries work points, then work planes, then work axes under the given name, each
		// honouring scope.
		pWP = getWorkPoint(doc, name, scope);
		if (pWP != null)
		{
			return pWP;
		}

		pWPln = getWorkPlanePtr(doc, name, scope);
		if (pWPln != null)
		{
			return pWPln;
		}

		pWAx = getWorkAxisPtr(doc, name, scope);
		if (pWAx != null)
		{
			return pWAx;
		}

		// Parts imported from Studio translate all of the references to the
		// orbit defaults. For example:
		//
		// ID.HO_OP1_ORIGIN_W
		//
		// becomes:
		//
		// ID.HO_AXIS_1
		//
		// That means that we won't be able to find the parameter using its native name.
		// This is useful when running a rule model directly on an inventor part asm
		// that was imported from Studio, since ical rules reference the native names.

		localName = WorkFeatureTranslator.TranslateToLocal(name);

		if (!string.IsNullOrEmpty(localName))
		{
			pWP = getWorkPoint(doc, localName, scope);
			if (pWP != null)
			{
				return pWP;
			}

			pWPln = getWorkPlanePtr(doc, localName, scope);
			if (pWPln != null)
			{
				return pWPln;
			}

			pWAx = getWorkAxisPtr(doc, localName, scope);
			if (pWAx != null)
			{
				return pWAx;
			}
		}		

		// Sketches, part features and iMate definitions are tried last and only under the original
		// name. If none matches, null is returned.
		tmpSkt = getSketchPtr(doc, name, scope);
		if (tmpSkt != null)
		{
			return tmpSkt;
		}

		tmpPrtFeat = getPartFeature(doc, name);
		if (tmpPrtFeat != null)
		{
			return tmpPrtFeat;
		}

		tmpiMtDef = FindiMateDefinition(doc, name);
		if (tmpiMtDef != null)
		{
			return tmpiMtDef;
		}

		return null;
	}

	/// <summary>
	/// Resolves the handle as a component occurrence and searches the document of its definition.
	/// </summary>
	internal static WorkPoint getWorkPoint(string handleStr, string workPointName, NativeObjectSearchScope scope)
	{
		Inventor.Document pDoc = null;
		ComponentOccurrence comp = null;
		pDoc = null;

		comp = iv_getComponentOccurrence(handleStr);
		pDoc = comp.Definition.Document as Inventor.Document;
		return getWorkPoint(pDoc, workPointName, scope);
	}

	internal static WorkPoint getWorkPoint(Inventor.Document oDoc, string workPointName, NativeObjectSearchScope scope)
	{
		WorkPoints wrkPts = null;
		WorkPoint found = null;
		AssemblyComponentDefinition asmCD = null;
		AssemblyDocument asm = null;
		PartComponentDefinition prtCD = null;
		PartDocument prt = null;
		Inventor.FlatPattern oFlat = null;
		prtCD = null;
		asmCD = null;
		asm = null;
		prt = null;
		wrkPts = null;
		found = null;
		oFlat = null;
		// With model search on, a part document supplies its own work points, and any other
		// document type is read as an assembly.
		if (scope.SearchModel())
		{
			if (oDoc.DocumentType == DocumentTypeEnum.kPartDocumentObject)
			{
				prt = oDoc as PartDocument;
				prtCD = prt.ComponentDefinition;
				wrkPts = prtCD.WorkPoints;
			}
			else
			{
				asm = oDoc as AssemblyDocument;
				asmCD = asm.ComponentDefinition;
				wrkPts = asmCD.WorkPoints;
			}

			found = getWorkPointFromWorkPoints(wrkPts, workPointName);
			if (found != null)
			{
				return found;
			}
		}

		if (scope.SearchFlatPattern())
		{
			// When the flat-pattern search runs but the document has no flat pattern, found is
			// still null from the model search, so null is returned.
			oFlat = CSheetMetal.GetFlatPattern(oDoc);
			if (oFlat != null)
			{
				found = getWorkPointFromWorkPoints(oFlat.WorkPoints, workPointName);
			}
		}

		return found;
	}

	/// <summary>
	/// Resolves the handle as a component occurrence and searches the axes of its definition's
	/// document.
	/// </summary>
	internal static WorkAxis getWorkAxisPtr(string handleStr, string workAxisName, NativeObjectSearchScope scope)
	{
		Inventor.Document pDoc = null;
		ComponentOccurrence comp = null;

		pDoc = null;

		comp = iv_getComponentOccurrence(handleStr);
		pDoc = comp.Definition.Document as Inventor.Document;

		return getWorkAxisPtr(pDoc, workAxisName, scope);
	}

	/// <summary>
	/// Scans the axes for a case-insensitive name match. If none matches and the name has a
	/// non-empty local translation, the search repeats through a recursive call using the
	/// translated name; a null or empty translation ends with null.
	/// </summary>
	internal static WorkAxis getWorkAxisFromWorkAxes(WorkAxes oWorkAxes, string workAxisName)
	{
		IEnumerator enumerator = null;
		WorkAxis wrkAxsCol = null;
		WorkAxis returnValue = null;
		string localName = null;
		localName = null;

		enumerator = oWorkAxes.GetEnumerator();
		while (enumerator.MoveNext())
		{
			wrkAxsCol = (WorkAxis)enumerator.Current;
			if (string.Equals(workAxisName, wrkAxsCol.Name, StringComparison.OrdinalIgnoreCase))
			{
				return wrkAxsCol;
			}
		}

		localName = WorkFeatureTranslator.TranslateToLocal(workAxisName);
		if (!string.IsNullOrEmpty(localName))
		{
			returnValue = getWorkAxisFromWorkAxes(oWorkAxes, localName);
		}
		else
		{
			returnValue = null;
		}

		return returnValue;
	}

	internal static WorkAxis getWorkAxisPtr(Inventor.Document oDoc, string workAxisName, NativeObjectSearchScope scope)
	{
		WorkAxes wrkAxes = null;
		WorkAxis found = null;
		AssemblyComponentDefinition asmCD = null;
		AssemblyDocument  asm = null;
		PartComponentDefinition prtCD = null;
		PartDocument  prt = null;
		Inventor.FlatPattern oFlat = null;
		prtCD = null;
		asmCD = null;
		asm = null;
		prt = null;
		wrkAxes = null;
		found = null;
		oFlat = null;
		// Model axes are searched first and returned on a hit. The flat pattern is consulted only
		// when scope allows it and the document has one.
		if (scope.SearchModel())
		{
			if (oDoc.DocumentType == DocumentTypeEnum.kPartDocumentObject)
			{
				prt = oDoc as PartDocument;
				prtCD = prt.ComponentDefinition;
				wrkAxes = prtCD.WorkAxes;
			}
			else
			{
				asm = oDoc as AssemblyDocument;
				asmCD = asm.ComponentDefinition;
				wrkAxes = asmCD.WorkAxes;
			}

			found = getWorkAxisFromWorkAxes(wrkAxes, workAxisName);
			if (found != null)
			{
				return found;
			}
		}

		if (scope.SearchFlatPattern())
		{
			oFlat = CSheetMetal.GetFlatPattern(oDoc);
			if (oFlat != null)
			{
				found = getWorkAxisFromWorkAxes(oFlat.WorkAxes, workAxisName);
			}
		}

		return found;
	}

	/// <summary>
	/// Resolves the handle as a component occurrence and searches the planes of its definition's
	/// document.
	/// </summary>
	internal static WorkPlane getWorkPlanePtr(string handleStr, string workPlaneName, NativeObjectSearchScope scope)
	{
		Inventor.Document pDoc = null;
		ComponentOccurrence comp = null;

		pDoc = null;

		comp = iv_getComponentOccurrence(handleStr);
		pDoc = comp.Definition.Document as Inventor.Document;

		return getWorkPlanePtr(pDoc, workPlaneName, scope);
	}

	internal static WorkPlane getWorkPlanePtr(Inventor.Document oDoc, string workPlaneName, NativeObjectSearchScope scope)
	{
		WorkPlanes wrkPlnes = null;
		WorkPlane found = null;
		AssemblyComponentDefinition asmCD = null;
		AssemblyDocument asm = null;
		PartComponentDefinition prtCD = null;
		PartDocument prt = null;
		FlatPattern oFlat = null;


		prtCD = null;
		asmCD = null;
		asm = null;
		prt = null;
		wrkPlnes = null;
		found = null;
		oFlat = null;
		// Uses the same model-then-flat-pattern order as the work point and axis searches, with a
		// model hit returned at once.
		if (scope.SearchModel())
		{
			if (oDoc.DocumentType == DocumentTypeEnum.kPartDocumentObject)
			{
				prt = oDoc as PartDocument;
				prtCD = prt.ComponentDefinition;
				wrkPlnes = prtCD.WorkPlanes;
			}
			else
			{
				asm = oDoc as AssemblyDocument;
				asmCD = asm.ComponentDefinition;
				wrkPlnes = asmCD.WorkPlanes;
			}

			found = getWorkPlaneFromWorkPlanes(wrkPlnes, workPlaneName);
			if (found != null)
			{
				return found;
			}
		}

		if (scope.SearchFlatPattern())
		{
			oFlat = CSheetMetal.GetFlatPattern(oDoc);
			if (oFlat != null)
			{
				found = getWorkPlaneFromWorkPlanes(oFlat.WorkPlanes, workPlaneName);
			}
		}

		return found;
	}

	/// <summary>
	/// Returns the first sketch whose name matches ignoring case, or null when none does.
	/// </summary>
	internal static PlanarSketch getSketchFromCollection(PlanarSketches sketches, string name)
	{
		IEnumerator enumerator = null;
		PlanarSketch aSkt = null;

		enumerator = sketches.GetEnumerator();
		while (enumerator.MoveNext())
		{
			aSkt = (PlanarSketch)enumerator.Current;
			if (string.Equals(name, aSkt.Name, StringComparison.OrdinalIgnoreCase))
			{
				return aSkt;
			}
		}

		return null;
	}

	internal static PlanarSketch getSketchPtr(Inventor.Document oDoc, string name, NativeObjectSearchScope scope)
	{
		PlanarSketches pSkts = null;
		PlanarSketch found = null;
		AssemblyDocument asm = null;
		PartDocument part = null;
		Inventor.FlatPattern oFlat = null;
		pSkts = null;
		asm = null;
		part = null;
		oFlat = null;

		if (scope.SearchModel())
		{
			// Part and assembly documents supply their sketch collections; any other document type
			// leaves pSkts null.
			switch (oDoc.DocumentType)
			{
				default:
					break;
				case DocumentTypeEnum.kPartDocumentObject:
					part = oDoc as PartDocument;
					pSkts = part.ComponentDefinition.Sketches;
					break;
				case DocumentTypeEnum.kAssemblyDocumentObject:
					asm = oDoc as AssemblyDocument;
					pSkts = asm.ComponentDefinition.Sketches;
					break;
			}

			found = getSketchFromCollection(pSkts, name);
			if (found != null)
			{
				return found;
			}

		}

		// A flat-pattern result replaces the null model result. When the document has no flat
		// pattern, found stays null.
		if (scope.SearchFlatPattern())
		{
			oFlat = CSheetMetal.GetFlatPattern(oDoc);
			if (oFlat != null)
			{
				found = getSketchFromCollection(oFlat.Sketches, name);
			}
		}

		return found;
	}
}
