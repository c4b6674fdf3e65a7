/*
 * Runs an adoption. Adopt turns the instructions' parts, assemblies and optional project into an
 * ordered list of steps, performs each step inside one host transaction, asks whether to save, and
 * then lets every step clean up. The static Instance is set by the latest constructor; through it,
 * steps and helpers such as IsDocumentIncluded reach the running Adopter, its step list and its
 * progress events. Progress, failures, cleanup and the end of the run are all reported through
 * StatusUpdate, and any handler that sets Cancel stops the loop after the current step. Uom must
 * be set before Instructions, because applying instructions parses the length units through it.
 */
using System;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.IO;
using System.Reflection;

using Autodesk.Intent.Utils;
using Autodesk.Intent.InventorUtils;
using Inventor;
using Autodesk.Intent;

namespace Intent.Adoption.Internal
{
	#region Adopter
	public class Adopter : IDisposable
	{
		#region Members
		private static ResourceUtil AdopterStrings = new ResourceUtil( "Intent.Adoption.Adopter.AdopterStrings", System.Reflection.Assembly.GetExecutingAssembly() );

		private Intent.Adoption.Schemas.AdoptInstructions.Part[] partsToAdopt;
		private Intent.Adoption.Schemas.AdoptInstructions.Assembly[] assembliesToAdopt;
		private Hashtable baseDocumentMap;
		private bool changesMade;
		private UnitsOfMeasure inventorUom;
        /// <summary>
        /// Both fields start as the host's default display units. LengthUnits, Uom and applied
        /// instructions can replace the length value, but nothing here changes the angle value.
        /// </summary>
        private UnitsTypeEnum currentLengthUnits = UnitsTypeEnum.kDefaultDisplayLengthUnits;
        private UnitsTypeEnum currentAngleUnits = UnitsTypeEnum.kDefaultDisplayAngleUnits;
        private AssemblyDocument _TLA = null;
        /// <summary>
        /// Points at the most recently constructed Adopter. Dispose does not clear it.
        /// </summary>
        private static Adopter adopterInstance;
        /// <summary>
        /// Set by any status handler that cancels, including a failed step's handler. The step loop
        /// checks it after each step, and the result reports it.
        /// </summary>
        private bool cancelRequested;
        private Intent.Adoption.Schemas.AdoptInstructions.AdoptInstructions adoptInstructions;
        /// <summary>
        /// Built by CompileSteps at the start of each run and emptied at its end. It is therefore
        /// null before the first run and empty after one.
        /// </summary>
        private System.Collections.Generic.List<AdoptStep> adoptSteps;
        private AdoptStep currentStep;
        private Inventor.Application inventorApp;
        private Inventor.Transaction inventorTx;
        /// <summary>
        /// Once a file-exists handler answers overwriteAll, this stays true and later prompts are
        /// skipped for the life of this Adopter.
        /// </summary>
        private bool overwriteAll;
        private string outputDirectory = string.Empty;
		#endregion
		
		#region Constructor
		public Adopter()
		{
			// Each new Adopter replaces the one that Instance returns.
			adopterInstance = this;
		}
		#endregion

		#region Destructor
		public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        ~Adopter()
        {
            Dispose( false );
        }

        protected virtual void Dispose( bool disposing )
        {
            inventorApp = null;
        }
		#endregion
			
		#region Properties
		public Adoption.Schemas.AdoptInstructions.AdoptInstructions Instructions
		{
			get
			{
				return adoptInstructions;
			}
			set
			{
				adoptInstructions = value;
				// Applying instructions reads inventorUom, so Uom has to be set before this setter
				// runs.
				SetPropertiesFromInstructions();

				// Writes a copy to the temp folder only when the registry setting asks for it.
				SaveInstructionsAsXML();
			}
		}
		
		public static Adopter Instance
		{
			get
			{
				return adopterInstance;
			}
		}
		
		public int CurrentStepIndex
		{
			get
			{
				// After a run, adoptSteps is empty but currentStep still holds the last step, so
				// IndexOf returns -1. Before any run the result is 0.
				if ( ( adoptSteps != null ) && ( currentStep != null ) )
					return adoptSteps.IndexOf( currentStep );
				return 0;
			}
		}
		
