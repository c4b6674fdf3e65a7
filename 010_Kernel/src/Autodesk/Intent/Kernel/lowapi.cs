using System;

namespace Autodesk.Intent.Kernel
{
    /// <summary>
    /// The managed half of the kernel library `dfk`; the engine issues replace the bodies with the
    /// managed engine.
    /// </summary>
    public static unsafe class lowapi
    {
        internal static CPartDBNode m_forest;
        public static bool m_doUnbinding;
        public static bool m_recordDependencies;
        public static bool m_deleteInProgress;
        public static TokenIDList g_importParentRef;
        public static uint g_importChildName;

        public static int compileString(string source, uint designName) { throw new NotImplementedException("engine"); }
        public static TokenIDList desAllRules(iDesign* design) { throw new NotImplementedException("engine"); }
        public static TokenIDList designKinds(uint designName) { throw new NotImplementedException("engine"); }
        public static TokenIDList partGetAllRules(void* part, bool includeDel) { throw new NotImplementedException("engine"); }
        public static uint partRule(void* part) { throw new NotImplementedException("engine"); }
        public static void* partNHA(void* part) { throw new NotImplementedException("engine"); }
        public static int refForPart(void* part, ref TokenIDList refChain) { throw new NotImplementedException("engine"); }
        public static int refForPart(void* part, ref string refChain) { throw new NotImplementedException("engine"); }
        public static int shadowRefForPart(void* part, ref TokenIDList refChain) { throw new NotImplementedException("engine"); }
        public static TokenIDList refChainFromWorld(void* part) { throw new NotImplementedException("engine"); }
        public static TokenIDList ListFromTokens(int refChain) { throw new NotImplementedException("engine"); }
        public static string getString(uint token) { throw new NotImplementedException("engine"); }
        public static bool isBound(void* part, uint rule) { throw new NotImplementedException("engine"); }
        public static int partUnbindSlot(void* part, uint rule, bool propagate) { throw new NotImplementedException("engine"); }
        public static void* evalRuleOfPart(uint rule, void* part) { throw new NotImplementedException("engine"); }
        public static int partGetDependents(void* part, uint rule, ref SlotHashSet dependents) { throw new NotImplementedException("engine"); }
        public static int partGetDependencies(void* part, uint rule, ref SlotHashSet dependencies) { throw new NotImplementedException("engine"); }
        public static int cacheClearKey(TokenIDList refChain) { throw new NotImplementedException("engine"); }
        public static int cacheClearSubtree(TokenIDList refChain) { throw new NotImplementedException("engine"); }
        public static int cacheClearSubtree(void* part) { throw new NotImplementedException("engine"); }
        public static int deleteNodeDynamicRules(TokenIDList refChain) { throw new NotImplementedException("engine"); }
    }
}
