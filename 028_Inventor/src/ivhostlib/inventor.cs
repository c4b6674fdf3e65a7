/*
 * Wraps the Inventor host libraries so the rest of the program can track which open Inventor
 * documents belong to the current Intent model. CEIAddin forwards register, lookup, removal and
 * reference-chain calls to the TopLevelDocs registry, which is keyed by a handle string.
 * LibraryGlobals keeps the top-level assembly document and a few static flags, and decides whether
 * an object counts as an Intent document. Calling SetTopLevelAssemblyDocument also sets up
 * per-document settings. AfterModelOpen and AfterModelRender bracket a render by setting and
 * clearing GLOBALS.g_bFirstTimeRender, and the end of a render clears the unsaved shared-assembly
 * cache and closes documents.
 */
using Autodesk.Intent.InventorUtils;
using Autodesk.IntentBase;
using Autodesk.AdoptWizard.Inventor;
using Common;

namespace ivhostlib
{
    internal static class CEIAddin
    {
        /// <summary>
        /// Only the handle and the raw pointer are passed on to the registry; nothing here checks
        /// whether the pointer stays valid or frees it.
        /// </summary>
        unsafe public static void RegisterTopLevelDoc(string strHandle, void* part)
        {
            TopLevelDocs.Add(strHandle, part);
        }

        public static void UnregisterTopLevelDoc(string strHandle)
        {
            TopLevelDocs.Remove(strHandle);
        }

        /// <summary>
        /// The handle found by the lookup is thrown away; only whether a match exists is returned,
        /// and bTopLevelOnly narrows that match.
        /// </summary>
        public static bool IsIntentProjectDocument(Inventor.Document docToTest, bool bTopLevelOnly)
        {
            string strHandle = null;

            return TopLevelDocs.FindInventorDoc(docToTest, bTopLevelOnly, ref strHandle);
        }


        public static void ClearTopLevelDocsMap()
        {
            TopLevelDocs.RemoveAll();
        }

        public static string GetTopLevelDocRefChain(Inventor.Document doc)
        {
            return TopLevelDocs.GetRefChain(doc);
        }

        public static string GetRefChain(object obj)
        {
            return InventorGlobals.GetRefChain(obj);
        }

    }
}

namespace ivhostlib
{
    class LibraryGlobals
    {
        public static Inventor.AssemblyDocument g_TopLevelAssemblyDocument;

        public static void InitializeInventorApplication(Inventor.Application pApp)
        {
            InventorGlobals.Initialize(pApp);
        }

        public static void InitializeInventorServer(Inventor.InventorServer pApp)
        {
            InventorGlobals.Initialize(pApp);
        }

        public static void InitializeInterestInfo(string strAddinGuid, int dataVersion, string strProductVersion)
        {
            InventorGlobals.InitializeInterestInfo(strAddinGuid, dataVersion, strProductVersion);
        }

        // -------------------------------------------------
        public static void InitializeLibrary()
        {
            Module1.per_drawing_init();
        }

        /// <summary>
        /// The field is set before InitDocumentSettings runs, so the settings code sees the new
        /// assembly through GetTopLevelAssemblyDocument. If pDoc is null, the cast passes null.
        /// </summary>
        public static void SetTopLevelAssemblyDocument(Inventor.AssemblyDocument pDoc)
        {
            g_TopLevelAssemblyDocument = pDoc;

            GLOBALS.InitDocumentSettings((g_TopLevelAssemblyDocument as Inventor.Document));
        }

        public static Inventor.AssemblyDocument GetTopLevelAssemblyDocument()
        {
            return g_TopLevelAssemblyDocument;
        }

        public static void ReleaseInventor()
        {
            InventorGlobals.ReleaseInventor();
        }

        /// <summary>
        /// Documents are resolved through the TopLevelDocs registry, and every other object goes
        /// through InventorGlobals. An object that is not an Inventor.Document makes the as-cast
        /// return null, so it takes the second path.
        /// </summary>
        public static string GetRefChain(object o)
        {
            string strRefChain;
            Inventor.Document doc = null;

            doc = o as Inventor.Document;
            if (doc != null)
            {
                strRefChain = CEIAddin.GetTopLevelDocRefChain(doc);
            }
            else
            {
                strRefChain = Autodesk.Intent.InventorUtils.InventorGlobals.GetRefChain(o);
            }


            return strRefChain;
        }

        public static object GetObjectFromHandler(string handle)
        {
            return InventorGlobals.GetObjectFromHandler(handle);
        }

        /// <summary>
        /// The checks run in order: the stored top-level assembly, then any registered project
        /// document (the lookup is not limited to top-level entries), then any document at all
        /// while GLOBALS.g_bCreatingDocument is set. A non-document always gives false.
        /// </summary>
        public static bool IsIntentDocument(object o)
        {
            bool bIs = false;
            Inventor.Document doc = null;

            doc = (o as Inventor.Document);

            if (doc != null)
            {
                if (o == GetTopLevelAssemblyDocument())
                {
                    bIs = true;
                }
                else if (CEIAddin.IsIntentProjectDocument(doc, false))
                {
                    bIs = true;
                }
                else if (GLOBALS.g_bCreatingDocument)
                {
                    bIs = true;
                }
                else
                {
                    bIs = false;
                }
            }
            else
            {
                bIs = false;
            }

            return bIs;
        }

        /// <summary>
        /// Only entries registered as top-level are looked up. A document with no match is ignored,
        /// so calling this twice does no harm.
        /// </summary>
        public static void UnregisterDocument(object o)
        {
            Inventor.Document doc = null;

            doc = o as Inventor.Document;

            if (doc != null)
            {
                string strHandle = null;
                if (TopLevelDocs.FindInventorDoc(doc, true, ref strHandle))
                {
                    CEIAddin.UnregisterTopLevelDoc(strHandle);
                }
            }
        }

        public static void ClearDocumentsMap()
        {
            CEIAddin.ClearTopLevelDocsMap();
            SharedAssemblyManager.ClearUnsavedSharedAssemblyCache();
        }

        /// <summary>
        /// These flags are only stored and returned here; callers set them through the setters
        /// below.
        /// </summary>
        static bool _InventorShuttingDown;
        static bool _TLAIsDirtyWhenClosed;

        public static bool IsInventorWriteLocked()
        {
            return Module1.bIsInventorWriteLocked;
        }

        public static void WriteLockInventor(bool doLock)
        {
            Module1.bIsInventorWriteLocked = doLock;
        }

        public static void SetInventorShuttingDown(bool value)
        {
            _InventorShuttingDown = value;
        }

        public static bool InventorShuttingDown()
        {
            return _InventorShuttingDown;
        }

        public static void SetTLAIsDirtyWhenClosed(bool value)
        {
            _TLAIsDirtyWhenClosed = value;
        }

        public static bool TLAIsDirtyWhenClosed()
        {
            return _TLAIsDirtyWhenClosed;
        }

        /// <summary>
        /// This stays true from model open until AfterModelRender resets it.
        /// </summary>
        public static void AfterModelOpen()
        {
            GLOBALS.g_bFirstTimeRender = true;
        }

        public static void BeforeModelRender()
        {
        }

        /// <summary>
        /// The cache is cleared before ThisApplication.Documents.CloseAll(true) runs, so no cached
        /// entries are left that point at documents being closed.
        /// </summary>
        public static void AfterModelRender(bool success)
        {
            GLOBALS.g_bFirstTimeRender = false;

            SharedAssemblyManager.ClearUnsavedSharedAssemblyCache();
            ThisApplication.Documents.CloseAll(true);
        }
    }
}
