/*
 * Walks Inventor drawing collections and acts on the Intent items in them. It either flags them
 * with MarkForDelete or deletes the ones whose handle reports IsMarkedForDelete. Every visited
 * item is wrapped in an Ivx handle built with a null TokenIDList, and that handle is released
 * before the method returns. The delete methods work in two passes: a scan gathers marked handles
 * into a list, then a loop deletes and releases them, so nothing is removed while positions are
 * still being read. The mark methods use one pass and decide by the handle's IsIntent property
 * instead of the Iv.isIntentComponent filter.
 */
using System.Collections.Generic;
using Autodesk.Intent.InventorUtils;
using Autodesk.Intent.Kernel;

internal partial class Module1
{
    /// <summary>
    /// Deletes the marked Intent text boxes in objColl from position startIndex onward. The scan
    /// reads positions startIndex through Count inclusive, so with startIndex 2 and Count 5 it
    /// reads items 2, 3, 4 and 5. When startIndex is above Count, neither loop does anything.
    /// </summary>
    internal static void DeleteMarkedTextBoxes(Inventor.TextBoxes objColl, int startIndex)
    {
        // The capacity is Count because at most every item in the collection can be marked, so the
        // list never has to grow during the scan.
        List<IvxSketchTextHandle> marked = new List<IvxSketchTextHandle>(objColl.Count);
        // Count is read once, before the loop. The scan itself deletes nothing, so this bound
        // stays valid for the whole pass.
        int count = objColl.Count;
        for (int index = startIndex; index <= count; index++)
        {
            Inventor.TextBox item = objColl[index];
            // Null entries and items rejected by Iv.isIntentComponent are skipped before any
            // handle exists, so there is nothing to release for them.
            if (item == null || !Iv.isIntentComponent(item))
            {
                continue;
            }
            // Every handle made here is released exactly once: right away if it is unmarked, or
            // after deletion in the second loop.
            IvxSketchTextHandle handle = new IvxSketchTextHandle(item, (TokenIDList)null);
            if (handle.IsMarkedForDelete())
            {
                // A marked handle is kept open because the second loop still needs it to delete
                // the object.
                marked.Add(handle);
            }
            else
            {
                // Unmarked handles are closed at once rather than held until the scan finishes.
                handle.Release();
            }
        }
        // Deletion starts only after the scan ends, so removing an item cannot shift the positions
        // the scan is still reading and skip a neighbour. Items are deleted in the order they were
        // found.
        for (int index = 0; index < marked.Count; index++)
        {
            IvxSketchTextHandle handle = marked[index];
            handle.deleteObject();
            // Release comes after deleteObject so the handle is still open for the delete call.
            handle.Release();
        }
    }

    /// <summary>
    /// Deletes the marked Intent drawing views from startIndex through Count. It collects them
    /// first and removes them afterwards, in the same way as the text box method.
    /// </summary>
    internal static void DeleteMarkedDrawingViews(Inventor.DrawingViews objColl, int startIndex)
    {
        List<IvxDrawingViewHandle> marked = new List<IvxDrawingViewHandle>(objColl.Count);
        int count = objColl.Count;
        // This is an inclusive upper bound: startIndex 1 with Count 3 visits views 1, 2 and 3.
        for (int index = startIndex; index <= count; index++)
        {
            Inventor.DrawingView item = objColl[index];
            if (item == null || !Iv.isIntentComponent(item))
            {
                continue;
            }
            IvxDrawingViewHandle handle = new IvxDrawingViewHandle(item, (TokenIDList)null);
            if (handle.IsMarkedForDelete())
            {
                marked.Add(handle);
            }
            else
            {
                handle.Release();
            }
        }
        // Views are deleted only once the scan is complete, so the positions read above stay fixed
        // while the scan runs.
        for (int index = 0; index < marked.Count; index++)
        {
            IvxDrawingViewHandle handle = marked[index];
            handle.deleteObject();
            handle.Release();
        }
    }

    /// <summary>
    /// Removes the marked Intent general dimensions at positions startIndex through Count, using a
    /// collect-then-delete scan.
    /// </summary>
    internal static void DeleteMarkedGeneralDimensions(Inventor.GeneralDimensions objColl, int startIndex)
    {
        List<IvxGeneralDimensionHandle> marked = new List<IvxGeneralDimensionHandle>(objColl.Count);
        int count = objColl.Count;
        for (int index = startIndex; index <= count; index++)
        {
            Inventor.GeneralDimension item = objColl[index];
            // A null dimension or a non-Intent one is passed over without a handle being made.
            if (item == null || !Iv.isIntentComponent(item))
            {
                continue;
            }
            IvxGeneralDimensionHandle handle = new IvxGeneralDimensionHandle(item, (TokenIDList)null);
            if (handle.IsMarkedForDelete())
            {
                marked.Add(handle);
            }
            else
            {
                handle.Release();
            }
        }
        // Each kept dimension handle is deleted and then released, in scan order.
        for (int index = 0; index < marked.Count; index++)
        {
            IvxGeneralDimensionHandle handle = marked[index];
            handle.deleteObject();
            handle.Release();
        }
    }

