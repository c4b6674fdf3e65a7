using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Autodesk.Intent.Exceptions;
using System.Globalization;
using Autodesk.Intent.Configuration;

namespace Autodesk.Intent.Kernel {
  /// <summary>
  /// C# wrapper for the Intent DFK
  /// </summary>
  public static partial class DFKWrapper {
    private static CADHost _cadHost;
		/// <summary>
		/// Utility property that returns CADHost class instance for DFKWrapper.Host
		/// </summary>
    public static CADHost Host {
      get {
        if (_cadHost == null)
          _cadHost = new CADHost();
        return _cadHost;
      }
    }

    /// <summary>
    /// Returns true if the host has been initialized
    /// </summary>
    public static bool HostInitialized {
      get {
        return _cadHost != null;
      }
    }

    public unsafe static void SetMainHWnd(IntPtr hWnd) {
      Module1.dfk_setMainHwnd(hWnd.ToPointer());
    }

    /// <summary>
    /// Returns the Intent kernel version string
    /// </summary>
    public unsafe static string KernelVersion {
      get {
        string result = new string(DfkNative.kernelVersion());
        return result;
      }
    }

    /// <summary>
    /// Returns the host version
    /// </summary>
    public static Version HostVersion {
      get {
        Version result = DFKWrapper.Host.HostInfo.Version;
        return result;
      }
    }

    /// <summary>
    /// Returns the vendor license behavior
    /// </summary>
    public static string LicenseBehavior {
      get {
        string result = dflm.getLicenseBehavior();
        return result;
      }
    }

    /// <summary>
    /// Returns the expiration date for the license
    /// </summary>
    public static string LicenseExpirationDate {
      get {
        string result = dflm.getExpirationDate();
        return result;
      }
    }

    /// <summary>
    /// Returns the vendor license method
    /// </summary>
    public static string LicenseMethod {
      get {
        string result = dflm.getLicenseMethod();
        return result;
      }
    }

    /// <summary>
    /// Returns the vendor product key
    /// </summary>
    public static string LicenseProductKey {
      get {
        string result = dflm.getProductKey();
        return result;
      }
    }

    /// <summary>
    /// Returns the vendor license serial number
    /// </summary>
    public static string LicenseSerialNumber {
      get {
        string result = dflm.getSerialNumber();
        return result;
      }
    }

    /// <summary>
    /// Returns the vendor license type
    /// </summary>
    public static string LicenseType {
      get {
        string result = dflm.getLicenseType();
        return result;
      }
    }

    /// <summary>
    /// Returns the vendor license usage
    /// </summary>
    public static string LicenseUsage {
      get {
        string result = dflm.getLicenseUsage();
        return result;
      }
    }

    /// <summary>
    /// Returns a configuration report
    /// </summary>
    public unsafe static string ConfigurationReport {
      get {
				char* debugInfo;
				string result = null;
				debugInfo = DfkNative.debugInfo();
				result = new string(debugInfo);
				DfkNative.free(debugInfo);
        return result;
      }
    }

    /// <summary>
    /// Returns true if the license belongs to a developer
    /// </summary>
    public static bool IsDeveloper {
      get {
        return DfkNative.isDeveloper() != 0;
      }
    }

    /// <summary>
    /// Returns true if the host application is an MDI application
    /// </summary>
    public static bool IsMDI {
      get {
        return DfkNative.hostIsMDI() != 0;
      }
    }

		/// <summary>
		/// Resolves the name through the shared acquire helper; the resource key and the code
		/// passed here select the error raised when the design is not found.
		/// </summary>
		private unsafe static iDesign* GetDesign(string designName) {
			iDesign* result = Module1.AcquireDesign(designName, &Module1.GetDesign_, "Error_NoSuchDesign", 2);
			return result;
		}

    /// <summary>
    /// Builds a design's mixin list uncached. When hasDesign returns 0 and the scanner call
    /// succeeds, the scanner's token sequence is used. Otherwise the native designKinds array is
    /// copied into a managed list.
    /// </summary>
    private unsafe static TokenIDList GetDesignMixins_(TokenID designName) {
      TokenIDList resultList = null;
			IEnumerable<uint> mixinIDs = null;
      if (DfkNative.hasDesign((uint) designName) == 0 &&
          DfkNative.scannerGetDesignMixins((uint) designName, ref mixinIDs) == 0) {
        resultList = new TokenIDList();
        foreach (uint rule_token in mixinIDs) {
          TokenID rule_owner = new TokenID(rule_token);
          resultList.Add(rule_owner);
        }
      }
      else {
        // The native array is owned here and freed in the finally block, so it is released even
        // when building the managed list throws.
        uint* designMixins = DfkNative.designKinds((uint) designName);
        try {
          resultList = new TokenIDList(designMixins);
        }
        finally {
          DfkNative.free(designMixins);
        }
      }
      return resultList;
    }

