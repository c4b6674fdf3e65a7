using System;
using System.Collections.Generic;
using Autodesk.Intent;
using Inventor;
using System.Collections;

namespace Inventor
{
    internal static partial class AssemblyUtils
    {
        #region public constants
        public static string IntentDVRepName = "Intent";
        #endregion //public constants

        #region public helpers
        /// <summary>
        /// Activates the given design view rep in the given doc.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="repName"></param>
        /// <returns>True if rep was switched.  Returns false if it was already set or if it was not found</returns>
        public static bool SetActiveDesignViewRep(AssemblyDocument doc, string repName)
        {
            DesignViewRepresentation dvr = null;
            dvr = GetDesignViewRepByName(doc, repName);
            if (dvr == null)
            {
                return false;
            }
            else
            {
                return SetActiveDesignViewRep(doc, dvr);
            }
        }
        /// <summary>
        /// Activates the given design view rep in the given doc.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="dvr"></param>
        /// <returns>True if rep was switched.  Returns false if it was already set</returns>
        public static bool SetActiveDesignViewRep(AssemblyDocument doc, DesignViewRepresentation dvr)
        {
            bool ret;
            DesignViewRepresentation curdvr = null;
            curdvr = GetActiveDesignViewRep(doc);
            // Reference comparison of the COM wrappers; activating only on a change avoids a
            // needless view switch.
            if ((curdvr != dvr))
            {
                // dvr must not be null here; the name overload filters out a missing rep first.
                dvr.Activate();
                ret = true;
            }
            else
            {
                ret = false;
            }
            return ret;
        }
        /// <summary>
        /// Creates the IntentDVRepName if not found.  Activates if requested
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="activate"></param>
        public static void CreateIntentDesignViewRep(AssemblyDocument doc, bool activate)
        {
            DesignViewRepresentation dvrToUse;
            IEnumerator dvrEnum;
            DesignViewRepresentation dvr;
            DesignViewRepresentations dvrs;

            AssemblyComponentDefinition acd = null;
            dvrs = null;
            dvrToUse = null;
            dvrEnum = null;
            dvr = null;
            DesignViewRepresentation curdvr = null;

            acd = doc.ComponentDefinition;
            dvrs = acd.RepresentationsManager.DesignViewRepresentations;


            dvrToUse = null;
            dvrEnum = dvrs.GetEnumerator();
            try
            {
                while (dvrEnum.MoveNext())
                {
                    dvr = (DesignViewRepresentation)dvrEnum.Current;
                    // Name match ignores case, so an existing "intent" rep is reused and no
                    // duplicate is added.
                    if (string.Equals(dvr.Name, IntentDVRepName, System.StringComparison.OrdinalIgnoreCase))
                    {
                        dvrToUse = dvr;
                        break;
                    }
                }
            }
            finally
            {
                // The COM enumerator may not implement IDisposable, so it is released only when it
                // does.
                IDisposable d = dvrEnum as IDisposable;
                //check that it is actually disposable first
                if (d != null)
                {
                    d.Dispose();
                }
            }

            if ((dvrToUse == null))
            {
                // Added as a public rep, not a private one; an Add failure propagates to the
                // caller.
                dvrToUse = dvrs.Add(IntentDVRepName, false);
            }

            if (activate)
            {
                curdvr = GetActiveDesignViewRep(doc);
                // Activated only when it is not already the active rep.
                if ((curdvr != dvrToUse))
                {
                    dvrToUse.Activate();
                }
            }
        }
        /// <summary>
        /// Activates the IntentDVRep in the given occurrence
        /// </summary>
        /// <param name="occ"></param>
        public static void ActivateIntentDesignViewRep(ComponentOccurrence occ)
        {
            // Switches the occurrence to the rep by name, with an empty view name and the
            // association flag set to true; the referenced document must already hold an Intent
            // rep, so call CreateIntentDesignViewRep on it first.
            occ.SetDesignViewRepresentation(IntentDVRepName, "", true);
        }
        #endregion //public helpers


        #region private helpers

