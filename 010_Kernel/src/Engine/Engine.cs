// The engine's state for one session, its start and end, and the top parts of the model.
using System;
using System.Collections.Generic;
using Autodesk.Intent;

namespace Autodesk.Intent.Kernel
{
    /// <summary>
    /// The engine's state: the defined libraries and the search path (Engine.Library.cs), the
    /// designs and functions compiled so far (Engine.Compile.cs), and the top parts of the model.
    /// Parts and evaluation (Engine.Parts.cs, Evaluator.cs) add their own members and may extend
    /// what is here: the system designs' source (BasePart's rules) and the parts made at start.
    /// </summary>
    internal static unsafe partial class Engine
    {
        /// <summary>
        /// The system designs the API creates parts from. Children's formula calls the built-in
        /// that lists a part's child parts; the evaluator supplies it. Model.Render reads the root's
        /// RenderSelf, which has nothing to draw here. BasePart is the root design under which the
        /// design lists place the designs that mix it in.
        /// </summary>
        private const string SystemSource =
            "<%%RootDesign(\"True\")> _\r\n" +
            "Design BasePart\r\n" +
            "  Rule Children As List = %%PartChildren()\r\n" +
            "  Rule RenderSelf As Boolean = True\r\n" +
            "End Design\r\n" +
            "Design %%Project : BasePart\r\n" +
            "End Design\r\n";

        /// <summary>The library of the system designs.</summary>
        public const string SystemLibrary = "%%System";

        public static bool Running;
        public static readonly List<EngineLibrary> Libraries = new List<EngineLibrary>();
        public static readonly List<EngineLibrary> SearchPath = new List<EngineLibrary>();
        /// <summary>The standard libraries of the settings: the search path keeps them after the libraries the host adds.</summary>
        public static readonly List<EngineLibrary> StandardLibraries = new List<EngineLibrary>();
        /// <summary>Compiled designs and functions by name token, and in the order they were compiled.</summary>
        public static readonly Dictionary<uint, EngineDesign> Designs = new Dictionary<uint, EngineDesign>();
        public static readonly List<EngineDesign> DesignOrder = new List<EngineDesign>();
        public static readonly Dictionary<uint, EngineFunction> Functions = new Dictionary<uint, EngineFunction>();
        public static readonly List<EngineFunction> FunctionOrder = new List<EngineFunction>();
        /// <summary>Names that failed to compile, with the error that says why.</summary>
        public static readonly Dictionary<uint, Exception> InvalidDesigns = new Dictionary<uint, Exception>();
        public static readonly Dictionary<uint, Exception> InvalidFunctions = new Dictionary<uint, Exception>();
        /// <summary>The error of the last call that failed, thrown by dfk_throwLastIntentException.</summary>
        public static Exception LastError;
        /// <summary>Called when a design's rules change, so that parts of it can drop what they computed.</summary>
        public static Action<EngineDesign> DesignChanged;
        /// <summary>The world part, %%project below it and %%project.Root.</summary>
        public static EnginePart World, Project, Root;
        /// <summary>The kernel parameters by number: 1 the data stack's size in values, 2 the size of each of its buffers.</summary>
        public static readonly Dictionary<int, int> KernelParameters = new Dictionary<int, int>();

        private static readonly Dictionary<int, TokenIDList> s_refChains = new Dictionary<int, TokenIDList>();
        private static int s_lastRefChain;

        public static uint Token(string name)
        {
            return (uint)(int)new TokenID(name);
        }

        public static string Name(uint token)
        {
            return new TokenID((int)token).AsString;
        }

