/*
 * Holds a title, a message and an ordered list of evaluation stack items, which are appended one
 * at a time through AddStackItem.
 */
using System.Collections.Generic;

namespace Autodesk.Intent
{
	public class ErrorDetail
	{
		private string _title;
		public string Title
		{
			get
			{
				return _title;
			}
			set
			{
				_title = value;
			}
		}

		private string _message;
		public string Message
		{
			get
			{
				return _message;
			}
			set
			{
				_message = value;
			}
		}

		private List<EvaluationStackItem> _evalStack = new List<EvaluationStackItem>();
		/// <summary>
		/// Each read builds a new array, so changing it leaves the stored list untouched.
		/// </summary>
		public EvaluationStackItem[] EvaluationStack { get { return _evalStack.ToArray(); } }

		public void AddStackItem(EvaluationStackItem item)
		{
			_evalStack.Add(item);
		}

		public void WriteStack()
		{
			foreach (EvaluationStackItem item in _evalStack)
			{
			}
		}
	}
}