		/// <summary>
		/// A cycle is signalled only by throwing a ParserException whose TokenText is the design's
		/// name. The return value is always false. Nested mixins are followed only for tokens where
		/// hasDesign returns 0, and each lookup goes through the mixin cache.
		/// </summary>
		private unsafe static bool IsCircularMix(TokenID design, TokenIDList mixins) {
			ParserException ex = null;
			TokenIDList rm = null;
			foreach (TokenID tokenID in mixins) {
				// A design that appears among its own mixins, at any depth, makes a circular
				// dependency.
				if((uint)tokenID == (uint)design)
				{
					ex = new ParserException(ParserStatus.CircularDependency);
					ex.TokenText = new string(DfkNative.getString((uint)design));
					throw ex;
				}
				if (DfkNative.hasDesign((uint)tokenID) == 0) {
					rm = GetDesignMixins(tokenID);
					IsCircularMix(design, rm);
				}
			}
			return false;
		}

    /// <summary>
    /// Check if design with given name exist in the DFK symbol table.
    /// </summary>
    /// <returns>Returns true if design exists</returns>
    /// <param name="designName">design name</param>
		public static bool HasDesign(string designName) {

			return Utils.Has(designName, 9u);

		}

    /// <summary>
    /// Get the status of the given design.
    /// </summary>
    /// <returns>Returns the design status</returns>
    /// <param name="designName">design name</param>
    public static DFKStatus GetDesignStatus(string designName) {
      uint design_name_token = Utils.GetToken(designName);
      bool status = DfkNative.desIsValid(design_name_token);
      return status ? DFKStatus.OK : DFKStatus.Error;
    }

    /// <summary>
    /// Returns a collection of annotations (Name's are the annotation type, Values are the annotatation values)
    /// for the given design
    /// </summary>
    /// <returns>Returns a Collection of annotations</returns>
    /// <param name="designName">design name</param>
    public static NameValueCollection GetAnnotations(string designName) {
      NameValueCollection nvc = null;
      // Cached lists are shared. Callers that change the returned collection change it for every
      // later caller of the same design. While no DesignAnnotationCache instance is alive, every
      // call misses and recomputes.
      if (DesignAnnotationCache.TryGetValue(designName, ref nvc)) {
        return nvc;
      }
      else {
        nvc = GetAnnotations_(designName);
        // Add is a no-op when no cache instance is alive. Otherwise the key is known to be absent
        // because the lookup just missed.
        DesignAnnotationCache.Add(designName, nvc);
        return nvc;
      }
    }

    /// <summary>
    /// Returns the mixin list for a given design as a TokenIDList of token IDs
    /// </summary>
		public static TokenIDList GetDesignMixins(TokenID designName) {
			TokenIDList mixinList = null;
			// Same pattern as the annotation cache: results are kept only while a
			// GetDesignMixinsCache instance is alive, and the cached list object is returned to
			// every caller.
			if (!GetDesignMixinsCache.TryGetValue(designName, ref mixinList)) {
			  mixinList = GetDesignMixins_(designName);
        GetDesignMixinsCache.Add(designName, mixinList);
      }
      return mixinList;
    }

    /// <summary>
    /// Returns the mixin list for a given design as a list of design names in string format.
    /// </summary>
    /// <returns>Returns a list of strings</returns>
    /// <param name="designName">design name, fully qualified if library name included</param>
    public static List<string> GetDesignMixins(string designName) {
      unsafe {
        List<string> resultList = null;
        uint designNameToken = Utils.GetToken(designName);
        TokenID design = new TokenID(designNameToken);
        TokenIDList tokenList = GetDesignMixins(design);
        resultList = new List<string>(tokenList.Count);
        foreach (TokenID token in tokenList) {
          resultList.Add(new string(DfkNative.getString((uint)token)));
        }
        return resultList;
      }
    }