    /// <summary>
    /// Deletes the marked Intent leader notes from startIndex onward. The handles of unmarked notes
    /// are released during the scan.
    /// </summary>
    internal static void DeleteMarkedLeaderNotes(Inventor.LeaderNotes objColl, int startIndex)
    {
        List<IvxLeaderNoteHandle> marked = new List<IvxLeaderNoteHandle>(objColl.Count);
        int count = objColl.Count;
        for (int index = startIndex; index <= count; index++)
        {
            Inventor.LeaderNote item = objColl[index];
            if (item == null || !Iv.isIntentComponent(item))
            {
                continue;
            }
            // The handle wraps the note with a null TokenIDList and is the only way this method
            // reads the mark.
            IvxLeaderNoteHandle handle = new IvxLeaderNoteHandle(item, (TokenIDList)null);
            if (handle.IsMarkedForDelete())
            {
                marked.Add(handle);
            }
            else
            {
                handle.Release();
            }
        }
        // The second pass works only on the list, so deleting a note here does not affect which
        // notes were chosen.
        for (int index = 0; index < marked.Count; index++)
        {
            IvxLeaderNoteHandle handle = marked[index];
            handle.deleteObject();
            handle.Release();
        }
    }

    /// <summary>
    /// Clears the marked Intent sketched symbols from objColl, starting at startIndex and ending at
    /// Count inclusive.
    /// </summary>
    internal static void DeleteMarkedSketchedSymbols(Inventor.SketchedSymbols objColl, int startIndex)
    {
        List<IvxSketchedSymbolHandle> marked = new List<IvxSketchedSymbolHandle>(objColl.Count);
        int count = objColl.Count;
        for (int index = startIndex; index <= count; index++)
        {
            Inventor.SketchedSymbol item = objColl[index];
            if (item == null || !Iv.isIntentComponent(item))
            {
                continue;
            }
            IvxSketchedSymbolHandle handle = new IvxSketchedSymbolHandle(item, (TokenIDList)null);
            // Only symbols whose handle reports IsMarkedForDelete survive into the delete list;
            // the rest are released below.
            if (handle.IsMarkedForDelete())
            {
                marked.Add(handle);
            }
            else
            {
                handle.Release();
            }
        }
        for (int index = 0; index < marked.Count; index++)
        {
            IvxSketchedSymbolHandle handle = marked[index];
            handle.deleteObject();
            handle.Release();
        }
    }

    /// <summary>
    /// Deletes the marked Intent general notes, gathering them in one pass and deleting them in the
    /// next.
    /// </summary>
    internal static void DeleteMarkedGeneralNotes(Inventor.GeneralNotes objColl, int startIndex)
    {
        List<IvxGeneralNoteHandle> marked = new List<IvxGeneralNoteHandle>(objColl.Count);
        int count = objColl.Count;
        for (int index = startIndex; index <= count; index++)
        {
            // Items are fetched by position; a null result is tolerated and skipped by the check
            // that follows.
            Inventor.GeneralNote item = objColl[index];
            if (item == null || !Iv.isIntentComponent(item))
            {
                continue;
            }
            IvxGeneralNoteHandle handle = new IvxGeneralNoteHandle(item, (TokenIDList)null);
            if (handle.IsMarkedForDelete())
            {
                marked.Add(handle);
            }
            else
            {
                handle.Release();
            }
        }
        // If no note was marked, the list is empty and this loop does nothing.
        for (int index = 0; index < marked.Count; index++)
        {
            IvxGeneralNoteHandle handle = marked[index];
            handle.deleteObject();
            handle.Release();
        }
    }

    /// <summary>
    /// Removes the marked Intent custom tables between startIndex and Count, gathering them first
    /// so that no table is removed during the scan.
    /// </summary>
    internal static void DeleteMarkedCustomTables(Inventor.CustomTables objColl, int startIndex)
    {
        List<IvxCustomTableHandle> marked = new List<IvxCustomTableHandle>(objColl.Count);
        int count = objColl.Count;
        for (int index = startIndex; index <= count; index++)
        {
            Inventor.CustomTable item = objColl[index];
            if (item == null || !Iv.isIntentComponent(item))
            {
                continue;
            }
            IvxCustomTableHandle handle = new IvxCustomTableHandle(item, (TokenIDList)null);
            // The mark test runs on the handle, not on the table object itself.
            if (handle.IsMarkedForDelete())
            {
                marked.Add(handle);
            }
            else
            {
                handle.Release();
            }
        }
        for (int index = 0; index < marked.Count; index++)
        {
            IvxCustomTableHandle handle = marked[index];
            handle.deleteObject();
            handle.Release();
        }
    }

