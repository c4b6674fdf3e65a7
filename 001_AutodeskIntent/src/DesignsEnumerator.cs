using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;

using Autodesk.Intent.Properties;

namespace Autodesk.Intent
{
	/// <summary>
	/// Chapter Object Designs enumerator class
	/// </summary>
	public class DesignsEnumerator : IEnumerable<Design>
	{
		public const string DesignColumnName = "Design";

		/// <summary>
		/// Designs in list order. Duplicates are allowed here, but m_DesignsDictionary keeps only
		/// the first index seen for each name.
		/// </summary>
		private List<Design> m_Designs = new List<Design>(0);
		/// <summary>
		/// Maps a design name token to its index in m_Designs. Find relies on it, so every change
		/// to m_Designs has to update it too.
		/// </summary>
		private Dictionary<Kernel.TokenID, int> m_DesignsDictionary = new Dictionary<Kernel.TokenID, int>(0);

		/// <summary>
		/// Create from the active library's designs
		/// </summary>
		internal DesignsEnumerator()
		{
		}

		/// <summary>
		/// Create from list of design objects
		/// </summary>
		/// <param name="designs">Existing objects, no duplication.  WARNING: Not validated!</param>
		public DesignsEnumerator(IEnumerable<Design> designs)
		{
			// Add keeps the first index for a repeated name, so Find returns the first occurrence.
			foreach (Design design in designs)
				Add(design);
		}

		/// <summary>
		/// Create from list of design names
		/// </summary>
		/// <param name="names"></param>
		internal DesignsEnumerator(List<string> names)
		{
			// Reset clears the list first, so a name that is null, empty or rejected is left out
			// rather than left as a gap.
			Reset(names);
		}

		public override string ToString()
		{
			return ToStringHelper.ToString(m_Designs);
		}

		private void Clear()
		{
			m_DesignsDictionary.Clear();
			m_Designs.Clear();
		}

		private void Add(Design design, int index)
		{
			// The token is built from the name, so two Design objects with the same name share one
			// entry.
			Kernel.TokenID id = new Kernel.TokenID(design.Name);
			// A later duplicate still goes into m_Designs but is only reachable by index.
			if (!m_DesignsDictionary.ContainsKey(id))
				m_DesignsDictionary.Add(id, index);
		}

		private void Add(Design design)
		{
			m_Designs.Add(design);
			// The dictionary index is taken after the list append, so for a list of 3 the new
			// design gets index 3.
			Add(design, m_Designs.Count - 1);
		}

		internal void Reset(List<string> names)
		{
			Clear();
			foreach (string name in names)
				if (!string.IsNullOrEmpty(name))
					try
					{
						// CreateDesignObject throws ArgumentOutOfRangeException for a name it does
						// not accept. That name is dropped and loading goes on.
						Add(Design.CreateDesignObject(name));
					}
					catch (ArgumentOutOfRangeException)
					{
						// Invalid design name should NOT be included in the list
					}
		}

		internal void RemoveAt(int index)
		{
			// remove the item object  from the list
			Design item = this[index];
			// The item is read before removal because its name is needed to update the dictionary
			// afterwards.
			m_Designs.RemoveAt(index);
			ShiftIndices(index + 1, -1);

			// remove the item from the cache
			Kernel.TokenID id = new Kernel.TokenID(item.Name);

			/*
				if the list contains another copy of the item then update the cache so the other copy will be found
			*/
			int other_index = m_Designs.IndexOf(item);
			// When no other copy remains, the name leaves the dictionary. When a copy does remain,
			// the entry is re-pointed only if some entry still holds the removed index.
			if (other_index < 0)
				m_DesignsDictionary.Remove(id);
			else
				if (m_DesignsDictionary.ContainsValue(index))
					m_DesignsDictionary[id] = other_index;
		}

		internal void Insert(int index, Design item)
		{
			m_Designs.Insert(index, item);
			ShiftIndices(index, 1);
			// Only a name not already in the dictionary is registered. Indices stored for items
			// after the insert point are shifted up by one.
			Add(item, index);
		}

		private void ShiftIndices(int from, int delta)
		{
			foreach (Kernel.TokenID key in m_DesignsDictionary.Keys.ToList())
				if (m_DesignsDictionary[key] >= from)
					m_DesignsDictionary[key] += delta;
		}