        /// <summary>
        /// Starts a session: the system designs, the world, %%project and Root parts, the libraries
        /// defined in the settings and the search path of the standard libraries, which the host
        /// may edit in its StandardLibraries handler.
        /// </summary>
        public static int Start()
        {
            Stop();
            // Token 0 ends a token list, so no real name may have it.
            if (!TokenManager.Instance.IsValidToken(0))
                TokenManager.Instance.SetToken(0, "%%NoToken");
            UndoActions.undoInit();
            Running = true;
            KernelParameters[1] = Common.CommonSettings.GetSetting("DataStackSize", 10000);
            KernelParameters[2] = Common.CommonSettings.GetSetting("DataStackIncrement", 1000);

            // The system designs belong to a locked system library that holds no folder.
            EngineLibrary system = new EngineLibrary();
            system.Name = SystemLibrary;
            system.PrettyName = "System";
            system.Location = string.Empty;
            system.Locked = system.IsSystem = true;
            Libraries.Add(system);
            int result = CompileSource(SystemSource, SystemLibrary, null);
            if (result != 0)
                return result;
            World = NewPart("%%world", Designs[Token("BasePart")], null);
            Project = NewPart("%%project", Designs[Token("%%Project")], World);
            Root = NewPart("Root", Designs[Token("BasePart")], Project);

            List<string> standard = new List<string> { HostLibraryName };
            foreach (LibrarySpec spec in NativeKernelBridge.readLibraryDefinitions())
            {
                result = DefineLibrary(spec.Name, spec.PrettyName, spec.LibraryType, spec.Args, spec.IsLocked,
                                       spec.IsSystem, spec.ResourceAssembly, spec.ResourceCollection, spec.HelpId);
                if (result != 0)
                    return result;
                standard.Add(spec.Name);
            }
            DFKWrapper.Host.raise_StandardLibraries(DFKWrapper.Host, new StandardLibrariesEventArgs(standard));
            foreach (string name in standard)
            {
                EngineLibrary library = FindLibrary(name);
                if (library == null)
                    LoadHostLibrary(name);
                else if (!SearchPath.Contains(library))
                {
                    SearchPath.Add(library);
                    StandardLibraries.Add(library);
                }
            }
            return 0;
        }

        /// <summary>Ends the session and forgets its state, so that a new one can start.</summary>
        public static void Stop()
        {
            Running = false;
            Libraries.Clear();
            SearchPath.Clear();
            StandardLibraries.Clear();
            Designs.Clear();
            DesignOrder.Clear();
            Functions.Clear();
            FunctionOrder.Clear();
            InvalidDesigns.Clear();
            InvalidFunctions.Clear();
            s_methods.Clear();
            s_storedTexts.Clear();
            s_refChains.Clear();
            LastError = null;
            World = Project = Root = null;
            ForgetHostLibraries();
        }

        /// <summary>
        /// A new part of the design below the parent (none for the world part), with its CiPart
        /// record: name token at +24 and the id of its ref chain at +28.
        /// </summary>
        public static EnginePart NewPart(string name, EngineDesign design, EnginePart parent)
        {
            EnginePart part = new EnginePart();
            part.Name = name;
            part.Design = design;
            part.Parent = parent;
            if (parent != null)
                parent.Children.Add(part);
            part.Handle = Handles.New(part, sizeof(CiPart));
            CiPart* record = (CiPart*)part.Handle;
            record->name = Token(name);
            record->refChain = ++s_lastRefChain;
            s_refChains[record->refChain] = RefChainOf(part);
            return part;
        }

        /// <summary>The ref chain of a part from the top, %%project.Root...; the world part's is empty.</summary>
        public static TokenIDList RefChainOf(EnginePart part)
        {
            TokenIDList chain = new TokenIDList();
            for (EnginePart p = part; p.Parent != null; p = p.Parent)
                chain.Insert(0, new TokenID(p.Name));
            return chain;
        }

        /// <summary>The ref chain kept under a CiPart's id; null for an unknown id.</summary>
        public static TokenIDList RefChain(int id)
        {
            TokenIDList chain;
            return s_refChains.TryGetValue(id, out chain) ? new TokenIDList(chain) : null;
        }
    }
}