    /// <summary>
    /// Deletes the marked Intent parts lists. The collection is scanned from startIndex through its
    /// original Count, and deletion is left to a second loop.
    /// </summary>
    internal static void DeleteMarkedPartsLists(Inventor.PartsLists objColl, int startIndex)
    {
        List<IvxPartsListHandle> marked = new List<IvxPartsListHandle>(objColl.Count);
        int count = objColl.Count;
        for (int index = startIndex; index <= count; index++)
        {
            Inventor.PartsList item = objColl[index];
            if (item == null || !Iv.isIntentComponent(item))
            {
                continue;
            }
            // This handle is either added to the list or released in the else branch, never both.
            IvxPartsListHandle handle = new IvxPartsListHandle(item, (TokenIDList)null);
            if (handle.IsMarkedForDelete())
            {
                marked.Add(handle);
            }
            else
            {
                handle.Release();
            }
        }
        for (int index = 0; index < marked.Count; index++)
        {
            IvxPartsListHandle handle = marked[index];
            handle.deleteObject();
            handle.Release();
        }
    }

    /// <summary>
    /// Deletes the marked Intent centermarks from startIndex onward, collecting their handles
    /// before any deletion.
    /// </summary>
    internal static void DeleteMarkedCentermarks(Inventor.Centermarks objColl, int startIndex)
    {
        List<IvxCentermarkHandle> marked = new List<IvxCentermarkHandle>(objColl.Count);
        int count = objColl.Count;
        for (int index = startIndex; index <= count; index++)
        {
            Inventor.Centermark item = objColl[index];
            if (item == null || !Iv.isIntentComponent(item))
            {
                continue;
            }
            // A centermark that passes the Intent filter always gets a handle, even if it turns
            // out not to be marked.
            IvxCentermarkHandle handle = new IvxCentermarkHandle(item, (TokenIDList)null);
            if (handle.IsMarkedForDelete())
            {
                marked.Add(handle);
            }
            else
            {
                handle.Release();
            }
        }
        for (int index = 0; index < marked.Count; index++)
        {
            IvxCentermarkHandle handle = marked[index];
            handle.deleteObject();
            handle.Release();
        }
    }

    /// <summary>
    /// Deletes the marked Intent centerlines in the range startIndex through Count, in two passes.
    /// </summary>
    internal static void DeleteMarkedCenterlines(Inventor.Centerlines objColl, int startIndex)
    {
        List<IvxCenterlineHandle> marked = new List<IvxCenterlineHandle>(objColl.Count);
        int count = objColl.Count;
        for (int index = startIndex; index <= count; index++)
        {
            Inventor.Centerline item = objColl[index];
            if (item == null || !Iv.isIntentComponent(item))
            {
                continue;
            }
            IvxCenterlineHandle handle = new IvxCenterlineHandle(item, (TokenIDList)null);
            if (handle.IsMarkedForDelete())
            {
                // The handle stays open here and is released only after deleteObject in the loop
                // below.
                marked.Add(handle);
            }
            else
            {
                handle.Release();
            }
        }
        for (int index = 0; index < marked.Count; index++)
        {
            IvxCenterlineHandle handle = marked[index];
            handle.deleteObject();
            handle.Release();
        }
    }

    /// <summary>
    /// Removes the marked Intent balloons found from startIndex to Count, deleting them after the
    /// scan completes.
    /// </summary>
    internal static void DeleteMarkedBalloons(Inventor.Balloons objColl, int startIndex)
    {
        List<IvxBalloonHandle> marked = new List<IvxBalloonHandle>(objColl.Count);
        int count = objColl.Count;
        for (int index = startIndex; index <= count; index++)
        {
            Inventor.Balloon item = objColl[index];
            if (item == null || !Iv.isIntentComponent(item))
            {
                continue;
            }
            // A balloon handle is kept or released depending on IsMarkedForDelete.
            IvxBalloonHandle handle = new IvxBalloonHandle(item, (TokenIDList)null);
            if (handle.IsMarkedForDelete())
            {
                marked.Add(handle);
            }
            else
            {
                handle.Release();
            }
        }
        for (int index = 0; index < marked.Count; index++)
        {
            IvxBalloonHandle handle = marked[index];
            handle.deleteObject();
            handle.Release();
        }
    }

