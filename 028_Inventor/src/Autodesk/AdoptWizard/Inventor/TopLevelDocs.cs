using System;
using System.Windows.Forms;
using Autodesk.Intent.Kernel.debug;
using System.Collections.Generic;

using Autodesk.Intent;
using Autodesk.Intent.UI;
using Autodesk.Intent.Kernel;
using Autodesk.Intent.Bindings;
using Autodesk.Intent.Bindings.MOD;

using Inventor;
using Autodesk.AdoptWizard.DataTransfer;

using Autodesk;
using Autodesk.AdoptWizard;
using Autodesk.AdoptWizard.AdoptSave;
using Autodesk.AdoptWizard.Inventor.Interfaces;

using Autodesk.AdoptWizard.PrototypeHelper;

namespace Autodesk.AdoptWizard.Inventor
{
    /// <summary>
    /// Registry of open top-level documents, keyed by handle and storing the reference name
    /// reported for each part.
    /// </summary>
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
            // Indexer assignment overwrites an existing handle instead of throwing on a duplicate.
            m_handleToRefMap[strHandle] = strRef;
        }

        public static void Remove(string strHandle)
        {
            // Removing an unknown handle is a no-op.
            m_handleToRefMap.Remove(strHandle);
        }

        public static global::Inventor.Document FindDocByType(global::Inventor.DocumentTypeEnum docType)
        {
            global::Inventor.Document doc = null;
            // Dictionary order is unspecified, so with several matching documents any one of them
            // may be returned.
            foreach (string strHandle in m_handleToRefMap.Keys)
            {
                // Every stored handle must resolve to a document; a null here would throw on the
                // type check.
                doc = Module1.GetGenericDocument(strHandle);
                if (doc.DocumentType == docType)
                    return doc ;
            }
            return null;
        }
        
        /// <summary>
        /// Handles compare case-insensitively, so handles differing only in letter case share one
        /// entry.
        /// </summary>
        static Dictionary<string, string> m_handleToRefMap = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);        
    }
}