		/// <summary>
		/// Find by design name
		/// </summary>
		/// <param name="designName">Name of design to find</param>
		/// <returns>null if not found</returns>
		public Design this[string designName]
		{
			// Looks the name up in the dictionary rather than scanning, so it returns null for
			// unknown names.
			get { return Find(designName); }
		}

		//! Access designs in the list via an index
		/*! Designs are returned by ref. The index is zero-based.
			An ArgumentOutOfRangeException is thrown if an
			invalid index is used in the property call.

			\param index Zero-based index of the design to retrieve
			\return A reference to the design at the appointed location
			*/
		public Design this[int index]
		{
			// Delegates to the list, so an out-of-range index throws ArgumentOutOfRangeException.
			get { return m_Designs[index]; }
		}

		public Design Find(string designName)
		{
			Kernel.TokenID id = new Kernel.TokenID(designName);
			int idx;
			// A miss gives null instead of an exception. Callers such as ActiveDesigns test for
			// null.
			if (!m_DesignsDictionary.TryGetValue(id, out idx))
				return null;

			return m_Designs[idx];
		}

		/// <summary>
		/// Return count
		/// </summary>
		public int Count { get { return m_Designs.Count; } }

		//! Return a new designs enumerator containing designs from
		//! the method's object that pass some condition
		/*! For example if you invoke FindAll(d=>d.IsRootDesign) you'll receive
			an IEnumerator containing only those designs that are root designs.

			\param filter A Predicate method that indicates whether a design in
				   this object should be referenced in the DesignsEnumerator returned.
			\return An IEnumerable containing every design represented by this object
					for which filter returns true.
			*/
		public DesignsEnumerator FindAll(Predicate<Design> filter)
		{
			List<Design> found = m_Designs.FindAll(filter);
			// The result is a new enumerator that shares the same Design objects and has its own
			// rebuilt index.
			return new DesignsEnumerator(found);
		}

		//! Return a single design matching a condition
		/*! You can use this method to search for a design using a lambda expression
			or Predicate expression.  The method returns the first Design for which
			the predicate or expression is true.

			\param filter A Predicate method that indicates whether a design in
				   this object should be Find'ed in the DesignsEnumerator returned.
			\return An the first Design for which the predicate filter is true
			*/
		public Design FindFirst(Predicate<Design> filter)
		{
			return m_Designs.Find(filter);
		}

		public ICollection<string> DesignNames
		{
			get
			{
				List<string> nameList = m_Designs.ConvertAll(design => design.Name);
				// This is a read-only snapshot. Later changes to the list are not reflected in it.
				return nameList.AsReadOnly();
			}
		}

		private static bool IsMatchingDesign(Design design, Predicate<Design> predicate)
		{
			if (design == null)
				throw new ArgumentNullException("design");
			if (predicate == null)
				throw new ArgumentNullException("predicate");

			try
			{
				// An exception thrown by the predicate counts as no match, so one bad design
				// cannot abort a FindAll.
				return predicate(design);
			}
			catch (Exception)
			{
				return false;
			}
		}

		private static bool IsRootDesign(Design design)
		{
			return IsMatchingDesign(design, d => d.IsRootDesign);
		}

		private static bool IsInstantiableDesign(Design design)
		{
			// Designs known to be invalid are always kept so they can be listed under their own
			// node.
			return IsMatchingDesign(design, d => ((d.IsKnownInvalid) || (!d.IsHidden && d.IsInstantiable)));
		}

		/// <summary>
		/// Designs without any super designs.
		/// </summary>
		public DesignsEnumerator RootDesigns
		{
			get { return FindAll(IsRootDesign); }
		}

		public DesignsEnumerator InstantiableDesigns
		{
			get { return FindAll(IsInstantiableDesign); }
		}