		public int TotalSteps
		{
			get
			{
				if ( adoptSteps != null )
					return adoptSteps.Count;
				return 0;
			}
		}
		
		internal static Encoding OutputFileEncoding
		{
			get
			{
				return Encoding.UTF8;
			}
		}
		
		internal Hashtable BaseDocumentMap
		{
			get
			{
				return baseDocumentMap;
			}
			set
			{
				baseDocumentMap = value;
			}
		}
		
		public bool ChangesMade
		{
			get
			{
				return changesMade;
			}
		}
		
		internal ReadOnlyCollection<AdoptStep> Steps
		{
			get
			{
				// Wraps the live list rather than copying it, so it reflects the Clear at the end
				// of a run.
				return new ReadOnlyCollection<AdoptStep>( adoptSteps );
			}
		}
		
		private bool IsDesignStep( AdoptStep step )
		{
			return step is DesignStep;
		}
		
		internal ReadOnlyCollection<AdoptStep> DesignSteps
		{
			get
			{
				// FindAll copies the matching steps, so this collection is a snapshot taken at the
				// call.
				return new ReadOnlyCollection<AdoptStep>( adoptSteps.FindAll( IsDesignStep ) );
			}
		}

		public UnitsOfMeasure Uom
		{
			get
			{
				return inventorUom;
			}
			set
			{
				inventorUom = value;
				// Only the length units follow the new units object; the angle units are left as
				// they were.
				currentLengthUnits = inventorUom.LengthUnits;
			}
		}		

        public AssemblyDocument TLA
        {
            get
            {
                return this._TLA;
            }
            set
            {
                this._TLA = value;
            }
        }

		public UnitsTypeEnum LengthUnits
		{
			get
			{
				return currentLengthUnits;
			}
			set
			{
				currentLengthUnits = value;
			}
		}
		
		public UnitsTypeEnum AngleUnits
		{
			get
			{
				return currentAngleUnits;
			}
		}

		internal bool IsLengthUnits( string unitsSpecifier )
		{
			// Asks the units object whether a value in the given units is compatible with the
			// default display length units, passing "1.0" as the value on both sides.
			return Uom.CompatibleUnits("1.0", unitsSpecifier, "1.0", UnitsTypeEnum.kDefaultDisplayLengthUnits);
		}
		
		internal bool IsAngleUnits( string unitsSpecifier )
		{
			return Uom.CompatibleUnits("1.0", unitsSpecifier, "1.0", UnitsTypeEnum.kDefaultDisplayAngleUnits);
		}
		
		internal double ConvertLengthUnits( double inputValue )
		{
			// Converts a value held in centimeters into the current length units. With millimeters
			// current, 2.5 becomes 25.
			return Uom.ConvertUnits( inputValue, UnitsTypeEnum.kCentimeterLengthUnits, currentLengthUnits );
		}

		internal double ConvertLengthUnitsToCm( double inputValue )
		{
			// The factor is how many current units make one centimeter. With millimeters it is 10,
			// so 25 divided by 10 gives back 2.5 cm.
			double conversionFactor = ConvertLengthUnits( 1.0 );
			return inputValue / conversionFactor;
		}

		internal double ConvertAngleUnits( double inputValue )
		{
			// Converts radians into the current angle units, which stay at the default display
			// angle units because nothing here changes them.
			return Uom.ConvertUnits( inputValue, UnitsTypeEnum.kRadianAngleUnits, currentAngleUnits );
		}
		#endregion
		
		#region Events
		public event EventHandler Starting;
		public event EventHandler StatusUpdate;
		public event EventHandler AdoptFileExists;

        /// <summary>
        /// Raised only when the run ended without an exception and changed something. A handler
        /// that sets Cancel turns the save flag passed to each step's Cleanup to false.
        /// </summary>
        public event CancelEventHandler SaveChangesPrompt;

        /// <summary>
        /// Raised before any step runs, when a design step's name is among the designs with pending
        /// edits in the design editor. Cancel stops the run.
        /// </summary>
        public event CancelEventHandler UpdateDesignEditorAfterAdoptPrompt;
        #endregion

