/*
 * Lazily creates one change-definition collection and caches the definitions made in it by
 * internal name. CreateDefinition must have run for a name before CreateProcessor can return a
 * processor for it. Both public methods start with EnsureInitialized, so whichever one is called
 * first builds the collection and the map.
 */
using System.Collections.Generic;
using Inventor;

namespace Autodesk.Intent.InventorUtils
{
    internal static class IntentChangeDefs
    {
        private static bool Initialized;
        private static ChangeDefinitions ChangeDefs;
        private static Dictionary<string, ChangeDefinitionObject> ChangeDefMap;

        private static void EnsureInitialized()
        {
            if (Initialized)
                return;
            // The flag is set before the collection is created, so initialization is attempted
            // only once.
            Initialized = true;
            CreateDefinitionList();
        }

        private static void CreateDefinitionList()
        {
            ChangeDefs = ThisApplication.ChangeManager.Add("Intent.LibraryChangeDefinitions");
            ChangeDefMap = new Dictionary<string, ChangeDefinitionObject>();
        }

        public static ChangeDefinitionObject CreateDefinition(string internalName, string commandName)
        {
            EnsureInitialized();
            ChangeDefinitionObject obj;
            // If a definition already exists under this name, it is returned as is, and the
            // commandName passed in this later call is ignored.
            if(!ChangeDefMap.TryGetValue(internalName, out obj))
            {
                obj = ChangeDefs.Add(internalName, commandName);
                ChangeDefMap.Add(internalName, obj);
            }
            return obj;
        }

        public static ChangeProcessor CreateProcessor(string internalName, bool transact)
        {
            EnsureInitialized();
            ChangeDefinitionObject obj;
            // An unregistered name returns null rather than throwing.
            if (!ChangeDefMap.TryGetValue(internalName, out obj))
                return null;

            ChangeProcessor processor = obj.CreateChangeProcessor();
            // Transact is set from the argument on every processor this method creates.
            processor.Transact = transact;
            return processor;
        }
    }
}