		public DesignsEnumerator ActiveDesigns
		{
			get
			{
				List<string> libraryNames = new List<string>();
				foreach (Design design in m_Designs)
				{
					string name = design.Library.Name;
					if (!libraryNames.Contains(name))
						libraryNames.Add(name);
				}

				// Active designs are asked of a single library, so designs from more than one
				// library cannot be resolved.
				if (libraryNames.Count > 1)
					throw new APIException(Resources.CannotDetermineActiveDesigns);

				// An empty list gives an empty result instead of throwing.
				if (libraryNames.Count == 0)
					return new DesignsEnumerator();

				DesignsEnumerator activeDesigns = new Library(libraryNames[0]).ActiveDesigns;
				DesignsEnumerator returnValue = new DesignsEnumerator();
				foreach (Design design in m_Designs)
				{
					// Keeps this list's order and its Design objects, using the library's active
					// set only to test membership by name.
					if (activeDesigns.Find(design.Name) != null)
						returnValue.Add(design);
				}

				return returnValue;
			}
		}

		public IEnumerator<Design> GetEnumerator()
		{
			return m_Designs.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return m_Designs.GetEnumerator();
		}

		public LibraryDataTable GetDataTable(bool categorized)
		{
			return GetDataTable(categorized, true, true, true);
		}

		public LibraryDataTable GetDataTable(bool categorized, bool addSystemDesignsContainerRow, bool addUserDesignsContainerRow)
		{
			return GetDataTable(categorized, true, addSystemDesignsContainerRow, addUserDesignsContainerRow);
		}

		public LibraryDataTable GetDataTable(bool categorized, bool includeEmptyContainers, bool addSystemDesignsContainerRow, bool addUserDesignsContainerRow)
		{
			// These two caches stay alive only while the table is built and are disposed once it
			// is returned.
			using (Kernel.GetDesignMixinsCache getDesignMixinsCache = new Kernel.GetDesignMixinsCache())
			using (Kernel.DesignAnnotationCache designAnnotationCache = new Kernel.DesignAnnotationCache())
			{
				DesignDataTableCreator creator;
				// A categorized table nests designs under their parent designs. A flat table puts
				// every design directly under the System or User row.
				if (categorized)
					creator = new HierarchicalTableCreator(this, includeEmptyContainers);
				else
					creator = new FlatTableCreator(this);

				creator.AddSystemDesignsContainerRow = addSystemDesignsContainerRow;
				creator.AddUserDesignsContainerRow = addUserDesignsContainerRow;

				return creator.CreateTable();
			}
		}

		internal abstract class DesignDataTableCreator : LibraryDataTableCreator<Design>
		{
			private readonly DesignsEnumerator m_designs;
			private bool m_addSystemDesignsContainerRow = true;
			private bool m_addUserDesignsContainerRow = true;

			private DataRow m_systemDesignsContainerRow;
			private DataRow m_userDesignsContainerRow;

			protected DesignDataTableCreator(DesignsEnumerator designs) :
				this(designs, null)
			{
			}

			protected DesignDataTableCreator(DesignsEnumerator designs, Predicate<Design> filter)
			{
				// With a null filter, the caller's enumerator is used as it stands, without
				// copying it.
				m_designs = (filter != null ? designs.FindAll(filter) : designs);
			}

			protected DataRow SystemDesignsRow
			{
				get { return m_systemDesignsContainerRow; }
			}

			protected DataRow UserDesignsRow
			{
				get { return m_userDesignsContainerRow; }
			}

			public bool AddSystemDesignsContainerRow
			{
				set { m_addSystemDesignsContainerRow = value; }
			}

			public bool AddUserDesignsContainerRow
			{
				set { m_addUserDesignsContainerRow = value; }
			}

			protected override void OnAfterCreateTable()
			{
				base.OnAfterCreateTable();
				// The Design column holds the object itself. SortIndex and InitiallyExpanded are
				// set only on container rows.
				m_dt.Columns.Add(DesignColumnName, typeof(Design));
				m_dt.Columns.Add("SortIndex", typeof(int));
				m_dt.Columns.Add("InitiallyExpanded", typeof(bool));
			}

