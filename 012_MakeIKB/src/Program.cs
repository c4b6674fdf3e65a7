using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Autodesk.Intent;
using Autodesk.Intent.Kernel;

namespace MakeIKB
{
    class Program
    {
        //Fields to collect Command Args
        bool m_error;
        string m_outfile;
        string m_userHeader;
        bool m_saveRuleSource;
        bool m_saveParamDefaultSource;
        bool m_saveArgDefaultSource;

        List<string> m_allDesigns;
        List<string> m_allFunctions;
        /// <summary>
        /// tempLibs is on the list of created Temporary Text Libraries that are created for RuleSets with no 
        /// corresponding design or Function.  We have to Delete them to keep our reference to the RuleSet 
        /// removed (otherwise we will get an error "Rule refers to " + RuleSetName + " which has not yet been defined."
        /// if we try to write the output file.
        /// </summary>
        List<string> m_tempLibs;
        int m_libIndex;

        //Main calls it's instance constructor, which returns a populated  Program instance.

        //  then calls instance.Execute(), which carries out the conversion

        #region Execution methods
        /// <summary>
        /// Processes the IKB and defines all designs and functions.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            //First, the desired IKB output directory must be determined.
            Program p = new Program(args);
            p.Execute();
        }

        Program(string[] args)
        {
            m_allDesigns = new List<string>();
            m_allFunctions = new List<string>();
            m_tempLibs = new List<string>();

            // Putting intialization in main is mandatory, this is not a utility assembly.
            DFKWrapper.Host.StandardLibraries += OnHostStandardLibraries;
            DFKWrapper.Host.Initialize(new CADHostInfo());
            DFKWrapper.Host.ShowTimestamp = false;
            DFKWrapper.Host.NewHostMessage += OnHostNewHostMessage;

            try
            {
                // Any exception from argument parsing, including an index past the end when an
                // option lacks its value, is reported as an invalid argument and the run is
                // flagged to stop.
                ProcessArgs(args);
            }
            catch (Exception e)
            {
                Console.WriteLine("** Invalid argument(s) provided: {0}", e.Message);
                Console.WriteLine();
                PrintUsage("");
                m_error = true;
                return;
            }
        }

        /// <summary>
        /// Event Handler which echoes host messages to the console
        /// </summary>
        void OnHostNewHostMessage(object sender, NewHostMessageEventArgs e)
        {
            Console.WriteLine(e.NewMessage);
        }

