using System;
using System.Data;
using System.Diagnostics;
using System.Collections.Generic;
using Autodesk.Intent.Kernel;
using System.Collections;

namespace Autodesk.Intent
{
    /// <summary>
    /// Represents a collection of functions.
    /// </summary>
    public class FunctionsEnumerator
        : IEnumerable<Function>
    {
        public const string FunctionColumnName = "Function";

        /// <summary>
        /// Shared with the list passed in, so the two-argument constructor does not copy it.
        /// </summary>
        List<Function> _Functions = null;

        internal FunctionsEnumerator()
        {
            _Functions = new List<Function>(0);
        }

        internal FunctionsEnumerator(List<Function> functions)
        {
            _Functions = functions;
        }

        /// <summary>
        /// All includes functions marked inactive; any other selection lists only active ones.
        /// </summary>
        internal FunctionsEnumerator(Library library, LibraryFunctionSelection selection)
            : this()
        {
            IEnumerable<string> names;
            if (selection == LibraryFunctionSelection.All)
            {
                // Get functions that include those marked as inactive
                names = DFKWrapper.AllFunctionNames(library.Name);
            }
            else
            {
                // Get only active functions
                names = DFKWrapper.ActiveFunctionNames(library.Name);
            }
            foreach (string s in names)
            {
                _Functions.Add(new Function(s, library));
            }
        }

        internal FunctionsEnumerator(IEnumerable<string> names)
            : this()
        {
            foreach (string str in names)
            {
                _Functions.Add(new Function(str));
            }
        }

        public Function this[int index]
        {
            get { return _Functions[index]; }
        }

        public Function this[string name]
        {
            get { return this.Find(name); }
        }

        /// <summary>
        /// Finds a function otherwise returns null.
        /// </summary>
        public Function Find(string name)
        {
            foreach (Function f in _Functions)
            {
                // Note: Case Insensitive
                if (name.Equals(f.Name, StringComparison.OrdinalIgnoreCase))
                {
                    return f;
                }
            }
            return null;
        }

        public int Count
        {
            get { return _Functions.Count; }
        }

        /// <summary>
        /// The result wraps a new list, so later changes to this collection do not show in it.
        /// </summary>
        public FunctionsEnumerator FindAll(Predicate<Function> filter)
        {
            List<Function> results = _Functions.FindAll(filter);
            return new FunctionsEnumerator(results);
        }

        public Function FindFirst(Predicate<Function> filter)
        {
            return _Functions.Find(filter);
        }

        public override string ToString()
        {
            return ToStringHelper.ToString<Function>(_Functions);
        }
        #region IEnumerable<Function> Members

        public IEnumerator<Function> GetEnumerator()
        {
            return _Functions.GetEnumerator();
        }
        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _Functions.GetEnumerator();
        }
        #endregion

        /// <summary>
        /// Adds a Function column holding the object itself after the base table is built, and
        /// ignores functions that fail to add.
        /// </summary>
        private abstract class FunctionDataTableCreator : LibraryDataTableCreator<Function>
        {
            protected FunctionDataTableCreator()
                : base()
            { }

            protected override void OnAfterCreateTable()
            {
                //Store Behavior object with the Function in a table. 
                m_dt.Columns.Add(FunctionColumnName, typeof(Function));
            }

            // Presently is a no-op to prevent from the fact that currently libraries that
            // fail to load will throw an exception when attempting to compile their functions
            protected override void OnAddFailed(Function function, Exception e)
            {
            }

        }

        /// <summary>
        /// This class allows us to add the functions to a data table based on the functions
        /// defined annotation
        /// </summary>
        private class HierarchicalFunctionTableCreator : FunctionDataTableCreator
        {
            private Dictionary<string, DataRow> m_categoryPathToRowMap;

            public HierarchicalFunctionTableCreator()
                : base()
            {
                m_categoryPathToRowMap = new Dictionary<string, DataRow>();
            }

            // here we can either take a complete path i.e. has '/' in it recurse
            // one level and try again, eventually creating non-existent categories along the way
            // once we have found a category that exists, we attempt to find it within our
            // known set of categories.  If it's there, we can just expand it, otherwise we must
            // look it up in the system
            private DataRow AddFunctionCategory(string categoryPath)
            {
                return AddFunctionCategory(categoryPath, 0);
            }

            /// <summary>
            /// Ancestors are created first by recursing on the path minus its last segment, so each
            /// row's parent ID points at an existing row; for "A/B/C", A is added, then A/B under
            /// it, then A/B/C. A path already in the map returns its existing row, so each path
            /// gets one row.
            /// </summary>
            private DataRow AddFunctionCategory(string categoryPath, int parentId)
            {
                // first see if we already have it
                if (m_categoryPathToRowMap.ContainsKey(categoryPath))
                {
                    return m_categoryPathToRowMap[categoryPath];
                }

                string[] parts = categoryPath.Split('/');
                int cnt = parts.Length;

                if (cnt > 1)
                {
                    // if we have a path with more than one component, gather up the
                    // else component and keep expanding our path
                    string pathPart = string.Join("/", parts, 0, cnt - 1);
                    DataRow row = AddFunctionCategory(pathPart, parentId);
                    // set our new parent
                    parentId = (int)row["ID"];
                }
                // get our function category based on the path
                FunctionCategory cat = _FunctionCategories.FindCategory(categoryPath);
                // A category unknown to the system is made up on the spot, named after the last
                // path segment.
                if (cat == null)
                {
                    // category is new, create it now
                    string catName = parts[cnt - 1];
                    cat = new FunctionCategory(catName);
                    cat.Path = categoryPath;
                }
                return AddFunctionCategory(cat, parentId);
            }