        #region Instructions
        public AdoptResult Adopt()
        {
            // Instructions must be assigned first, since they supply the parts, assemblies and
            // output directory.
            if ( adoptInstructions == null )
                throw new AdoptException( AdoptError.NoInstructions );

            RaiseStarting();

            // Throws before any step exists if the output directory is empty or cannot be created.
            Initialize();

            CompileSteps();

            // Needs the compiled steps to find design steps. Declining here returns before the
            // transaction starts, so no step runs and none is cleaned up.
            if ( !ContinueAdoptingPendingDesignsInDE() )
            {
                return new AdoptResult { Canceled = true };
            }

            RaiseInitialStatusUpdate();

            // All steps run inside one transaction on the active document, so a thrown exception
            // aborts them together.
            StartTransaction();

            bool fatalException = false;
            Exception failure = null;
            try
            {
                foreach ( AdoptStep step in adoptSteps )
                {
                    currentStep = step;

                    RaiseStepStart();

                    step.Perform();

                    // A step that reports Failed without throwing does not stop the run unless the
                    // failure handler cancels.
                    CheckStepResult( step );

                    changesMade |= step.ChangesMade;

                    // Cancel takes effect only between steps: the current step has already
                    // finished and been reported.
                    if ( cancelRequested )
                        break;
                }

                // A canceled run still commits the work of the steps that ran.
                CommitTransaction();
            }
            catch ( Exception ex )
            {
                // Any exception, whether from a step or from committing, aborts the whole
                // transaction.
                RollbackTransaction();
                fatalException = true;
                failure = ex;
            }

            bool saveChanges = false;
            // Saving is offered only for a run that threw nothing and changed something. With no
            // prompt subscriber, saveChanges stays true.
            if ( !fatalException && changesMade )
            {
                saveChanges = true;
                if ( SaveChangesPrompt != null )
                {
                    CancelEventArgs ea = new CancelEventArgs();
                    SaveChangesPrompt( this, ea );
                    if ( ea.Cancel )
                    {
                        saveChanges = false;
                    }
                }
            }

            if ( saveChanges && changesMade )
            {
                // This only reports the save. The flag itself is handed to each step's Cleanup
                // below.
                string description = GetString( "Adopter.SavingDocuments" );
                RaiseStepDetail( description );
            }

            RaiseCleanupStarting();

            // Cleanup runs for every compiled step, even after an exception or a cancel, including
            // steps that never ran.
            foreach ( AdoptStep step in adoptSteps )
            {
                step.Cleanup( saveChanges );
            }

            // Emptying the list ends the run; Steps and TotalSteps then report no steps.
            adoptSteps.Clear();
            RaiseCleanupFinished();

            AdoptResult result = new AdoptResult();
            result.Canceled = cancelRequested;

            // A step that threw stopped the run: the result carries its error, and the run is
            // reported as stopped instead of complete.
            if ( fatalException )
            {
                // Errors that are not AdoptException are wrapped with the InventorError code, and
                // the original exception is passed along.
                result.Exception = failure as AdoptException ?? new AdoptException( AdoptError.InventorError, failure );
                result.ErrorCode = result.Exception.ErrorCode;
                RaiseAdoptionAborted();
                return result;
            }

            RaiseAdoptionCompleted( result );

            return result;
        }

        /// <summary>
        /// Returns false only when a handler cancels the design editor prompt. Every other path
        /// allows the run; each of them except the no-wizard case also records whether the design
        /// editor is updated afterwards.
        /// </summary>
        private bool ContinueAdoptingPendingDesignsInDE()
        {
            if (AdoptWizard.Instance == null)
                return true;

            ICollection<string> pendingNames = AdoptWizard.Instance.PendingDesignEditsinDE;
            if ( pendingNames == null || pendingNames.Count == 0)
            {
                // With nothing pending there is nothing to refresh in the design editor.
                AdoptWizard.Instance.UpdateDesignEditor = false;
                return true;
            }
            bool isInPendingNames = false;
            foreach ( AdoptStep step in adoptSteps )
            {
                if ( step is DesignStep)
                {
                    DesignStep designStep = step as DesignStep;
                    // Matching compares each design step's ImplDesignName against the pending
                    // names, and the first match is enough.
                    if ( pendingNames.Contains( designStep.ImplDesignName))
                    {
                        isInPendingNames = true;
                        break;
                    }
                }
            }
            if (isInPendingNames)
            {
                if ( UpdateDesignEditorAfterAdoptPrompt != null )
                {
                    CancelEventArgs ea = new CancelEventArgs();
                    UpdateDesignEditorAfterAdoptPrompt( this, ea );
                    if ( !ea.Cancel )
                    {
                        AdoptWizard.Instance.UpdateDesignEditor = true;
                        return true;
                    }
                    else
                    {
                        AdoptWizard.Instance.UpdateDesignEditor = false;
                        return false;
                    }
                }
                else
                {
                    AdoptWizard.Instance.UpdateDesignEditor = true;
                    return true;
                }
            }
            else
            {
                // Pending edits exist but none belongs to this run's designs; the design editor is
                // still marked for update.
                AdoptWizard.Instance.UpdateDesignEditor = true;
                return true;
            }
        }