		/// <summary>
		/// Reloads a design if it is flagged as outdated
		/// </summary>
		/// <param name="designName">design name</param>
    public static void ReloadDesign(string designName) {
      unsafe {
        int r;
        uint designNameToken = Utils.GetToken(designName);
        // A hasDesign result of 0 loads the design. Any other result reverts the already present
        // design to its saved state. Any nonzero kernel code becomes an exception.
        if (DfkNative.hasDesign(designNameToken) == 0)
          r = Module1.dfk_loadDesign(designNameToken, 0);
        else
          r = DfkNative.revertDesign(designNameToken);
        if (r != 0)
          throw IntentError.CreateKernelException(r);
      }
    }

		/// <summary>
		/// Save a design.
		/// </summary>
		/// <param name="designName">design name</param>
		/// <param name="isAutoSave">auto save</param>
	  public static void SaveDesign(string designName, bool isAutoSave) {
      int returnVal;
      uint design_name_token = Utils.GetToken(designName);
      returnVal = DfkNative.saveDesign(design_name_token, (uint)(isAutoSave ? 1 : 0));

      // Kernel code 9 is surfaced as an IOException so callers can treat it as a file error. Every
      // other nonzero code becomes a kernel exception.
      if (returnVal != 0) {
	      if(returnVal == 9)
					throw new IOException(Utils.Error_String(returnVal));
        throw IntentError.CreateKernelException(returnVal);
      }
	  }

		/// <summary>
		/// Save a design, using a new name as the file name.
		/// </summary>
		/// <param name="designName">design name</param>
		/// <param name="asName">as file name</param>
	  public static void SaveDesignAs(string designName, string asName) {
			int returnVal;
			uint designNameToken = Utils.GetToken(designName);
			uint asNameToken = Utils.GetToken(asName);
			returnVal = DfkNative.desSaveAs(designNameToken, asNameToken);
			if (returnVal != 0) {
				// Same code mapping as SaveDesign: 9 raises IOException, any other nonzero code
				// raises a kernel exception.
				if(returnVal == 9)
					throw new IOException(Utils.Error_String(returnVal));
				throw IntentError.CreateKernelException(returnVal);
			}
	  }

    /// <summary>
    /// Delete a rule by name (WARNING: if there are other rules that refer to the deleted rule, undefined 
    /// behavior may occur when the design is resynced, or bound against a model or part).
    /// You may wish to identify all rules in the design with a LoadDesign statement, and delete only
    /// those rules that are not being referenced elsewhere.
    /// </summary>
		public static void DeleteDesignRule(string designName, string ruleName) {
      int returnVal;
      string msg = null;
      TokenID design = new TokenID(designName);
			uint design_name_token = (uint)design;
			TokenID rule = new TokenID(ruleName);
			uint rule_name_token = (uint)rule;
			returnVal = DfkNative.delete_rule(design_name_token, rule_name_token);
      if (returnVal != 0) {
        // The message names the rule, the design and the kernel's own text for the code.
        msg = String.Format(CultureInfo.CurrentCulture, Utils.GetResourceString("Error_DeleteDesignRuleFailed"), 
							ruleName, designName, Utils.Error_String(returnVal));
        throw IntentError.CreateKernelException(returnVal, msg);
      }
	  }

    /// <summary>
    /// Delete a rules definition using the designName context
    /// </summary>
    public static void DeleteDesign(string designName) {
      int r;
      string msg = null;
      // Locked definitions cannot be removed.
      if (DesignIsLocked(designName)) {
        msg = String.Format(CultureInfo.CurrentCulture, Utils.GetResourceString("Design0IsLocked"), designName);
        throw IntentError.CreateKernelException(2, msg);
      }
      uint design_name_token = Utils.GetToken(designName);
      r = DfkNative.deleteDesign(design_name_token, 0);
      if (r != 0)
        throw IntentError.CreateKernelException(r);
    }

    /// <summary>
    /// Rename a rules definition using DesignName Context
    /// </summary>
    public static void RenameDesign(string designName, string newName) {
      unsafe {
        int r;
        uint designNameToken = Utils.GetToken(designName);
        TokenID tokenId = new TokenID(newName);
        r = DfkNative.renameDesign(designNameToken, (uint) tokenId);
        if (r != 0)
          throw IntentError.CreateKernelException(r);
        iDesign* des = GetDesign(newName);
        Module1.RefreshDesign(des);
      }
    }

    /// <summary>
    /// Sets whether the model has changed (user can set to false)
    /// </summary>
    public static bool ModelIsModified {
      set {
        // Inverted mapping: a value of true (modified) passes 0 to setShadowSaved, and false
        // passes 1.
        uint val = (uint) ((value) ? 0 : 1);
        DfkNative.setShadowSaved(val);
      }
    }