			protected override void OnBeforeLoadData()
			{
				if (m_addSystemDesignsContainerRow)
					m_systemDesignsContainerRow = m_dt.AddNewRow(LibraryNodeType.Hierarchy, Resources.DesignName_System);
				if (m_addUserDesignsContainerRow)
					m_userDesignsContainerRow = m_dt.AddNewRow(LibraryNodeType.Hierarchy, Resources.DesignName_User);

				// Sort order is set only when both containers exist: User gets 1 and is expanded,
				// System gets 2.
				if (m_userDesignsContainerRow != null && m_systemDesignsContainerRow != null)
				{
					m_userDesignsContainerRow["SortIndex"] = 1;
					m_userDesignsContainerRow["InitiallyExpanded"] = true;
					m_systemDesignsContainerRow["SortIndex"] = 2;
				}
			}

			/// <summary>
			/// A failed design is skipped, so the table simply lacks that row.
			/// </summary>
			protected override void OnAddFailed(Design design, Exception e)
			{
				// can't do anything
			}

			protected override bool GetMoreItemsToAdd(ref IEnumerable<Design> items, ref object addContext)
			{
				// The whole list is handed over in one batch. The second call returns false, which
				// ends the load loop.
				if (items == null)
				{
					items = m_designs;
					return true;
				}
				return false;
			}

			public override bool TableIsEmpty(LibraryDataTable table)
			{
				// Plan is for tables we return have two rows, one for system
				// designs and one for user designs.  The caller has the
				// option to omit user/system designs, however.  
				const int sentinelRowCount = 2;

				// Two rows or fewer counts as empty. This also holds when a container row was
				// omitted, so a table with one container and one design still reads as empty.
				return table.Rows.Count <= sentinelRowCount;
			}
		}

		internal class HierarchicalTableCreator : DesignDataTableCreator
		{
			private DesignsEnumerator m_rootDesigns;
			/// <summary>
			/// Ignores case, so design names differing only by case share one row.
			/// </summary>
			private Dictionary<string, DataRow> m_designNameMap;

			// The design objects returned from GetDesigns() do not include
			// objects that do not have a parent -- i.e. the base Design object.
			// We use these designs to put in a parent node that contains all
			// orphaned instantiable designs.
			private DataRow m_systemUnclassifiedRow;
			private DataRow m_userUnclassifiedRow;

			private DataRow m_invalidRow;

			public HierarchicalTableCreator(DesignsEnumerator designs, bool includeEmptyContainers) :
				base(designs, includeEmptyContainers ? (Predicate<Design>)IsInstantiableOrOrganizational : IsInstantiableDesign)
			{
				m_rootDesigns = designs.RootDesigns;
				m_designNameMap = new Dictionary<string, DataRow>(StringComparer.OrdinalIgnoreCase);
			}

			private static bool IsInstantiableOrOrganizational(Design design)
			{
				try
				{
					if (design.IsKnownInvalid)
						return true;

					// Kernel failures while classifying exclude the design instead of failing the
					// whole table.
					return IsInstantiableDesign(design) || IsOrganizationalDesign(design);
				}
				catch (KernelException)
				{
					return false;
				}
			}

			private static bool IsOrganizationalDesign(Design design)
			{
				if (design.IsHidden)
					return false;

				// A non-hidden root design is organizational. Otherwise the check recurses through
				// the mixins until it reaches one, so deep mixin chains mean deep recursion.
				if (design.IsRootDesign)
					return true;

				foreach (Design mixin in design.Mixins)
					if (IsOrganizationalDesign(mixin))
						return true;

				return false;
			}

			private DataRow InvalidDesignsRow
			{
				get
				{
					// The row is created on first use, so the Invalid node appears only when an
					// invalid design exists.
					if (m_invalidRow == null)
					{
						m_invalidRow = m_dt.AddNewRow(LibraryNodeType.Design, Resources.DesignName_Invalid);
						m_invalidRow["InitiallyExpanded"] = true;
					}
					return m_invalidRow;
				}
			}

