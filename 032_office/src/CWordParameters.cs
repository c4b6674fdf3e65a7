/*
 * Holds the settings for producing a Word document: template path, output path, save format and
 * two flags. Each path is set either from a directory and a file name joined with Path.Combine or
 * from one full path, and is read back as an absolute path through FileInfo.FullName. The save
 * format is picked from a name string, with unknown names falling back to wdFormatDocument.
 */
using System.IO;

using Wd = Autodesk.Intent.Office9.Interop.Word;

class CWordParameters {

    ////////////////////////////////////////
    //
    // Data

    FileInfo m_templateFileInfo;
    /// <summary>
    /// Both FileInfo fields stay null until a setter runs; reading the matching path property
    /// before that throws NullReferenceException.
    /// </summary>
    FileInfo m_outputFileInfo;

    /// <summary>
    /// Until SetOutputFormat is called this holds the enum's default value.
    /// </summary>
    Wd.WdSaveFormat m_saveFormat;

    bool m_okToOverwrite;
    bool m_openOnCompletion;

    ////////////////////////////////////////
    //
    // Lifecycle

    public CWordParameters () {
    }

    ////////////////////////////////////////
    //
    // Public methods

    public void SetTemplateFile (string templateDir,
                                 string templateFile) {
        string templateFilePath;

        // If templateFile is itself a rooted path, Path.Combine returns it and templateDir is
        // ignored.
        templateFilePath = Path.Combine (templateDir, templateFile);
        m_templateFileInfo = new FileInfo (templateFilePath);
    }

    public void SetTemplateDocument (string templateDocument) {
        // FileInfo does not need the file to exist; a relative path is resolved against the
        // process's current directory when the FileInfo is created.
        m_templateFileInfo = new FileInfo (templateDocument);
    }

    public string TemplateFilePath {
        get {
            string templateFilePath =
                m_templateFileInfo.FullName;
            return templateFilePath;
        }
    }

    public void SetOutputFile (string outputDir,
                                 string outputFile) {
        string outputFilePath;

        outputFilePath = Path.Combine (outputDir, outputFile);
        m_outputFileInfo = new FileInfo (outputFilePath);
    }

    public void SetOutputDocument (string outputDocument) {
        m_outputFileInfo = new FileInfo (outputDocument);
    }

    public string OutputFilePath {
        get {
            string outputFilePath =
                m_outputFileInfo.FullName;
            return outputFilePath;
        }
    }

    public bool OkToOverwrite {
        get {
            return m_okToOverwrite;
        }
        set {
            m_okToOverwrite = value;
        }
    }

    public bool OpenOnCompletion {
        get {
            bool result =
                m_openOnCompletion;
            return result;
        }
        set {
            m_openOnCompletion = value;
        }
    }

    public void SetOutputFormat (string formatString) {

        // Matching is exact and case-sensitive, so "word" or "HTML " fall through to the default.
        switch (formatString) {

        case "Word":
            m_saveFormat = Wd.WdSaveFormat.wdFormatDocument;
            break;

        // The 2007 names pick the XML-based formats (.docx and .dotx); the plain names pick the
        // older binary ones.
        case "Word 2007":
            m_saveFormat = Wd.WdSaveFormat.wdFormatXMLDocument;
            break;

        case "DosText":
            m_saveFormat = Wd.WdSaveFormat.wdFormatDOSText;
            break;

        case "DosTextLineBreaks":
            m_saveFormat = Wd.WdSaveFormat.wdFormatDOSTextLineBreaks;
            break;

        case "EncodedText":
            m_saveFormat = Wd.WdSaveFormat.wdFormatEncodedText;
            break;

        case "HTML":
            m_saveFormat = Wd.WdSaveFormat.wdFormatHTML;
            break;

        case "RTF":
            m_saveFormat = Wd.WdSaveFormat.wdFormatRTF;
            break;

        case "Template":
            m_saveFormat = Wd.WdSaveFormat.wdFormatTemplate;
            break;

        case "Template 2007":
            m_saveFormat = Wd.WdSaveFormat.wdFormatXMLTemplate;
            break;

        case "Text":
            m_saveFormat = Wd.WdSaveFormat.wdFormatText;
            break;

        case "TextLineBreaks":
            m_saveFormat = Wd.WdSaveFormat.wdFormatTextLineBreaks;
            break;

        case "Unicode":
            m_saveFormat = Wd.WdSaveFormat.wdFormatUnicodeText;
            break;

        // Unknown or null names give the same result as "Word".
        default:
            m_saveFormat = Wd.WdSaveFormat.wdFormatDocument;
            break;
        }
    }
}