    /// <summary>
    /// Deletes the marked Intent drawing sketches from startIndex onward, gathering them before any
    /// is removed.
    /// </summary>
    internal static void DeleteMarkedDrawingSketches(Inventor.DrawingSketches objColl, int startIndex)
    {
        List<IvxDrawingSketchHandle> marked = new List<IvxDrawingSketchHandle>(objColl.Count);
        int count = objColl.Count;
        for (int index = startIndex; index <= count; index++)
        {
            Inventor.DrawingSketch item = objColl[index];
            if (item == null || !Iv.isIntentComponent(item))
            {
                continue;
            }
            IvxDrawingSketchHandle handle = new IvxDrawingSketchHandle(item, (TokenIDList)null);
            if (handle.IsMarkedForDelete())
            {
                marked.Add(handle);
            }
            else
            {
                // An unmarked sketch handle is released at once, so only marked handles are still
                // open when the second loop starts.
                handle.Release();
            }
        }
        for (int index = 0; index < marked.Count; index++)
        {
            IvxDrawingSketchHandle handle = marked[index];
            handle.deleteObject();
            handle.Release();
        }
    }

    /// <summary>
    /// Deletes the marked Intent break operations between startIndex and Count, collecting them
    /// first and deleting them second.
    /// </summary>
    internal static void DeleteMarkedBreakOperations(Inventor.BreakOperations objColl, int startIndex)
    {
        List<IvxBreakOperationHandle> marked = new List<IvxBreakOperationHandle>(objColl.Count);
        int count = objColl.Count;
        for (int index = startIndex; index <= count; index++)
        {
            Inventor.BreakOperation item = objColl[index];
            if (item == null || !Iv.isIntentComponent(item))
            {
                continue;
            }
            // Break operations are wrapped the same way as the other drawing items, with a null
            // TokenIDList.
            IvxBreakOperationHandle handle = new IvxBreakOperationHandle(item, (TokenIDList)null);
            if (handle.IsMarkedForDelete())
            {
                marked.Add(handle);
            }
            else
            {
                handle.Release();
            }
        }
        for (int index = 0; index < marked.Count; index++)
        {
            IvxBreakOperationHandle handle = marked[index];
            handle.deleteObject();
            handle.Release();
        }
    }

    /// <summary>
    /// Deletes the marked Intent sheets. Sheets are chosen during the scan and removed only in the
    /// second loop.
    /// </summary>
    internal static void DeleteMarkedSheets(Inventor.Sheets objColl, int startIndex)
    {
        List<IvxSheetHandle> marked = new List<IvxSheetHandle>(objColl.Count);
        int count = objColl.Count;
        for (int index = startIndex; index <= count; index++)
        {
            Inventor.Sheet item = objColl[index];
            if (item == null || !Iv.isIntentComponent(item))
            {
                continue;
            }
            // The sheet handle type used here is the same one MarkIntentSheetsForDelete uses.
            IvxSheetHandle handle = new IvxSheetHandle(item, (TokenIDList)null);
            if (handle.IsMarkedForDelete())
            {
                marked.Add(handle);
            }
            else
            {
                handle.Release();
            }
        }
        // Sheets are deleted in ascending position order as they were found; each handle is
        // released right after its delete call.
        for (int index = 0; index < marked.Count; index++)
        {
            IvxSheetHandle handle = marked[index];
            handle.deleteObject();
            handle.Release();
        }
    }

    /// <summary>
    /// Flags each Intent sketch arc from startIndex through Count inclusive with MarkForDelete.
    /// Arcs whose handle is not Intent are left unflagged.
    /// </summary>
    internal static void MarkIntentSketchArcsForDelete(Inventor.SketchArcs objColl, int startIndex)
    {
        int count = objColl.Count;
        for (int index = startIndex; index <= count; index++)
        {
            Inventor.SketchArc item = objColl[index];
            // Unlike the delete methods, there is no null or isIntentComponent check first. Every
            // arc in range gets a handle, and IsIntent alone decides.
            IvxSketchArcHandle handle = new IvxSketchArcHandle(item, (TokenIDList)null);
            if (handle.IsIntent)
            {
                handle.MarkForDelete();
            }
            // Release runs for every handle, flagged or not, so each handle is closed before the
            // next position is read.
            handle.Release();
        }
    }