        void Execute()
        {
            // Set by the constructor when arguments were missing or invalid; nothing is loaded or
            // written in that case.
            if (m_error)
            {
                Console.WriteLine("Exiting ...");
                return;
            }

            Console.WriteLine("Loading Designs ...");
            TokenIDList designNames = new TokenIDList();
            foreach (string designName in m_allDesigns)
            {
                try
                {
                    // this wrapper call will reload replacing the implementation, or do an initial load.
                    DFKWrapper.ReloadDesign(designName);
                    // Only names that loaded without error are passed on to the output file; a
                    // failed design is reported and skipped.
                    designNames.Add(new TokenID(designName));
                    Console.WriteLine("\t{0}", designName);
                }
                catch (Exception e)
                {
                    // The kernel's own error message is preferred; the exception text is only
                    // shown when it gives none.
                    string error = Utils.GetErrorMessage();
                    if (!String.IsNullOrEmpty(error))
                        Console.WriteLine(error);
                    else
                    {
                        string filename = DFKWrapper.LoadPathOfDesign(designName);
                        Console.WriteLine("\tException while trying to load Design '{0}' from {1} : {2}", designName, filename, e.Message);
                    }
                }
            }


            Console.WriteLine("Loading Functions ...");
            TokenIDList funcNames = new TokenIDList();
            foreach (string funcName in m_allFunctions)
            {
                try
                {
                    DFKWrapper.ReloadFunction(funcName);
                    funcNames.Add(new TokenID(funcName));
                    Console.WriteLine("\t{0}", funcName);
                }
                catch (Exception e)
                {
                    string error = Utils.GetErrorMessage();
                    if (!String.IsNullOrEmpty(error))
                        Console.WriteLine(error);
                    else
                    {
                        string filename = DFKWrapper.LoadPathOfFunction(funcName);
                        Console.WriteLine("\tException while trying to load Function '{0}' from {1} : {2}", funcName, filename, e.Message);
                    }
                }
            }

            // These lists stay empty, so only the loaded designs and functions decide the file
            // contents.
            TokenIDList saveLibs = new TokenIDList();
            TokenIDList saveContents = new TokenIDList();
            TokenIDList excludeLibs = new TokenIDList();
            TokenIDList excludeContents = new TokenIDList();

            Console.WriteLine("Starting creation of {0} ...", m_outfile);
            try
            {
                // create the required contents of the argument
                DFKWrapper.WriteBinaryFile(
                    m_outfile,
                    m_userHeader,
                    m_saveRuleSource,
                    m_saveParamDefaultSource,
                    m_saveArgDefaultSource,
                    designNames,
                    funcNames,
                    saveLibs,
                    saveContents,
                    excludeLibs,
                    excludeContents
                );

                // delete the temp libraries if they exist
                foreach (string lib in m_tempLibs)
                {
                    // The temporary libraries are deleted only after a successful write; if
                    // WriteBinaryFile throws they are left in place.
                    DFKWrapper.DeleteLibrary(lib);
                }
                Console.WriteLine("...done");
            }
            catch (Autodesk.Intent.IntentException ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        #endregion

        #region static utility methods

        static bool streql(string a, string b)
        {
            // Ordinal case-insensitive, so ".IKB" and ".ikb" both match.
            return (String.Compare(a, b, StringComparison.OrdinalIgnoreCase) == 0);
        }
        #endregion

        #region Argument Processing

        void ProcessArgs(string[] args)
        {
            if (args.Length == 0)
            {
                PrintUsage("");
                m_error = true;
                return;
            }

            m_outfile = args[0];
            // A name without an extension gets ".ikb" appended, unless it names an existing
            // directory.
            if (Path.HasExtension(m_outfile))
            {
                if (streql(Path.GetExtension(m_outfile), ".ikb"))
                {
                    if (File.Exists(m_outfile))
                        Console.WriteLine("\t{0} already exists, overwriting.", m_outfile);
                }
                else
                {
                    Console.WriteLine("\t{0} extension is not IKB.", m_outfile);
                    throw new ApplicationException("Invalid extension for an IKB file");
                }
            }
            else
            {
                if (Directory.Exists(m_outfile))
                {
                    Console.WriteLine("\t{0} is an existing directory; an IKB filename is required.", m_outfile);
                    throw new ApplicationException("A directory is an invalid target for an IKB file");
                }
                else
                    m_outfile = m_outfile + ".ikb";
            }

            // Creating and then deleting a directory at the output path checks that its parent
            // folders exist before any loading starts; a missing parent becomes an argument error.
            if (!File.Exists(m_outfile))
            {
                try
                {
                    // Try to create the directory
                    Directory.CreateDirectory(m_outfile);
                }
                catch (DirectoryNotFoundException ex)
                {
                    string s = ex.Message;
                    throw new ApplicationException(s);
                }
                Directory.Delete(m_outfile);
            }

            // Default header; a later /h replaces it completely.
            m_userHeader = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                "Written by {0} on {1} at {2}. ", Environment.UserName, Environment.MachineName, DateTime.Now.ToString());

            // these will be used to specify what is saved in the IKB.  Defaults are false
            m_saveRuleSource = false;
            m_saveParamDefaultSource = false;
            m_saveArgDefaultSource = false;

            bool hostSet = false;

            // Index 0 is the output path, so options start at 1.
            for (int a = 1; a < args.Length; ++a)
            {
                // get a copy of this argument so we can modify it
                string arg = args[a];

                // ... and check it for a slash or dash head
                if (arg.Length >= 2 && (arg[0] == '-' || arg[0] == '/'))
                {
                    // take the first character as the modifier symbol
                    // and strip that character to get the rest of the 
                    // argument
                    string optname = arg.Substring(1).ToLowerInvariant();

                    // ... or check for the modifier symbols in the args
                    switch (optname)
                    {
                        // /host <[Inventor|AutoCAD|None]> - The host type used to resolve the lib.dll references
                        case "host":
                            if (hostSet)
                                throw new ApplicationException("Host was already specified");
                            // Options that take a value read args[a + 1] and then skip past it
                            // with a++.
                            HostReplacer.HostName = args[a + 1];
                            // Only AutoCAD and Inventor set a library name, which is added to the
                            // search path.
                            if (!String.IsNullOrEmpty(HostReplacer.LibraryName))
                                DFKWrapper.AddLibrarySearchPath(HostReplacer.LibraryName);
                            a++;
                            hostSet = true;
                            break;

                        // /l <library> - use the library from which we want to pull the definitions
                        case "l":
                            string library = args[a + 1];
                            string libraryPath;
                            // A name registered as a library is used as is; otherwise the argument
                            // is treated as a directory and wrapped in a temporary text library.
                            if (DFKWrapper.AllLibraries.Contains(library))
                            {
                                // get the libraryLocation.
                                libraryPath = DFKWrapper.LibraryLocation(library);
                            }
                            else
                            {
                                //Directory may be specified <dir> 
                                if (Directory.Exists(library))
                                {
                                    m_libIndex++;
                                    // The counter gives each directory its own temporary library
                                    // name, e.g. two directories give "MakeIKB_temp_1" and
                                    // "MakeIKB_temp_2".
                                    libraryPath = "MakeIKB_temp_" + m_libIndex.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                    // Create a library with the given directory
                                    DFKWrapper.CreateTextLibrary(libraryPath, "Temporary IKB library", library, true, false, null, null);
                                    // Destroy this Library after writing the IKB
                                    m_tempLibs.Add(libraryPath);
                                }
                                else
                                {
                                    Console.WriteLine("The directory or library {0} does not exist", library);
                                    // no path, but we will be adding the "current" directory
                                    libraryPath = "";
                                }
                            }

                            // add the required library to our lookup paths.
                            DFKWrapper.AddLibrarySearchPath(libraryPath);

                            // and tally the contents for the output.
                            m_allDesigns.AddRange(DFKWrapper.AllDesignNames(libraryPath));
                            m_allFunctions.AddRange(DFKWrapper.AllFunctionNames(libraryPath));

                            // We've used 2 entries in our list, but then we add one back on the for
                            // statement, so we actually need to advance by 1
                            a++;

                            break;

                        // excluded Designs
                        case "xd":
                        // excluded Functions
                        case "xf":
                            Console.WriteLine("/{0} switch is not yet implemented", optname);
                            break;

                        // Header comment
                        case "h":
                            m_userHeader = args[a + 1];
                            a++;
                            break;

                        // Selection of the source data saved to file
                        case "source": // sourcehandling
                            {
                                // Matching is by substring, so one value can combine several
                                // options, e.g. "all,argdefaults" sets rule and argument default
                                // source saving.
                                string save = args[a + 1].ToLowerInvariant();

                                // Treatment:
                                //   none - save nothing
                                //   all - save the Rule source
                                //   paramdefaults - save the Parameter default sources
                                //   argdefaults - save the Argument default sources
                            if (!save.Contains("none"))
                            {
                                m_saveRuleSource = save.Contains("all");
                                m_saveParamDefaultSource = save.Contains("paramdefaults");
                                m_saveArgDefaultSource = save.Contains("argdefaults");
                            }
                            a++;
                            break;
                            }
                        // Save Designer Annotations
                        case "da":
                        // Save Function Annotations
                        case "fa":
                        // Save Rule Annotations
                        case "ra":
                            Console.WriteLine("/{0} switch is not yet implemented", optname);
                            break;
                        // Error !!
                        default:
                            // default is an error in this argument, all are checked for so any unspecified
                            // argument is an error.
                            throw new ApplicationException(arg);
                    }
                }
                else
                {
                    // default is an error in this argument, all are checked for so any unspecified
                    // argument is an error.
                    throw new ApplicationException(arg);
                }
            }
        }

        static void PrintUsage(string argError)
        {
            StringBuilder usage = new StringBuilder();

            if (!string.IsNullOrEmpty(argError))
                usage.Append("*** ").AppendLine(argError).AppendLine(string.Empty);

            usage.AppendLine("Usage: MakeIKB <outpath> [/options]");
            usage.AppendLine("\nNotes:");
            usage.AppendLine("  <outpath> should include the .ikb extension");
            usage.AppendLine("\nOptions:");
            usage.AppendLine("  /host  Host name (Inventor, AutoCAD, or None[default])");
            usage.AppendLine("  /l  Libraries to be included");
            usage.AppendLine("  /h  Header comment string");
            usage.AppendLine("  /da Design Annotations which should be included");
            usage.AppendLine("  /fa Function Annotations which should be included");
            usage.AppendLine("  /ra Rule Annotations which should be included");
            usage.AppendLine("  /xd Designs to be excluded");
            usage.AppendLine("  /xf Functions to be excluded");
            // /o, /q and /w are listed here, but ProcessArgs rejects them as unknown options.
            usage.AppendLine("  /o Overwrite overwrites same-named files");
            usage.AppendLine("  /q Quiet mode, no statistics");
            usage.AppendLine("  /w Warning level (0= none, 3=all)");

            Console.WriteLine(usage.ToString());
        }
        #endregion
        #region Host utility class
        static class HostReplacer
        {
            static string[][] LibraryReplacementsNone = null;
            /// <summary>
            /// The Inventor entry repeats "ivhostlib"; the Contains check in
            /// OnHostStandardLibraries stops it being added twice.
            /// </summary>
            static string[][] LibraryReplacementsInventor = new string[][] { new string[] { "hostlib", "ivhostlib", "ivhostlib" } };
            static string[][] LibraryReplacementsAutoCAD = new string[][] { new string[] { "hostlib", "achostlib" } };

            static string[][] _LibraryReplacements;
            static string _LibraryName;

            public static string[][] LibraryReplacements
            {
                get { return _LibraryReplacements; }
            }
            public static string LibraryName
            {
                get { return _LibraryName; }
            }

            public static string HostName
            {
                set
                {
                    string name = value;
                    // HostName throws on a null value, so /host must be followed by a name.
                    if (name.Equals("None", StringComparison.CurrentCultureIgnoreCase))
                    {
                        _LibraryReplacements = LibraryReplacementsNone;
                        _LibraryName = null;
                    }
                    else if (name.Equals("AutoCAD", StringComparison.CurrentCultureIgnoreCase))
                    {
                        _LibraryReplacements = LibraryReplacementsAutoCAD;
                        _LibraryName = "achostlib";
                    }
                    else if (name.Equals("Inventor", StringComparison.CurrentCultureIgnoreCase))
                    {
                        _LibraryReplacements = LibraryReplacementsInventor;
                        _LibraryName = "ivhostlib";
                    }
                    else
                        throw new ApplicationException("Host should be Inventor, AutoCAD, or None");
                }
            }
        }

        /// <summary>
        /// Event Handler which replaces libraries in the base list
        /// </summary>
        static void OnHostStandardLibraries(object sender, Autodesk.Intent.Kernel.StandardLibrariesEventArgs e)
        {
            // With host None the list is null and the standard library list is left unchanged.
            if (HostReplacer.LibraryReplacements != null)
            {
                List<string> list = e.Libraries;

                // Now make a list of all contained libraries which we might switch -- both
                //  primary names and aliases
                foreach (string[] allLibs in HostReplacer.LibraryReplacements)
                {
                    int replacePos = -1;
                    string realName = allLibs[0];
                    for (int a = 1; a < allLibs.Length; ++a)
                    {
                        string name = allLibs[a];
                        // Names already present are skipped, so running the handler twice adds no
                        // duplicates.
                        if (!list.Contains(name))
                        {
                            if (list.Contains(realName))
                            {
                                replacePos = list.IndexOf(realName);
                                // Each entry is {name to replace, replacement, further names}; the
                                // first missing replacement overwrites the name in place and later
                                // ones are inserted right after it, so order within the entry is
                                // kept.
                                list[replacePos++] = name;
                            }
                            else if (replacePos >= 0)
                                list.Insert(replacePos++, name);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