    /// <summary>
    /// Forwards to DFK to reset the model 
    /// </summary>
    /// <param name="refChain">reference chain, must be the root instance name</param>
    public static void ResetModel(TokenIDList refChain) {
      unsafe {
        int r;
        // The native copy of the chain is freed before any exception is thrown, so it is not kept
        // on the error path.
        uint* c = TokenIDList.FromList(refChain);
        r = DfkNative.cacheClearSubtree(c);
        DfkNative.free(c);
        if (r != 0) {
          string errorstring = "ResetModel: Error deleting dynamic rules from Model tree.";
          throw IntentError.CreateKernelException(r, errorstring);
        }
      }
    }

		/// <summary>
		/// Import a model (.3cm) file to BASE_COORD_SYS.
		/// </summary>
		/// <param name="fileName">design file name</param>
		/// <param name="OverlayModel">overlay model</param>
		public unsafe static void ImportModel(String fileName, bool OverlayModel)  {
			// No parent chain is passed and 49u is used as the child token. Afterward the model is
			// flagged as saved, and a failure of that flagging raises a kernel exception.
			Module1.ImportModelFile(null, fileName, 49u, OverlayModel);
	    int iRet = DfkNative.setShadowSaved(1);
	    if (iRet != 0)
		    throw IntentError.CreateKernelException(iRet);
    }

		/// <summary>
		/// Import the model (.3cm) file into a specified parent instance.
		/// </summary>
		/// <param name="refChain">Parent's shadow reference chain</param>
		/// <param name="fileName">design file name</param>
		/// <param name="childName">child name</param>
		/// <param name="overlayModel">overlay model</param>
		/// <exception cref="IntentError"></exception>
		public static void ImportModel(TokenIDList refChain, string fileName, TokenID childName, bool overlayModel) {
			unsafe {
				// The chain is made canonical before marshalling. The native copy is freed in the
				// finally block even if the import throws.
				uint* rc = TokenIDList.FromList(TokenIDList.canonRef(refChain));

				try {
					Module1.ImportModelFile(rc, fileName, (uint) childName, overlayModel);
				}
				finally {
					DfkNative.free(rc);
				}				
			}
		}

		/// <summary>
		/// Import the model (.3cm) file into a specified parent instance by name
		/// </summary>
		/// <param name="refChain">Parent's shadow reference chain</param>
		/// <param name="fileName">design file name</param>
		/// <param name="childName">child name</param>
		/// <param name="OverlayModel">overlay model</param>
		public static void ImportModel(TokenIDList refChain, string fileName, string childName, bool OverlayModel) {
			// Converts the name to a kernel token and forwards to the TokenID overload.
			TokenID childNameDFKToken = new TokenID(Utils.GetToken(childName));
			ImportModel(refChain, fileName, childNameDFKToken, OverlayModel);
		}
       
    /// <summary>
    /// Returns "docked" rules and, optionaly, "discarded" rules
    /// </summary>
    /// <param name="partRefChain"></param>
    /// <param name="includeDel"></param>
    /// <returns>The list of RuleOwnerPair</returns>
    unsafe public static TokenIDList GetAllRules(TokenIDList partRefChain, bool includeDel) {
      TokenIDList result = null;
      void* part = GetPart(partRefChain);
      result = GetAllRules(part, includeDel);
      return result;
    }

    unsafe private static TokenIDList GetAllRules(void* part, bool includeDel) {
			uint* ownerRuleNames;
			TokenIDList result = null;
			// The flag passes 1 when discarded rules are included and 0 otherwise. The native
			// result is copied into the managed list before it is freed.
			ownerRuleNames = Module1.dfk_partGetAllRules(part, (uint)(includeDel ? 1 : 0));
			result = new TokenIDList(ownerRuleNames);
			DfkNative.free(ownerRuleNames);
			return result;
		}

    /// <summary>
    /// Get the part handle in terms of an IntPtr.  
    ///   Get part is used internally in GDL for functions such as
    ///   iPart::cd, iPart::deleteRule, etc.
    /// </summary>
    /// <param name="canonRef">canonical reference</param>
    /// <returns>Returns a part as an IntPtr</returns>
    unsafe public static IntPtr GetPartHandle(TokenIDList canonRef) {
      IntPtr handle;
      void* PartHandle = GetPart(canonRef);
      handle = new IntPtr(PartHandle);
      return handle;
    }

