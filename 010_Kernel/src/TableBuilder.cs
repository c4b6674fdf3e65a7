/*
 * Fills an LM_table from every compiled and source file in one directory, with subclasses choosing
 * the declaration pattern and turning matches into entries. BuildTable clears the table, then
 * reads .ikb files through collectBinary and hands .iks and .dfa files to PreprocessFile and
 * ProcessFile. Because .ikb files are read first, a name found in both a compiled and a source
 * file keeps the compiled file's path.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Autodesk.Intent.Kernel;

[Serializable]
class TableBuilderException : System.Exception
{
    /// <summary>
    /// Holds the nonzero code returned by collectBinary.
    /// </summary>
    public int ErrorCode;
    public string Message;

    public TableBuilderException(int errorCode)
    {
        ErrorCode = errorCode;
    }
}

//////////////////////////////////////////////////////////////////
// Abstract base class the Define table and the Defun table
//   builders:
//////////////////////////////////////////////////////////////////
unsafe abstract internal partial class TableBuilder
{
    static string BINARY_EXTENSION = ".ikb";
    static string SOURCE_EXTENSION = ".iks";
    static string OLD_SOURCE_EXTENSION = ".dfa";
    static string ALL_EXTENSIONS = BINARY_EXTENSION + "|" + SOURCE_EXTENSION + "|" + OLD_SOURCE_EXTENSION;

    protected bool m_debugOutput;
    protected bool m_isV3;
    protected bool m_fileIsV3;
    protected DirectoryInfo m_directory;
    protected LM_table m_table;
    protected FileInfo m_currentFile;
    protected Regex m_regex;
    private uint DFB_Filter;


    // -----------------------------------------------

    unsafe protected TableBuilder(char* dir,
                                  LM_table table,
                                  bool isV3,
                                  uint filter)
    {
        m_isV3 = isV3;
        m_table = table;
        DFB_Filter = filter;
        m_directory = new DirectoryInfo(new string(dir));
        // This runs a subclass override before the subclass constructor body, so m_isV3 must
        // already be set here; the shown overrides read only m_isV3 and static fields.
        SetupRegex();
    }

    public void BuildTable()
    {
        m_table.Clear();

        // Return if the given dir does not exist:
        if (!m_directory.Exists)
            return;

        FileInfo[] files = null;
        string ext = null;
        int i, j;

        char[] sep = { '|' };
        string[] extensions = ALL_EXTENSIONS.Split(sep);
        for (j = 0; j < extensions.Length; ++j)
        {
            ext = extensions[j];
            string searchString = string.Concat("*", ext);
            // A pattern like "*.ikb" can also return files whose longer extensions begin the same
            // way, and the exact check below drops them.
            files = m_directory.GetFiles(searchString);

            // Open each file that was found:
            for (i = 0; i < files.Length; ++i)
            {
                FileInfo file = files[i];
                if (!ext.Equals(file.Extension, StringComparison.OrdinalIgnoreCase))
                    continue;

                if (isBinaryFile(file))
                {
                    int errCode = m_table.collectBinary(file.FullName, DFB_Filter);
                    // Any read failure aborts the whole build and leaves the table partly filled.
                    if (errCode != 0)
                        throw new TableBuilderException(errCode);
                }
                else
                {
                    bool shouldPreserveFile = this.PreprocessFile(file);
                    // A false result skips the file without scanning its declarations.
                    if (shouldPreserveFile == false)
                    {
                        continue;
                    }
                    this.ProcessFile(file);
                }
            }
        }
    }

    // -----------------------------------------------

    protected static bool isBinaryFile(FileInfo a)
    {
        return string.Equals(a.Extension, BINARY_EXTENSION, StringComparison.OrdinalIgnoreCase);
    }

    virtual protected void SetupRegex() { /*do nothing*/ }

    abstract protected bool OnRegexMatch(Match match);


    protected static void ProcessAnnotations(LM_table_entry tableEntry, string annotations)
    {
        AnnotationParser parser = new AnnotationParser(annotations);
        parser.FillMap(tableEntry.annotations());
    }
}
