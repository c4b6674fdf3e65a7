using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Autodesk.Intent.Kernel;

//////////////////////////////////////////////////////////////////
// Reading the source files of a folder for the table builders:
//////////////////////////////////////////////////////////////////
unsafe abstract internal partial class TableBuilder
{
    static string V3_HEADER = "'! Intent Language(tm) 3.0";

    // Makes the file current and notes whether its first line is the V3 header; a file that
    // cannot be read is skipped.
    protected bool PreprocessFile(FileInfo file)
    {
        m_currentFile = file;
        try
        {
            using (StreamReader reader = file.OpenText())
            {
                string header = reader.ReadLine();
                m_fileIsV3 = header != null && header.TrimStart().StartsWith(V3_HEADER, StringComparison.OrdinalIgnoreCase);
            }
        }
        catch (IOException)
        {
            return false;
        }
        return true;
    }

    // Matches the builder's pattern against each line of the current file; annotation lines
    // continued with " _" are joined to the line after them. Scanning stops when a match says the
    // file is not kept.
    protected void ProcessFile(FileInfo file)
    {
        string pending = null;
        foreach (string rawLine in File.ReadAllLines(file.FullName))
        {
            string line = rawLine.Trim();
            if (pending != null)
                line = pending + " " + line;
            pending = null;

            Match match = m_regex.Match(line);
            if (match.Success)
            {
                if (!this.OnRegexMatch(match))
                    return;
            }
            else if (line.StartsWith("<") && line.EndsWith("_"))
            {
                pending = line.Substring(0, line.Length - 1).TrimEnd();
            }
        }
    }
}

/// <summary>
/// Parses an annotation block such as %%Category("Frame"), %%Icon("frame.ico") into a map from
/// the annotation's name token to its text.
/// </summary>
internal class AnnotationParser
{
    private static readonly Regex s_entry = new Regex(@"(?<name>[^\s,(<>]+)\s*\(\s*""(?<value>(""""|[^""])*)""\s*\)");
    private readonly string m_annotations;

    public AnnotationParser(string annotations)
    {
        m_annotations = annotations;
    }

    public void FillMap(IDictionary<uint, string> map)
    {
        foreach (Match match in s_entry.Matches(m_annotations))
        {
            TokenID name = new TokenID(match.Groups["name"].Value);
            map[(uint)(int)name] = match.Groups["value"].Value.Replace("\"\"", "\"");
        }
    }
}
