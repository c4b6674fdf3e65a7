using System;

using Autodesk.Intent.Kernel;
using DFKWrap = Autodesk.Intent.Kernel.DFKWrapper;

namespace Autodesk.Intent
{
   /// <summary>
   /// Top-level public singleton class of the Autodesk.Intent API.
   /// </summary>
   public sealed class IntentAPI: IDisposable
   {
      #region Constructors

      private static IntentAPI s_API;
      private static readonly object padlock = new object();
      private static bool s_initializing;

      /// <summary>
      /// Registering with EventFiring at construction lets event dispatch reach this instance
      /// before Initialize runs.
      /// </summary>
      internal IntentAPI() { EventFiring.IntentAPI = this; }

      /// <summary>
      /// Releases the singleton after Dispose, so that a later session can create it again.
      /// </summary>
      internal static void Release()
      {
         s_API = null;
         Initialized = false;
      }

      internal delegate void CreateApiStub();

      /// <summary>
      /// Creates the IntentAPI singleton and returns it. It may be called only once; 
      /// Initialize must be called on the returned instance afterwards.
      /// </summary>
      public static IntentAPI Create()
      {
         // Create is not locked, unlike Instance, so the once-only check holds only when callers
         // do not race on it.
         if (s_API != null)
         {
            throw new APIAlreadyInitializedException();
         }

         s_API = new IntentAPI();
         return s_API;
      }

      /// <summary>
      /// Determines wether the IntentAPI is initialized or not
      /// </summary>
      public static bool Initialized
      {
         get;
         private set;
      }

      internal static event CreateApiStub CreateAPI;

      /// <summary>
      /// Returns the IntentAPI singleton, if it is not already created
      /// it will create it for the user. This method has locks to ensure that
      /// more than one instance will not be created and verifies that the API
      /// as been initialized.
      /// </summary>
      public static IntentAPI Instance
      {
         get
         {
            lock (padlock)
            {
               // An instance that exists but is not yet initialized, and is not inside Initialize,
               // is treated like a missing one, so CreateAPI gets a chance to build and initialize it.
               if (s_API == null || (!Initialized && !s_initializing))
               {
                  // With no CreateAPI subscriber, Instance never creates anything itself and
                  // throws instead.
                  if (CreateAPI != null)
                  {
                     CreateAPI();
                  }
                  else
                  {
                     throw new APINotInitializedException();
                  }
               }
               // Whatever CreateAPI produced is returned as is, and this may still be null or
               // uninitialized if the handler did not set it up.
               return s_API;
            }
         }
      }

      private Version _Version = new Version();
      private Utilities _Utilities = new Utilities();
      private ModelsEnumerator _models = new ModelsEnumerator();
      private UndoManager _undoManager = new UndoManager();
      private Evaluator _evaluator = new Evaluator();
      private Options _Options = new Options();
      private SearchPath _SearchPath = new SearchPath();
      private Compiler _Compiler = new Compiler();

      /// <summary>
      /// Initializes the IntentAPI. This should be called right after the Create method is executed.
      /// </summary>
      /// <param name="hostInfo"> 
      /// Specifies the information about the host application this api should be loaded into. </param>
      public void Initialize(CADHostInfoBase hostInfo)
      {
         // Repeat calls return early so the StandardLibraries handler is not subscribed twice and
         // the host is not initialized twice.
         if (Initialized)
         {
            return;
         }
         s_initializing = true;
         try
         {
            // The handler is subscribed before the host initializes so library events raised during
            // Initialize are forwarded.
            DFKWrap.Host.StandardLibraries += Host_StandardLibraries;
            DFKWrap.Host.Initialize(hostInfo);
            DFKWrap.Host.SetValueFormatter(new ExternalFormatter());
            // The output precision follows the current culture's decimal digits, for example 2 for
            // most cultures.
            Options.OutputPrecision = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalDigits;
            Options.ProjectLibraryName = hostInfo.ProjectLibraryName;
            // The flag is set last, so an exception partway through leaves the API uninitialized and
            // a later call retries every step.
            Initialized = true;
         }
         finally
         {
            s_initializing = false;
         }

      }


       private void Host_StandardLibraries(object sender, Kernel.StandardLibrariesEventArgs e)
       {
           HostEvents.RaiseStandardLibraries(e.Libraries);
       }
      #endregion

      #region IDispose Members
      /// <summary>
      /// Provide a quick way to call Dispose instead of needing the using syntax.
      /// </summary>
      public void Dispose()
      {
         // Dispose terminates the host without clearing s_API or Initialized, so Create still
         // refuses a second instance afterwards.
         DFKWrap.Host.Terminate();
      }
      #endregion

      /// <summary>
      /// Whether or not the the API or the host application is busy evaluating the model.
      /// </summary>
      public bool Busy { get; internal set; }

      /// <summary>
      /// Provides access to the known libraries.
      /// </summary>
      public Libraries Libraries
      {
         // Each access wraps the current kernel collection in a new object, so results reflect the
         // state at the moment of the call.
         get { return new Libraries(DFKWrap.AllLibraries); }
      }

      internal DesignsEnumerator Designs
      {
         get { return new DesignsEnumerator(DFKWrap.AllDesigns); }
      }

      /// <summary>
      /// Returns all of the known designs.
      /// </summary>
      public DesignsEnumerator GetDesigns()
      {
         return Designs;
      }

