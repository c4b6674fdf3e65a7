/*
 * Builds a LibraryDataTable in fixed steps that subclasses shape through hooks. The constructor
 * creates the table and calls OnAfterCreateTable. CreateTable then runs OnBeforeLoadData, adds
 * each item from the batches GetMoreItemsToAdd hands out until it returns false, and runs
 * OnAfterLoadData, with the table in load mode throughout.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace Autodesk.Intent
{
	internal abstract class LibraryDataTableCreator<T>
		: ILibraryDataTableCreator, IDisposable
	{
		protected LibraryDataTable m_dt;

		protected LibraryDataTableCreator()
		{
			m_dt = new LibraryDataTable(this);
			// This runs before any subclass constructor body, so overrides may use m_dt but not
			// fields set in their own constructors.
			OnAfterCreateTable();
		}

		protected abstract bool GetMoreItemsToAdd(ref IEnumerable<T> items, ref object addContext);
		protected abstract DataRow Add(T item, object addContext);

		protected virtual void OnAfterCreateTable()
		{
		}

		protected virtual void OnBeforeLoadData()
		{
		}

		protected virtual void OnAfterLoadData()
		{
		}

		protected virtual void OnAddFailed(T item, Exception e)
		{
		}

		public LibraryDataTable CreateTable()
		{
			m_dt.BeginLoadData();
			try
			{
				OnBeforeLoadData();

				IEnumerable<T> bunchOfItems = null;

				object addContext = null;
				while (GetMoreItemsToAdd(ref bunchOfItems, ref addContext))
				{
					foreach (T item in bunchOfItems)
					{
						try
						{
							Add(item, addContext);
						}
						catch (Exception e)
						{
							// A failing item goes to OnAddFailed and the loop carries on with the
							// next item.
							OnAddFailed(item, e);
						}
					}
				}

				OnAfterLoadData();
			}
			finally
			{
				m_dt.EndLoadData();
			}

			return m_dt;
		}

		public virtual bool TableIsEmpty(LibraryDataTable table)
		{
			return table.Rows.Count == 0;
		}

		public void Dispose()
		{
			if (m_dt != null)
			{
				m_dt.Dispose();
				m_dt = null;
				GC.SuppressFinalize(this);
			}
		}
	}
}
