using System;

namespace office
{
	/// <summary>
	/// Base of the Word helpers: each inserts its part's data at a location of the output document
	/// and returns the range that the next insert goes on from. The report processor that hands them
	/// the document is not in this library's source.
	/// </summary>
	abstract class CWordInsertHelper : IDisposable
	{
		Autodesk.Intent.Office9.Interop.Word._Document m_outputDoc;

		protected CWordInsertHelper()
		{
		}

		public Autodesk.Intent.Office9.Interop.Word._Document OutputDoc
		{
			get { return m_outputDoc; }
			set { m_outputDoc = value; }
		}

		protected abstract Autodesk.Intent.Office9.Interop.Word.Range PerformInsertData(Autodesk.Intent.Office9.Interop.Word.Range loc);

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool b)
		{
		}
	}
}
