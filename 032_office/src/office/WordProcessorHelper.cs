/*
 * Insert one kind of content at a given Word range: a break, a macro run, a picture, a table or
 * text. Each helper overrides PerformInsertData, which takes the target range and returns a range.
 * Failures from the Word calls are rethrown as WordProcessorException with the original message in
 * its text. The table helper also holds native table data, which it frees when disposed with true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Intent.Configuration;
using System.Security.Permissions;
using Autodesk.Intent.Kernel;

namespace office
{
	/// <summary>
	/// Carries only a message; the inner exception is not attached, so its stack trace is lost.
	/// </summary>
	class WordProcessorException : Exception {
		public WordProcessorException(string message) : base(message) { }
	}

	class CWordBreakInsertHelper : CWordInsertHelper
	{
		uint m_breakType;

		public CWordBreakInsertHelper() : base()
		{
		}

		protected override Autodesk.Intent.Office9.Interop.Word.Range PerformInsertData(Autodesk.Intent.Office9.Interop.Word.Range loc)
		{
			Exception exception = null;
			string s = null;

			// The mapping runs outside the try, so an exception from it reaches the caller
			// unwrapped.
			Autodesk.Intent.Office9.Interop.Word.WdBreakType breakType = WordUtil.GetWordBreakType(m_breakType);

			try
			{
				loc.InsertBreak(breakType);
			}
			catch (Exception ex)
			{
				exception = ex;
				// The message shows the stored numeric code, not the Word break type it maps to.
				s = String.Format("Inserting the break '{0}' in the Word document failed: {1}",m_breakType.ToString(), exception.Message);
                throw new WordProcessorException(s);
			}

			return loc;
		}
	}

	class WordReportInfo : ReportInfo
	{
		CWordParameters m_parameters;

		public WordReportInfo()
		{
		}

		public CWordParameters Parameters
		{
			get { return m_parameters; }
			set { m_parameters = value; }
		}
	}

	class CWordMacroRunnerHelper : CWordInsertHelper
	{
		public CWordMacroRunnerHelper() : base()
		{
		}

	    protected override Autodesk.Intent.Office9.Interop.Word.Range PerformInsertData(Autodesk.Intent.Office9.Interop.Word.Range loc)
		{
			Exception exception = null;
			string s = null;
            Autodesk.Intent.Office9.Interop.Word._Application application = null;
			
			try
			{
				// Selecting the range first puts Word's selection there, so a macro that acts on
				// the selection works at this spot.
				loc.Select();

				application = OutputDoc.Application;

			    // Exactly 30 arguments, indexes 0 to 29, are always passed, so m_macroArgs must
			    // hold at least 30 entries. A shorter list throws here, and the catch rewraps that
			    // error.
			    application.Run(m_macroName, m_macroArgs[0], m_macroArgs[1], m_macroArgs[2], m_macroArgs[3], m_macroArgs[4], m_macroArgs[5],
			                    m_macroArgs[6], m_macroArgs[7], m_macroArgs[8], m_macroArgs[9], m_macroArgs[10], m_macroArgs[11], m_macroArgs[12],
			                    m_macroArgs[13], m_macroArgs[14], m_macroArgs[15], m_macroArgs[16], m_macroArgs[17], m_macroArgs[18], m_macroArgs[19],
			                    m_macroArgs[20], m_macroArgs[21], m_macroArgs[22], m_macroArgs[23], m_macroArgs[24], m_macroArgs[25], m_macroArgs[26],
			                    m_macroArgs[27], m_macroArgs[28], m_macroArgs[29]);
			}
			catch (Exception ex)
			{
				exception = ex;
				s = String.Format("The macro '{0}' failed to run: {1}", m_macroName, exception.Message);
				throw new WordProcessorException(s);
			}

			// The input range is returned unchanged, whatever the macro added.
			return loc;
		}

		string							m_macroName;
		System.Collections.Generic.List<object> m_macroArgs;
	}

	class CWordPictureInsertHelper : CWordInsertHelper
	{
		public CWordPictureInsertHelper() : base()
		{
		}

		protected override Autodesk.Intent.Office9.Interop.Word.Range PerformInsertData(Autodesk.Intent.Office9.Interop.Word.Range locRange)
		{
			Autodesk.Intent.Office9.Interop.Word.InlineShape locPicture;

			System.ValueType varLnkToFile = null;
			System.ValueType varSaveWithDoc = null;
			Exception exception = null;
			string s = null;

			// Both flags are true, so the picture is linked to its file and also saved in the
			// document.
			varLnkToFile = true;
			varSaveWithDoc = true;

			locRange.Select();

			locPicture = null;

		    try
		    {
		        locPicture = OutputDoc.InlineShapes.AddPicture(m_pictureFile,
		                                                                   varLnkToFile,
		                                                                   varSaveWithDoc,
		                                                                   locRange);
		    }
		    catch (Exception ex)
		    {
		        exception = ex;
                s = String.Format("Inserting the picture '{0}' in the Word document failed: {1}", m_pictureFile, exception.Message);
                throw new WordProcessorException(s);
		    }

		    // The picture's own range is returned, not the range it was inserted at.
		    return locPicture.Range;
		}
		string							m_pictureFile;
	}

	class CWordTableInsertHelper : CWordInsertHelper
	{
		/// <summary>
		/// Native list holding one list of values per table row; DeleteTableData frees it.
		/// </summary>
		unsafe DList*					m_tableData;
		System.Collections.Generic.List<double> m_columnWidths;

		unsafe void										DeleteTableData()
		{
			if (m_tableData != null)
			{
				Module1.dfk_listFree(m_tableData);
			}
			m_columnWidths = null;
		}

		string							m_textStyle;
		string							m_tableStyle;

		public CWordTableInsertHelper() : base()
		{
		}

		/// <summary>
		/// Adds a table with a row for each list of the table data and as many columns as its longest
		/// row, writes each value's text into its cell, then gives the styles and column widths that
		/// are set. Returns the table's range, so the next insert goes on after the table.
		/// </summary>
		protected override unsafe Autodesk.Intent.Office9.Interop.Word.Range PerformInsertData(Autodesk.Intent.Office9.Interop.Word.Range loc)
		{
			// Rows may differ in length, and the widest one sets the column count. Rows of 2, 3
			// and 1 values give a 3 by 3 table, and the last row fills only cell (3,1).
			object[] rows = AssemblyFunc.CreateArgumentList(m_tableData);
			int columns = 0;
			foreach (object[] row in rows)
				columns = Math.Max(columns, row.Length);

			try
			{
				Autodesk.Intent.Office9.Interop.Word.Table table = OutputDoc.Tables.Add(loc, rows.Length, columns);
				for (int i = 0; i < rows.Length; i++)
				{
					object[] row = (object[])rows[i];
					for (int j = 0; j < row.Length; j++)
						table.Cell(i + 1, j + 1).Range.Text = Convert.ToString(row[j]);
				}
				// The text style goes on the whole table range before the table style is set.
				if (!String.IsNullOrEmpty(m_textStyle))
					table.Range.Style = m_textStyle;
				if (!String.IsNullOrEmpty(m_tableStyle))
					table.Style = m_tableStyle;
				// Widths go only to indexes both lists share. With 5 widths and 3 columns, only
				// the first three are used. With 2 widths, column 3 keeps Word's width.
				for (int j = 0; m_columnWidths != null && j < m_columnWidths.Count && j < columns; j++)
					table.Columns.Item(j + 1).Width = (float)m_columnWidths[j];
				return table.Range;
			}
			catch (Exception ex)
			{
				throw new WordProcessorException(String.Format("Inserting the table in the Word document failed: {0}", ex.Message));
			}
		}

		protected override void Dispose(bool b)
		{
			if (b)
			{
				// The finally makes the base dispose run even if freeing the native data throws.
				// With false, only the base dispose runs.
				try
				{
					DeleteTableData();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
			{
				base.Dispose(false);
			}
		}
	}

	class CWordTextInsertHelper : CWordInsertHelper
	{
		string m_text;
		string m_textStyle;
		List<string> m_paragraphs;

		public CWordTextInsertHelper() : base()
		{
		}

		/// <summary>
		/// Puts the paragraphs, or the text when there are none, in place of the location's text, in
		/// the text style when one is set. The range then holds the new text.
		/// </summary>
		protected override Autodesk.Intent.Office9.Interop.Word.Range PerformInsertData(Autodesk.Intent.Office9.Interop.Word.Range loc)
		{
			try
			{
				// Paragraphs win over m_text when the list is set. They are joined with Word's
				// paragraph mark "\r", so ["A","B"] becomes two paragraphs. An empty list clears
				// the range's text.
				loc.Text = m_paragraphs != null ? String.Join("\r", m_paragraphs.ToArray()) : m_text;
				if (!String.IsNullOrEmpty(m_textStyle))
					loc.Style = m_textStyle;
			}
			catch (Exception ex)
			{
				throw new WordProcessorException(String.Format("Inserting the text in the Word document failed: {0}", ex.Message));
			}
			return loc;
		}
	}
}