    /// <summary>
    /// Checks whether a rule in a given part slot is bound to a model.  In ordered design 
    /// intents, this will call GetPart, causing the part to compute rules up to the
    /// request rule name.
    /// </summary>
    /// <param name="partRefChain">part reference chain</param>
    /// <param name="ruleName">rule name</param>
    /// <returns>Returns true if the rule slot in the part is bound for given rule name</returns>
    unsafe public static bool SlotIsBound(TokenIDList partRefChain, string ruleName) {
      bool result;
			// Uses the no-evaluation lookup so that checking a binding does not compute the part.
			// When the part cannot be resolved, the result is false instead of an exception.
			void* partHandle = GetPartNoEval(partRefChain);
      int isBound;
		    if (partHandle == null)
					 result = false;
				else{
					TokenID rule = new TokenID(ruleName);
					isBound = DfkNative.isBound(partHandle, (uint)rule);
					result = isBound != 0;
				}
      return result;
    }

    /// <summary>
    /// Unbinds a model value for a given rule in a part slot.  This will cause the
    /// part to re-compute its value. 
    /// </summary>
    /// <param name="partRefChain">part reference chain</param>
    /// <param name="ruleName">rule name, fully qualified if library name included</param>
		unsafe public static void UnbindSlot(TokenIDList partRefChain, string ruleName) {
			int returnVal;
				void* partHandle = GetPart(partRefChain);
			TokenID rule = new TokenID(ruleName);
			// Resolves the part with evaluation before unbinding. Any nonzero code raises an
			// exception whose message names the rule and the chain.
			returnVal = DfkNative.partUnbindSlot(partHandle, (uint)rule, (uint) 1);
			if (returnVal != 0)
				throw IntentError.CreateKernelException(returnVal, String.Format(CultureInfo.CurrentCulture, "Error unbinding rule {0} in part {1}", ruleName, partRefChain.ToString()));
		}

    /// <summary>
    /// Turns off unbinding that is done by the DFK when a rule is changed 
    /// </summary>
	  public static void setModelerUnbindingMode(bool isSuspended) {
      // temporarily turn off Unbind on rule set
		int returnVal = DfkNative.setModelerUnbindingMode(isSuspended ? (uint) 1 : (uint) 0);
      if (returnVal != 0)
        throw IntentError.CreateKernelException(returnVal, String.Format(CultureInfo.CurrentCulture, "Unable to set Unbind mode"));
	  }

    /// <summary>
    /// Return the rule at this point in the FrameSet.  For DefaultFrameSet this will be root.
    /// </summary>
    unsafe public static TokenID GetPartRule(TokenIDList refChain) {
			TokenID result;
			void*part = GetPart(refChain); 
      uint token = DfkNative.partRule(part);
      result = new TokenID(token);
      return result;
    }

    /// <summary>
    /// Retrieve a formula string (tag of the op object)
    /// </summary>
    /// <param name="refChain">reference chain, must be the root instance name</param>
    /// <param name="ruleName">rule name,  fully qualified if library name included</param>
    /// <returns>Returns a formula as a string</returns>
    public static string GetRuleFormula(TokenIDList refChain, string ruleName) {
      string formula;
      RuleInfo rinfo = null;
      rinfo = GetPartRuleInfo(refChain, new TokenID(ruleName));
      RuleKind kind = rinfo.Kind;
      // For a child rule, the formula of the parameter named like the rule is returned. For an
      // ordinary rule, the rule's own formula is returned. Any other kind, or a child without a
      // matching parameter, yields null.
      switch (kind) {
        case RuleKind.Child:
          List<Parameter> children = rinfo.Parameters;
          foreach (Parameter p in children)
            if (p.Name == ruleName) {
              string childformula = p.Formula;
              // Whitespace is trimmed first, then any trailing ';' and ',' characters. For
              // example, "  a + 1;, " becomes "a + 1".
              formula = childformula.Trim().TrimEnd(';', ',');
              return formula;
            }
          break;
        case RuleKind.Rule:
          string ruleformula = rinfo.Formula;
          formula = ruleformula.Trim().TrimEnd(';', ',');
          return formula;
      }
      return null;
    }