    /// <summary>
    /// Flags the Intent sketch circles at positions startIndex through Count; for example,
    /// startIndex 1 and Count 2 visit circles 1 and 2.
    /// </summary>
    internal static void MarkIntentSketchCirclesForDelete(Inventor.SketchCircles objColl, int startIndex)
    {
        int count = objColl.Count;
        for (int index = startIndex; index <= count; index++)
        {
            Inventor.SketchCircle item = objColl[index];
            // The IsIntent property of the handle is the only test applied to each circle.
            IvxSketchCircleHandle handle = new IvxSketchCircleHandle(item, (TokenIDList)null);
            if (handle.IsIntent)
            {
                handle.MarkForDelete();
            }
            handle.Release();
        }
    }

    /// <summary>
    /// Marks every Intent sketch line in range for deletion, and releases each handle it opens.
    /// </summary>
    internal static void MarkIntentSketchLinesForDelete(Inventor.SketchLines objColl, int startIndex)
    {
        int count = objColl.Count;
        for (int index = startIndex; index <= count; index++)
        {
            Inventor.SketchLine item = objColl[index];
            // With startIndex above Count the loop body never runs and no handle is created.
            IvxSketchLineHandle handle = new IvxSketchLineHandle(item, (TokenIDList)null);
            if (handle.IsIntent)
            {
                handle.MarkForDelete();
            }
            handle.Release();
        }
    }

    /// <summary>
    /// Flags the Intent text boxes using IvxSketchTextHandle, the handle type DeleteMarkedTextBoxes
    /// also wraps text boxes in.
    /// </summary>
    internal static void MarkIntentTextBoxesForDelete(Inventor.TextBoxes objColl, int startIndex)
    {
        int count = objColl.Count;
        for (int index = startIndex; index <= count; index++)
        {
            Inventor.TextBox item = objColl[index];
            IvxSketchTextHandle handle = new IvxSketchTextHandle(item, (TokenIDList)null);
            if (handle.IsIntent)
            {
                handle.MarkForDelete();
            }
            // The handle is released whether or not MarkForDelete was called.
            handle.Release();
        }
    }

    /// <summary>
    /// Marks the Intent sheets from startIndex through Count. Non-Intent sheets are visited but
    /// left alone.
    /// </summary>
    internal static void MarkIntentSheetsForDelete(Inventor.Sheets objColl, int startIndex)
    {
        int count = objColl.Count;
        for (int index = startIndex; index <= count; index++)
        {
            Inventor.Sheet item = objColl[index];
            // Each sheet in range is wrapped, including ones that turn out not to be Intent.
            IvxSheetHandle handle = new IvxSheetHandle(item, (TokenIDList)null);
            if (handle.IsIntent)
            {
                handle.MarkForDelete();
            }
            handle.Release();
        }
    }

    /// <summary>
    /// Flags the Intent drawing views between startIndex and Count inclusive.
    /// </summary>
    internal static void MarkIntentDrawingViewsForDelete(Inventor.DrawingViews objColl, int startIndex)
    {
        int count = objColl.Count;
        for (int index = startIndex; index <= count; index++)
        {
            Inventor.DrawingView item = objColl[index];
            IvxDrawingViewHandle handle = new IvxDrawingViewHandle(item, (TokenIDList)null);
            if (handle.IsIntent)
            {
                // MarkForDelete is called only when IsIntent is true.
                handle.MarkForDelete();
            }
            handle.Release();
        }
    }

    /// <summary>
    /// Marks the Intent general dimensions in range. Count is read once before the loop.
    /// </summary>
    internal static void MarkIntentGeneralDimensionsForDelete(Inventor.GeneralDimensions objColl, int startIndex)
    {
        int count = objColl.Count;
        for (int index = startIndex; index <= count; index++)
        {
            Inventor.GeneralDimension item = objColl[index];
            // A handle is opened for every dimension in range and is released at the end of each
            // iteration.
            IvxGeneralDimensionHandle handle = new IvxGeneralDimensionHandle(item, (TokenIDList)null);
            if (handle.IsIntent)
            {
                handle.MarkForDelete();
            }
            handle.Release();
        }
    }

    /// <summary>
    /// Marks the Intent leader notes from startIndex through Count, and releases every handle it
    /// opens.
    /// </summary>
    internal static void MarkIntentLeaderNotesForDelete(Inventor.LeaderNotes objColl, int startIndex)
    {
        int count = objColl.Count;
        for (int index = startIndex; index <= count; index++)
        {
            Inventor.LeaderNote item = objColl[index];
            IvxLeaderNoteHandle handle = new IvxLeaderNoteHandle(item, (TokenIDList)null);
            if (handle.IsIntent)
            {
                handle.MarkForDelete();
            }
            // This release covers both the flagged and the unflagged notes.
            handle.Release();
        }
    }
}
