using System;
using System.Diagnostics;

/// <summary>
/// Times a call of a rule function of the library; the time goes to the trace when the call ends.
/// </summary>
unsafe class IvFuncTimer : IDisposable
{
	private readonly string m_name;
	private readonly Stopwatch m_watch = Stopwatch.StartNew();

	public IvFuncTimer(string name, void* p, ArgList* args, Value* rv, void* reserved)
	{
		m_name = name;
	}

	public void Dispose()
	{
		Trace.WriteLine(string.Format("{0}: {1} ms", m_name, m_watch.ElapsedMilliseconds));
	}
}

/// <summary>
/// Splits a full file name into its parts.
/// </summary>
class CFileNameSplitter : IDisposable
{
	private readonly string m_fileName;

	public CFileNameSplitter(string fileName)
	{
		m_fileName = fileName;
	}

	/// <summary>The name, without folder and extension.</summary>
	public string GetName()
	{
		return System.IO.Path.GetFileNameWithoutExtension(m_fileName);
	}

	public void Dispose()
	{
	}
}

/// <summary>
/// Puts a drawing sketch in edit for its scope, when it can be edited, and takes it out of edit
/// again at the end.
/// </summary>
class SketchEditHelper : IDisposable
{
	private readonly Inventor.DrawingSketch m_sketch;
	private readonly bool m_inEdit;

	public SketchEditHelper(Inventor.Sketch sketch)
	{
		m_sketch = sketch as Inventor.DrawingSketch;
		if (m_sketch != null)
		{
			m_sketch.Edit();
			m_inEdit = true;
		}
	}

	public bool InEditState()
	{
		return m_inEdit;
	}

	public void Dispose()
	{
		if (m_inEdit)
			m_sketch.ExitEdit();
	}
}

/// <summary>
/// A parameter of a part: its name and value.
/// </summary>
class CPartParameter
{
	private readonly string m_name;
	private readonly object m_value;

	public CPartParameter(string name, object value)
	{
		m_name = name;
		m_value = value;
	}

	public string GetName()
	{
		return m_name;
	}

	public object GetValue()
	{
		return m_value;
	}

	public string PrintInfo(int indent)
	{
		return new string(' ', indent) + "    " + m_name + " = " + m_value + "\n";
	}
}

internal static partial class CUtils
{
	/// <summary>The GUID as upper-case text, in braces when asked.</summary>
	public static string GetGUIDString(Guid guid, bool braces)
	{
		return guid.ToString(braces ? "B" : "D").ToUpperInvariant();
	}
}

namespace Inventor
{
	internal static partial class AssemblyUtils
	{
		public static DesignViewRepresentation GetActiveDesignViewRep(AssemblyDocument doc)
		{
			return doc.ComponentDefinition.RepresentationsManager.ActiveDesignViewRepresentation;
		}
	}
}