    /// <summary>
    /// Removes all the "docked" rules from a "docked" design
    /// </summary>
    unsafe public static void DeleteAllDynamicRules(TokenIDList refChain) {
        int result;
        void* part = GetPart(refChain);
        result = DfkNative.cacheClearSubtree(part);
        if (result != 0) {
            string errorstring = "DeleteAllDynamicRules: Error deleting dynamic rules from subtree.";
            throw IntentError.CreateKernelException(result, errorstring);
        }
    }
	
		/// <summary>
		/// Returns the internationalized string for the given rule name or formula
		/// </summary>
		/// <param name="libraryName">library name</param>
		/// <param name="rawValue">rule name</param>
		/// <returns>Returns internationalized string</returns>
		public static string GetLocalizedValue(string libraryName, string rawValue)
		{
			string resolvedValue = null;
			LibraryResources resources = null;

			resolvedValue = rawValue;
			// If this isn't a localized value, abort early
			if (!LibraryResources.StringContainsResourceReference(resolvedValue)) {
				return resolvedValue;
			}

			resources = LibraryResources.GetLibraryResources(libraryName);
			// When the library has no resources, the raw value with its reference text is returned
			// as it is.
			if (resources != null) {
				resolvedValue = resources.ResolveResourceReferences(resolvedValue);
			}

			return resolvedValue;
		}

    /// <summary>
    /// Removes all of the transactions from the undo and redo manager histories.
    /// </summary>
    public static void ClearUndoHistory() {
      DfkNative.undoReset();
    }

    /// <summary>
    /// Ends the kernel-managed undo group. 
    /// </summary>
    public static void EndUndoGroup() {
      DfkNative.undoEndGroup(1);
    }

    /// <summary>
    /// Clears the GDL actions performed since the latest checkpoint and 
    /// closes the kernel-managed undo group. 
    /// </summary>
		public static void Abort() {
			// Aborting is allowed only while a user-opened undo group exists. Otherwise kernel
			// code 0x3e8 is thrown.
			if (DFKWrapper.UndoGroupUserIsOpen)
				DfkNative.undoAbort();
			else
				throw new KernelException(0x03e8);
		}

    /// <summary>
    /// Applies a certain number of actions from the undo manager history.
    /// The actions applied on the model are to cancel the effects of the last transactions from the undo history.
    /// These transactions are put onto the redo history.
    /// </summary>
    /// <param name="levels">The number of transactions to be undone.</param>
    public static void Undo(int levels) {
      // 4 return codes are possible:
      // 0    no error
      // 0x3e8 number of levels bigger than the number of transactions on the undo stack
      // 0x3e9 nothing to undo
      // 0x3ea number of levels is negative
      int returnVal = DfkNative.undo((levels));
      // Codes 0x3e9 (nothing to undo), 0x3ea (negative levels) and 0x3e8 (more levels than
      // transactions) are all ignored as well as 0. Only other nonzero codes throw.
      if (returnVal != 0x3e9 &&
          returnVal != 0x3ea) {
        if ((returnVal != 0) &&
            (returnVal != 0x3e8))
          throw new KernelException(returnVal);
      }
    }

    /// <summary>
    /// Applies a certain number of actions from the redo manager history.
    /// The actions applied on the model are to cancel the effects of the last transactions from the redo history.
    /// These transactions are put onto the undo history.
    /// </summary>
    /// <param name="levels">The number of transactions to be redone.</param>
    public static void Redo(int levels) {
      // 4 return codes are possible:
      // 0    no error
      // 0x3e8 number of levels bigger than the number of transactions on the redo stack
      // 0x3e9 nothing to redo
      // 0x3ea number of levels is negative
      int returnVal = DfkNative.undoRedo((levels));
      // Same code handling as Undo: 0, 0x3e8, 0x3e9 and 0x3ea are ignored, and anything else
      // throws.
      if (returnVal != 0x3e9 &&
          returnVal != 0x3ea) {
        if ((returnVal != 0) &&
            (returnVal != 0x3e8))
          throw new KernelException(returnVal);
        }
      }

		/// <summary>
		/// Gets or sets the number of undo levels in the undo stack. CAD application may impose their own restrictions.
		/// </summary>
		public static int UndoManagerCapacity {
			get {
				int result = DfkNative.undoHistorySize();
				return result;
			}

			set {
				DfkNative.setUndoHistorySize(value);
			}
		}

		/// <summary>
		/// Gets the open undo group level (nested levels)
		/// </summary>
		public static int UndoGroupLevel {
			get {
				int result = 0;
				// Valid only inside a user-opened undo group. Otherwise kernel code 0x3e8 is
				// thrown, as in Abort.
				if (DFKWrapper.UndoGroupUserIsOpen)
					 result = DfkNative.undoGroupLevel();
				else
						throw new KernelException(0x03e8);
				return result;
			}
		}