			private DataRow GetUnclassifiedDesignsRow(Design design)
			{
				if (design.IsSystem)
				{
					if (m_systemUnclassifiedRow == null)
					{
						m_systemUnclassifiedRow = m_dt.AddNewRow(LibraryNodeType.Design, Resources.DesignName_Unclassified, Resources.UnclassifiedDesigns);
						// Needs the System container row. If it was turned off, this throws and
						// the design goes to OnAddFailed.
						m_systemUnclassifiedRow[m_dt.ParentIDColumn] = (int)SystemDesignsRow[m_dt.IDColumn];
					}
					return m_systemUnclassifiedRow;
				}

				if (m_userUnclassifiedRow == null)
				{
					m_userUnclassifiedRow = m_dt.AddNewRow(LibraryNodeType.Design, Resources.DesignName_Unclassified, Resources.UnclassifiedDesigns);
					m_userUnclassifiedRow[m_dt.ParentIDColumn] = (int)UserDesignsRow[m_dt.IDColumn];
				}
				return m_userUnclassifiedRow;
			}

			// context not used for this derived class
			protected override DataRow Add(Design design, object addContext)
			{
				DataRow designRow = FindDesignRow(design, false);
				// A design already added, for example as a parent of an earlier design, is not
				// added twice. Null means nothing new was added.
				if (designRow != null)
					return null;

				Design parentDesign = null;
				if (!design.IsKnownInvalid)
					parentDesign = design.GetParentDesign(m_rootDesigns);
				return AddDesign(design, parentDesign);
			}

			private bool IsHiddenDesign(Design design)
			{
				if (design.IsHidden)
					return true;

				Design parentDesign = design.GetParentDesign(m_rootDesigns);
				// A design counts as hidden when it or any ancestor up the parent chain is hidden.
				return (parentDesign != null) && IsHiddenDesign(parentDesign);
			}

			private DataRow AddDesign(Design design, Design parentDesign)
			{
				int parentID = 0;
				if (parentDesign != null)
				{
					if (IsHiddenDesign(parentDesign))
						return null; // Design is hidden

					// Adds the parent first if it has no row yet, so a child can come before its
					// parent in the list.
					var parentDesignRow = FindDesignRow(parentDesign, true);
					parentID = (int)parentDesignRow[m_dt.IDColumn];
				}
				else
				{
					if (design.IsKnownInvalid)
						parentID = (int)InvalidDesignsRow[m_dt.IDColumn];
					else if (! design.IsRootDesign)
						parentID = (int)GetUnclassifiedDesignsRow(design)[m_dt.IDColumn];
					else
					{
						DataRow systemOrUserDesignsRow = (design.IsSystem ? SystemDesignsRow : UserDesignsRow);
						parentID = (int)systemOrUserDesignsRow[m_dt.IDColumn];
					}
				}
				DataRow newRow = m_dt.AddNewRow(LibraryNodeType.Design, design.Name);
				newRow[m_dt.DisplayNameColumn] = design.DisplayName;
				newRow[m_dt.ParentIDColumn] = parentID;
				newRow[DesignColumnName] = design;
				if (design.Description != null)
					newRow[m_dt.DescriptionColumn] = design.Description;
				newRow[m_dt.IsHiddenColumn] = design.IsHidden;

				// Dictionary.Add throws on a repeated name. Add checks this map first to prevent
				// that.
				m_designNameMap.Add(design.Name, newRow);

				return newRow;
			}

			private DataRow FindDesignRow(Design design, bool addIfNotFound)
			{
				if (m_designNameMap.ContainsKey(design.Name))
					return m_designNameMap[design.Name];

				if (addIfNotFound)
					return Add(design, null);

				return null;
			}
		}

		private class FlatTableCreator : DesignDataTableCreator
		{
			public FlatTableCreator(DesignsEnumerator designs)
				: base(designs)
			{
			}

			// context not used for this derived class
			protected override DataRow Add(Design design, object addContext)
			{
				// The matching container row must exist. If it was turned off, the indexer throws
				// and the design is reported through OnAddFailed.
				DataRow parentRow = (design.IsSystem ? SystemDesignsRow : UserDesignsRow);
				int parentID = (int)parentRow[m_dt.IDColumn];

				DataRow newRow = m_dt.AddNewRow(LibraryNodeType.Design, design.Name);
				newRow[m_dt.DisplayNameColumn] = design.DisplayName;
				newRow[m_dt.ParentIDColumn] = parentID;
				newRow[DesignColumnName] = design;
				if (design.Description != null)
					newRow[m_dt.DescriptionColumn] = design.Description;
				newRow[m_dt.IsHiddenColumn] = design.IsHidden;
				return newRow;
			}
		}
	}
}
