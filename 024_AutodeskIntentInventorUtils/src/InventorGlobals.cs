/*
 * Holds process-wide Inventor state. It keeps either a desktop Application or an InventorServer.
 * Each Initialize overload clears the other one, so at most one is set, and IsServer and
 * IsInventor report which. It also stores three identification values given by
 * InitializeInterestInfo. It provides lookups from a handle string to its Inventor object and from
 * an object to its Intent name.
 */
using System;
using Inventor;

namespace Autodesk.Intent.InventorUtils
{
    public static class InventorGlobals
    {
        internal static Application Application { get; private set; }
        internal static InventorServer Server { get; private set; }

        public static void Initialize(Application app)
        {
            Application = app;
            Server = null;
        }

        public static void Initialize(InventorServer server)
        {
            Server = server;
            Application = null;
        }

        /// <summary>
        /// These are set together by InitializeInterestInfo and have no other writer in this class.
        /// </summary>
        public static string g_strAddinGuid;
        public static int g_iDataVersion;
	    public static string g_strProductVersion;
        
        public static void InitializeInterestInfo(string strAddinGuid, int dataVersion, string strProductVersion)
	    {
            g_strAddinGuid=strAddinGuid;
            g_iDataVersion = dataVersion;
            g_strProductVersion=strProductVersion;
        }

        public static bool IsServer
        {
            get { return Server != null; }            
        }
        public static bool IsInventor
        {
            get { return Application != null; }
        }

        /// <summary>
        /// After this call, both IsServer and IsInventor return false.
        /// </summary>
        public static void ReleaseInventor()
        {
            Application = null;
            Server = null;
        }

        public static string GetRefChain(object o)
        {
            return GetRefChainStatic(o);
        }

        public static object GetObjectFromHandler(string h)
        {
            object obj = null;
            // Returns null when IvHandleBase finds no handle for the string.
            IvHandleBase ovHandle = IvHandleBase.GetHandle(h);
            if (ovHandle != null)
            {
                obj = ovHandle.IvObject;
            }

            return obj;
        }

        /// <summary>
        /// Tries the object's own Intent name first. If that lookup fails, it tries the Intent name
        /// of the native object. A null argument returns an empty string. Otherwise the result is
        /// whatever the last getIntentName call wrote to scn.
        /// </summary>
        private static string GetRefChainStatic(Object O)
        {
            string scn = string.Empty;
            if (O != null && !Iv.getIntentName(O, out scn)) // try Intent name of av type
            {
                Object pNO = Iv.getNativeObject(O);
                if( pNO != null )
                    Iv.getIntentName(pNO, out scn);
            }
            return scn;
        }
        
    }
}