        /// <summary>
        /// Compares each design step's saved major version with the running host's major version;
        /// one older document makes the answer false. It needs compiled steps: before the first run
        /// the list is null, and after a run it is empty, which gives true.
        /// </summary>
        public bool IsValidSoftwareVersion()
        {
            long adoptVersion = InventorApplication.SoftwareVersion.Major;
            foreach ( AdoptStep step in adoptSteps )
            {
                if ( step is DesignStep )
                {
                    DesignStep designStep = step as DesignStep;
                    if ( designStep.InventorDoc.SoftwareVersionSaved.Major < adoptVersion )
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Picks the adopter class by the object's runtime type. The checks are tested in order and
        /// the first match wins.
        /// </summary>
        public static ObjectAdopter CreateObjectAdopter( Object inventorObject )
        {
            if ( inventorObject is Inventor.AssemblyConstraint )
            {
                return new ConstraintAdopter( inventorObject as Inventor.AssemblyConstraint );
            }
            else if ( inventorObject is Inventor.OccurrencePattern )
            {
                return new PatternAdopter( inventorObject as Inventor.OccurrencePattern );
            }
            else if ( inventorObject is Inventor.WorkPoint )
            {
                return new WorkPointAdopter( inventorObject as Inventor.WorkPoint );
            }
            else if ( inventorObject is Inventor.WorkAxis )
            {
                return new WorkAxisAdopter( inventorObject as Inventor.WorkAxis );
            }
            else if ( inventorObject is Inventor.WorkPlane )
            {
                return new WorkPlaneAdopter( inventorObject as Inventor.WorkPlane );
            }
            else if ( inventorObject is Inventor.GeneralDimension )
            {
                return new GeneralDimensionAdopter( inventorObject as Inventor.GeneralDimension );
            }
            else if ( inventorObject is Inventor.Centermark )
            {
                return new CentermarkAdopter( inventorObject as Inventor.Centermark );
            }
            else if ( inventorObject is Inventor.Centerline )
            {
                return new CenterlineAdopter( inventorObject as Inventor.Centerline );
            }
            else
            {
                // Any other object type throws NotSupportedException naming the host object type.
                ObjectTypeEnum type = InventorObjectUtil.GetObjectType( inventorObject );
                throw new NotSupportedException( "Unable to create adopter for object. Type = " + type.ToString() );
            }
        }

        internal AdoptStep CurrentStep
        {
            get
            {
                return currentStep;
            }
        }

        /// <summary>
        /// The host application that ThisApplication holds, taken on first use. Dispose drops the
        /// reference, so a later access takes it again.
        /// </summary>
        public Inventor.Application InventorApplication
        {
            get
            {
                if ( inventorApp == null )
                {
                    object obj = ThisApplication.Application;
                    inventorApp = obj as Inventor.Application;
                }
                return inventorApp;
            }
        }

        internal string OutputDirectory
        {
            get
            {
                return outputDirectory;
            }
            set
            {
				outputDirectory = value;
            }
        }
        #endregion

        internal static string GetString( string resourceName )
        {
			return AdopterStrings.GetString( resourceName );
		}

		internal static string FormatString( string resourceName, params object[] args )
		{
			string tmpStr
				;
			tmpStr = GetString( resourceName );
			// An error without parameters passes null, which string.Format refuses.
			return string.Format( tmpStr, args ?? new object[0] );
		}

        private void Initialize()
        {
            // Instructions set this value; an empty value stops the run before anything else
            // happens.
            if ( outputDirectory.Length == 0 )
            {
                throw new AdoptException( AdoptError.NoOutputDirectory );
            }

            DirectoryInfo di = new DirectoryInfo( OutputDirectory );
            try
            {
                // An existing directory is reused. A failure to create it is wrapped with the
                // CreateOutputDirectoryError code.
                if ( !di.Exists )
                    di.Create();
            }
            catch ( Exception ex )
            {
                throw new AdoptException( AdoptError.CreateOutputDirectoryError, ex );
            }
        }

        private void SetPropertiesFromInstructions()
        {
            // Assigning null instructions keeps the previous directory, units and parts.
            if ( adoptInstructions == null )
                return;

            outputDirectory = adoptInstructions.OutputDirectory;
            // The instructions' length-units value is turned into its name and parsed back into a
            // host units type through the units object.
            currentLengthUnits = inventorUom.GetTypeFromString( adoptInstructions.LengthUnits.ToString() );
            partsToAdopt = adoptInstructions.Parts;
            assembliesToAdopt = adoptInstructions.Assemblies;
        }

        private void CompileSteps()
        {
            // Parts come first, then assemblies, then the project, and the steps run in that
            // order. A fresh list each run drops any steps from a previous one.
            adoptSteps = new System.Collections.Generic.List<AdoptStep>();

            foreach ( Intent.Adoption.Schemas.AdoptInstructions.Part part in partsToAdopt )
            {
                adoptSteps.Add( new PartStep( part ) );
            }

            foreach ( Intent.Adoption.Schemas.AdoptInstructions.Assembly assembly in assembliesToAdopt )
            {
                adoptSteps.Add( new AssemblyStep( assembly ) );
            }

            if ( adoptInstructions.Project != null )
            {
                adoptSteps.Add( new ProjectStep( adoptInstructions.Project ) );
            }
        }

        private void StartTransaction()
        {
            TransactionManager tm = InventorApplication.TransactionManager;

            // The transaction is named by a resource string and opened on whichever document is
            // active when the run starts.
            object ret = tm.StartTransaction( InventorApplication.ActiveDocument, Properties.Resources.IntentAdoption );

            inventorTx = (Inventor.Transaction)ret;
        }

        private void CommitTransaction()
        {
            // The transaction is ended only when it has child transactions; with none it is
            // aborted instead. Either way the field is cleared, so the next run starts a new one.
            if ( inventorTx.ChildTransactions.Count > 0 )
            {
                inventorTx.End();
            }
            else
            {
                inventorTx.Abort();
            }
            inventorTx = null;
        }

        private void RollbackTransaction()
        {
            inventorTx.Abort();
            inventorTx = null;
        }

        private void CheckStepResult( AdoptStep step )
        {
            if ( step.Result == AdoptStep.StepResult.Failed )
            {
                bool cancelAdopt = false;
                // A cancel from the failure handler stops the run after this step; the finish
                // event is raised either way.
                RaiseStepFailed( step, ref cancelAdopt );
                if ( cancelAdopt )
                {
                    cancelRequested = true;
                }
            }

            RaiseStepFinish( step );
        }

        internal void RaiseStepWarning( string warning )
        {
            RaiseStepDetail( warning );
        }

        private void RaiseStarting()
        {
            if ( Starting != null )
                Starting( this, EventArgs.Empty );
        }

        private void RaiseInitialStatusUpdate()
        {
            RaiseStatusUpdate( new AdoptStatusEventArgs() );
        }

        private void RaiseStepStart()
        {
            AdoptStatusEventArgs ea = new AdoptStatusEventArgs( currentStep );
            ea.UpdateType = StatusUpdateType.BeforeStep;
            ea.Description = Properties.Resources.BeginningStep + " " + currentStep.Description;

            RaiseStatusUpdate( ea );
        }

        private void RaiseStepFailed( AdoptStep step, ref bool cancel )
        {
            AdoptStatusEventArgs ea = new AdoptStatusEventArgs( step );
            ea.UpdateType = StatusUpdateType.StepException;
            ea.Description = Properties.Resources.StepFailed + " " + step.Description;
            // Only an AdoptException carries error context; other step exceptions are reported
            // without one.
            if ( step.StepException is AdoptException )
                ea.ErrorContext = ( (AdoptException)step.StepException ).Context;

            RaiseStatusUpdate( ea );

            // RaiseStatusUpdate has already set cancelRequested for a canceling handler, and the
            // ref flag tells CheckStepResult the same thing.
            if ( ea.Cancel )
            {
                cancel = true;
            }
        }

        private void RaiseStepFinish( AdoptStep step )
        {
            AdoptStatusEventArgs ea = new AdoptStatusEventArgs( step );
            ea.UpdateType = StatusUpdateType.AfterStep;
            ea.Description = Properties.Resources.CompletedStep + " " + step.Description;

            RaiseStatusUpdate( ea );
        }

        internal void RaiseStepDetail( string description )
        {
            // Level 1 is the default, used by this overload and therefore by RaiseStepWarning.
            RaiseStepDetail( description, 1 );
        }

        internal void RaiseStepDetail( string description, int level )
        {
            AdoptStatusEventArgs ea = new AdoptStatusEventArgs( CurrentStep );
            ea.UpdateType = StatusUpdateType.StepDetail;
            ea.DetailLevel = level;
            ea.Description = description;

            RaiseStatusUpdate( ea );
        }

        internal void RaiseStepException( AdoptException ex )
        {
            AdoptStatusEventArgs ea = new AdoptStatusEventArgs( CurrentStep );
            ea.UpdateType = StatusUpdateType.StepException;
            ea.Description = ex.Message;
            ea.ErrorContext = ex.Context;

            RaiseStatusUpdate( ea );

            // A handler's Cancel marks this exception so the step can stop. Through
            // RaiseStatusUpdate it also stops the run after the current step.
            if ( ea.Cancel )
            {
                ex.CancelStep = true;
            }
        }

        private void RaiseCleanupStarting()
        {
            AdoptStatusEventArgs ea = new AdoptStatusEventArgs();
            ea.UpdateType = StatusUpdateType.BeforeCleanup;
            ea.Description = GetString( "Adopter.CleanupStarting" );

            RaiseStatusUpdate( ea );
        }

        internal void RaiseCleanupDetail( string detailMessage )
        {
            AdoptStatusEventArgs ea = new AdoptStatusEventArgs();
            ea.UpdateType = StatusUpdateType.CleanupDetail;
            ea.Description = detailMessage;

            RaiseStatusUpdate( ea );
        }

        private void RaiseCleanupFinished()
        {
            AdoptStatusEventArgs ea = new AdoptStatusEventArgs();
            ea.UpdateType = StatusUpdateType.AfterCleanup;
            ea.Description = GetString( "Adopter.CleanupFinished" );

            RaiseStatusUpdate( ea );
        }

        private void RaiseAdoptionAborted()
        {
            AdoptStatusEventArgs ea = new AdoptStatusEventArgs();
            ea.UpdateType = StatusUpdateType.AdoptionAborted;
            ea.Description = GetString( "Adopter.AdoptionAborted" );

            RaiseStatusUpdate( ea );
        }

        private void RaiseAdoptionCompleted( AdoptResult result )
        {
            AdoptStatusEventArgs ea = new AdoptStatusEventArgs( CurrentStep );
            ea.UpdateType = StatusUpdateType.AdoptionComplete;
            ea.Description = GetString( "Adopter.AdoptionCompleted" );

            RaiseStatusUpdate( ea );
        }

        /// <summary>
        /// With no subscriber nothing can cancel. With one, any update whose args come back with
        /// Cancel set requests a cancel of the run.
        /// </summary>
        private void RaiseStatusUpdate( AdoptStatusEventArgs ea )
        {
            if ( StatusUpdate != null )
            {
                StatusUpdate( this, ea );

                if ( ea.Cancel )
                {
                    cancelRequested = true;
                }
            }
        }

        /// <summary>
        /// Once overwriteAll has been chosen, the handler is not asked again. Without a subscriber,
        /// the mode returned is whatever the new event args hold.
        /// </summary>
        internal AdoptOverwriteMode RaiseFileExists( string fileName )
        {
            if ( overwriteAll )
                return AdoptOverwriteMode.overwriteAll;

            AdoptFileExistsEventArgs ea = new AdoptFileExistsEventArgs( fileName );

            if ( AdoptFileExists != null )
                AdoptFileExists( this, ea );

            if ( ea.OverwriteMode == AdoptOverwriteMode.overwriteAll )
                overwriteAll = true;

            return ea.OverwriteMode;
        }

        private void SaveInstructionsAsXML()
        {
            // Writes nothing unless the current user's SaveAdoptInstructions registry value is
            // true.
            bool saveInstructions = RegistryUtil.GetBoolValue( Settings.ProductCurrentUserRegistryKey, "SaveAdoptInstructions" );
            if ( !saveInstructions )
                return;

            // Uses a fixed name in the temp folder, so each save replaces the previous file.
            string xmlOutputFilename = System.IO.Path.Combine( System.IO.Path.GetTempPath(), "AdoptInstructions.xml" );

            using ( XmlTextWriter xw = new XmlTextWriter( xmlOutputFilename, Encoding.UTF8 ) )
            {
                XmlSerializer xs = new XmlSerializer( typeof( Intent.Adoption.Schemas.AdoptInstructions.AdoptInstructions ) );
                xs.Serialize( xw, adoptInstructions );
            }
        }

        /// <summary>
        /// Returns null when the occurrence's document is neither an assembly nor a part.
        /// </summary>
        private static string OccFileName( Inventor.ComponentOccurrence occ )
        {
            Inventor.ComponentDefinition definition = occ.Definition;
            string fileName = null;
            Inventor.AssemblyDocument assemblyDoc = definition.Document as Inventor.AssemblyDocument;
            if ( assemblyDoc != null )
            {
                fileName = assemblyDoc.FullFileName;
            }
            else
            {
                Inventor.PartDocument partDoc = definition.Document as Inventor.PartDocument;
                if ( partDoc != null )
                {
                    fileName = partDoc.FullFileName;
                }
            }
            return fileName;
        }

        /// <summary>
        /// Decides whether a constraint end refers to something adopted. An entity inside an
        /// occurrence is judged by that occurrence, and an entity with no containing occurrence
        /// counts only if it is a work feature. With no entity, the occurrence counts if its
        /// definition is already adopted or its file matches, ignoring case, a part or assembly
        /// step of the current run.
        /// </summary>
        internal static bool IsDocumentIncluded( Inventor.ComponentOccurrence occ, object entity )
        {
            if ( entity != null )
            {
                Inventor.ComponentOccurrence parent = InventorObjectUtil.GetPropertyValue( entity, "ContainingOccurrence" ) as Inventor.ComponentOccurrence;
                if ( parent != null )
                {
                    // Recursing with a null entity falls through to the occurrence checks below.
                    return IsDocumentIncluded( parent, null );
                }
                else
                {
                    return InventorObjectUtil.IsWorkFeature( entity );
                }
            }
            if ( occ == null )
                return false;

            string refFileName;
            bool isAdopted = AdoptUtil.IsAlreadyAdopted( occ.Definition, out refFileName );
            if ( isAdopted )
                return true;

            string fileName = OccFileName( occ );
            if ( String.IsNullOrEmpty( fileName ) )
                return false;

            // Reads the steps of the Adopter that Instance returns, not those of any particular
            // caller.
            if ( Instance.TotalSteps > 0 )
            {
                foreach ( AdoptStep step in Instance.Steps )
                {
                    AssemblyStep assemblyStep = step as AssemblyStep;
                    if ( assemblyStep != null )
                    {
                        if ( String.Equals( assemblyStep.FileName, fileName, StringComparison.OrdinalIgnoreCase ) )
                        {
                            return true;
                        }
                        continue;
                    }

                    PartStep partStep = step as PartStep;
                    if ( partStep != null && String.Equals( partStep.FileName, fileName, StringComparison.OrdinalIgnoreCase ) )
                    {
                        return true;
                    }
                }
            }

            // A document that is neither adopted already nor adopted in this run is not included.
            return false;
        }

        /// <summary>
        /// Both ends of the constraint must be included; if the first is not, the second is never
        /// checked.
        /// </summary>
        internal static bool AreDocumentsIncluded( Inventor.AssemblyConstraint constraint )
        {
            try
            {
                return IsDocumentIncluded( constraint.OccurrenceOne, constraint.EntityOne ) &&
                       IsDocumentIncluded( constraint.OccurrenceTwo, constraint.EntityTwo );
            }
            catch ( Exception )
            {
                throw;
            }
        }
    }
    #endregion
}