            /// <summary>
            /// Adds a new function category to the data table
            /// </summary>
            /// <param name="cat"></param>
            /// <returns></returns>
            private DataRow AddFunctionCategory(FunctionCategory cat, int parentId)
            {
                DataRow row = m_dt.AddNewRow(LibraryNodeType.FunctionCategory, cat.Name);
                row[m_dt.ParentIDColumn] = parentId;
                row[m_dt.DisplayNameColumn] = cat.DisplayName;

                // keep track of the rows we've created to avoid recreating them
                m_categoryPathToRowMap.Add(cat.Path, row);

                return row;
            }

            /// <summary>
            /// Retrieves a function category row from the table
            /// </summary>
            /// <param name="categoryPath"></param>
            /// <returns></returns>
            private DataRow GetCategoryRow(string categoryPath)
            {
                if (m_categoryPathToRowMap.ContainsKey(categoryPath))
                {
                    // This 'cache' is so subsequent lookups for the same category data won't
                    // require the expensive lookup where we 'split' then look up the 
                    // function category
                    return m_categoryPathToRowMap[categoryPath];
                }
                return AddFunctionCategory(categoryPath);
            }
            /// <summary>
            /// Supplies every function once; the second call returns false to end the enumeration.
            /// </summary>
            protected override bool GetMoreItemsToAdd(ref IEnumerable<Function> items, ref object addContext)
            {
                if (items == null)
                {
                    items = IntentAPI.Instance.Functions;
                    return true;
                }
                return false;
            }

            protected override void OnAddFailed(Function func, Exception e)
            {
            }

            protected override DataRow Add(Function func, object addContext)
            {
                int iParentId = 0;

                // Functions without a category annotation are placed under "Unclassified".
                Annotation annCategory = func.Annotations["%%Category"];
                string strCategoryPath;
                if (annCategory != null)
                {
                    strCategoryPath = annCategory.LocalizedContent;
                }
                else
                {
                    // If there is no category specified then place it under the 'Unclassified'
                    // category
                    strCategoryPath = "Unclassified";
                }
                DataRow rowCategory = this.GetCategoryRow(strCategoryPath);
                Debug.Assert(rowCategory != null);
                iParentId = (int)rowCategory["ID"];

                DataRow row = m_dt.AddNewRow(LibraryNodeType.Function, func.Name);

                row[m_dt.ParentIDColumn] = iParentId;
                row[m_dt.DisplayNameColumn] = func.DisplayName;
                //Store Function object in the table - since we know the columns names no need to override the columns  meber and append a column. 
                row[FunctionColumnName] = func;
                if (func.Description != null)
                {
                    row[m_dt.DescriptionColumn] = func.Description;
                }
                row[m_dt.IsHiddenColumn] = func.IsHidden;

                return row;
            }

            /// <summary>
            /// The library name is quoted for the DataTable filter by doubling single quotes; null
            /// is treated as empty. Returns null when no row matches.
            /// </summary>
            private DataRow FindLibraryRow(string libraryName)
            {
                DataRow[] rows = m_dt.Select(String.Format("CONVERT(NodeType, 'System.String') = 'Library' AND Name = '{0}'", (libraryName ?? string.Empty).Replace("'", "''")));
                if (rows.Length > 0)
                {
                    return rows[0];
                }
                // We shouldn't reach this point - but JIC we don't have the row so we don't wig out!
                return null;
            }
        }

        /// <summary>
        /// Non Hierarchical function data table creation
        /// </summary>
        private class FlatFunctionTableCreator : FunctionDataTableCreator
        {
            public FlatFunctionTableCreator()
                : base()
            { }


            #region LibraryDataTableCreator<Function> Members

            protected override bool GetMoreItemsToAdd(ref IEnumerable<Function> items, ref object addContext)
            {
                if (items == null)
                {
                    items = IntentAPI.Instance.Functions;
                    return true;
                }
                return false;
            }

            protected override void OnAddFailed(Function func, Exception e)
            {
            }

            protected override DataRow Add(Function func, object addContext)
            {
                DataRow row = m_dt.AddNewRow(LibraryNodeType.Function, func.Name);
                row[m_dt.DisplayNameColumn] = func.DisplayName;
                //Store Function object in the table - since we know the columns names no need to override the columns  meber and append a column. 
                row[FunctionColumnName] = func;
                if (func.Description != null)
                {
                    row[m_dt.DescriptionColumn] = func.Description;
                }
                row[m_dt.IsHiddenColumn] = func.IsHidden;
                return row;
            }
            #endregion
        }
        /// <summary>
        /// Categories are loaded once per process when the type is initialized and shared by every
        /// table creation.
        /// </summary>
        private static FunctionCategories _FunctionCategories = FunctionCategories.GetCategories();

        /// <summary>
        /// Helper method to create a function object out of a function name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        internal static Function CreateFunctionObject(string name)
        {
            return new Function(name);
        }

        /// <summary>
        /// Returns a data table that can be used for displaying information
        /// about the functions and the categories of the functions
        /// </summary>
        public static LibraryDataTable GetDataTable(bool categorized)
        {
            FunctionDataTableCreator dtc;
            if (categorized)
            {
                dtc = new HierarchicalFunctionTableCreator();
            }
            else
            {
                dtc = new FlatFunctionTableCreator();
            }

            return dtc.CreateTable();
        }

        /// <summary>
        /// Replaces the contents in place, keeping the same list instance.
        /// </summary>
        internal void Reset(List<String> names)
        {
            Clear();
            foreach (string name in names)
            {
                Function function = CreateFunctionObject(name);
                Add(function);
            }
        }

        private void Clear()
        {
            _Functions.Clear();
        }

        private void Add(Function function)
        {
            _Functions.Add(function);
        }
    }
}
