/*
 * Keeps a single, lazily created, case-insensitive map from type names to Type objects. Entries
 * whose stored Type is null are removed whenever any assembly loads into the current domain, so
 * those names stop hitting in TryGetValue after a load. Add replaces an existing entry instead of
 * throwing.
 */
namespace Autodesk.Intent
{
    using System;
    using System.Collections.Generic;
    using System.Runtime;
    using System.Runtime.CompilerServices;

    internal class KnownNetTypes
    {
        // Fields
        private Dictionary<string, Type> _Dictionary;
        private static KnownNetTypes _Instance;

        // Methods
        private KnownNetTypes()
        {
            // Keys are compared ordinally ignoring case, so "System.String" and "system.string"
            // share one entry.
            this._Dictionary = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
            AppDomain.CurrentDomain.AssemblyLoad += new AssemblyLoadEventHandler(this.CurrentDomain_AssemblyLoad);
        }

        private void CurrentDomain_AssemblyLoad(object sender, AssemblyLoadEventArgs args)
        {
            // Null-valued keys are gathered first and removed afterwards, because removing from a
            // Dictionary while enumerating it throws.
            List<string> list = new List<string>(this._Dictionary.Count);
            foreach (KeyValuePair<string, Type> pair in this._Dictionary)
            {
                if (null == pair.Value)
                {
                    list.Add(pair.Key);
                }
            }
            foreach (string str in list)
            {
                this._Dictionary.Remove(str);
            }
        }

        public void Add(string typeName, Type type)
        {
            if (!this._Dictionary.ContainsKey(typeName))
            {
                this._Dictionary.Add(typeName, type);
            }
            else
            {
                // Overwriting lets a name first stored as null later map to a real Type.
                this._Dictionary[typeName] = type;
            }
        }

        public bool TryGetValue(string typeName, out Type type)
        {
            return this._Dictionary.TryGetValue(typeName, out type);
        }

        // Properties
        public static KnownNetTypes Instance
        {
            get
            {
                if (_Instance == null)
                {
                    // The constructor subscribes to AssemblyLoad, so purging starts only once
                    // Instance is first read.
                    _Instance = new KnownNetTypes();
                }
                return _Instance;
            }
        }
    }

 
}