		/// <summary>
		/// Gets the ID of the kernel-managed undo group. 
		/// </summary>
		public static int TransactionID {
			get {
				int result = 0;
				// Requires a user-opened undo group, otherwise throws kernel code 0x3e8.
				if (DFKWrapper.UndoGroupUserIsOpen)
						result = DfkNative.undoTransactionID();
					else
						throw new KernelException(0x03e8);
					return result;
        }
      }

      /// <summary>
      /// Gets the number of GDL actions already performed in the kernel-managed undo group. 
      /// </summary>
      public static int UndoGroupOpCount
      {
          get
          {
              int result = 0;
              // Requires a user-opened undo group, otherwise throws kernel code 0x3e8.
              if (DFKWrapper.UndoGroupUserIsOpen)
                  result = DfkNative.undoGroupOpCount();
              else
                  throw new KernelException(0x03e8);
              return result;
          }
		}

      /// <summary>
      /// Determines whether the undo manager is able to support nested transactions.
      /// If this value is set, it is inherited by all open undo groups. 
      /// </summary>
      public static bool UndoSupportsNesting
      {
          get {
              return DfkNative.undoSupportsNesting() != 0;
          }
          set {
              DfkNative.undoSupportsNesting(value ? (uint) 1 : (uint)0);
          }
      }

      /// <summary>
      /// Determines whether an undo group was opened by the system (Intent framework) and is still open.
      /// </summary>
      public static bool UndoGroupSystemIsOpen
      {
          get
          {
              // Argument 2 selects groups opened by the system. The user-side check reads the undo
              // stack directly instead.
              return (DfkNative.undoGroupIsOpen(2) != 0);
          }
      }

		/// <summary>
		/// Determines whether an undo group was opened by the user through Intent's API and is still open.
		/// </summary>
		public unsafe static bool UndoGroupUserIsOpen {
			get {
				bool result;
				CUndoStack* u = (CUndoStack*)DfkNative.GetUndoStack();

				// A user group counts as open only when the top group exists and its id is
				// nonzero.
				if (Module1.GetTopUndoGroup(u) != null && Module1.GetUndoGroupId(Module1.GetTopUndoGroup(u)) != 0)
					result = true;
				else
					result = false;
				return result;
      }
    }

    /// <summary>
    /// Returns the undo groups on the undo stack.
    /// The $1 element is the most recent undo group. 
    /// </summary>
    /// <returns>name of the undo group</returns>
    public unsafe static List<string> GetUndoGroupNames()
    {
      List<string> names;
      CUndoStack* undoStack = (CUndoStack*)DfkNative.GetUndoStack();
      names = GetUndoGroupNames(undoStack);
      return names;
    }

    /// <summary>
    /// Returns the undo groups on the redo stack.
    /// The $1 element is the most recent undo group. 
    /// </summary>
    /// <returns>name of the undo group</returns>
    public unsafe static List<string> GetRedoGroupNames()
    {
      List<string> names;
      CUndoStack* undoStack = (CUndoStack*)DfkNative.GetRedoStack();
      names = GetUndoGroupNames(undoStack);
      return names;
    }

    /// <summary>
    /// Returns the undo group IDs on an underlying stack
    /// The $1 element is the most recent previous undo group. 
    /// </summary>
    /// <returns>name of the undo group</returns>
    unsafe private static List<int> GetUndoGroupIDs(CUndoStack* stack)
    {
      List<int> ids = null;
      ids = new List<int>();
      // Null groups are skipped, so the list can be shorter than the stack count. The sign tells
      // the two kinds apart: a group with a nonzero id gives its number, for example 5, and one
      // with a zero id gives the negated number, for example -5.
      int count = (int)Module1.GetUndoStackCount(stack);
      for (int i = 0; i < count; ++i)
      {
        CUndoGroup* undoGroup = Module1.GetUndoGroupAt(stack, i);
        if (undoGroup != null)
        {
          if (Module1.GetUndoGroupId(undoGroup) != 0)
            ids.Add(Module1.GetUndoGroupNumber(undoGroup));
          else
            ids.Add(-Module1.GetUndoGroupNumber(undoGroup));
        }
      }
      return ids;
    }

