/*
 * Converts Intent source files (.iks, .ikp, .ikm) by passing each one to DFKWrapper.TranslateFile,
 * for a single file or for every matching file in one directory. Main first refuses 64-bit
 * processes, then has ProcessArgs and ProcessOptions fill the static settings. It starts the
 * Intent host with a library-list hook and sends host messages to the console. It then picks
 * output paths from the PathState of the destination and calls translateOneFile for each file. The
 * static counters that translateOneFile updates feed the summary printed before the host is
 * terminated.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

using Autodesk.Intent;
using Autodesk.Intent.Kernel;

using dfkwrp = Autodesk.Intent.Kernel.DFKWrapper;

namespace IntentUp
{
   class Program
   {
      #region globals
      /// <summary>
      /// How the second argument was read: NoValue until ProcessArgs classifies it, Unsupplied when
      /// there is no destination argument, otherwise whether the path exists now or is treated as a
      /// new file or a new directory.
      /// </summary>
      enum PathState { NoValue, Unsupplied, ExistingFile, ExistingDir, NewFile, NewDir};

      /// <summary>
      /// Suffix added before the extension when an output would otherwise land beside its input.
      /// The default "_v3" turns a.iks into a_v3.iks.
      /// </summary>
      static String _appendText;
      static Boolean _isTranslateIKS;
      static Boolean _isTranslateIKM;
      static Boolean _isTranslateIKP;
      /// <summary>
      /// Indent string, line limit and head mixin are passed unchanged to every TranslateFile call.
      /// </summary>
      static String _indentChars;
      static Int32 _maxline;
      static Boolean _isOverwrite;
      static Boolean _isQuiet;
      /// <summary>
      /// Warnings whose severity is above this level are dropped, so 0 silences every LogWarning
      /// call.
      /// </summary>
      static Int32 _warningLevel;
      static String _headMixin;

      /// <summary>
      /// Run counters: translateOneFile adds to files and failures, and the callers count files
      /// whose translation left problems.
      /// </summary>
      static Int32 _nFiles = 0;
      static Int32 _nFailed = 0;
      static Int32 _nIncomplete = 0;

      static Boolean source_isFile;
      static Boolean source_isDir;
      static String source;
      static String dest;
      static PathState destState = PathState.NoValue;
      #endregion

      private static Boolean streql(String a, String b)
      {
         return String.Compare(a, b, StringComparison.OrdinalIgnoreCase) == 0;
      }

      private static Boolean Is64bitEnvironment()
      {
         // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one, giving 32 or 64 bits.
         Int32 nbits = IntPtr.Size * 8;
         return nbits > 32;
      }

      [STAThread]
      static void Main(String[] args)
      {
         // Only a 32-bit process may go on to load the kernel wrapper.
         if (Is64bitEnvironment())
         {
            Console.WriteLine("IntentUp may run in 32-bit environment only");
            return;
         }

         String argError = null;
         // A false result with a null message means no arguments were given, so only the usage
         // text is shown.
         Boolean bArgsOK = ProcessArgs(args, out argError);
         if (!bArgsOK)
         {
            ReportUsage(argError);
            return;
         }

         // The library hook is attached before Initialize, so any library list the host raises
         // while starting up passes through OnHostStandardLibraries.
         Autodesk.Intent.Kernel.DFKWrapper.Host.StandardLibraries += OnHostStandardLibraries;
         Autodesk.Intent.Kernel.DFKWrapper.Host.Initialize(new CADHostInfo());

         // Messages already produced during initialization are collected here. Later ones arrive
         // through the NewHostMessage event attached below.
         var msgs = DFKWrapper.Host.GetHostMessages();
         foreach (var msg in msgs)
            LogInfo(msg);

         Autodesk.Intent.Kernel.DFKWrapper.Host.NewHostMessage += OnNewHostMessage;

         if (source_isFile)
         {
            int nIncompleteFile;
            String  outfile;
            // For a file source: an existing or new directory receives a file of the same name, a
            // file destination is used as is, and with no destination the output goes beside the
            // source with the suffix added.
            switch (destState)
            {
               case PathState.ExistingDir:
                  outfile = Path.Combine(dest, Path.GetFileName(source));
                  translateOneFile(source, outfile, out nIncompleteFile);
                  break;
               case PathState.NewDir:
                  Directory.CreateDirectory(dest);
                  outfile = Path.Combine(dest, Path.GetFileName(source));
                  translateOneFile(source, outfile, out nIncompleteFile);
                  break;
               case PathState.ExistingFile:
                  translateOneFile(source, dest, out nIncompleteFile);
                  break;
               case PathState.NewFile:
                  translateOneFile(source, dest, out nIncompleteFile);
                  break;
               case PathState.Unsupplied:
                  outfile = Path.Combine( Path.GetDirectoryName(source),
                                          Path.GetFileNameWithoutExtension(source) + _appendText +
                                              Path.GetExtension(source));
                  translateOneFile(source, outfile, out nIncompleteFile);
                   break;
               default:
                  nIncompleteFile = 0;
                  break;
            }
            if (nIncompleteFile > 0)
            {
               _nIncomplete++;
            }
         }
         else if (source_isDir)
         {
            // For a directory source, a file destination is rejected. With no destination the
            // output goes back into the source directory, a new directory is created, and an
            // existing directory is used as is.
            switch (destState)
            {
               case PathState.ExistingFile:
               case PathState.NewFile:
                  LogWarning(1, "Cannot translate from directory to a single file");
                  return;
               case PathState.Unsupplied:
                  dest = source;
                  break;
               case PathState.NewDir:
                  Directory.CreateDirectory(dest);
                  break;
            }
            List<String> files = new List<String>();
            // GetFiles searches only the top level of the source directory, and the /e flags
            // choose which extensions are gathered.
            if (_isTranslateIKS)
               files.AddRange(Directory.GetFiles(source, "*.iks"));
            if (_isTranslateIKP)
               files.AddRange(Directory.GetFiles(source, "*.ikp"));
            if (_isTranslateIKM)
               files.AddRange(Directory.GetFiles(source, "*.ikm"));

            foreach (String infile in files)
            {
               int nIncompleteFile;
               String outfile;
               // When the output directory is the source directory (compared ignoring case), the
               // suffix keeps inputs from being written over. Otherwise each file keeps its own
               // name.
               if (streql(source, dest))
               {
                  outfile = Path.Combine(dest, Path.GetFileNameWithoutExtension(infile) + _appendText +
                                              Path.GetExtension(infile));
               }
               else
               {
                  outfile = Path.Combine(dest, Path.GetFileName(infile));
               }
               translateOneFile(infile, outfile, out nIncompleteFile);
               if (nIncompleteFile > 0)
               {
                  LogWarning(2, "Incomplete, {0} problems need to be resolved", nIncompleteFile);
                  _nIncomplete++;
               }
            }
         }
         LogInfo("");
         LogInfo("{0} files processed", _nFiles);
         // Counts as translated every processed file that translateOneFile did not mark as failed.
         LogInfo("{0} files translated", _nFiles - _nFailed);
         LogInfo("{0} files are incompletely translated", _nIncomplete);
         LogInfo("Done");

         DFKWrapper.Host.Terminate();
      }

      static void LogInfo(String format, params object[] args)
      {
         // Quiet mode hides every informational line, including the usage text and the summary.
         if (!_isQuiet)
            Console.WriteLine(format, args);
      }

      static void LogWarning(Int32 severity, String format, params object[] args)
      {
         if (severity <= _warningLevel)
         {
            // The label, such as a tab and "W2: ", is joined in front of the format string before
            // the arguments are applied.
            var warnLabel = String.Format(CultureInfo.CurrentUICulture, "\tW{0}: ", severity);
            Console.WriteLine(warnLabel + format, args);
         }
      }

      /// <summary>
      /// Returns -1 when the input is missing or the output exists without /o. Otherwise it returns
      /// the TranslateFile code, with 0 meaning success. Each call counts as one processed file,
      /// and every nonzero path also counts one failure. problems receives the number of unresolved
      /// issues from the translator.
      /// </summary>
      private static int translateOneFile(string infile, string outfile, out int problems)
      {
         int result = 0;
         problems = 0;
         _nFiles++;

         if (!File.Exists(infile))
         {
            LogWarning(1, "The source '{0}' does not exist.", infile);
            _nFailed++;
            return -1;
         }

         // An existing output is refused unless /o was given.
         if (File.Exists(outfile) && !_isOverwrite)
         {
            LogWarning(1, "The destination '{0}' exists, and overwrite is not enabled.", outfile);
            _nFailed++;
            return -1;
         }

         LogInfo("  Translating {0} to {1}", infile, outfile);
         result = DFKWrapper.TranslateFile(infile, outfile, _indentChars, _headMixin, _maxline, out problems);
         // Codes 37 and 9 get the lower-severity messages written here, and any other nonzero code
         // gets a severity-1 report. All nonzero codes count as failures below.
         if (result == 37)
         {
            LogWarning(3, "Source is not a version 2 file, skipping ...");
         }
         else if (result == 9) 
         {
            LogWarning(2, "File permission error, skipping ...");
         }
         else if (result != 0)
         {
            LogWarning(1, "Error {0} while attempting to translate file, " +
               "please report this problem to Autodesk ...", result);
         }

         if (result != 0)
         {
            _nFailed++;
         }
         return result;
      }

      /// <summary>
      /// Reads the source and the optional destination, sets their flags and PathState, then hands
      /// the whole argument array to ProcessOptions for the switches.
      /// </summary>
      static Boolean ProcessArgs(String[] args, out String errorMessage)
      {
         if (args.Length == 0)
         {
            errorMessage = null;
            return false;
         }

         source     = args[0];
         source_isFile = File.Exists(source);
         source_isDir = Directory.Exists(source);

         if (!source_isFile && !source_isDir)
         {
            errorMessage =
               String.Format(CultureInfo.CurrentUICulture, "The file or directory '{0}' does not exist.", source);
            return false;
         }

         if (args.Length < 2)
         {
            dest = null;
            destState = PathState.Unsupplied;
         }
         else if (args[1][0] == '/')
         {
            dest = null;
            destState = PathState.Unsupplied;
         }
         else
         {
            dest = args[1];
         }

         // Classification order matters: an existing file, then an existing directory, then any
         // path with an extension counts as a new file, and anything else counts as a new
         // directory. For example, out.iks that does not exist is NewFile, and out is NewDir.
         if (destState == PathState.NoValue)
         {
            if (dest != null && File.Exists(dest))
               destState = PathState.ExistingFile;
            else if (Directory.Exists(dest))
               destState = PathState.ExistingDir;
            else if (Path.HasExtension(dest))
               destState = PathState.NewFile;
            else
               destState = PathState.NewDir;
         }
         return ProcessOptions(args, out errorMessage);
      }

      /// <summary>
      /// Resets every setting to its default, then scans all arguments from index 0. Tokens not
      /// starting with '/', such as the paths, fall past every branch. An option that takes a value
      /// consumes the next token only if that token does not start with '/'. Otherwise the token is
      /// left to be read as the next option. Any unrecognised '/' token fails the whole parse.
      /// </summary>
      private static Boolean ProcessOptions(String[] args, out String errorMessage)
      {
         errorMessage = null;

         // If no options, set defaults
         _appendText = "_v3";
         _isTranslateIKP = _isTranslateIKM = _isTranslateIKS = true;
         _indentChars = "  ";
         _maxline = 80;
         _isOverwrite = false;
         _isQuiet = false;
         _warningLevel = 3;
         _headMixin = "";

         // Process options
         for (int i = 0; i < args.Length; i++)
         {
            String opt = args[i];

            // If present, get text to append to all 
            if (opt == "/a") 
            {
               if (i + 1 < args.Length)
               {
                  String val = args[i + 1];
                  if (val[0] != '/') // is not an option
                  {
                     _appendText = val;
                     i++;
                  }
               }
            }

            // If present, specifies extensions to be translated (IKS, IKM, IKP)
            else if (opt == "/e")
            {
               if (i + 1 < args.Length)
               {
                  // The value is upper-cased and only searched for each name, so "iks,ikm" enables
                  // .iks and .ikm and disables .ikp. A value naming none of them disables all
                  // three.
                  String val = args[i + 1].ToUpperInvariant();
                  if (val[0] != '/') // is not an option
                  {
                     _isTranslateIKS = val.Contains("IKS");
                     _isTranslateIKP = val.Contains("IKP");
                     _isTranslateIKM = val.Contains("IKM");
                     i++;
                  }
                  else
                  {
                     LogWarning(2, "/e was not followed by a extension list, using \"IKS,IKP,IKM\".");
                  }
               }
            }

            // If present, specifies headMixin for all Designs
            else if (opt == "/h")
            {
               if (i + 1 < args.Length)
               {
                  String val = args[i + 1];
                  if (val[0] != '/') // is not an option
                  {
                     _headMixin = args[i + 1];
                     i++;
                  }
                  else
                  {
                     LogWarning(2, "/h was not followed by a string, using \"\" (empty string).");
                  }
               }
            }

            // If present, get indenting characters
            else if (opt == "/i")
            {
               if (i + 1 < args.Length)
               {
                  String val = args[i + 1];
                  if (val[0] != '/') // is not an option
                  {
                     _indentChars = args[i + 1];
                     i++;
                  }
                  else
                  {
                     LogWarning(2, "/i was not followed by a string, using \"  \" (2 spaces).");
                  }
               }
            }

            // If present, get line length for continuation
            else if (opt == "/m")
            {
               if (i + 1 < args.Length)
               {
                  try
                  {
                     Int32 val = Convert.ToInt32(args[i + 1], CultureInfo.InvariantCulture);
                     // The value is clamped to 40..255, so /m 30 gives 40 and /m 300 gives 255.
                     _maxline = Math.Min(Math.Max(40, val), 255);
                     i++;
                  }
                  catch (FormatException)
                  {
                     LogWarning(2, "/m was not followed by an integer, using {0}.", _maxline);
                  }
               }
               else
               {
                  LogWarning(2, "/m was not followed by an integer, using {0}.", _maxline);
               }
            }

            // If present, overwrite existing files with the same name
            else if (opt == "/o")
            {
               _isOverwrite = true;
            }

            // If present, quiet mode - no reports of the files being processed
            else if (opt == "/q")
            {
               _isQuiet = true;
            }

            // If present, get warning level
            else if (opt == "/w")
            {
               if (i + 1 < args.Length)
               {
                  try
                  {
                     // The level is taken as given, with no range check. Anything of 3 or more
                     // shows every warning this program issues.
                     _warningLevel = Convert.ToInt32(args[i + 1], CultureInfo.InvariantCulture);
                     i++;
                  }
                  catch (FormatException)
                  {
                     LogWarning(2, "/w was not followed by an integer, using {0}.", _warningLevel);
                  }
               }
               else
               {
                  LogWarning(2, "/w was not followed by an integer, using {0}.", _warningLevel);
               }
            }
            else if (opt[0] == '/')
            {
               errorMessage = String.Format(CultureInfo.CurrentUICulture,
                  "*** Unknown option '{0}' in command line.", opt);
               return false;
            }
         }
         return true;
      }

      static void ReportUsage(String argError)
      {
         StringBuilder usage = new StringBuilder();
         if (!String.IsNullOrEmpty(argError))
         {
            usage.Append("*** ").AppendLine(argError).AppendLine(String.Empty);
         }
         usage.AppendLine("Usage: IntentUp <inPath> [<outPath>] [/options]");
         usage.AppendLine("\nNotes:");
         usage.AppendLine("  If <inpath> is a directory, all v2 files in that directory are converted");
         usage.AppendLine("  If <inpath> is a file, it is translated");
         usage.AppendLine("  If <outpath> is not present, the string '_v3' is appended to the filename");
         usage.AppendLine("  If <outpath> is a (different) directory, the input file name is used as-is");
         usage.AppendLine("\nOptions:");
         usage.AppendLine("  /a Append suffix (for same-named files, no overwrite)");
         usage.AppendLine("  /e Extensions (IKS, IKM, IKP)");
         usage.AppendLine("  /h headMixin (leading mixin for all Designs)");
         usage.AppendLine("  /i Indent chars");
         usage.AppendLine("  /m Maximum line length (for continuation)");
         usage.AppendLine("  /o Overwrite overwrites same-named files");
         usage.AppendLine("  /q Quiet mode, no statistics");
         usage.AppendLine("  /w Warning level (0= none, 3=all)");

         LogInfo(usage.ToString());
      }

      #region intent_events
      /// <summary>
      /// Host messages are shown as severity-2 warnings, so a warning level of 0 or 1 hides them.
      /// </summary>
      private static void OnNewHostMessage(object sender, NewHostMessageEventArgs e)
      {
         LogWarning(2, e.NewMessage);
      }

      /// <summary>
      /// In each row, the first entry names a library to replace and the following entries name the
      /// libraries that replace it, in order.
      /// </summary>
      static String[][] LibraryReplacements = new String[][]
      { 
         new String[] {"hostlib", "ivhostlib", }
      };

      /// <summary>
      /// Edits the host's library list in place. For each row whose original is present, the first
      /// missing replacement takes the original's slot and later replacements are inserted right
      /// after it. For example, [a, hostlib, b] becomes [a, ivhostlib, b]. If a replacement is
      /// already listed, it is left alone. If the original is absent and nothing has been placed
      /// yet, nothing is added.
      /// </summary>
      private static void OnHostStandardLibraries(object sender, Autodesk.Intent.Kernel.StandardLibrariesEventArgs e)
      {
         List<string> libraries = e.Libraries;

         foreach (String[] repl in LibraryReplacements)
         {
            String origLibrary = repl[0];
            Int32 insertAt = -1;
            for (int i = 1; i < repl.Length; i++)
            {
               String newLibrary = repl[i];
               if (!libraries.Contains(newLibrary))
               {
                  if (libraries.Contains(origLibrary)) // and newLibrary is not in the list
                  {
                     insertAt = libraries.IndexOf(origLibrary);
                     libraries[insertAt] = newLibrary;
                     insertAt++;
                  }
                  else if (insertAt >= 0)
                  {
                     libraries.Insert(insertAt, newLibrary);
                     insertAt++;
                  }
               }
            }
         }
      }
      #endregion
   }
}
