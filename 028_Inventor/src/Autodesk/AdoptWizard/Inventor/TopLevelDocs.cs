/*
 * Keeps a static registry from document handle strings to the ref strings of their parts, and
 * answers lookups over the registered documents. Add gets the ref through lowapi.refForPart and
 * stores it under the handle. Remove and RemoveAll drop entries. The lookup methods turn each
 * registered handle back into a document through Module1.GetGenericDocument and compare it, so
 * they can only find documents whose handles are still registered.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

using Autodesk.Intent;
using Autodesk.Intent.Kernel;

using Inventor;

using Autodesk;
using Autodesk.AdoptWizard;


namespace Autodesk.AdoptWizard.Inventor
{
    internal static class TopLevelDocs
    {
        public static int GetSize()
        {
            return m_handleToRefMap.Count;
        }

        public static void RemoveAll()
        {
            m_handleToRefMap.Clear();
        }

        unsafe public static void Add(string strHandle, void *part)
        {
            string strRef = null;                    
            lowapi.refForPart(part, ref strRef);
            // Adding a handle that is already present, or one that differs only in letter case,
            // overwrites the stored ref instead of throwing.
            m_handleToRefMap[strHandle] = strRef;
        }

        public static void Remove(string strHandle)
        {
            m_handleToRefMap.Remove(strHandle);
        }

        public static global::Inventor.Document FindDocByType(global::Inventor.DocumentTypeEnum docType)
        {
            global::Inventor.Document doc = null;
            // This returns the first registered document of the requested type. When several
            // match, which one comes back depends on the dictionary's enumeration order.
            foreach (string strHandle in m_handleToRefMap.Keys)
            {
                doc = Module1.GetGenericDocument(strHandle);
                if (doc.DocumentType == docType)
                    return doc ;
            }
            return null;
        }
        
        /// <summary>
        /// Finds the handle under which a document is registered. A handle no longer open is passed
        /// over. Without bTopLevelOnly the document also counts when it is referenced by a registered
        /// assembly, at any depth.
        /// </summary>
        public static bool FindInventorDoc(global::Inventor.Document doc, bool bTopLevelOnly, ref string strHandle)
        {
            foreach (string handle in m_handleToRefMap.Keys)
            {
                global::Inventor.Document registered = Module1.GetGenericDocument(handle);
                if (registered == null)
                    continue;
                // Because && binds tighter than ||, the reference search runs only when the
                // document is not itself the registered one and bTopLevelOnly is false.
                if (registered == doc || !bTopLevelOnly && References(registered, doc))
                {
                    strHandle = handle;
                    return true;
                }
            }
            return false;
        }

        private static bool References(global::Inventor.Document parent, global::Inventor.Document doc)
        {
            global::Inventor.AssemblyDocument assembly = parent as global::Inventor.AssemblyDocument;
            if (assembly == null)
                return false;
            // Each occurrence is checked and then searched recursively, so a part two assemblies
            // deep is still found. A referenced part ends the recursion because it is not an
            // AssemblyDocument.
            foreach (global::Inventor.ComponentOccurrence occ in assembly.ComponentDefinition.Occurrences)
            {
                global::Inventor.Document referenced = occ.Definition.Document as global::Inventor.Document;
                if (referenced == doc || References(referenced, doc))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The ref chain of the part that a top-level document is registered for, or null.
        /// </summary>
        public static string GetRefChain(global::Inventor.Document doc)
        {
            string strHandle = null;
            // Passing true allows only a document registered directly. For example, a part used
            // only inside a registered assembly yields null.
            return FindInventorDoc(doc, true, ref strHandle) ? m_handleToRefMap[strHandle] : null;
        }

        /// <summary>
        /// Keys compare without regard to case, so "H1" and "h1" name the same entry.
        /// </summary>
        static Dictionary<string, string> m_handleToRefMap = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);        
    }
}
