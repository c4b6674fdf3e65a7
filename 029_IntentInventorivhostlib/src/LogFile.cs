using System;
using System.IO;
using System.Runtime.Remoting.Messaging;

namespace Intent.Inventor.ivhostlib
{
	/// <summary>
	/// Traces the calls of the file instance manager's methods: before each call and after it.
	/// </summary>
	public interface ILogProcessor
	{
		void PreProcess(IMethodCallMessage msg);

		void PostProcess(IMethodCallMessage callMsg, IMethodReturnMessage retMsg);
	}

	/// <summary>
	/// How much of each call of the file instance manager the trace writes.
	/// </summary>
	public static class FIMParameters
	{
		public enum LogLevelDepth
		{
			NamesOnly,
			IncludeArguments
		}

		public static LogLevelDepth LogLevel { get; set; }
	}

	/// <summary>
	/// The trace file of the file instance manager; it is written while a file name is set.
	/// </summary>
	public static class LogFile
	{
		public static string FileName { get; set; }

		public static bool Enabled
		{
			get { return !string.IsNullOrEmpty(FileName); }
		}

		public static void WriteLine(string line)
		{
			if (Enabled)
			{
				File.AppendAllText(FileName, line + Environment.NewLine);
			}
		}
	}
}