      /// <summary>
      /// Consults the engine to see if a given design exists, and if so, returns
      /// it, otherwise it returns null;
      /// </summary>
      /// <param name="designName"> 
      /// Specifies the design name to find. </param>
      public Design GetDesign(string designName)
      {
         // The name is validated before the lookup, so an invalid identifier fails through
         // validation rather than returning null.
         Utilities.VerifyValidIdentifier(designName);

         return DFKWrap.HasDesign(designName) ? Design.CreateDesignObject(designName) : null;
      }

      internal FunctionsEnumerator Functions
      {
         get { return new FunctionsEnumerator(DFKWrap.AllFunctionNames()); }
      }

      /// <summary>
      /// Specifies the set of all of the known functions.
      /// </summary>
      public FunctionsEnumerator GetFunctions()
      {
         return Functions;
      }

      /// <summary>
      /// Looks up a function by the passed in name.
      /// </summary>
      /// <param name="functionName"> 
      /// Specifies the name of the function you would like to look up. </param>
      public Function GetFunction(string functionName)
      {
         Instance.Utilities.VerifyValidIdentifier(functionName);
         return DFKWrap.HasFunction(functionName) ? Function.CreateFunctionObject(functionName) : null;
      }
         
      /// <summary>
      /// Provides access to the Core Geometry language version.
      /// </summary>
      /// <remarks>
      /// This version number is version of the language not the assembly.
      /// </remarks>
      public Version Version
      {
         get { return _Version; }
      }

      /// <summary>
      /// Provides compiling services.
      /// </summary>
      public Compiler Compiler
      {
         get { return _Compiler; }
      }

      /// <summary>
      /// Gives consumers access to the Models of the host.
      /// </summary>
      public ModelsEnumerator Models
      {
         get { return _models; }
      }

      /// <summary>
      /// Gives consumers access to the Active model of the host.
      /// </summary>
      public Model ActiveModel
      {
         get { return Models.ActiveModel; }
      }

      /// <summary>
      /// Gives consumers access to the Active Model's root Part.
      /// </summary>
      public Part ActiveRoot
      {
         get { return ActiveModel.Root; }
      }

      internal UndoManager UndoManager
      {
         get { return _undoManager; }
      }

      /// <summary>
      /// Provides access to the evaluator.
      /// </summary>
      public Evaluator Evaluator
      {
         get { return _evaluator; }
      }

      /// <summary>
      /// Provides a suite of utility methods mostly used for debugging.
      /// </summary>
      public Utilities Utilities
      {
         get { return _Utilities; }
      }

      /// <summary>
      /// Provides access to the Core Geometry API behavior options. These options
      /// can affect the result of Core Geometry computations for a particular model
      /// so be sure to synchronize the options between the API and any client that 
      /// shares IntentModels.
      /// </summary>
      public Options Options
      {
         get { return _Options; }
      }

      /// <summary>
      /// Provides access to the SearchPath for Library data files.
      /// </summary>
      /// <remarks>
      /// This service allows you to add and remove directories in a manner similar 
      /// to the Windows environment path variable.
      /// </remarks>
      public SearchPath SearchPath
      {
         get { return _SearchPath; }
      }
      
      /// <summary>
      /// An object that the host maintains for the API and may be used as required.
      /// </summary>
      public object HostAPI { get; internal set; }

      /// <summary>
      /// Specifies an API interface that can be used to register for undo/redo group events.
      /// </summary>
      public UndoGroupEvents UndoRedoEvents
      {
         get 
         { 
            // Created lazily on first access and not locked, unlike Instance.
            if (_undoRedoEvents == null)
            {
               _undoRedoEvents = new UndoGroupEvents();
            }
            return _undoRedoEvents;
         }
      }
      private UndoGroupEvents _undoRedoEvents;

      /// <summary>
      /// Specifies an API interface that can be used to register for model events.
      /// </summary>
      public ModelEvents ModelEvents
      {
         get { return ModelEvents.Instance; }
      }

      internal HostEvents HostEvents
      {
         get
         {
            if (_hostEvents == null)
            {
               _hostEvents = new HostEvents();
            }
            return _hostEvents;
         }
      }
      private HostEvents _hostEvents;

      internal static bool FireEvent(EventHandler handler_, System.EventArgs args)
      {
         // Copying to a local means a handler that unsubscribes during the call cannot null out
         // the delegate between the check and the call.
         EventHandler handler = handler_;
         if (handler != null)
         {
            // The sender is always the singleton, so firing an event goes through Instance and can
            // run CreateAPI.
            handler(Instance, args);
            return true;
         }
         return false;
      }

      internal static bool FireEvent<TEventArgs>(EventHandler<TEventArgs> handler_, TEventArgs args)
         where TEventArgs : EventArgs
      {
         EventHandler<TEventArgs> handler = handler_;
         if (handler != null)
         {
            handler(Instance, args);
            return true;
         }
         return false;
      }
   }

   /// <summary>
   /// Scope guard used with using: it marks the API busy and restores the earlier value, so nested
   /// scopes do not clear Busy too early.
   /// </summary>
   internal sealed class APIBusy: IDisposable
   {
      readonly bool _wasBusy;
      internal APIBusy()
      {
         _wasBusy = IntentAPI.Instance.Busy;
         IntentAPI.Instance.Busy = true;
      }

      #region IDisposable Members

      public void Dispose()
      {
         IntentAPI.Instance.Busy = _wasBusy;

         // Nothing here defines a finalizer, so this call has no effect on cleanup.
         GC.SuppressFinalize(this); 
      }

      #endregion
   }
}