    /// <summary>
    /// Returns the undo group IDs on the undo stack.
    /// The $1 element is the most recent previous undo group. 
    /// </summary>
    /// <returns>name of the undo group</returns>
		public unsafe static List<int> GetUndoGroupIDs()
		{
			List<int> ids;
			CUndoStack* undoStack = (CUndoStack*)DfkNative.GetUndoStack();

			ids = GetUndoGroupIDs(undoStack);
			return ids;
		}

    /// <summary>
    /// Returns the undo group IDs on the redo stack.
    /// The $1 element is the most recent previous undo group. 
    /// </summary>
    /// <returns>name of the undo group</returns>
		public unsafe static List<int> GetRedoGroupIDs()
		{
			List<int> ids;
			CUndoStack* undoStack = (CUndoStack*)DfkNative.GetRedoStack();

			ids = GetUndoGroupIDs(undoStack);
			return ids;
		}

    /// <summary>
    /// Checks if there is a function present with the given name and is in scope
    /// The name of the function can be fully qualified. Unless the library part of the name is used,
    /// The name is searched in scope of the FrameSet and globally, but not in the design name space 
    /// (where the function definition should normally reside).
    /// </summary>
    ///
    /// <param name="functionName">function name</param>
    /// <returns>Returns true if the function exists</returns>
    public static bool HasFunction(string functionName) {
      return Utils.Has(functionName, 50u);
    }

    /// <summary>
    /// Gets extracted arguments to a function (as specified in the FUNCTION_HEADER clause)
    /// The information is returned in the form of an ordered List of MethodFunctionArgument instances, where each argument has
    /// a name and a type.
    /// </summary>
    /// <param name="functionName">name of the function</param>
    /// <returns>Returns a list of arguments</returns>
    unsafe public static List<MethodFunctionArgument> FunctionArguments(string functionName) {
        List<MethodFunctionArgument> result;
        FunObj* userFunction = GetFunction(functionName);
        result = MethodFunctionArgument.ExtractFunctionArguments(userFunction);
        return result;
    }

    /// <summary>
    /// Get the status of the given function.
    /// </summary>
    /// <param name="functionName">function name</param>
    /// <returns>Returns the status of the function</returns>
    public static DFKStatus GetFunctionStatus(string functionName) {
      uint function_name_token = Utils.GetToken(functionName);
      bool status = DfkNative.funIsValid(function_name_token);
      return status ? DFKStatus.OK : DFKStatus.Error;
    }

    /// <summary>
    /// Renames a source file use by the kernel.
    /// </summary>
    /// <param name="functionName">function name to rename</param>
    /// <param name="newName">new name of function</param>
    unsafe public static void RenameFunction(string functionName, string newName) {
      FunObj* userFunction = GetFunction(functionName);
    }

    /// <summary>
    /// Save a GDL function definition, source (.g) and its binary (.G) to disk.
    /// </summary>
    unsafe public static void SaveFunction(string functionName) {
      int returnVal;
      uint function_name_token = Utils.GetToken(functionName);
      FunObj* userFunction = GetFunction(functionName);
      // The first int of the function object is passed to the kernel as its token. Code 9 raises
      // an IOException, like SaveDesign.
      returnVal = DfkNative.saveFunction((uint)*(int*)userFunction);
      if (returnVal != 0) {
				if (returnVal == 9)
					throw new IOException(Utils.Error_String(returnVal));
				throw IntentError.CreateKernelException(returnVal);
      }
    }

    /// <summary>
    /// Return the function details
    /// </summary>
    unsafe private static FunObj* GetFunction(string functionName) {
			// The shared acquire helper raises the Error_NoSuchFunction resource error, with code
			// 21, when the function is not found.
			FunObj* result = Module1.AcquireFunction(functionName, &Module1.GetFunction_, "Error_NoSuchFunction", 21);
      return result;
    }
  }


} // namespace Autodesk.Intent.Kernel

/// <summary>
/// The size is fixed at 40 bytes regardless of the single field. Copying and destruction are done
/// natively, never by a managed struct copy.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 40)]
internal struct NativeBlock2 {
  private long _data;

  public static unsafe void AssignFrom(NativeBlock2* target, NativeBlock2* source) {
    Module1.CopyNativeBlock2(target, source);
  }

  public static unsafe void Release(NativeBlock2* target) {
    Module1.DestroyNativeBlock2(target);
  }
}

internal struct NativeLink {
  public static unsafe void AssignFrom(NativeLink* target, NativeLink* source) {
    Module1.CopyNativeLink(target, source);
  }
}
