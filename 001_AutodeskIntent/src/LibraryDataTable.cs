using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;


namespace Autodesk.Intent
{
   /// <summary>
   /// A DataTable for populating the data set used by the Libraries GridView.
   /// </summary>
   public sealed class LibraryDataTable : DataTable
   {
      /// <summary>
      /// Name of the primary key column
      /// </summary>
      public const string IDColumnName = "ID";

      /// <summary>
      /// Name of the Parent ID column
      /// </summary>
      public const string ParentIDColumnName = "ParentID";

      /// <summary>
      /// Name of the Node Type column
      /// </summary>
      public const string NodeTypeColumnName = "NodeType";

      /// <summary>
      /// Name of the Name column
      /// </summary>
      public const string NameColumnName = "Name";

      /// <summary>
      /// Name of the Display Name column
      /// </summary>
      public const string DisplayNameColumnName = "DisplayName";

      /// <summary>
      /// Name of the Description column
      /// </summary>
      public const string DescriptionColumnName = "Description";

      /// <summary>
      /// Name of the Icon column
      /// </summary>
      public const string IconColumnName = "Icon";

      /// <summary>
      /// Name of the Is Hidden column
      /// </summary>
      public const string IsHiddenColumnName = "IsHidden";

      /// <summary>
      ///  Name of the Sort index column
      /// </summary>
      public const string SortIndexColumnName = "SortIndex";

      /// <summary>
      ///  Name of the Expanded column
      /// </summary>
      public const string InitiallyExpandedColumnName = "InitiallyExpanded";


      private readonly ILibraryDataTableCreator m_creator;

      private DataColumn m_idColumn;
      private DataColumn m_parentIdColumn;
      private DataColumn m_nameColumn;
      private DataColumn m_displayNameColumn;
      private DataColumn m_descriptionColumn;
      private DataColumn m_nodeTypeColumn;
      private DataColumn m_iconColumn;
      private DataColumn m_isHiddenColumn;

      /// <summary>
      /// The NodeID Column
      /// </summary>
      public DataColumn IDColumn
      {
         get { return m_idColumn; }
      }

      /// <summary>
      /// The ParentID Column
      /// </summary>
      public DataColumn ParentIDColumn
      {
         get { return m_parentIdColumn; }
      }

      /// <summary>
      /// The DisplayName Column
      /// </summary>
      public DataColumn DisplayNameColumn
      {
         get { return m_displayNameColumn; }
      }

      /// <summary>
      /// The Description Column
      /// </summary>
      public DataColumn DescriptionColumn
      {
         get { return m_descriptionColumn; }
      }

      /// <summary>
      /// The Icon Column
      /// </summary>
      public DataColumn IconColumn
      {
         get { return m_iconColumn; }
      }

      /// <summary>
      /// The IsHidden Column
      /// </summary>
      public DataColumn IsHiddenColumn
      {
         get { return m_isHiddenColumn; }
      }

      /// <summary>
      /// Creates tree of the specified type.
      /// </summary>
      /// <param name="creator">
      /// Specifies the callback interface for checking if the tree is empty. </param>
      public LibraryDataTable(ILibraryDataTableCreator creator)
      {
         // The creator decides what counts as empty, since the table itself only holds rows.
         m_creator = creator;
         CreateColumns();
      }

      private void CreateColumns()
      {
         m_idColumn = Columns.Add(IDColumnName, typeof(int));
         // IDs start at 1 and increase per added row, so 0 or DBNull in ParentID can never match a
         // real row.
         m_idColumn.AutoIncrement = true;
         m_idColumn.AutoIncrementSeed = 1;

         m_parentIdColumn = Columns.Add(ParentIDColumnName, typeof(int));
         m_nodeTypeColumn = Columns.Add(NodeTypeColumnName, typeof(LibraryNodeType));
         // Name, display name and description columns default to string type.
         m_nameColumn = Columns.Add(NameColumnName);
         m_displayNameColumn = Columns.Add(DisplayNameColumnName);
         m_descriptionColumn = Columns.Add(DescriptionColumnName);
         m_iconColumn = Columns.Add(IconColumnName, typeof(System.Drawing.Icon));
         m_isHiddenColumn = Columns.Add(IsHiddenColumnName, typeof(bool));
      }

      /// <summary>
      /// Whether the table is empty or not.
      /// </summary>
      /// <returns>Whether the table is empty or not.</returns>
      public bool IsEmpty
      {
         get { return m_creator.TableIsEmpty(this); }
      }

      /// <summary>
      /// Utility function for adding a new row.
      /// </summary>
      /// <param name="nodeType">Node type</param>
      /// <param name="name">Node name</param>
      /// <returns>The new tree node</returns>
      public DataRow AddNewRow(LibraryNodeType nodeType, string name)
      {
         return AddNewRow(nodeType, name, null);
      }

      /// <summary>
      /// Utility function for adding a new row.
      /// </summary>
      /// <param name="nodeType">Node type</param>
      /// <param name="name">Node name</param>
      /// <param name="icon">The icon</param>
      /// <returns>The new tree node</returns>
      public DataRow AddNewRow(LibraryNodeType nodeType, string name, Icon icon)
      {
         DataRow row = NewRow();
         row[m_nodeTypeColumn] = nodeType;
         row[m_nameColumn] = name;
         // The display name starts equal to the name and the description starts empty rather than
         // DBNull.
         row[m_displayNameColumn] = name;
         row[m_descriptionColumn] = string.Empty;

         if (icon != null)
         {
            row[m_iconColumn] = icon;
         }
         // ParentID is not set here; callers assign it after the row is added and has received its
         // generated ID.
         Rows.Add(row);

         return row;
      }

      /// <summary>
      /// Get all the child rows for a given parent row.
      /// </summary>
      /// <param name="parentRow">The parent row.</param>
      public IEnumerable<DataRow> GetChildRows(DataRow parentRow)
      {
         // The filter is built from the ID, for example "ParentID = 5"; a row whose ID is DBNull
         // gives an invalid filter expression.
         string parentFilter = string.Format("ParentID = {0}", parentRow[IDColumn]);
         return Select(parentFilter);
      }
   }
}
