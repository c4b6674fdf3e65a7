/*
 * Highlights in Inventor the host objects behind an Intent part, keeping at most one highlight set
 * alive in static state. DoCrossHighlight hands off to PerformHighLight and swallows any
 * exception. PerformHighLight skips the part already shown, clears the old set, collects objects
 * recursively through GetObjectsToHighLight, and adds those that IsHighlightable accepts to a new
 * set on the active document. ClearHighlighting resets both static fields and can be called on its
 * own to remove the highlight.
 */
using Autodesk.Intent.IntentInventor.Automation;
using Autodesk.Intent.InventorUtils;
using System;
using Inventor;
using System.Collections.Generic;

namespace Autodesk.Intent.IntentInventor.Addin.UI
{
    public static class ModelCrossHighlighter
    {
        /// <summary>
        /// The part currently shown, compared by reference to skip redundant work.
        /// </summary>
        private static Autodesk.Intent.Part s_highlightedPart;
        private static Inventor.HighlightSet s_highlightSet;

        public static void DoCrossHighlight(
            Autodesk.Intent.Part intentPart,
            bool highlightConstraints)
        {
            try
            {
                PerformHighLight(intentPart, highlightConstraints);
            }
            catch (Exception)
            {
                // Note: we don't want to surface nor interrupt the Intent Browser behaviour 
                // by obnoxious error messages... ultimately, this is a "best effort only" type of service
                if (intentPart == null)
                {
                    string err = string.Empty;
                }
                else
                {
                    string s = intentPart.RefChain.ToString();
                }
            }
        }

        public static void ClearHighlighting()
        {
            s_highlightedPart = null;

            if (s_highlightSet != null)
            {
                try
                {
                    // A failed Delete is ignored; the field is still cleared, so the next
                    // highlight starts with a new set.
                    s_highlightSet.Delete();
                }
                catch
                {
                }

                s_highlightSet = null;
            }
        }

        /// <summary>
        /// Component groups contribute their assembly children's objects recursively. Other parts
        /// contribute their own host object, except constraint designs when highlightConstraints is
        /// false. Parts without a host object add nothing.
        /// </summary>
        private static List<object> GetObjectsToHighLight(
            Autodesk.Intent.Part partToHighlight, 
            bool highlightConstraints)
        {
            // at least box feature, work planes axis, etc.
            List<object> highlightList = new List<object>(1);

            // Include children
            if (partToHighlight.Design != null && 
                partToHighlight.Design.IsKindOf("IvComponentGroup"))
            {
                foreach (Autodesk.Intent.Part child in partToHighlight.GetAssemblyChildren())
                {
                    List<object> l = GetObjectsToHighLight(child, highlightConstraints);
                    highlightList.AddRange(l);
                }
            }
            else
            {
                object obj = HostAPI.Instance.HostObjectFromPart(partToHighlight);

                if (obj != null)
                {
                    if (partToHighlight.Design.IsKindOf(
                        "%%IvCommonConstraintMixin"))
                    {
                        if (highlightConstraints)
                        {
                            highlightList.Add(obj);
                        }
                    }
                    else
                    {
                        highlightList.Add(obj);
                    }
                }
            }

            return highlightList;
        }

        private static void PerformHighLight(
            Autodesk.Intent.Part partToHighlight,
            bool highlightConstraints)
        {
            // This is a reference check: choosing the same part again leaves the existing set as
            // it is, and two null calls in a row do nothing.
            if (partToHighlight == s_highlightedPart)
            {
                return;
            }

            ClearHighlighting();

            if (partToHighlight == null)
            {
                return;
            }

            List<object> highlightList = GetObjectsToHighLight(partToHighlight, highlightConstraints);
            Document doc = InventorUtils.ThisApplication.ActiveDocument as Document;

            // With no active document, s_highlightedPart stays null after clearing, so the next
            // call for the same part tries again.
            if (doc == null)
            {
                return;
            }

            s_highlightedPart = partToHighlight;
            s_highlightSet = doc.CreateHighlightSet();

            bool is3d;

            foreach (object obj in highlightList)
            {
                is3d = false;
                if (IsHighlightable(obj, ref is3d))
                {
                    // Objects that Inventor rejects with ArgumentException are skipped without
                    // stopping the loop.
                    try
                    {
                        s_highlightSet.AddItem(obj);

                        // The set has one color, reassigned for each added item, so it ends with
                        // the 3D or 2D highlight color of the last item added.
                        s_highlightSet.Color = is3d ?
                            InventorUtils.ThisApplication.ActiveColorScheme.HighlightColor :
                            InventorUtils.ThisApplication.ActiveColorScheme.HighlightColor2D;
                    }
                    catch (ArgumentException)
                    {
                        // can't highlight this type of object
                    }
                }
            }
        }

        /// <summary>
        /// Returns true for 3D model objects, with is3d true. Any other object qualifies only in a
        /// drawing, and only if its Parent is the active sheet; is3d is then false. For example, a
        /// view on sheet 2 while sheet 1 is active returns false.
        /// </summary>
        private static bool IsHighlightable(object obj, ref bool is3d)
        {
            is3d = true;

            if (obj is ComponentOccurrence) return true;
            if (obj is AssemblyConstraint) return true;
            if (obj is OccurrencePattern) return true;
            if (obj is WorkAxis || obj is WorkPoint || obj is WorkPlane) return true;
            if (obj is PartFeature) return true;

            // Possibly a drawing, might want to only a particular sheet
            DrawingDocument drawing =
                InventorUtils.ThisApplication.ActiveDocument as DrawingDocument;

            if (drawing == null) return false;

            Sheet activeSheet = drawing.ActiveSheet;
            Sheet objSheet =
                InventorObjectUtil.GetPropertyValue(obj, "Parent") as Sheet;

            if (activeSheet != objSheet)
            {
                return false;
            }

            is3d = false;

            return true;
        }
    }
}