        /// <summary>
        /// Returns the Design View Rep with the given name.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="repName"></param>
        /// <returns></returns>

      
        public static DesignViewRepresentation GetDesignViewRepByName(AssemblyDocument doc, string repName)
        {
            DesignViewRepresentation ret;

            IEnumerator dvrEnum;
            DesignViewRepresentation dvr;
            DesignViewRepresentations dvrs;

            AssemblyComponentDefinition acd = null;
            dvrs = null;
            dvrEnum = null;
            dvr = null;

            acd = doc.ComponentDefinition;
            dvrs = acd.RepresentationsManager.DesignViewRepresentations;

            dvrEnum = dvrs.GetEnumerator();
            try
            {
                while (dvrEnum.MoveNext())
                {
                    dvr = (DesignViewRepresentation)dvrEnum.Current;
                    if (string.Equals(dvr.Name, repName, System.StringComparison.OrdinalIgnoreCase))
                    {
                        return dvr;
                    }
                }
            }
            finally
            {
                IDisposable d = dvrEnum as IDisposable;
                //check that it is actually disposable first
                if (d != null)
                {
                    d.Dispose();
                }
            }

            //not found... returning master or default:
            if (string.Equals(repName, "Master", System.StringComparison.OrdinalIgnoreCase))
            {
                ret = GetMasterDesignViewRep(doc);
            }
            else if (string.Equals(repName, "Default", System.StringComparison.OrdinalIgnoreCase))
            {
                ret = GetDefaultDesignViewRep(doc);
            }
            else
            {
                // Any other missing name yields null, which SetActiveDesignViewRep turns into a
                // false return.
                ret = null;
            }

        return ret;
        }
        /// <summary>
        /// Returns the master design view rep.
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static DesignViewRepresentation GetMasterDesignViewRep(AssemblyDocument doc)
        {
            IEnumerator dvrEnum;
            DesignViewRepresentation dvr;
            DesignViewRepresentations dvrs;

            AssemblyComponentDefinition acd = null;
            dvrs = null;
            dvrEnum = null;
            dvr = null;

            acd = doc.ComponentDefinition;
            dvrs = acd.RepresentationsManager.DesignViewRepresentations;

            dvrEnum = dvrs.GetEnumerator();
            try
            {
                while (dvrEnum.MoveNext())
                {
                    dvr = (DesignViewRepresentation)dvrEnum.Current;
                    // Chosen by type rather than name, so a renamed or localized master rep is
                    // still found.
                    if (dvr.DesignViewType == DesignViewTypeEnum.kMasterDesignViewType)
                    {
                        return dvr;
                    }
                }
            }
            finally
            {
                IDisposable d = dvrEnum as IDisposable;
                //check that it is actually disposable first
                if (d != null)
                {
                    d.Dispose();
                }
            }

            // Null if no rep has the master type.
            return null;
        }
        /// <summary>
        /// Returns the 2nd design view rep in the collection.
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static DesignViewRepresentation GetDefaultDesignViewRep(AssemblyDocument doc)
        {
            DesignViewRepresentations dvrs;
            DesignViewRepresentation ret;


            AssemblyComponentDefinition acd = null;
            dvrs = null;


            acd = doc.ComponentDefinition;
            dvrs = acd.RepresentationsManager.DesignViewRepresentations;
            int i = dvrs.Count;
            // With fewer than two reps there is no default, and null is returned.
            if ((i >= 2))
            {
                // Inventor collections are 1-based, so index 2 is the second rep, not the third.
                ret = dvrs[2];
            }
            else
            {
                ret = null;
            }

            return ret;
        }
        /// <summary>
        /// Returns the active design view rep name.  Returns null if could not locate it.
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public static string GetActiveDesignViewRepName(AssemblyDocument doc)
        {
            DesignViewRepresentation dvr = null;
            string name = null;

            dvr = GetActiveDesignViewRep(doc);
            if ((dvr != null))
            {
                name = dvr.Name;
            }
            // Null when no active rep could be found.
            return name;
        }



#endregion //private helpers

    }
}
