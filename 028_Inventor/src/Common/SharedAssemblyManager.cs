using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using Inventor;
using Data;


namespace Common
{
   static class SharedAssemblyManager
   {
      //
      // Invariants:
      //    For every shared assembly document, there is exactly one entry in SharedAssemblies with the key equal to that
      //         document's full file name. But if the file is unsaved, there is an entry in UnsavedSharedAssemblyCache. The
      //         SharedAssemblyInfo objects themselves will be equal.
      //
      //    An entry in ReferencedSharedAssemblies means that assemblyInfo.RegisterReference has been called for 
      //       the SharedAssemblyInfo object, but assemblyInfo.RemoveReference has not yet been called.
      //       Every AssemblyDocument in ReferencedSharedAssemblies (the Keys collection) is also in SharedAssemblies
      //         (Likewise, every value SharedAssemblyInfo in ReferencedSharedAssemblies is also in SharedAssemblies.Values).
      //

      //
      //  Any shared parts in refChain and its subassemblies become reference counted and tracked as long as doc is in the call tree; we
      //     do this to ensure that we don't copy any file to the destination as many times as we see this file
      //
      public static bool RegisterSharedAssembly(string refChain, Inventor.AssemblyDocument doc)
      {
         string key;
         string fullFileName;
         SharedAssemblyInfo assemblyInfo = null;

         // Sanity/SDV check
         System.Diagnostics.Debug.Assert(refChain != null);
         System.Diagnostics.Debug.Assert(doc != null);

         key = refChain;
         // Keys compare case-insensitively, so ref chains that differ only in letter case count as
         // the same registration and return false here.
         if (SharedAssemblyManager.ReferencedSharedAssemblies.ContainsKey(key))
         {
            return false;  // this has been registered before
         }

         fullFileName = doc.FullFileName;
         // Several ref chains can reach the same file; they share one SharedAssemblyInfo keyed by
         // full file name, so the file is handled once.
         if (SharedAssemblyManager.SharedAssemblies.TryGetValue(fullFileName, out assemblyInfo) == false)
         {
            assemblyInfo = new SharedAssemblyInfo(doc);
            SharedAssemblyManager.SharedAssemblies.Add(fullFileName, assemblyInfo);
         }

         assemblyInfo.AddReference(key);

         // Sanity checks
         System.Diagnostics.Debug.Assert(assemblyInfo.FileName == fullFileName);
         System.Diagnostics.Debug.Assert(SharedAssemblyManager.SharedAssemblies.ContainsKey(fullFileName));
         System.Diagnostics.Debug.Assert(SharedAssemblyManager.SharedAssemblies[fullFileName] == assemblyInfo);

         // Add throws on a duplicate key; the ContainsKey check above is what keeps this from
         // happening.
         SharedAssemblyManager.ReferencedSharedAssemblies.Add(key, assemblyInfo);

         // Sanity checks
         System.Diagnostics.Debug.Assert(SharedAssemblyManager.ReferencedSharedAssemblies.ContainsKey(key));
         System.Diagnostics.Debug.Assert(SharedAssemblyManager.ReferencedSharedAssemblies[key] == assemblyInfo);

         // Stops at the first SharedAssemblyInfo that reports it removed an inactive referencer
         // for this chain; the rest are not visited.
         ClearInactiveReferencesForPart(key);

         return true;
      }

      /// <summary>
      /// Returns false if refChain was never registered. postponeRelease is only ever set to true
      /// here, never cleared, so the caller must initialise it.
      /// </summary>
      public static unsafe bool UnregisterSharedAssembly(string refChain, Inventor.AssemblyDocument doc, bool* postponeRelease)
      {
         SharedAssemblyInfo assemblyInfo = null;
         string key;

         // Sanity/SDV check
         System.Diagnostics.Debug.Assert(refChain != null);
         System.Diagnostics.Debug.Assert(doc != null);

         key = refChain;
         if (false == SharedAssemblyManager.ReferencedSharedAssemblies.TryGetValue(key, out assemblyInfo))
         {
            return false;  // this has *not* been registered before
         }

         // RemoveReference runs before the count check, so the last unregister of a file sees
         // RefCount of zero.
         assemblyInfo.RemoveReference(key);

         if (assemblyInfo.RefCount == 0)
         {
            // Leave the assembly document open if it will be going away on us unless it was saved, to prevent us from
            // prompting for where to save it later.
            if (doc.FileSaveCounter == 0)
            {
               RegisterUnsavedSharedAssembly(doc, assemblyInfo);
               *postponeRelease = true;  // postpone the release until the end, when we can prompt for a save
            }
            // The entry leaves SharedAssemblies whether or not it was saved; a later register for
            // the same file name creates a new SharedAssemblyInfo.
            SharedAssemblyManager.SharedAssemblies.Remove(assemblyInfo.FileName);
         }

         // Removed last so the key stays valid while the count and cache are updated above.
         SharedAssemblyManager.ReferencedSharedAssemblies.Remove(key);

         return true;
      }

      // Returns true if the refchain is in the Dictionary of registered shared sub-assemblies. If so, that means this sub-assembly
      // is an external one and should not be saved to our directories during this macro.
      public static bool IsSharedAssembly(string refChain)
      {
         string key = null;

         key = refChain;

         return ReferencedSharedAssemblies.ContainsKey(key);
      }

      /// <summary>
      /// Forgets the shared assemblies that stayed open unsaved at the end of a render.
      /// </summary>
      public static void ClearUnsavedSharedAssemblyCache()
      {
         UnsavedSharedAssemblyCache.Clear();
      }

      private static void RegisterUnsavedSharedAssembly(Inventor.AssemblyDocument doc, SharedAssemblyInfo sharedInfo)
      {
         Inventor.AssemblyDocument asmDoc = null;

         asmDoc = doc;
         System.Diagnostics.Debug.Assert(asmDoc != null);

         // Keyed by document object, not file name; registering the same document again replaces its entry.
         UnsavedSharedAssemblyCache[asmDoc] = sharedInfo;
      }

      private static void ClearInactiveReferencesForPart(string refChain)
      {
         SharedAssemblyInfo assemblyInfo = null;

         foreach (SharedAssemblyInfo curAssemblyInfo in SharedAssemblies.Values)
         {
            assemblyInfo = curAssemblyInfo;
            if (assemblyInfo.RemoveInactiveReferencer(refChain) == true)
            {
               return;
            }
         }
      }

      /// <summary>
      /// Full file name to info for every shared assembly in use; case-insensitive, matching file
      /// name comparison on Windows.
      /// </summary>
      static Dictionary<string, SharedAssemblyInfo> SharedAssemblies = new Dictionary<string, SharedAssemblyInfo>(StringComparer.InvariantCultureIgnoreCase);
      /// <summary>
      /// Ref chain to info for chains currently holding a reference.
      /// </summary>
      static Dictionary<string, SharedAssemblyInfo> ReferencedSharedAssemblies = new Dictionary<string, SharedAssemblyInfo>(StringComparer.InvariantCultureIgnoreCase);
      static Dictionary<Inventor.AssemblyDocument, SharedAssemblyInfo> UnsavedSharedAssemblyCache = new Dictionary<Inventor.AssemblyDocument, SharedAssemblyInfo>();
   }
} //Common
