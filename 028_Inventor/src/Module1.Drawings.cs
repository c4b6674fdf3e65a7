/*
 * Provides the drawing-side helpers that the exported iv_ entry points and the sketch-delete path
 * call into: name lookups for layers, styles, views and sheets, tolerance-based point comparison,
 * leader tree building, balloon BOM linking, datum resolution and sketch dereferencing. The iv_
 * entry points wrap their work in an IvFuncTimer and route any exception to
 * iv_handleSystemException instead of letting it escape. Part pointers become Inventor objects
 * through getHandleFromPart and IvHandle, or through a reference id resolved by
 * iv_findByIntentRefChain. Point equality everywhere goes through distEquals, so leader, node and
 * intent comparisons share the same Tolerance.FloatPrecision threshold.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;

using Autodesk.Intent;
using Autodesk.Intent.InventorUtils;
using Autodesk.Intent.Kernel;

using Inventor;
using InventorAPI = global::Inventor;
using XmlDictionary = Autodesk.Intent.InventorUtils.XmlDictionary;

  internal partial class Module1 {
  unsafe internal static void iv_Locale(void* p, ArgList* args, Value* rv, void* reserved) {
      IvFuncTimer localTimer = null;
      System.Exception iv_assert_exception = null;
      string functionName = null;
      functionName = "iv_Locale";

      try {
        // The timer is created inside the try, so both the work and the timer's disposal are
        // covered by the catch below.
        using (IvFuncTimer iv_timer = new IvFuncTimer(functionName, p, args, rv, reserved)) {
          localTimer = iv_timer;

          // The locale comes straight from the application object and is written into the return
          // value as a string.
          returnStringValue(rv, Autodesk.Intent.InventorUtils.ThisApplication.Locale);
        }
      }
      catch (System.Exception __ivw_exception__) {
        iv_assert_exception = __ivw_exception__;
        string objectHandle = null;
        // No object handle is known at this level, so the handler receives null for it.
        iv_handleSystemException(functionName, objectHandle, iv_assert_exception);
      }

    }
    unsafe internal static void copyStringToValue(string str, Value* val, // ******************************* IntentView : copyStringToValue 
                                     void* p, ArgList * args, Value* rv, void* reserved){ 
       // Only str and val are used to produce the result; the string is written into val through
       // setValueString.
       setValueString(val,

       str);

     } //function close.
    internal static bool dictionaryContainsLocale(XmlDictionary dictionary, int Locale) { // ******************************* IntentView : dictionaryContainsLocale 


     		// This is a linear scan that stops at the first supported locale whose number equals
     		// Locale; an empty list gives false.
     		foreach (LocaleString localeString in dictionary.GetSupportedLocales())
     		{
       	  if (Locale == localeString.Locale)
       	  {
       	    return true;
          } 
     		}
     		return false;
     	}

    internal static string GetColorName(string strIntentColorName) { // ******************************* IntentView : GetColorName 


     	    string colorDictName;
     	    // The prefix is added before spaces are replaced, so "Light Blue" becomes
     	    // "Intent_Light_Blue"; other characters are kept as they are.
     	    colorDictName = "Intent_";
     	    colorDictName += strIntentColorName;
     	    colorDictName = colorDictName.Replace(" ", "_");
     	    return colorDictName;

     	} //function close.
    internal static string GetColorName(int r, int g, int b) { // ******************************* IntentView : GetColorName 


     	    // Each component is written in decimal with no padding, so (255, 0, 16) gives
     	    // "Intent_RGB_255_0_16".
     	    return string.Format("Intent_RGB_{0}_{1}_{2}", r, g, b);

     	} //function close.
    internal static bool hasXmlFormattingTags(string formattedText) { // ******************************* IntentView : hasXmlFormattingTags 


     		//If there are no "line breaks" in the text then keep as plain text
      	if (String.IsNullOrEmpty(formattedText) || //empty or null?
      			!formattedText.Contains("\r") &&
      		  !formattedText.Contains("\n") &&
      		  !(formattedText.IndexOf("<BR", System.StringComparison.OrdinalIgnoreCase) >= 0))
	        return false;
      	// Any carriage return, any line feed or any "<BR" in any letter case gives true, so both
      	// "a<br/>b" and "a\nb" count as formatted, while "a<b>b" does not.
      	return true;

     	} //function close.
    internal static bool distEquals(Inventor.Point2d pt1, Inventor.Point2d pt2) { // ******************************* IntentView : distEquals 


     	    // Two points count as equal when their distance is at most Tolerance.FloatPrecision,
     	    // not only when they are identical.
     	    return pt1.DistanceTo(pt2) <= Tolerance.FloatPrecision;

     	} //function close.
    internal static bool GetSketchTextFormattedText(string xmlPrompt, ref string result) { // ******************************* IntentView : GetSketchTextFormattedText 


     	    // Null or empty input clears result, unlike a failed match, which keeps the caller's
     	    // value.
     	    if (string.IsNullOrEmpty(xmlPrompt)) { result = string.Empty; return false; }

     	    // The opening tag ends at its first ">" and the text runs, across line breaks, up to
     	    // the last "</Prompt>"; for "<Prompt
     	    // a='1'>Size</Prompt>" the result is "Size". Text with no match leaves result
     	    // unchanged.
     	    Match match = Regex.Match(xmlPrompt, @"<Prompt[^>]*>(?<promptText>.+)</Prompt>", RegexOptions.Singleline);
     	    if (!match.Success)
     	        return false;

     	    result = match.Groups["promptText"].Value;
     	    return true;

     	} //function close.
    unsafe internal static Sheet GetSheetFromPart(void* sheetPart, //===========================
                                                void* p, ArgList* args, Value* rv, void* reserved)
    {
        // The part is first turned into a handle string, and the handle table then resolves it to
        // the typed Inventor object.
        string handleString = getHandleFromPart(sheetPart, 
            p, args, rv, reserved);
        
          // The result is whatever IvHandle returns for this handle as a Sheet.
          return IvHandle<Sheet>.Get(handleString);
    } //function close.
    unsafe internal static DrawingView GetViewFromPart(void* viewPart, //===========================
                                                void* p, ArgList* args, Value* rv, void* reserved)
    {
        string handleString = getHandleFromPart(viewPart, 
            p, args, rv, reserved);
        
          // This follows the same handle path as GetSheetFromPart, typed as a DrawingView.
          return IvHandle<DrawingView>.Get(handleString);
    } //function close.
    internal static string getMasterPositionalRepName(AssemblyComponentDefinition acd) {     //====================================
			PositionalRepresentation positionalRep;
      PositionalRepresentations PositionalReps = acd.RepresentationsManager.PositionalRepresentations;
			// The name of the first representation flagged as Master is returned; when no
			// representation is flagged, the result is an empty string.
			foreach( InventorAPI.PositionalRepresentation positionalRep1 in PositionalReps )
			{
        positionalRep = positionalRep1;
				if (positionalRep.Master)
					return positionalRep.Name;
			}
			return string.Empty;
    }//===================================================================================================================
    internal static void optimizeGeneralDocumentSettings( Sheet sheet)
     {
      //Set performance memory saving options to indicate not to optimize for memory usage.
      //This is normally used on sheet creation and assumes that more memory is available and performance is more important.

      Autodesk.Intent.InventorUtils.ThisApplication.DrawingOptions.EnableBackgroundUpdates = false;
      // Both flags are set on the application-wide DrawingOptions, so they affect every drawing
      // and not only the given sheet.
      Autodesk.Intent.InventorUtils.ThisApplication.DrawingOptions.MemorySavingMode = false;
    }
    internal static int DrawingSketch_Dereference(DrawingSketch sketch) {     //====================================
      // The helper is disposed when the using block ends, whether or not dereferencing ran.
      using ( SketchEditHelper ivEditHelper = new SketchEditHelper(sketch as InventorAPI.Sketch) )

      {
       	// Dereferencing runs only when the helper reports an edit state; either way the method
       	// returns 0.
       	if ( ivEditHelper.InEditState() ) {
          // Each collection is scanned from index 1 because Inventor collections are 1-based.
          InternalSketch_DereferenceArc(sketch.SketchArcs, 1);
          InternalSketch_DereferenceCircle(sketch.SketchCircles, 1);
          InternalSketch_DereferenceLine(sketch.SketchLines, 1);
          InternalSketch_DereferenceText(sketch.TextBoxes, 1);
          }
        return 0;
      }
    }
    internal static void InternalSketch_Dereference(Sketch sketch){  //====================================
        // This performs the same four passes as DrawingSketch_Dereference, but without the
        // edit-state check or the helper.
        InternalSketch_DereferenceArc(sketch.SketchArcs, 1);
        InternalSketch_DereferenceCircle(sketch.SketchCircles, 1);
        InternalSketch_DereferenceLine(sketch.SketchLines, 1);
        InternalSketch_DereferenceText(sketch.TextBoxes, 1);
    }
    unsafe internal static object findDrawingDerivedCntSelf(Document doc, void* component) //====================================
    {
      string iv_componentRefIDSTR = null;
      object refObj = null;
      bool componentIsLoaded = false;

      // The component pointer is converted into a reference id string, which is then resolved
      // against the document.
      lowapi.refForPart(component, ref iv_componentRefIDSTR);
      
      // A false result means no loaded object matches the reference chain, and the method returns
      // null.
      componentIsLoaded = iv_findByIntentRefChain(doc, iv_componentRefIDSTR, ref refObj);
      if (componentIsLoaded)
      {
          return refObj;
      }

      return null;
    }
    unsafe internal static object findSheetReferencedComponent(Sheet sheet, void* component)  //========================================================
    {
      // The sheet's parent is used as the document for the lookup; if that cast yields null, the
      // null is passed on to the lookup.
      return findDrawingDerivedCntSelf(sheet.Parent as Document, component);
    }
    unsafe internal static void CreateDrawingAttributeSet(//==============================
                    DrawingDocument pDrawingDoc) {              
    	  Sheet activeSheet = null;
    	  // A null document is ignored silently.
    	  if (pDrawingDoc == null)
          return;

    	 //Set the drawing active sheet attribute
    	  activeSheet = pDrawingDoc.ActiveSheet;

    	  if (activeSheet != null)
    	  {
            // Only the active sheet receives the attribute; the other sheets are not touched.
            CreateTransientAttribute(activeSheet.AttributeSets, true);
    	  }
     }
    internal static void viewNewOccurrences(DrawingView view, AssemblyDocument aDoc, bool visibility) //==============================
    {

      AssemblyComponentDefinition acDef = null;
      ComponentOccurrence component = null;
      //get the def for the component
      acDef = aDoc.ComponentDefinition;
      // Only the top-level occurrences of the assembly definition are visited here.
      int occurrences = acDef.Occurrences.Count;
      if (occurrences > 0)
      {
        ComponentOccurrences occurrenceSet = acDef.Occurrences;
        foreach (InventorAPI.ComponentOccurrence component1 in occurrenceSet)
        {
          component = component1;
          if (component != null)
          {
            // Each non-null occurrence is passed on together with the same visibility flag.
            viewOccurrence(view, acDef, component, visibility);
          }
        }
      }
    }
    internal static void DeleteAllChildDrawingViews(DrawingView parentView) {              
      DrawingViews allViewsOnSheet;
      DrawingView testView = null;
      int i;
      // The views are taken from the parent view's sheet, so only children on that same sheet are
      // found.
      allViewsOnSheet= parentView.Parent.DrawingViews;
      int viewCount = allViewsOnSheet.Count;
      // The loop counts down from the last 1-based index, so deleting a view cannot shift the
      // indices of views that are still to be checked.
      i=viewCount;
      while(i>=1)
        {
              testView= allViewsOnSheet[i];
              // Only direct children whose ParentView is this view are deleted; the parent view
              // itself is skipped.
              if (testView != parentView && testView.ParentView == parentView)
                testView.Delete(); //To delete all children views
              i--;
        }
    }
    unsafe internal static void iv_createBaseView(void* p, ArgList* args, Value* rv, void* reserved) {       //====================================
      System.Exception iv_assert_exception = null;
      string functionName = null;
      functionName = "iv_createBaseView";

      try {
        using (IvFuncTimer iv_timer = new IvFuncTimer(functionName, p, args, rv, reserved)) {
          // Passing false selects a base view in the shared iv_createView routine.
          iv_createView(false, p, args, rv, reserved);
        }
      }
      catch (System.Exception __ivw_exception__) {
        iv_assert_exception = __ivw_exception__;
        string objectHandle = null;
        iv_handleSystemException(functionName, objectHandle, iv_assert_exception);
      }
    }
    unsafe internal static void iv_createFlatPatternView(void* p, ArgList* args, Value* rv, void* reserved) { //====================================
      System.Exception iv_assert_exception = null;
      string functionName = null;
      functionName = "iv_createFlatPatternView";

      try {
        using (IvFuncTimer iv_timer = new IvFuncTimer(functionName, p, args, rv, reserved)) {
          // Passing true selects a flat pattern view; apart from this flag and the function name,
          // it matches iv_createBaseView.
          iv_createView(true, p, args, rv, reserved);
        }
      }
      catch (System.Exception __ivw_exception__) {
        iv_assert_exception = __ivw_exception__;
        string objectHandle = null;
        iv_handleSystemException(functionName, objectHandle, iv_assert_exception);
      }
    }
    internal static Inventor.Layer FindLayer(DrawingDocument doc, string layerName)  //====================================
    {
      Layer foundLayer = null;
      foreach(InventorAPI.Layer layer in doc.StylesManager.Layers)
      {
        // The comparison ignores case; the first match is returned, and null comes back when no
        // layer has the name.
        if (string.Equals(layerName, layer.Name, StringComparison.OrdinalIgnoreCase))
        {
          foundLayer = layer;
          break;
        }
      }
      return foundLayer;
    }
    internal static Inventor.CentermarkStyle FindCenterMarkStyle(DrawingDocument doc, string cmStyleName) //====================================
    {
      // A null or empty style name returns null without walking the styles.
      if (string.IsNullOrEmpty(cmStyleName)) 
        return null;

      CentermarkStyle cmStyleFound = null;
      foreach(InventorAPI.CentermarkStyle cmStyle in doc.StylesManager.CentermarkStyles) {
        if (string.Equals(cmStyleName, cmStyle.Name, StringComparison.OrdinalIgnoreCase))
        {
          cmStyleFound = cmStyle;
          break;
        }
      }
      return cmStyleFound;
    }
    internal static DimensionStyle FindDimensionStyle(DrawingDocument doc, string styleName)  //====================================
    {
      DimensionStyle dStyleFound = null;
      foreach(InventorAPI.DimensionStyle dStyle in doc.StylesManager.DimensionStyles) {
        // The match ignores case and the first match wins; no match gives null.
        if (string.Equals(styleName, dStyle.Name, StringComparison.OrdinalIgnoreCase))
        {
          dStyleFound = dStyle;
          break;
        }
      }
      return dStyleFound;
    }
    internal static bool Point2dEqual(Inventor.Point2d p1, Inventor.Point2d p2){ //=================================
      // Two nulls count as equal, while exactly one null counts as unequal; only two real points
      // reach the tolerance test.
      if ((p1 == null) && (p2 == null))
        return true;
      if ((p1 == null) || (p2 == null))
        return false;
      return distEquals(p1, p2);
    }
    internal static bool GeometryIntentEquals(Inventor.GeometryIntent i1, Inventor.GeometryIntent i2) { //=================================
      if ((i1 == null) && (i2 == null))
        return true;
      if ((i1 == null) || (i2 == null))
        return false;
      // Intents match when their IntentType is the same and their sheet points agree within
      // tolerance, including both points being null.
      return ((i1.IntentType == i2.IntentType) && Point2dEqual(i1.PointOnSheet, i2.PointOnSheet));
    }
    internal static Sheet findSketchSheet(Inventor.Sketch pSketch) //=================================
    {
      object sheetParent = null; ;
      Sheet  sheet = null;
      DrawingView dView = null;
      sheetParent = pSketch.Parent;
      // A sketch may sit directly on a sheet or inside a drawing view; in the second case the
      // view's parent sheet is returned.
      sheet = sheetParent as Sheet;
      if (sheet != null)
      {
        return sheet;
      }
      dView = sheetParent as DrawingView;
      if(dView != null)
      {
        return dView.Parent as Sheet;
      }
      return null;
    }
    internal static BreakOperation findBreakOpByPartRef(DrawingView pView, string partRef)  //====================================
    {
      BreakOperation pBreakOp = null; // return value

      // The drawing document is reached through view, then sheet, then document.
      DrawingDocument targetdoc = pView.Parent.Parent as DrawingDocument; //get doc from view

      bool breakOperationIsLoaded = false;
      object refObj = null;

      breakOperationIsLoaded = iv_findByIntentRefChain(targetdoc, 
        partRef, ref refObj);
      if (breakOperationIsLoaded)
      {
        //return break operation cast from generic object.
                pBreakOp = refObj as BreakOperation;
      }

      return pBreakOp;
    }
    internal static Inventor.Point2d TransientPoint2d(double x, double y) { //====================================
   		// Get the transient geometry object.
     	return Autodesk.Intent.InventorUtils.ThisApplication.TransientGeometry.CreatePoint2d(
     	      GLOBALS.ModelLength(x),
     	      GLOBALS.ModelLength(y));
     	}
     	
    internal static LeaderNode findNodeAtPos(Inventor.Leader leader, Inventor.Point2d point)  //====================================
    {
      LeaderNode nd1 = null;
      LeaderNode nd = null;
      // The first node in AllNodes whose position lies within tolerance of the point is returned,
      // and null if none does.
      foreach(InventorAPI.LeaderNode nd2 in leader.AllNodes)
      {
        nd = nd2;
        if (distEquals(point, nd.Position))
        {
          nd1 = nd;
          break;
        }
      }
      return nd1;
    }
     	
    internal static bool checkIfSegmentExists(Inventor.Leader leader, Inventor.Point2d p1, Inventor.Point2d p2) {//===================
      LeaderNode nd = null;
      LeaderNode pNd = null;
      
      // The parent node is looked up at p1, while the node found at p2 only decides whether the
      // child nodes get checked.
      pNd = findNodeAtPos(leader, p1);
      nd = findNodeAtPos(leader, p2);
      
      if ((nd != null))
      {
        // A segment exists when one of the child nodes of the p1 node lies at p2 within tolerance.
        foreach(InventorAPI.LeaderNode nd1 in pNd.ChildNodes)
        {
          nd = nd1;
          if (distEquals(p2, nd.Position))
            return true;
        }

      }
      return false;
    }
    	
    internal static void createSegment(Inventor.Leader leader, Inventor.Point2d p1, Inventor.Point2d p2)   // ========================
     	{
     		ObjectCollection coll;
      LeaderNode pChildNd = null;
      LeaderNode pParentNd = null;
      
     	  if (checkIfSegmentExists(leader, p1, p2))
     	    return;
      
        // The new leader branch grows from the existing node found at p1.
        pParentNd = findNodeAtPos(leader, p1);
        pChildNd = findNodeAtPos(leader, p2);

     		// Create an object collection and add the points.
     		coll = Autodesk.Intent.InventorUtils.ThisApplication.TransientObjects.CreateObjectCollection(System.Type.Missing);
     		coll.Add(p1);
     		coll.Add(p2);
     		// AddLeader receives both endpoints in order, p1 then p2.
     		pParentNd.AddLeader(coll);

     	}
    	
    internal static void createLeaderTree(Inventor.Leader leader, Inventor.ObjectCollection coll)    // ========================
    {
      Point2d p1 = null;
      Point2d p2 = null;
      int pointCount = coll.Count;
      // The collection is 1-based and each step pairs item i with item i+1; with four points the
      // pairs are (1,2), (2,3) and (3,4).
      for (int i = 1; i < pointCount; i++)
      {
        p1 = coll[i] as Point2d;
        p2 = coll[i + 1] as Point2d;
        // Zero-length pairs and segments that already exist are skipped, so running the same point
        // list again adds nothing.
        if (distEquals(p1, p2) || checkIfSegmentExists(leader, p1, p2))
              continue;
        createSegment(leader, p1, p2);
      }

    }
    internal static DrawingView findNamedView(DrawingViews views, string name) //====================================
    {
      foreach(InventorAPI.DrawingView iView in views)
      {
        // The view name is matched ignoring case, and the first match is returned.
        if (string.Equals(name, iView.Name, StringComparison.OrdinalIgnoreCase))
        {
          return iView;
        }
      }
      return null;
    }
    internal static DrawingView findNamedView(DrawingDocument pDoc, string sheetName, string viewName) //====================================
    {
      Sheet sheet = null;
      DrawingView pView = null;

      // When no sheet has the given name, the result is null without any view being searched.
      sheet = findNamedSheet(pDoc.Sheets, sheetName);
      if (sheet != null)
      {
        pView = findNamedView(sheet.DrawingViews, viewName);
      }
        return pView;
    }
    internal static TextStyle FindTextStyle(DrawingDocument doc, string styleName) { //====================================
      TextStyle tStyleFound = null;
      foreach(InventorAPI.TextStyle tStyle in doc.StylesManager.TextStyles) {
        // The style name is matched ignoring case; the first match is returned, or null when none
        // is found.
        if (string.Equals(styleName, tStyle.Name, StringComparison.OrdinalIgnoreCase))
        {
          tStyleFound = tStyle;
          break;
        }
      }
      return tStyleFound;
    }
      		
    internal static DrawingBOMRow FindBOMRowForBalloon(Balloon balloon, ComponentOccurrence occ) {//=======================
        //Get reference to the parent drawing document and the component definition 
        // (in the assembly document) associated with the balloon BOM row.
   		  DrawingDocument doc = balloon.Parent.Parent as DrawingDocument;
   		  ComponentDefinition cDef = occ.Definition;
   		  if (doc != null)
   		  {
   		      foreach(InventorAPI.DrawingBOM drawingBOM in doc.DrawingBOMs)
   		      {
   		          DrawingBOMRows drawingBOMRows = drawingBOM.DrawingBOMRows;
   		          foreach(InventorAPI.DrawingBOMRow drawingBOMRow in drawingBOMRows)
   		          {
   		              BOMRow BOMRow = drawingBOMRow.BOMRow;
   		              ComponentDefinitions compDefs = BOMRow.ComponentDefinitions;
   		              // A row matches when one of its component definitions is the same object as
   		              // the occurrence's definition; the first such row across all BOMs is
   		              // returned.
   		              foreach(InventorAPI.ComponentDefinition compDef in compDefs)
   		              {
   		                  if (compDef == cDef)
   		                      return drawingBOMRow;
   		              }
   		          }
   		      }
   		  }
   		  return null;
    }
    unsafe internal static BalloonValueSet createBalloonValueSet(Balloon balloon, void* part, //=========================
                                                void* p, ArgList* args, Value* rv, void* reserved) {
      ComponentOccurrence rOcc = null;
      DrawingBOMRow rowBOM = null; 
      BalloonValueSet valueSet = null;

      // The part is resolved to an occurrence, and its BOM row is then looked up on the balloon's
      // drawing.
      rOcc = iv_getComponentOccurrence(part, p, args, rv, reserved);
      if (rOcc != null)
      {
        rowBOM = FindBOMRowForBalloon(balloon, rOcc);
        if (rowBOM != null)
        {
          // A value set is added only when both the occurrence and its BOM row were found;
          // otherwise the result is null.
          valueSet = balloon.BalloonValueSets.Add(rowBOM);
        }
      }
      return valueSet;
    }
    internal static void setBalloonOverrideValue(BalloonValueSet bvs, string valueOverrideStr) { //==================================
      string iv_overrideStr;
      string iv_currentValue = null;
      iv_overrideStr = null;
      iv_currentValue = bvs.OverrideValue;
      iv_overrideStr = valueOverrideStr;
      // A null override is stored as an empty string.
      if (iv_overrideStr == null)
        iv_overrideStr = "";
      // The override is written only when it differs ignoring case, so changing "A1" to "a1"
      // writes nothing.
      if (string.Compare(iv_overrideStr, iv_currentValue, StringComparison.OrdinalIgnoreCase) != 0)
      {
        bvs.OverrideValue = iv_overrideStr;
      }
    }
    internal static void setBalloonOverrideValueIndex(Balloon balloon, int index, string valueOverrideStr) {    //===========
      BalloonValueSet bvs = null;
      // The index is passed unchanged to BalloonValueSets.
      bvs = balloon.BalloonValueSets[index];
      setBalloonOverrideValue(bvs, valueOverrideStr);
    }
    unsafe internal static object IVGetDatum(void* viewModel, void* part1, string entity, /*===================================*/
     		bool checkAsWpoint,
    		bool checkAsWaxis,
    		bool checkAsWplane,
    		bool throwErrors,
     		NativeObjectSearchScope scope,
    		void* p, ArgList* args, Value* rv, void* reserved) {
      String iv_entity = null;
      object entityProxy;
      string handleString = null;

      WorkPlane workPlane = null ;
      WorkAxis workAxis = null;
      WorkPoint workPoint = null;
      
      WorkPlane iv_wplaneReturnValue;
      WorkAxis iv_waxisReturnValue;
      WorkPoint iv_wpointReturnValue;
      iv_wpointReturnValue = null;
      iv_waxisReturnValue = null;
      iv_wplaneReturnValue = null;
      entityProxy = null;
      iv_wpointReturnValue = null;
      workAxis = null;
      workPlane = null;
      iv_entity = entity;
      // The handle string is computed once, before any change to part1, and is used for all three
      // typed lookups.
      handleString = getHandleFromPart(part1, p, args, rv, reserved);

      // The checks run in the order point, axis, plane; once one of them supplies a name,
      // iv_entity is no longer empty, so the later checks are skipped.
      if ((checkAsWpoint) && (string.IsNullOrEmpty(iv_entity)))
      {
        WorkPoint tempWorkPoint = IvHandle<WorkPoint>.Get(handleString);

        if (tempWorkPoint != null)
        {
          iv_entity = tempWorkPoint.Name;
          // When the part is itself a work feature, its name becomes the entity and part1 is
          // replaced by lowapi.partNHA(part1), so the proxy lookup below uses that part together
          // with the name.
          part1 = lowapi.partNHA(part1);//reset the part
        }
      }
      if ((checkAsWaxis) && (string.IsNullOrEmpty(iv_entity)))
      {
        WorkAxis tempWorkAxis = IvHandle<WorkAxis>.Get(handleString);
        if (tempWorkAxis != null)
        {
          iv_entity = tempWorkAxis.Name;
          part1 = lowapi.partNHA(part1);//reset the part
        }
      }
      if ((checkAsWplane) && (string.IsNullOrEmpty(iv_entity)))
      {
        WorkPlane tempWorkPlane = IvHandle<WorkPlane>.Get(handleString);
        if (tempWorkPlane != null)
        {
          iv_entity = tempWorkPlane.Name;
          part1 = lowapi.partNHA(part1);//reset the part
        }
      }

      // The proxy is looked up by entity name on the resolved part, with throwErrors and scope
      // passed through unchanged.
      entityProxy = getEntityProxyFromPart(viewModel, 
                                           part1,
                                           iv_entity,
                                           throwErrors,
                                           scope,
                                           p,
                                           args, rv, reserved);
      
      if (entityProxy != null)
      {
        // The proxy is tried as each enabled type in the same point, axis, plane order, and the
        // first successful cast is returned; otherwise the result is null.
        if (checkAsWpoint)
        {
          iv_wpointReturnValue = entityProxy as WorkPoint;
          if (iv_wpointReturnValue != null)
            return iv_wpointReturnValue;
        }
        if (checkAsWaxis)
        {
          iv_waxisReturnValue = entityProxy as WorkAxis;
          if (iv_waxisReturnValue != null)
            return iv_waxisReturnValue;
        }
        if (checkAsWplane)
        {
          iv_wplaneReturnValue = entityProxy as WorkPlane;
          if (iv_wplaneReturnValue != null)
            return iv_wplaneReturnValue;
        }
      }

      return null;

    } 
    //=========================================================================
    // Functions to delete all sketchRef entities from a sketch.
    // Used when a sketch that is not in edit-mode is selected
    // and Delete is pressed.
    //
    // Risk: these are essentially "turn on" rules that let the user delete
    // Inventor entities even though they're referenced elsewhere, requiring dereferencing.
    // This could presumably cause other rules to fire and could have unintended consequences.
    //=========================================================================

    // This function collects a list of handles to the IVX aspects that
    // reference the Sketch being forcibly deleted. The reason this list
    // is needed is that an IVX handle cannot be created on an object while
    // that object is marked for deletion.
    internal static void InternalSketch_DereferenceArc(SketchArcs objColl,
                                           int startIndex)
    {
      int i;
      System.Collections.Generic.List<IvxSketchArcHandle> markedForDelete =
            new System.Collections.Generic.List<IvxSketchArcHandle>(objColl.Count);

      // The count is read once, before the scan begins.
      int itemCount = objColl.Count;

      // Look at each arc
      for (i = startIndex; i <= itemCount; i++)
      {
        SketchArc sketchArc = objColl[i];
        if (sketchArc == null)
          continue;

        // Arcs that are not Intent components are skipped without getting a handle.
        if(!Iv.isIntentComponent(sketchArc))
        {
          continue;
        }

        // Get the IVX handle for this arc
        IvxSketchArcHandle arcHandle = new IvxSketchArcHandle(sketchArc,(null));

        // Check to see if this arc is marked for deleteion. This can
        // be the case if the stand alone wire is deleted, but the individual
        // lines on the face of the disk are not.
        if (arcHandle.IsMarkedForDelete())
        {
          markedForDelete.Add(arcHandle);
        }
        else
        {
          // Handles for arcs that are not marked are released immediately, so only the marked ones
          // are kept.
          arcHandle.Release();
        }
      }

      int markedForDeleteCount = markedForDelete.Count;

      // If we found any aspects that reference the object being
      // forcibly deleted, Dereference them.
      for (i = 0; i < markedForDeleteCount; i++)
      {
        IvxSketchArcHandle arcHandle = markedForDelete[i];

        // Delete
        arcHandle.deleteObject();
        // Each collected handle is released right after its object is deleted.
        arcHandle.Release();
      }
    }
    internal static void InternalSketch_DereferenceCircle(SketchCircles objColl,  
                                           int startIndex) {
      int i;
      System.Collections.Generic.List<IvxSketchCircleHandle> markedForDelete = 
            new System.Collections.Generic.List<IvxSketchCircleHandle>(objColl.Count);

      // The circle pass follows the arc pass step for step, from the 1-based start index to the
      // captured count.
      int itemCount = objColl.Count;

      // Look at each circle
      for (i = startIndex; i <= itemCount; i++)
      {
        SketchCircle sketchCircle = objColl[i];
        if (sketchCircle == null)
          continue;
              
        // Circles that are not Intent components get no handle.
        if(!Iv.isIntentComponent(sketchCircle))
        {
          continue;
        }

        // Get the IVX handle for this circle
        IvxSketchCircleHandle circleHandle = new IvxSketchCircleHandle(sketchCircle,(null));
              
        // Check to see if this arc is marked for deleteion. This can
        // be the case if the stand alone wire is deleted, but the individual
        // lines on the face of the disk are not.
        if (circleHandle.IsMarkedForDelete())
        {
          markedForDelete.Add(circleHandle);
        }
        else
        {
          // Unmarked circle handles are released straight away.
          circleHandle.Release();
        }
      }

      int markedForDeleteCount = markedForDelete.Count;

      // If we found any aspects that reference the object being
      // forcibly deleted, Dereference them.
      for (i = 0; i < markedForDeleteCount; i++)
      {
        IvxSketchCircleHandle circleHandle = markedForDelete[i];

        // Delete
        circleHandle.deleteObject();
        // The handle is released only after deleteObject has run for it.
        circleHandle.Release();
      }
    }
    internal static void InternalSketch_DereferenceLine(SketchLines objColl,  
                                           int startIndex) {
      int i;
      System.Collections.Generic.List<IvxSketchLineHandle> markedForDelete = 
            new System.Collections.Generic.List<IvxSketchLineHandle>(objColl.Count);

      // Lines are scanned the same way, from startIndex up to the count read here.
      int itemCount = objColl.Count;

      // Look at each line
      for (i = startIndex; i <= itemCount; i++)
      {
        SketchLine sketchLine = objColl[i];
        if (sketchLine == null)
          continue;
              
        // Non-Intent lines are skipped before any handle is made.
        if(!Iv.isIntentComponent(sketchLine))
        {
          continue;
        }

        // Get the IVX handle for this line
        IvxSketchLineHandle lineHandle = new IvxSketchLineHandle(sketchLine,(null));
              
        // Check to see if this line is marked for deleteion. This can
        // be the case if the left-over geometry is deleted, but the individual
        // references from an imprint are not.
        if (lineHandle.IsMarkedForDelete())
        {
          markedForDelete.Add(lineHandle);
        }
        else
        {
          // The handle of an unmarked line is released at once.
          lineHandle.Release();
        }
      }

      int markedForDeleteCount = markedForDelete.Count;

      // If we found any aspects that reference the object being
      // forcibly deleted, Dereference them.
      for (i = 0; i < markedForDeleteCount; i++)
      {
        IvxSketchLineHandle lineHandle = markedForDelete[i];

        // Delete
        lineHandle.deleteObject();
        // Deletion and release happen in the same order the handles were collected.
        lineHandle.Release();
      }
    }
	}
