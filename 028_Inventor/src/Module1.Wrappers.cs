/*
 * Holds the entry points and helpers behind the Intent side of the Inventor host. Most entry
 * points take the native `(p, args, rv, reserved)` quadruple, run their work inside an
 * `IvFuncTimer` scope, write results into `rv` with `copyString` or `iv_copyInt`, and send any
 * managed exception through `iv_handleSystemException` to `iv_raiseError`. The helpers cover
 * several areas: converting parameter values and units, gathering faces, edges and vertices into
 * Inventor collections, unwrapping GCHandles stored in native holder structs, and forwarding to
 * the file instance manager. Other helpers clear stale part lock files, save and restore global
 * flags through caller-supplied buffers, and find open assembly documents by path.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.IO;
using ivhostlib;
using dfk = Autodesk.Intent.Kernel.lowapi;

partial class Module1
{
	/********************************************************************
	 Wrapper functions
	 ********************************************************************/
	
	// provides a unified exception handling for all exported functions
	static unsafe void iv_handleSystemException(string funcName, string context, Exception e)
	{
		// Builds one message for every wrapper in this file and raises it through `iv_raiseError`,
		// so failures reach the native side as errors rather than as escaping managed exceptions.
		String strMsg = null;
		
		strMsg = System.String.Format("Managed exception in function '{0}': {1}\n", funcName, e.Message);
		
		// The context block is added only for a non-empty context. For example, funcName "f",
		// message "bad" and context "x" give "Managed exception in function 'f': bad\n\nContext:
		// x".
		if (!String.IsNullOrEmpty(context))
		{
			strMsg += "\nContext: ";
			strMsg += context;
		}
		
		iv_raiseError(strMsg);
	}

	internal static unsafe void getEntityProxies(EntityInputType inputType1, EntityInputType inputType2,
							void* part1, void* part2,
							string ent1, string ent2,
							Value* occValue1, Value* occValue2,
							ref object oProxy1, ref object oProxy2,
							void* p, ArgList* args, Value* rv, void* reserved)
	{
		Inventor.Document doc2 = null;
		Inventor.Document doc1 = null;
		
		String strOccPath1 = null;
		Autodesk.Intent.InventorUtils.IvHandleBase handle1 = null;
		
		String strOccPath2 = null;
		Autodesk.Intent.InventorUtils.IvHandleBase handle2 = null;
		
		String strHandle = null;
		
		// One search scope is built here and handed to both `getOccurrenceOrComponent` calls, so
		// the second entity's lookup runs against the same scope object the first one used.
		NativeObjectSearchScope assemblyParentScopeProxy = null;
		
		assemblyParentScopeProxy = new NativeObjectSearchScope(true, false);
		
		// The common parent is computed once from both parts before either branch runs, because
		// the non-assembly path of each entity needs it.
		void* commonParent = dfk.partCommonParent(part1, part2);
		
		// Assembly-level entities are resolved through their handle string: the part gives the
		// handle text, `IvHandleBase.GetHandle` maps it to a handle, and its `IvObject` becomes
		// the proxy.
		if (inputType1 == EntityInputType.EntityAssemble)
		{
			strHandle = getHandleFromPart(part1, p, args, rv, reserved);
			handle1 = Autodesk.Intent.InventorUtils.IvHandleBase.GetHandle(strHandle);
			oProxy1 = handle1.IvObject;
		}
		else
		{
			// `is_occ_returned_null` also fills `strOccPath1` through the ref argument. The
			// document is fetched only when an occurrence value is present; otherwise null is
			// passed on together with the flag.
			Boolean bNull1  = is_occ_returned_null(occValue1, ref strOccPath1);
			if (bNull1)
			{
				doc1 = null;
			}
			else
			{
				doc1 = iv_getDocument(part1, p, args, rv, reserved);
			}
			
			// The literal "Entity1" is passed alongside the part so the callee can tell the two
			// entities apart; the second branch below passes "Entity2".
			oProxy1 = getOccurrenceOrComponent(part1, ent1, bNull1, strOccPath1, 
												commonParent, doc1, "Entity1", assemblyParentScopeProxy, 
												p, args, rv, reserved);
		}
		
		// Resolved independently of entity 1 using the same two paths; the only shared inputs are
		// `commonParent` and the search scope.
		if (inputType2 == EntityInputType.EntityAssemble)
		{
			strHandle = getHandleFromPart(part2, p, args, rv, reserved);
			handle2 = Autodesk.Intent.InventorUtils.IvHandleBase.GetHandle(strHandle);
			oProxy2 = handle2.IvObject;
		}
		else
		{
			Boolean bNull2 = is_occ_returned_null(occValue2, ref strOccPath2);
			if (bNull2)
			{
				doc2 = null;
			}
			else
			{
				doc2 = iv_getDocument(part2, p, args, rv, reserved);
			}
			
			oProxy2 = getOccurrenceOrComponent(part2, ent2, bNull2, strOccPath2,
												commonParent, doc2, "Entity2", assemblyParentScopeProxy,
												p, args, rv, reserved);
		}
	}

	static unsafe void iv_ensureMateConstraintExists(void* p, ArgList* args, Value* rv, void* reserved)
	{
		IvFuncTimer ivFuncTimer = null;
		System.String funcName = null;
		IvMateConstraintCreator matecreator = null;
		Exception pException = null;
		String context = null;
		
		// `context` is never assigned in this wrapper, so the handler always gets null and omits
		// the context block from the message.
		funcName = "iv_ensureMateConstraintExists";
		try
		{
			// The `using` sits inside the `try`, so an exception thrown while creating or
			// disposing the timer is caught and reported like one from `Execute`.
			using(IvFuncTimer ivFuncTimer2 = new IvFuncTimer("iv_ensureMateConstraintExists", p, args, rv, reserved))
			{
				ivFuncTimer = ivFuncTimer2;
				
				// The creator receives the same native pointers this entry point got and does all
				// the constraint work in `Execute`; this wrapper adds only timing and error
				// routing.
				matecreator = new IvMateConstraintCreator(p, args, rv, reserved);
				matecreator.Execute();
			}
		}
		catch (Exception pException2)
		{
			pException = pException2;
			iv_handleSystemException(funcName, context, pException);
		}
	}

	static unsafe void iv_ensureAngleConstraintExists(void* p, ArgList* args, Value* rv, void* reserved)
	{
		IvFuncTimer ivFuncTimer = null;
		System.String funcName = null;
		IvAngleConstraintCreator angleCreator = null;
		Exception pException = null;
		String context = null;
		
		funcName = "iv_ensureAngleConstraintExists";
		try
		{
			using(IvFuncTimer ivFuncTimer2 = new IvFuncTimer("iv_ensureAngleConstraintExists", p, args, rv, reserved))
			{
				ivFuncTimer = ivFuncTimer2;
				
				// Same timer, creator and `Execute` sequence as the mate wrapper, here for angle
				// constraints.
				angleCreator = new IvAngleConstraintCreator(p, args, rv, reserved);
				angleCreator.Execute();
			}
		}
		catch (Exception pException2)
		{
			pException = pException2;
			iv_handleSystemException(funcName, context, pException);
		}
	}

	static unsafe void iv_ensureInsertConstraintExists(void* p, ArgList* args, Value* rv, void* reserved)
	{
		IvFuncTimer ivFuncTimer = null;
		System.String funcName = null;
		IvInsertConstraintCreator insertCreator = null;
		Exception pException = null;
		String context = null;
		
		funcName = "iv_ensureInsertConstraintExists";
		try
		{
			using(IvFuncTimer ivFuncTimer2 = new IvFuncTimer("iv_ensureInsertConstraintExists", p, args, rv, reserved))
			{
				ivFuncTimer = ivFuncTimer2;
				
				// Same sequence as the mate wrapper, for insert constraints.
				insertCreator = new IvInsertConstraintCreator(p, args, rv, reserved);
				insertCreator.Execute();
			}
		}
		catch (Exception pException2)
		{
			pException = pException2;
			iv_handleSystemException(funcName, context, pException);
		}
	}

	static unsafe void iv_ensureTangentConstraintExists(void* p, ArgList* args, Value* rv, void* reserved)
	{
		IvFuncTimer ivFuncTimer = null;
		System.String funcName = null;
		IvTangentConstraintCreator tangentCreator = null;
		Exception pException = null;
		String context = null;
		
		funcName = "iv_ensureTangentConstraintExists";
		try
		{
			using(IvFuncTimer ivFuncTimer2 = new IvFuncTimer("iv_ensureTangentConstraintExists", p, args, rv, reserved))
			{
				ivFuncTimer = ivFuncTimer2;
				
				// Same sequence as the mate wrapper, for tangent constraints.
				tangentCreator = new IvTangentConstraintCreator(p, args, rv, reserved);
				tangentCreator.Execute();
			}
		}
		catch (Exception pException2)
		{
			pException = pException2;
			iv_handleSystemException(funcName, context, pException);
		}
	}

	static unsafe void iv_ensureiMateConstraintExists(void* p, ArgList* args, Value* rv, void* reserved)
	{
		IvFuncTimer ivFuncTimer = null;
		System.String funcName = null;
		Inventor.IvImateConstraintCreator imateCreator = null;
		Exception pException = null;
		String context = null;
		
		funcName = "iv_ensureiMateConstraintExists";
		try
		{
			using(IvFuncTimer ivFuncTimer2 = new IvFuncTimer("iv_ensureiMateConstraintExists", p, args, rv, reserved))
			{
				ivFuncTimer = ivFuncTimer2;
				
				// The creator type is taken from the `Inventor` namespace here, unlike the other
				// constraint creators in this file.
				imateCreator = new Inventor.IvImateConstraintCreator(p, args, rv, reserved);
				imateCreator.Execute();
			}
		}
		catch (Exception pException2)
		{
			pException = pException2;
			iv_handleSystemException(funcName, context, pException);
		}
	}

	static unsafe char* i8str(char* dp, int len, char* engstr)
	{
		// Returns the third argument as it is; `dp` and `len` do not affect the result.
		return engstr;
	}

	static unsafe object w2cI_gchandle(ObjectHandleHolder* holder)
	{
		// The holder's first 8 bytes are read as a 64-bit value and turned back into a `GCHandle`.
		// The object returned is whatever that handle currently targets.
		GCHandle gcHandle = (GCHandle)(new IntPtr(*(long*)holder));
		return gcHandle.Target;
	}

	static unsafe List<Autodesk.Intent.ValueBase> w2cI_valuelist(ValueListHandleHolder* holder)
	{
		GCHandle gcHandle = (GCHandle) (new IntPtr(*(long*)holder));
		// Same unwrapping as `w2cI_gchandle`, followed by a cast; a target of another type throws
		// `InvalidCastException`.
		return (List<Autodesk.Intent.ValueBase>)gcHandle.Target;
	}

	static unsafe string w2cI_string(StringHandleHolder* holder)
	{
		GCHandle gcHandle = (GCHandle) (new IntPtr(*(long*)holder));
		// Same unwrapping, with the target cast to `string`.
		return (string)gcHandle.Target;
	}

	/*************************************************************
	*FaceMembership
	*A helper function that checks if face is a member of face 
	*collection faces
	*************************************************************/
	static unsafe bool FaceMembership(Inventor.Face face, Inventor.Faces faces)
	{
		// Membership is tested with `==` on the interface references, which is reference
		// comparison of the wrappers and not a geometric test. The scan is linear, and `faces`
		// must not be null because `foreach` over null throws.
		foreach (Inventor.Face face2 in faces)
		{
			if (face == face2)
			{
				return true;
			}
		}

		return false;
	}

	/************************************************************************
	* FindOtherFaces
	* A helper function that goes through all faces in the first passed in
	* collection and checks if any of these faces is not in the last two collections
	* and adds these faces to the "otherFacesCollection"
	*************************************************************************/
	static unsafe void FindOtherFaces(Inventor.Faces faces, Inventor.Faces sideFaces, 
							Inventor.Faces endFaces, 
							Inventor.ObjectCollection otherFacesCollection)
	{
		Inventor.Face face = null;

		// A null `faces` adds nothing. `sideFaces` and `endFaces` are not checked, so they must be
		// non-null whenever `faces` has members. Each face costs one scan of both sets; 10 faces
		// against 4 side and 2 end faces gives up to 60 comparisons.
		if (faces != null)
		{
			foreach (Inventor.Face face2 in faces)
			{
				face = face2;
				// A face is added only when it is in neither set. A face present in both side and
				// end sets is therefore skipped just like one present in one of them.
				if ((FaceMembership(face, sideFaces) == false) && (FaceMembership(face, endFaces) == false))
				{
					otherFacesCollection.Add(face);
				}
			}
		}
		return;
	}

	/************************************************************************
	* FindVerticesandEdges
	* A helper function that adds edges and vertices of a given face to the egde and vertex collections
	*************************************************************************/
	static unsafe void FindVerticesandEdges(Inventor.Face face, 
						              Inventor.ObjectCollection edgeCollection, 
						              Inventor.ObjectCollection vertexCollection)
	{
		Inventor.Vertex vertex = null;

		// Nothing is deduplicated here. An edge or vertex shared by two faces is added once for
		// each face that is passed in.
		foreach (Inventor.Edge edge in face.Edges)
		{
			edgeCollection.Add(edge);
		}

		foreach (Inventor.Vertex vertex2 in face.Vertices)
		{
			vertex = vertex2;
			vertexCollection.Add(vertex);
		}

		return;
	}

	/************************************************************************
	* FindVerticesandEdges
	* Adds edges and vertices of all given faces to the edge and vertex collections
	*************************************************************************/
	static unsafe void FindVerticesandEdges(Inventor.Faces faces, 
							              Inventor.ObjectCollection edgeCollection, 
							              Inventor.ObjectCollection vertexCollection)
	{
		Inventor.Face face = null;

		// A null collection is treated as empty. Each face goes through the single-face overload,
		// so two faces sharing one edge put that edge into `edgeCollection` twice.
		if (faces != null)
		{
			foreach (Inventor.Face face2 in faces)
			{
				face = face2;
				FindVerticesandEdges(face, edgeCollection, vertexCollection);
			}
		}

		return;
	}

	/************************************************************************
	* FindVerticesandEdges
	* Adds edges and vertices of all given faces to the edge and vertex collections
	*************************************************************************/
	static unsafe void FindVerticesandEdges(Inventor.ObjectCollection faces, 
							              Inventor.ObjectCollection edgeCollection, 
							              Inventor.ObjectCollection vertexCollection)
	{
		Inventor.Face face = null;

		if (faces != null)
		{
			// The `ObjectCollection` is walked through `IEnumerable` with each item cast to
			// `Face`; any non-face item throws `InvalidCastException` partway through, leaving the
			// earlier faces' edges and vertices already added.
			foreach (Inventor.Face face2 in (System.Collections.IEnumerable)faces)
			{
				face = face2;
				FindVerticesandEdges(face, edgeCollection, vertexCollection);
			}
		}
		return;
	}

	static unsafe void iv_ensureAssemblyHoleFeatureExists(void* p, ArgList* args, Value* rv, void* reserved)
	{
		IvFuncTimer ivFuncTimer = null;
		System.String funcName = null;
		IvAssemblyHoleCreator assemblyHoleCreator = null;
		Exception pException = null;
		String context = null;
		
		funcName = "iv_ensureAssemblyHoleFeatureExists";
		try
		{
			using(IvFuncTimer ivFuncTimer2 = new IvFuncTimer("iv_ensureAssemblyHoleFeatureExists", p, args, rv, reserved))
			{
				ivFuncTimer = ivFuncTimer2;
				
				// Same timer, creator and `Execute` sequence as the constraint wrappers, for
				// assembly hole features.
				assemblyHoleCreator = new IvAssemblyHoleCreator(p, args, rv, reserved);
				assemblyHoleCreator.Execute();
			}
		}
		catch (Exception pException2)
		{
			pException = pException2;
			iv_handleSystemException(funcName, context, pException);
		}
	}

	static unsafe void iv_ensureAssemblyExtrudeFeatureExists(void* p, ArgList* args, Value* rv, void* reserved)
	{
		IvFuncTimer ivFuncTimer = null;
		System.String funcName = null;
		IvAssemblyExtrudeCreator assemblyExtrudeCreator = null;
		Exception pException = null;
		String context = null;
		
		funcName = "iv_ensureAssemblyExtrudeFeatureExists";
		try
		{
			using(IvFuncTimer ivFuncTimer2 = new IvFuncTimer("iv_ensureAssemblyExtrudeFeatureExists", p, args, rv, reserved))
			{
				ivFuncTimer = ivFuncTimer2;
				
				// Same sequence, for assembly extrude features.
				assemblyExtrudeCreator = new IvAssemblyExtrudeCreator(p, args, rv, reserved);
				assemblyExtrudeCreator.Execute();
			}
		}
		catch (Exception pException2)
		{
			pException = pException2;
			iv_handleSystemException(funcName, context, pException);
		}
	}

	static unsafe void iv_TopLevelAssemblyName(void* p, ArgList* args, Value* rv, void* reserved)
	{
		System.String funcName = "iv_TopLevelAssemblyName";

		try
		{
			using(IvFuncTimer ivFuncTimer = new IvFuncTimer("iv_TopLevelAssemblyName", p, args, rv, reserved))
			{
				// Starts as empty so `rv` receives "" when no top-level assembly document is
				// registered.
				String strName = string.Empty;

				//the top level assembly inventor file name
				if(LibraryGlobals.g_TopLevelAssemblyDocument != null)
				{
					String strFileName = LibraryGlobals.g_TopLevelAssemblyDocument.FullFileName;
					// The splitter is disposed as soon as the name is taken; only `GetName`'s
					// result from the full file name is returned.
					using(CFileNameSplitter splitter = new CFileNameSplitter(strFileName))
					{
						strName = splitter.GetName();
					}
				}
				
				copyString(strName, rv);
			}
		}
		catch (Exception e)
		{
			iv_handleSystemException(funcName, null, e);
		}
	}

	static unsafe void iv_ProjectWorkspace(void* p, ArgList* args, Value* rv, void* reserved)
	{
		System.String funcName = "iv_ProjectWorkspace";

		try
		{
			using(IvFuncTimer ivFuncTimer = new IvFuncTimer("iv_ProjectWorkspace", p, args, rv, reserved))
			{
				// The project path from `ProjectSettings` is copied into `rv` unchanged.
				copyString(ProjectSettings.GetProjectPath(), rv);
			}
		}
		catch (Exception e)
		{
			iv_handleSystemException(funcName, null, e);
		}
	}

	static unsafe void iv_guid(void* p, ArgList* args, Value* rv, void* reserved)
	{
		System.String funcName = "iv_guid";

		try
		{
			using(IvFuncTimer ivFuncTimer = new IvFuncTimer("iv_guid", p, args, rv, reserved))
			{
				// A new identifier string is generated on every call, so repeated calls return
				// different values.
				String strID = CUtils.GenerateGUIDString();
				copyString(strID, rv);
			}
		}
		catch (Exception e)
		{
			iv_handleSystemException(funcName, null, e);
		}
	}

	// return true if can proceed to get the value from type conversion
	// return false if there is no compatible type conversion, should return 0
	// ASSUMPTION: a typical IPT has parameters with units that are compatible with the project space units.
	static unsafe bool canTypeConvert(Inventor.Document doc, Inventor.Parameter param, string units)
	{
		bool bTypeConvertable;
		// Four requests need no compatibility check and always pass: the two keyword modes,
		// "database", and a null or empty string. Keywords are matched case-insensitively, so
		// "DATABASE" also counts.
		if (string.Equals(units, "databaseExceptLengthAndAngle", StringComparison.OrdinalIgnoreCase) || 
			string.Equals(units, "InventorParamUnits", StringComparison.OrdinalIgnoreCase) || 
			string.IsNullOrEmpty(units) ||
			string.Equals(units, "database", StringComparison.OrdinalIgnoreCase))
		{
			// return the internal parameter
			bTypeConvertable = true;
		}
		else
		{
			string pParamUnits = param.Units;
			Inventor.UnitsOfMeasure pUnitsOfMeasure = doc.UnitsOfMeasure;
			// Any other request is treated as a unit expression and checked against the
			// parameter's own units with `CompatibleUnits`, one unit of each. A false result makes
			// callers report `DF_notconvert_type`.
			if (pUnitsOfMeasure.CompatibleUnits("1", pParamUnits, "1", units))
			{
				bTypeConvertable = true;
			}
			else
			{
				bTypeConvertable = false;
			}
		}
		return bTypeConvertable;
	}

	// requestedUnits: a valid type conversion. eg. "length", "mass" "angle"
	static unsafe double getPackedParameterValue(Inventor.Document doc, Inventor.Parameter param, string requestedUnits, DF_type* type)
	{
		double dValue;
		Inventor.UnitsOfMeasure pUnitsOfMeasure = null;
		string units = null;
		Inventor.UnitsTypeEnum dbUnitType;
		string dbUnitString;

		// An incompatible request marks `type` as not convertible and returns 0; callers must
		// check `type` to tell this apart from a real zero value.
		if(!canTypeConvert(doc, param, requestedUnits))
		{
			setDFType(type, DF_typeEnum.DF_notconvert_type);
			return 0;
		}

		pUnitsOfMeasure = doc.UnitsOfMeasure;
		units = param.Units;

		// The parameter's units are mapped to database units, and their unit type picks the
		// conversion below.
		dbUnitString = pUnitsOfMeasure.GetDatabaseUnitsFromExpression("1", units);
		dbUnitType = pUnitsOfMeasure.GetTypeFromString(dbUnitString);

		// inventor types
		double dSrcValue = CUtils.GetParameterValue(param);
		dValue = dSrcValue;

		// Once past the compatibility check, `type` is set to convertible before any conversion
		// runs, so a later conversion failure leaves it marked convertible.
		setDFType(type, DF_typeEnum.DF_valueconvert_type);

		// In this mode only centimetre lengths and radian angles are changed; every other unit
		// type stays in database units. A length of 2.5 cm with millimetre project units comes out
		// as 25, and 3.14159 rad comes out as about 180.
		if (string.Equals(requestedUnits, "databaseExceptLengthAndAngle", StringComparison.OrdinalIgnoreCase) || string.IsNullOrEmpty(requestedUnits))
		{
			if (dbUnitType == Inventor.UnitsTypeEnum.kCentimeterLengthUnits)
			{
				Inventor.UnitsTypeEnum unitsType = ProjectSettings.GetLinearUnits();
				dValue = pUnitsOfMeasure.ConvertUnits(dSrcValue, dbUnitType, unitsType);
			}
			else if(dbUnitType == Inventor.UnitsTypeEnum.kRadianAngleUnits)
			{
				// angles are returned in degrees
				dValue = pUnitsOfMeasure.ConvertUnits(dSrcValue, dbUnitType, Inventor.UnitsTypeEnum.kDegreeAngleUnits);
			}
		}
		else if(string.Equals(requestedUnits, "InventorParamUnits", StringComparison.OrdinalIgnoreCase))
		{
			// return the value in the parameter's own units
			dValue = pUnitsOfMeasure.ConvertUnits(dSrcValue, dbUnitType, units);
		}
		else if(string.Equals(requestedUnits, "database", StringComparison.OrdinalIgnoreCase))
		{
			// keep the database value
		}
		else
		{
			// Any other request is passed straight to `ConvertUnits` as the target unit
			// expression; it has already passed `CompatibleUnits` above.
			dValue = pUnitsOfMeasure.ConvertUnits(dSrcValue, dbUnitType, requestedUnits);
		}
		return dValue;
	}

	static unsafe string getParameterUnits(Inventor.Document doc, Inventor.Parameter param,
								  string units,
								  DF_type* type)
	{
		// Uses the same gate as `getPackedParameterValue`, so the reported units and the value
		// follow the same rules for which requests are accepted.
		if (!canTypeConvert(doc, param, units))
		{
			setDFType(type, DF_typeEnum.DF_notconvert_type);
			return null;
		}

		string retUnits = null;
		setDFType(type, DF_typeEnum.DF_valueconvert_type);
		
		// Unlike the value function, "databaseExceptLengthAndAngle" is not matched here; it falls
		// through to the last branch and is returned as the units string itself.
		if (string.Equals(units, "InventorParamUnits", StringComparison.OrdinalIgnoreCase) || string.IsNullOrEmpty(units))
		{
			// requested the internal parameter
			retUnits = param.Units;
		}
		else if (string.Equals(units, "database", StringComparison.OrdinalIgnoreCase))
		{
			Inventor.UnitsOfMeasure pUnitsOfMeasure = doc.UnitsOfMeasure;
			string pParamUnits = param.Units;

			// Yields the database units for the parameter's units, the same string
			// `getPackedParameterValue` uses to pick its unit type.
			retUnits = pUnitsOfMeasure.GetDatabaseUnitsFromExpression("1", pParamUnits);
		}
		else
		{
			// an explicit request of a type conversion
			retUnits = units;
		}
		return retUnits;
	}

	static int onIntentLoad()
	{
		// Returns 0 and does no other work.
		return 0;
	}

	static int onIntentExit()
	{
		return 0;
	}
	
	static unsafe void copyString(string str, Value* rv)
	{
		// Swaps the argument order expected by `iv_copyString`; the wrappers above write every
		// string result through here.
		iv_copyString(rv, str);
	}
	
	internal static unsafe Autodesk.Intent.Kernel.TokenIDList TidlForPart(void* part)
	{
		// Returns the reference chain from the world root to the given part as produced by
		// `refChainFromWorld`.
		return Autodesk.Intent.Kernel.lowapi.refChainFromWorld(part);
	}

	static unsafe void iv_InventorMajorVersion(void* p, ArgList* args, Value* rv, void* reserved)
	{
		System.String funcName = "iv_InventorMajorVersion";
		try
		{
			using(IvFuncTimer ivFuncTimer = new IvFuncTimer("iv_InventorMajorVersion", p, args, rv, reserved))
			{
				// Writes only the major number; minor and service pack are separate entry points
				// below.
				iv_copyInt(rv, Autodesk.Intent.InventorUtils.InventorVersion.Major);
			}
		}
		catch (Exception e)
		{
			iv_handleSystemException(funcName, null, e);
		}
	}

	static unsafe void iv_InventorMinorVersion(void* p, ArgList* args, Value* rv, void* reserved)
	{
		System.String funcName = "iv_InventorMinorVersion";
		try
		{
			using(IvFuncTimer ivFuncTimer = new IvFuncTimer("iv_InventorMinorVersion", p, args, rv, reserved))
			{
				iv_copyInt(rv, Autodesk.Intent.InventorUtils.InventorVersion.Minor);
			}
		}
		catch (Exception e)
		{
			iv_handleSystemException(funcName, null, e);
		}
	}

	static unsafe void iv_InventorServicePackNumber(void* p, ArgList* args, Value* rv, void* reserved)
	{
		System.String funcName = "iv_InventorServicePackNumber";
		try
		{
			using(IvFuncTimer ivFuncTimer = new IvFuncTimer("iv_InventorServicePackNumber", p, args, rv, reserved))
			{
				iv_copyInt(rv, Autodesk.Intent.InventorUtils.InventorVersion.ServicePack);
			}
		}
		catch (Exception e)
		{
			iv_handleSystemException(funcName, null, e);
		}
	}
	
	// Functions to access instance store 
	
	static void handleFileInstanceManagerException(Intent.Inventor.ivhostlib.FileInstanceManagerException e)
	{
		String strMsg = null;
		strMsg = "FIM: " + e.Message;
		// Always throws: the incoming exception is replaced by a new one whose message has the
		// "FIM: " prefix, so callers never return normally through this method.
		throw new Intent.Inventor.ivhostlib.FileInstanceManagerException(strMsg);
	}
	
	static unsafe string fimGetSignature(string strProjectPath, string strFactoryFileName, Value* ParameterValues, string strMaterialName, Value* featureStates,
		Value* skeletonInputs, Value* customProperties, Value* featureInputs, Value* sheetMetalInputs, Value* signatureOptions)
	{
		// convert all the parameters

		string strProjPath = strProjectPath;

		string strFactoryFile = strFactoryFileName;

		// The Intent values are converted before the `try`, so a conversion failure propagates as
		// it is and is not given the "FIM: " prefix.
		object parameterValues = Autodesk.Intent.Kernel.Conversion.FromIntentValue(ParameterValues);

		string materialName = strMaterialName;

		object featureStatesObj = Autodesk.Intent.Kernel.Conversion.FromIntentValue(featureStates);
		object skeletonInputsObj = Autodesk.Intent.Kernel.Conversion.FromIntentValue(skeletonInputs);
		object customPropertiesObj = Autodesk.Intent.Kernel.Conversion.FromIntentValue(customProperties);
		object featureInputsObj = Autodesk.Intent.Kernel.Conversion.FromIntentValue(featureInputs);
		object sheetMetalInputsObj = Autodesk.Intent.Kernel.Conversion.FromIntentValue(sheetMetalInputs);
		object signatureOptionsObj = Autodesk.Intent.Kernel.Conversion.FromIntentValue(signatureOptions);

		String strRes;

		try
		{
			strRes = Intent.Inventor.ivhostlib.FileInstanceManager.GetSignature(strProjPath, strFactoryFile, parameterValues, materialName,
				featureStatesObj, skeletonInputsObj, customPropertiesObj, featureInputsObj, sheetMetalInputsObj, signatureOptionsObj);

			// `LastWarning` is read after a successful call, and a non-empty warning is printed
			// with `EPrintf` while the signature is still returned.
			String strWarning = Intent.Inventor.ivhostlib.FileInstanceManager.LastWarning;
			if (!String.IsNullOrEmpty(strWarning))
			{
				Autodesk.Intent.Kernel.CADHost.EPrintf(strWarning);
			}

			return strRes;
		}
		catch (Intent.Inventor.ivhostlib.FileInstanceManagerException fimE)
		{
			// The handler always throws, so on an FIM failure the method exits with the prefixed
			// exception.
			handleFileInstanceManagerException(fimE);
		}
		
		return String.Empty;
	}

	static String fimCopyComponent(string strFileNameFrom, string strFileNameTo)
	{
		try
		{
			// Returns whatever string `CopyComponent` returns; only `FileInstanceManagerException`
			// is rewrapped, and other exceptions pass through unchanged.
			return Intent.Inventor.ivhostlib.FileInstanceManager.CopyComponent(strFileNameFrom, strFileNameTo);
		}
		catch (Intent.Inventor.ivhostlib.FileInstanceManagerException e)
		{
			handleFileInstanceManagerException(e);
		}

		return String.Empty;
	}
	
	static bool findParameter(Inventor.Parameters parameters, string strParameterName, ref Inventor.Parameter parameter)
	{
		// Cleared first so a false return always leaves `parameter` null.
		parameter = null;

		foreach (Inventor.Parameter param in parameters)
		{
			// Matching is ordinal and case-insensitive, and the first match in enumeration order
			// wins; "Length" finds a parameter named "LENGTH".
			if (String.Equals(strParameterName, param.Name, StringComparison.OrdinalIgnoreCase))
		    {
			    parameter = param;
				return true;
			}
		}
		return false;
	}	
	// Functions to re-lock the part in case the session is starting up and the part lock is still held.
	
	static Process hostProcessForId(int processID)
	{
		Process process = null;

		try
		{
			// `GetProcessById` throws `ArgumentException` when no process has that id; that case
			// becomes a null return, which the lock logic reads as the holder being gone.
			process = Process.GetProcessById(processID);
		}
		catch (System.ArgumentException) 
		{
			// No process with that id
		}
		return process;
	}
	
	static void deleteLockFiles(string lockFileName, string iptFileName)
	{
		// The part file is deleted only when a lock file existed; without a lock both files are
		// left alone.
		if (File.Exists(lockFileName))
		{
			File.Delete(lockFileName);
			if (File.Exists(iptFileName))
			{
				File.Delete(iptFileName);
			}
		}
	}
	
	static bool ensurePartLockReset(string iptFileName)
	{
		string lockFileName = null;
		
		// The lock file sits next to the part with its extension replaced, e.g. "parts\bolt.ipt"
		// gives "parts\bolt.lck". Its text must parse as an integer process id; if it does not,
		// the files are left as they are.
		lockFileName = Path.ChangeExtension(iptFileName, ".lck");
		if (File.Exists(lockFileName))
		{
			string strPID = File.ReadAllText(lockFileName);
			int processID;

			if (int.TryParse(strPID, out processID))
			{
				Process lockedProcess = null;
				int currentProcessID = System.Diagnostics.Process.GetCurrentProcess().Id;
				// A lock held by this process is removed without deleting the part file.
				if (currentProcessID == processID)
				{
					File.Delete(lockFileName);
					return true;
				}
			
				lockedProcess = hostProcessForId(processID);
				// When no process has the recorded id, both the lock and the part file are
				// deleted.
				if (lockedProcess == null)
				{
					//The process has crashed
					deleteLockFiles(lockFileName, iptFileName);
					return true;
				}
				
				// Otherwise this polls once per second. It returns when the lock file disappears,
				// or when the holder exits, in which case both files are deleted. Every path out
				// of the method returns true.
				while (true)
				{
					if (!File.Exists(lockFileName))
					{
						return true;
					}
			
					if (lockedProcess.HasExited)
					{
						deleteLockFiles(lockFileName, iptFileName);
						return true;
					}
										
					// Wait a second then try again
					System.Threading.Thread.Sleep(1000);
				}
			}
	
		}
	
		return true;
	}
	
	
	// if the document has no bodies yet, a dummy box feature is added
	// and deleted again right away.
	static void AvoidAssemblyUpdation(Inventor.PartDocument doc)
	{
		Inventor.Box box = null;
		Inventor.PartComponentDefinition partDefinition = null;
		Inventor.NonParametricBaseFeature feature = null;
		Inventor.SurfaceBody body = null;
		Inventor.TransientBRep transientBRep = null;
	
		partDefinition = doc.ComponentDefinition;
		// Acts only on a part with no surface bodies. A solid block is built from a newly created
		// box widened by `Expand(1.0)`, added as a non-parametric base feature, and then deleted
		// at once.
		if (partDefinition.SurfaceBodies.Count == 0)
		{	
			transientBRep = Autodesk.Intent.InventorUtils.ThisApplication.TransientBRep;
			box = Autodesk.Intent.InventorUtils.ThisApplication.TransientGeometry.CreateBox();
			box.Expand(1.0);
			body = transientBRep.CreateSolidBlock(box);
			feature = partDefinition.Features.NonParametricBaseFeatures.Add(body);
			feature.Delete(false, false, false);
		}
	}	
	
	// disables the MRU list and keeps the previous state for restoring it
	static unsafe IvMRUDisabled* disableMRU(IvMRUDisabled* returnValue)
	{
		*(bool*)returnValue = Autodesk.Intent.InventorUtils.ThisApplication.MRUEnabled;
		// The previous state is written into the caller's buffer before MRU is turned off. The
		// caller must keep that buffer and pass it to `restoreMRU` afterwards.
		Autodesk.Intent.InventorUtils.ThisApplication.MRUEnabled = false;
		return returnValue;
	}
	static unsafe void restoreMRU(IvMRUDisabled* arg)
	{
		// Reads back the first byte written by `disableMRU`; any non-zero byte restores MRU as
		// enabled.
		Autodesk.Intent.InventorUtils.ThisApplication.MRUEnabled = *(byte*)arg != 0;
	}
	
	static unsafe void* w2cI_context(ContextHolder* holder)
	{
		// The holder's first 8 bytes are returned directly as a native pointer.
		return (void*)(*(long*)holder);
	}
	
	
	// true if the given document is the top level assembly document
	static bool is_top_lev_asm_doc(Inventor.AssemblyDocument pAssyDoc)
	{
		// False whenever no top-level assembly is registered. Otherwise this compares references,
		// so a different wrapper of the same file does not match.
		int isIt = LibraryGlobals.g_TopLevelAssemblyDocument != null &&
			pAssyDoc == LibraryGlobals.g_TopLevelAssemblyDocument ? 1 : 0;
		return (isIt > 0);
	}
	
	// Back up global variable g_bClosingDocument and mark the document as closing
	static unsafe CClosingDocTiming* backupClosingDocTiming(CClosingDocTiming* returnValue)
	{
		*(bool*)returnValue = GLOBALS.g_bClosingDocument;
		// Saves the current flag into the caller's buffer and then sets it.
		// `restoreClosingDocTiming` must get the same buffer so a nested close does not clear an
		// outer one.
		GLOBALS.g_bClosingDocument = true;
		return returnValue;
	}
	static unsafe void restoreClosingDocTiming(CClosingDocTiming* arg)
	{
		// Any non-zero first byte restores the flag as set.
		GLOBALS.g_bClosingDocument = *(byte*)arg != 0;
	}	
	
	//this function marks all components in the assembly
	static void markComponents(Inventor.AssemblyDocument doc)
	{
		Inventor.AssemblyComponentDefinition topLevelAsmDef = null;
		Autodesk.Intent.InventorUtils.LocalTransaction trans = null;
		
        topLevelAsmDef = doc.ComponentDefinition;
		
		// All marking runs inside one local transaction on the assembly document. Occurrences,
		// constraints, iMate results, patterns, positional representations and features are marked
		// with 1, work planes and axes with 4, and work points with 2.
		using(Autodesk.Intent.InventorUtils.LocalTransaction trans2 = new Autodesk.Intent.InventorUtils.LocalTransaction(doc, "Marking components"))
		{
			trans = trans2;
			
			MarkAllOccurrences(topLevelAsmDef.Occurrences, 1);
			MarkAllConstraints(topLevelAsmDef.Constraints, 1);
			MarkAllIMateConstraints(topLevelAsmDef.iMateResults, 1);
			MarkAllOccurrencePatterns(topLevelAsmDef.OccurrencePatterns, 1);
			MarkAllPositionRepresentations(topLevelAsmDef.RepresentationsManager.PositionalRepresentations, 1);
			MarkAllWorkPlanes(topLevelAsmDef.WorkPlanes, 4);
			MarkAllWorkAxes(topLevelAsmDef.WorkAxes, 4);
			MarkAllWorkPoints(topLevelAsmDef.WorkPoints, 2);
			MarkAllFeatureDefinitions(topLevelAsmDef.Features, 1);
			// `EOT` is reached only after every marking call returns; an exception skips it and
			// leaves the transaction to the `using` disposal.
			trans.EOT();
		}
	}
	
	static Inventor.AssemblyDocument getAssyDocWithPath(string strPath)
	{
		Inventor.Documents docs = null;
		System.Collections.IEnumerator enumDocs = null;
		Inventor.Document doc = null;
		Inventor.AssemblyDocument assyDoc = null;
		String strFileName = null;
		String strCompFileName = null;
		
		docs = Autodesk.Intent.InventorUtils.ThisApplication.Documents;
		enumDocs = (System.Collections.IEnumerator)docs.GetEnumerator();
		
		doc = null;
		assyDoc = null;
		
		strFileName = null;
		strCompFileName = null;
		
		// Every open document is enumerated. Only assembly documents with a non-empty
		// `FullFileName` are compared, and the first case-insensitive exact match is returned.
		while (enumDocs.MoveNext())
		{
			doc = (Inventor.Document)enumDocs.Current;
			assyDoc = doc as Inventor.AssemblyDocument;
			if (assyDoc != null)
			{
				strFileName = assyDoc.FullFileName;
				if (!String.IsNullOrEmpty(strFileName))
				{
					strCompFileName = strFileName;
					// The comparison is plain ordinal text with no path normalisation, so
					// "C:\A\x.iam" and "C:/A/x.iam" do not match.
					if (String.Compare(strCompFileName, strPath, StringComparison.OrdinalIgnoreCase)==0)
					{
						return assyDoc;
					}
				}
			}
		}
		
		return null;
	}
}
