/*
 * Removes and updates rule-generated content in an Inventor assembly. Most of the file is a
 * two-pass cleanup. The MarkAll methods walk a collection from a 1-based start index and flag each
 * item whose handle reports it as rule-generated. The DeleteMarked methods later walk the same
 * kind of collection, gather the flagged items, and delete them in a separate loop. The remaining
 * helpers delete an occurrence together with its pattern, test an occurrence against the active
 * edit path, detect a missing or relocated reference, find or reparent occurrence patterns, delete
 * a named work feature, and save and restore the 3D indicator's visibility.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

using System.Windows.Forms;
using System.Security.Principal;
using Microsoft.Win32;
using System.Security.Cryptography;
using Inventor;
using Autodesk.Intent.InventorUtils;
using Autodesk.Intent;
using System.Security.Permissions;
using ivhostlib;

internal partial class Module1
{
   /// <summary>
   /// Deletes the occurrence and, when it belongs to an occurrence pattern, deletes that pattern
   /// first. If the occurrence has no pattern element, or the element's parent is not an
   /// OccurrencePattern, only the occurrence is deleted.
   /// </summary>
   internal static void DeleteOccurrenceAndPattern(ComponentOccurrence occ)
   {
    OccurrencePattern pattern = null;

      if (occ.PatternElement != null)
      {
         pattern = occ.PatternElement?.Parent as OccurrencePattern;
         if(pattern != null) pattern.Delete();
      }

      occ.Delete();
   }

   /// <summary>
   /// Returns true when the occurrence's path is a leading part of the path of the top-level
   /// assembly's active occurrence, comparing each level by reference. The bool is marshalled as a
   /// single byte for native callers.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   internal static bool IsOnActiveEditPath(ComponentOccurrence occ, ComponentOccurrence parentOccurrence)
   {
   ComponentOccurrence activeOccurrence = null;
   ComponentOccurrencesEnumerator topPath = null;
   ComponentOccurrencesEnumerator occPath = null;
   ComponentOccurrenceProxy occProxy = null;

      // The active occurrence comes from the global top-level assembly, not from occ's own
      // document. With no active occurrence the answer is false whatever occ is.
      activeOccurrence = LibraryGlobals.g_TopLevelAssemblyDocument.ComponentDefinition.ActiveOccurrence;

      if ( activeOccurrence == null ) return false;
      
      topPath = activeOccurrence.OccurrencePath;
      occPath =  occ.OccurrencePath;

      // When a parent occurrence is given, the path is taken from occ's proxy in that parent's
      // context, so levels above occ are included. If no proxy is found, occ's own path is used.
      if (object.ReferenceEquals(parentOccurrence, null) == false)
      {
         occProxy = iv_getOccurrenceProxy(parentOccurrence, occ);
         if (occProxy != null) occPath = occProxy.OccurrencePath;
      }

      // Inventor collections are 1-based, so the loop walks 1..Count. If occPath is deeper than
      // topPath, the result is false.
      int lastOccurrence = occPath.Count;
      int i;
      // This guard also keeps the loop below from indexing topPath past its Count.
      if (lastOccurrence > topPath.Count) return false;

      for(i = 1; i <= lastOccurrence; i++)
      {
         if (!object.ReferenceEquals(occPath[i], topPath[i]))
         {
            break;
         }
      }

      // Worked example: occPath has 2 levels and topPath has 3. If both levels match, the loop
      // ends with i = 3 > 2 and the result is true. A mismatch at level 2 breaks with i = 2 and
      // the result is false. An empty occPath skips the loop, leaves i = 1 > 0, and returns true.
      return i > lastOccurrence;
   }

   /// <summary>
   /// Reports true when the referenced document is flagged missing, or when its full name differs
   /// from strPath under an ordinal, case-insensitive comparison. The bool is marshalled as one
   /// byte.
   /// </summary>
   [return: MarshalAs(UnmanagedType.U1)]
   internal static bool ReferenceMissingOrMoved(ComponentOccurrence occ, string strPath)
   {
   string strDocPath = null;
   bool triState;


      // The || short-circuits, so the name is read and compared only when the reference is not
      // already missing. Paths that differ only in letter case count as the same, so they are not
      // reported as moved.
      triState = (occ.ReferencedDocumentDescriptor.ReferenceMissing != false) ||
                 (string.Compare(strDocPath = occ.ReferencedDocumentDescriptor.FullDocumentName,
                                 strPath,
                                 StringComparison.OrdinalIgnoreCase) != 0);

      return triState;
   }

   /// <summary>
   /// Returns the first pattern in collection order that matches either test. Null is returned for
   /// an empty collection or when nothing matches. If several patterns match, the earliest one
   /// wins, even if a later one matches by both tests.
   /// </summary>
   internal static OccurrencePattern FindOccurrencePattern(OccurrencePatterns pats, string refChain, string name)
   {
      foreach (OccurrencePattern pattern in pats)
      {
      string patName;

         // The intent-name test runs first for each pattern. A pattern whose stored intent name
         // equals refChain (ignoring case) is returned without checking its display name.
         if (Autodesk.Intent.InventorUtils.Iv.getIntentName(pattern, out patName) &&
             string.Equals(refChain, patName, StringComparison.OrdinalIgnoreCase))
         {
            return pattern;
         }

         // The fallback compares the pattern's own Name with name. This lets a pattern without a
         // stored intent name still be found.
         if (iv_namesMatch(pattern.Name, name) != false)
         {
            return pattern;
         }
      }

      return null;
   }


   /// <summary>
   /// Assigns parentOccs to the pattern's parent components only when the two lists differ in
   /// length or in any position. Identical lists leave the pattern untouched.
   /// </summary>
   internal static void UpdatePatternParents(OccurrencePattern pattern, ref ObjectCollection parentOccs)
   {
   ObjectCollection occs = null;
   ComponentOccurrence parentOcc1 = null;
   ComponentOccurrence parentOcc2 = null;
   int lastOccs = parentOccs.Count;
   bool match = true;

      occs = pattern.ParentComponents;

      int lastOcc = occs.Count;
      // Example: a pattern with 2 parents given a list of 3 fails here and is reassigned without
      // comparing any element.
      if (lastOccs != lastOcc)
      {
         match = false;
      }
      else
      {
         // Both collections are 1-based and compared position by position, so the same occurrences
         // in a different order count as a difference.
         for (int i = 1; i <= lastOccs; i++)
         {
            parentOcc1 = parentOccs[i] as ComponentOccurrence;
            parentOcc2 = occs[i] as ComponentOccurrence;
   
            // Proxies are unwrapped to their native occurrences before comparing. A proxy and the
            // occurrence it wraps therefore compare equal. An element that is not a
            // ComponentOccurrence becomes null on that side.
            if (parentOcc1 is ComponentOccurrenceProxy proxy1) parentOcc1 = proxy1.NativeObject;
            if (parentOcc2 is ComponentOccurrenceProxy proxy2) parentOcc2 = proxy2.NativeObject;

            if (ReferenceEquals(parentOcc1, parentOcc2) == false)
            {
               match = false;
               break;
            }
         }
      }

      if (match == false)
      {
         pattern.ParentComponents = parentOccs;
      }
   }

   /// <summary>
   /// Resolves the part's handle string from the call arguments, then looks up the positional
   /// representation registered under that handle through IvHandle.
   /// </summary>
   internal static unsafe PositionalRepresentation GetPositionalRepresentation(void* posRepPart, void* p, ArgList* args, Value* rv, void* reserved)
   {
   string handle = null;

      handle = getHandleFromPart(posRepPart, p, args, rv, reserved);

      return IvHandle<PositionalRepresentation>.Get(handle);
   }

   /// <summary>
   /// Same lookup as GetPositionalRepresentation, but the handle is resolved to an assembly
   /// constraint.
   /// </summary>
   internal static unsafe AssemblyConstraint GetAssemblyConstraint(void* consPart, void* p, ArgList* args, Value* rv, void* reserved)
   {
   string handle = null;

      handle = getHandleFromPart(consPart, p, args, rv, reserved);

      return IvHandle<AssemblyConstraint>.Get(handle);
   }

   /// <summary>
   /// Searches work points, then work axes, then work planes for name, and deletes only the first
   /// feature found; the later collections are then not searched. The collection whose type equals
   /// collectionType is the one not searched. Delete(false) is passed to each feature's Delete
   /// call.
   /// </summary>
   internal static void DeleteWorkFeatureNamed(AssemblyComponentDefinition acd, string name, ObjectTypeEnum collectionType)
   {
   WorkPoint workPoint = null;
   WorkAxis workAxis = null;
   WorkPlane workPlane = null;

      // FindWorkPoint fills workPoint through ref. If it is not called or finds nothing, workPoint
      // stays null and the search moves on.
      if (collectionType != ObjectTypeEnum.kWorkPointObject) FindWorkPoint(acd.WorkPoints, name, ref workPoint);
      if (workPoint != null)
      {
         workPoint.Delete(false);
         return;
      }

      if (collectionType != ObjectTypeEnum.kWorkAxisObject) FindWorkAxis(acd.WorkAxes, name, ref workAxis);
      if (workAxis != null)
      {
         workAxis.Delete(false);
         return;
      }

      // This is the last collection in the sequence, so nothing is deleted when no plane matches
      // either.
      if (collectionType != ObjectTypeEnum.kWorkPlaneObject) FindWorkPlane(acd.WorkPlanes, name, ref workPlane);
      if (workPlane != null)
      {
         workPlane.Delete(false);
      }
   }

   /// <summary>
   /// Flags rule-generated occurrences from startIndex (1-based) to the end for later deletion
   /// without deleting anything yet. Later passes such as DeleteMarkedOccurrences then remove them.
   /// Passing Count+1 makes this a no-op. The sibling methods below do the same for each other
   /// collection type.
   /// </summary>
   internal static void MarkAllOccurrences(ComponentOccurrences objColl, int startIndex)
   {
      ComponentOccurrence item;

      int lastOccurrence = objColl.Count;
      for (int i = startIndex; i <= lastOccurrence; i++)
      {
         item = objColl[i];
         // The rule-generated check happens on the handle, not on the item. Every item in the
         // range gets a handle, even one that is later ignored.
         var handle = new IvxComponentOccurrenceHandle(item, null);

         if (handle.IsIntent)
         {
            handle.MarkForDelete();
         }

         // Release runs whether or not the item was marked, so each handle created in the loop is
         // released exactly once.
         handle.Release();
      }
   }

   /// <summary>
   /// Marks rule-generated assembly constraints from startIndex onward, in the same way as
   /// MarkAllOccurrences.
   /// </summary>
   internal static void MarkAllConstraints(AssemblyConstraints objColl, int startIndex)
   {
      AssemblyConstraint item;

      int lastOccurrence = objColl.Count;
      for (int i = startIndex; i <= lastOccurrence; i++)
      {
         item = objColl[i];
         var handle = new IvxAssemblyConstraintHandle(item, null);

         if (handle.IsIntent)
         {
            handle.MarkForDelete();
         }

         handle.Release();
      }
   }

   /// <summary>
   /// Marks rule-generated iMate results from startIndex onward. A start index above Count leaves
   /// everything unmarked.
   /// </summary>
   internal static void MarkAllIMateConstraints(iMateResults objColl, int startIndex)
   {
      iMateResult item;

      int lastOccurrence = objColl.Count;
      for (int i = startIndex; i <= lastOccurrence; i++)
      {
         item = objColl[i];
         var handle = new IvxiMateResultHandle(item, null);

         if (handle.IsIntent)
         {
            handle.MarkForDelete();
         }

         handle.Release();
      }
   }

   /// <summary>
   /// Marks rule-generated occurrence patterns from startIndex onward. Only flags are set, so the
   /// collection's indices stay stable during the loop.
   /// </summary>
   internal static void MarkAllOccurrencePatterns(OccurrencePatterns objColl, int startIndex)
   {
      OccurrencePattern item;

      int lastOccurrence = objColl.Count;
      for (int i = startIndex; i <= lastOccurrence; i++)
      {
         item = objColl[i];
            var handle = new IvxOccurrencePatternHandle(item, null);

         if (handle.IsIntent)
         {
            handle.MarkForDelete();
         }

         handle.Release();
      }
   }

   /// <summary>
   /// Marks rule-generated positional representations from startIndex onward, releasing each handle
   /// after the check.
   /// </summary>
   internal static void MarkAllPositionRepresentations(PositionalRepresentations objColl, int startIndex)
   {
      PositionalRepresentation item;

      int lastOccurrence = objColl.Count;
      for (int i = startIndex; i <= lastOccurrence; i++)
      {
         item = objColl[i];
         var handle = new IvxPositionalRepresentationHandle(item, null);

         if (handle.IsIntent)
         {
            handle.MarkForDelete();
         }

         handle.Release();
      }
   }

   /// <summary>
   /// Marks rule-generated work planes from startIndex onward. DeleteMarkedWorkPlanes removes them
   /// later.
   /// </summary>
   internal static void MarkAllWorkPlanes(WorkPlanes objColl, int startIndex)
   {
      WorkPlane item;

      int lastOccurrence = objColl.Count;
      for (int i = startIndex; i <= lastOccurrence; i++)
      {
         item = objColl[i];
         var handle = new IvxWorkPlaneHandle(item, null);

         if (handle.IsIntent)
         {
            handle.MarkForDelete();
         }

         handle.Release();
      }
   }

   /// <summary>
   /// Marks rule-generated work axes from startIndex onward, with the same start-index rules as
   /// MarkAllOccurrences.
   /// </summary>
   internal static void MarkAllWorkAxes(WorkAxes objColl, int startIndex)
   {
      WorkAxis item;

      int lastOccurrence = objColl.Count;
      for (int i = startIndex; i <= lastOccurrence; i++)
      {
         item = objColl[i];
         var handle = new IvxWorkAxisHandle(item, null);

         if (handle.IsIntent)
         {
            handle.MarkForDelete();
         }

         handle.Release();
      }
   }

      /// <summary>
      /// Marks rule-generated work points from startIndex onward. DeleteMarkedWorkPoints removes
      /// them later.
      /// </summary>
      internal static void MarkAllWorkPoints(WorkPoints objColl, int startIndex)
   {
      WorkPoint item;

      int lastOccurrence = objColl.Count;
      for (int i = startIndex; i <= lastOccurrence; i++)
      {
         item = objColl[i];
         var handle = new IvxWorkPointHandle(item, null);

         if (handle.IsIntent)
         {
            handle.MarkForDelete();
         }

         handle.Release();
      }
   }
   
    /// <summary>
    /// Marks rule-generated features from startIndex onward. Each PartFeature is wrapped in an
    /// assembly feature handle for the check.
    /// </summary>
    internal static void MarkAllFeatureDefinitions(Features objColl, int startIndex)
    {
        PartFeature item;

        int lastOccurrence = objColl.Count;
        for (int i = startIndex; i <= lastOccurrence; i++)
        {
            item = objColl[i];
            var handle = new IvxAssemblyFeatureHandle(item, null);

            if (handle.IsIntent)
            {
                handle.MarkForDelete();
            }

            handle.Release();
        }
    }
   
   /// <summary>
   /// Deletes the marked rule-generated patterns from startIndex onward in two loops. The first
   /// loop only collects handles, so the index walk runs over a collection that nothing deletes
   /// from during the scan. The second loop deletes and releases each collected handle.
   /// </summary>
   internal static void DeleteMarkedOccurrencePatterns(OccurrencePatterns objColl, int startIndex)
   {
   IvxOccurrencePatternHandle handle = null;
   List<IvxOccurrencePatternHandle> handles = null;
   OccurrencePattern item = null;

      // Count is only a capacity hint. At most Count - startIndex + 1 handles are collected.
      handles = new List<IvxOccurrencePatternHandle>(objColl.Count);

      int lastOccurrence = objColl.Count;
      for (int i = startIndex; i <= lastOccurrence; i++)
      {
         item = objColl[i];
         // Null entries are skipped before any handle is built.
         if (item == null)
         {
            continue;
         }

         // Items that are not rule-generated are skipped without creating a handle. Unlike the
         // MarkAll methods, this test uses Iv.isIntentComponent on the item itself.
         if (Iv.isIntentComponent(item) == false)
         {
            continue;
         }

         handle = new IvxOccurrencePatternHandle(item, null);

         if (handle.IsMarkedForDelete())
         {
            handles.Add(handle);
         }
         else
         {
            // An unmarked handle is released at once. A marked one stays alive in the list until
            // its object has been deleted.
            handle.Release();
         }
      }

      lastOccurrence = handles.Count;

      // Deletion happens in collection order. Each handle is released right after its object is
      // deleted.
      for (int i = 0; i < lastOccurrence; i++)
      {
         handle = handles[i];
         handle.deleteObject();
         handle.Release();
      }
   }

   /// <summary>
   /// Deletes the marked rule-generated positional representations from startIndex onward,
   /// collecting first and deleting afterwards, as DeleteMarkedOccurrencePatterns does.
   /// </summary>
   internal static void DeleteMarkedPositionalRepresentations(PositionalRepresentations objColl, int startIndex)
   {
   IvxPositionalRepresentationHandle handle = null;
   List<IvxPositionalRepresentationHandle> handles = null;
   PositionalRepresentation item = null;

      handles = new List<IvxPositionalRepresentationHandle>(objColl.Count);

      int lastOccurrence = objColl.Count;
      for (int i = startIndex; i <= lastOccurrence; i++)
      {
         item = objColl[i];
         if (item == null)
         {
            continue;
         }

         if (Iv.isIntentComponent(item) == false)
         {
            continue;
         }

         handle = new IvxPositionalRepresentationHandle(item, null);

         if (handle.IsMarkedForDelete())
         {
            handles.Add(handle);
         }
         else
         {
            handle.Release();
         }
      }

      lastOccurrence = handles.Count;

      for (int i = 0; i < lastOccurrence; i++)
      {
         handle = handles[i];
         handle.deleteObject();
         handle.Release();
      }
   }

   /// <summary>
   /// Deletes the marked rule-generated assembly constraints from startIndex onward. Null and
   /// non-rule-generated items are passed over without a handle.
   /// </summary>
   internal static void DeleteMarkedConstraints(AssemblyConstraints objColl, int startIndex)
   {
   IvxAssemblyConstraintHandle handle = null;
   List<IvxAssemblyConstraintHandle> handles = null;
   AssemblyConstraint item = null;

      handles = new List<IvxAssemblyConstraintHandle>(objColl.Count);

      int lastOccurrence = objColl.Count;
      for (int i = startIndex; i <= lastOccurrence; i++)
      {
         item = objColl[i];
         if (item == null)
         {
            continue;
         }

         if (Iv.isIntentComponent(item) == false)
         {
            continue;
         }

         handle = new IvxAssemblyConstraintHandle(item, null);

         if (handle.IsMarkedForDelete())
         {
            handles.Add(handle);
         }
         else
         {
            handle.Release();
         }
      }

      lastOccurrence = handles.Count;

      for (int i = 0; i < lastOccurrence; i++)
      {
         handle = handles[i];
         handle.deleteObject();
         handle.Release();
      }
   }

   /// <summary>
   /// Deletes the marked rule-generated iMate results from startIndex onward, using the same
   /// collect-then-delete order.
   /// </summary>
   internal static void DeleteMarkedIMateResults(iMateResults objColl, int startIndex)
   {
   IvxiMateResultHandle handle = null;
   List<IvxiMateResultHandle> handles = null;
   iMateResult item = null;

      handles = new List<IvxiMateResultHandle>(objColl.Count);

      int lastOccurrence = objColl.Count;
      for (int i = startIndex; i <= lastOccurrence; i++)
      {
         item = objColl[i];
         if (item == null)
         {
            continue;
         }

         if (Iv.isIntentComponent(item) == false)
         {
            continue;
         }

         handle = new IvxiMateResultHandle(item, null);

         if (handle.IsMarkedForDelete())
         {
            handles.Add(handle);
         }
         else
         {
            handle.Release();
         }
      }

      lastOccurrence = handles.Count;

      for (int i = 0; i < lastOccurrence; i++)
      {
         handle = handles[i];
         handle.deleteObject();
         handle.Release();
      }
   }

   /// <summary>
   /// Deletes the marked rule-generated work planes from startIndex onward. Handles for flagged
   /// planes are held until the second loop deletes them.
   /// </summary>
   internal static void DeleteMarkedWorkPlanes(WorkPlanes objColl, int startIndex)
   {
   IvxWorkPlaneHandle handle = null;
   List<IvxWorkPlaneHandle> handles = null;
   WorkPlane item = null;

      handles = new List<IvxWorkPlaneHandle>(objColl.Count);

      int lastOccurrence = objColl.Count;
      for (int i = startIndex; i <= lastOccurrence; i++)
      {
         item = objColl[i];
         if (item == null)
         {
            continue;
         }

         if (Iv.isIntentComponent(item) == false)
         {
            continue;
         }

         handle = new IvxWorkPlaneHandle(item, null);

         if (handle.IsMarkedForDelete())
         {
            handles.Add(handle);
         }
         else
         {
            handle.Release();
         }
      }

      lastOccurrence = handles.Count;

      for (int i = 0; i < lastOccurrence; i++)
      {
         handle = handles[i];
         handle.deleteObject();
         handle.Release();
      }
   }

   /// <summary>
   /// Deletes the marked rule-generated work axes from startIndex onward, collecting first and
   /// deleting afterwards.
   /// </summary>
   internal static void DeleteMarkedWorkAxes(WorkAxes objColl, int startIndex)
   {
   IvxWorkAxisHandle handle = null;
   List<IvxWorkAxisHandle> handles = null;
   WorkAxis item = null;

      handles = new List<IvxWorkAxisHandle>(objColl.Count);

      int lastOccurrence = objColl.Count;
      for (int i = startIndex; i <= lastOccurrence; i++)
      {
         item = objColl[i];
         if (item == null)
         {
            continue;
         }

         if (Iv.isIntentComponent(item) == false)
         {
            continue;
         }

         handle = new IvxWorkAxisHandle(item, null);

         if (handle.IsMarkedForDelete())
         {
            handles.Add(handle);
         }
         else
         {
            handle.Release();
         }
      }

      lastOccurrence = handles.Count;

      for (int i = 0; i < lastOccurrence; i++)
      {
         handle = handles[i];
         handle.deleteObject();
         handle.Release();
      }
   }

   /// <summary>
   /// Deletes the marked rule-generated work points from startIndex onward. A start index above
   /// Count deletes nothing.
   /// </summary>
   internal static void DeleteMarkedWorkPoints(WorkPoints objColl, int startIndex)
   {
   IvxWorkPointHandle handle = null;
   List<IvxWorkPointHandle> handles = null;
   WorkPoint item = null;

      handles = new List<IvxWorkPointHandle>(objColl.Count);

      int lastOccurrence = objColl.Count;
      for (int i = startIndex; i <= lastOccurrence; i++)
      {
         item = objColl[i];
         if (item == null)
         {
            continue;
         }

         if (Iv.isIntentComponent(item) == false)
         {
            continue;
         }

         handle = new IvxWorkPointHandle(item, null);

         if (handle.IsMarkedForDelete())
         {
            handles.Add(handle);
         }
         else
         {
            handle.Release();
         }
      }

      lastOccurrence = handles.Count;

      for (int i = 0; i < lastOccurrence; i++)
      {
         handle = handles[i];
         handle.deleteObject();
         handle.Release();
      }
   }

   /// <summary>
   /// Deletes the marked rule-generated occurrences from startIndex onward. Deleting in a separate
   /// loop keeps the 1-based walk over objColl from running while occurrences are removed.
   /// </summary>
   internal static void DeleteMarkedOccurrences(ComponentOccurrences objColl, int startIndex)
   {
   IvxComponentOccurrenceHandle handle = null;
   List<IvxComponentOccurrenceHandle> handles = null;
   ComponentOccurrence item = null;

      handles = new List<IvxComponentOccurrenceHandle>(objColl.Count);

      int lastOccurrence = objColl.Count;
      for (int i = startIndex; i <= lastOccurrence; i++)
      {
         item = objColl[i];
         if (item == null)
         {
            continue;
         }

         if (Iv.isIntentComponent(item) == false)
         {
            continue;
         }

         handle = new IvxComponentOccurrenceHandle(item, null);

         if (handle.IsMarkedForDelete())
         {
            handles.Add(handle);
         }
         else
         {
            handle.Release();
         }
      }

      lastOccurrence = handles.Count;

      for (int i = 0; i < lastOccurrence; i++)
      {
         handle = handles[i];
         handle.deleteObject();
         handle.Release();
      }
   }
   
    /// <summary>
    /// Deletes the marked rule-generated features from startIndex onward. Each PartFeature is
    /// wrapped in an assembly feature handle, matching MarkAllFeatureDefinitions.
    /// </summary>
    internal static void DeleteMarkedFeatures(Features objColl, int startIndex)
    {
        IvxAssemblyFeatureHandle handle = null;
        List<IvxAssemblyFeatureHandle> handles = null;
        PartFeature item = null;

        handles = new List<IvxAssemblyFeatureHandle>(objColl.Count);

        int lastOccurrence = objColl.Count;
        for (int i = startIndex; i <= lastOccurrence; i++)
        {
            item = objColl[i];
            if (item == null)
            {
                continue;
            }

            if (Iv.isIntentComponent(item) == false)
            {
                continue;
            }

            handle = new IvxAssemblyFeatureHandle(item, null);

            if (handle.IsMarkedForDelete())
            {
                handles.Add(handle);
            }
            else
            {
                handle.Release();
            }
        }

        lastOccurrence = handles.Count;

        for (int i = 0; i < lastOccurrence; i++)
        {
            handle = handles[i];
            handle.deleteObject();
            handle.Release();
        }
    }

   /// <summary>
   /// Saves the current 3D indicator visibility as one byte in *saved (1 shown, 0 hidden) and then
   /// hides it. The same pointer is returned so the caller can later pass it to RestoreTriad3D. The
   /// byte must be written before the flag is cleared, or the saved state would always read hidden.
   /// </summary>
   internal static unsafe HideTriad* HideTriad3D(HideTriad* saved)
   {
      *(sbyte*)saved = ThisApplication.DisplayOptions.Show3DIndicator ? (sbyte)1 : (sbyte)0;
      ThisApplication.DisplayOptions.Show3DIndicator = false;
      return saved;
   }

   internal static unsafe void RestoreTriad3D(HideTriad* saved)
   {
      // Restores the visibility saved by HideTriad3D, treating any nonzero byte as shown. Calling
      // this without a prior HideTriad3D on the same HideTriad restores whatever byte it holds.
      ThisApplication.DisplayOptions.Show3DIndicator = (*(byte*)saved != 0);
   }
}
