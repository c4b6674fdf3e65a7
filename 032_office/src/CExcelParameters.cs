/*
 * Holds the settings for one Excel processing run: template and output locations as FileInfo
 * objects, overwrite and open-on-completion flags, and a save format chosen by name.
 */
using System;
using System.IO;
using Autodesk.Intent.Office9.Interop.Excel;

class CExcelParameters
{
	public CExcelParameters()
	{
	}

	public void SetTemplateFile(string templateDir, string templateFile)
	{
		string templatePath = null;
		// A null or empty file name leaves any earlier template untouched, so TemplateFilePath
		// returns that earlier path or an empty string.
		if (!String.IsNullOrEmpty(templateFile))
		{
			templatePath = Path.Combine(templateDir, templateFile);
			m_templateFileInfo = new FileInfo(templatePath);
		}
	}

	public void SetTemplateDocument(string templateDocument)
	{
		m_templateFileInfo = new FileInfo(templateDocument);
	}

	///<summary>Set up the path for the output file.</summary>
	public void SetOutputFile(string outputDir, string outputFile)
	{
		string outputPath = null;

		// Path.Combine returns outputFile alone when it is an absolute path.
		outputPath = Path.Combine(outputDir, outputFile);

		m_outputFileInfo = new FileInfo(outputPath);

	}

	public void SetOutputDocument(string outputDocument)
	{
		m_outputFileInfo = new FileInfo(outputDocument);
	}

	public string TemplateFilePath
	{
		get
		{
			string templatePath;

            if (m_templateFileInfo != null)
			    templatePath = m_templateFileInfo.FullName;
            else
                templatePath = string.Empty;

			return templatePath;
		}
	}

	public string OutputFilePath
	{
		get
		{
			// SetOutputFile or SetOutputDocument must have run first, since m_outputFileInfo has
			// no default.
			return m_outputFileInfo.FullName;
		}
	}

	public bool OkToOverwrite
	{
		get
		{
			return m_okToOverwrite;
		}
		set
		{
			m_okToOverwrite = value;
		}
	}

	public bool OpenOnCompletion
	{
		get
		{
			return m_openOnCompletion;
		}
		set
		{
			m_openOnCompletion = value;
		}
	}

	/// <summary>
	/// Names are matched exactly and case-sensitively; any unmatched name, null included, falls
	/// back to xlWorkbookNormal.
	/// </summary>
	public void SetOutputFormat(string formatString)
	{
		// convert the string to XlFileFormat


		if (formatString == "Excel")
			m_saveFormat = XlFileFormat.xlWorkbookNormal;
		if (formatString == "Excel 2007")
			m_saveFormat = (XlFileFormat)(51);
		else if (formatString == "HTML")
			m_saveFormat = (XlFileFormat)(44);
		else if (formatString == "Template")
			m_saveFormat = (XlFileFormat)17;
		else if (formatString == "Template 2007")
			m_saveFormat = (XlFileFormat)54;
		else if (formatString == "Text")
			m_saveFormat = XlFileFormat.xlCurrentPlatformText;
		else if (formatString == "DosText")
			m_saveFormat = (XlFileFormat)21;
		else if (formatString == "WindowsText")
			m_saveFormat = (XlFileFormat)20;
		else if (formatString == "CSV")
			m_saveFormat = (XlFileFormat)6;
		else if (formatString == "DosCSV")
			m_saveFormat = (XlFileFormat)24;
		else if (formatString == "WindowsCSV")
			m_saveFormat = (XlFileFormat)23;
		else if (formatString == "Unicode")
			m_saveFormat = XlFileFormat.xlUnicodeText;
		else
			m_saveFormat = XlFileFormat.xlWorkbookNormal;

	}

	private FileInfo m_templateFileInfo;
    private FileInfo m_outputFileInfo;
	private XlFileFormat m_saveFormat;
	private bool m_okToOverwrite;
	private bool m_openOnCompletion;
}
