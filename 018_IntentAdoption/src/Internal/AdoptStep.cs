using System;
using System.IO;
using System.Text;

namespace Intent.Adoption.Internal
{
    /// <summary>
    /// Abstract base class for a single step in an adoption process.
    /// </summary>
    public abstract class AdoptStep
    {
        public enum StepResult
        {
            /// <summary>Step not yet started.</summary>
            NotStarted,

            /// <summary>Step has been started, but not completed.</summary>
            Started,

            /// <summary>Step has completed successfully.</summary>
            Successful,

            /// <summary>Step has completed, but not successfully.</summary>
            Failed,
        }

        public enum StepType
        {
            /// <summary>Step specific to adopting assemblies.</summary>
            Assembly,

            /// <summary>Step specific to adopting parts.</summary>
            Part,

            /// <summary>Step specific to adopting projects.</summary>
            Project
        }

        public static AdoptStep CurrentStep;

        /// <summary>Result of this step.</summary>
        public StepResult Result;
        public Exception StepException;

        /// <summary>True if this step has made changes to the assembly document.</summary>
        protected bool changesMade;
        protected bool promptIfOutputFileExists = true;
        
        private TextWriter outputWriter;

        protected AdoptStep()
        {
        }

        /// <value>Type of step.</value>
        public abstract StepType Type { get; }

        /// <value>Descriptive message suitable for presenting this step to a user.</value>
        public abstract string Description { get; }

        /// <summary>
        /// Step execution routine.
        /// </summary>
        public void Perform()
        {
            try 
            {
                // The step is published as current before anything runs, so code called during the
                // step can find it; it is cleared again in finally.
                CurrentStep = this;
                Result = StepResult.Started;
                // Each run starts with a fresh in-memory writer, so output from an earlier run is
                // never carried over.
                outputWriter = new StringWriter();                              
                OnStart();
                OnPerform();
                Result = StepResult.Successful;
            }
            catch (Exception ex)
            {
                // A failure is recorded rather than thrown, so callers must check Result and
                // StepException after Perform returns.
                Result = StepResult.Failed;
                StepException = ex;
            }
            finally
            {               
                // OnFinish and the output file run even after a failure, so partial output from a
                // failed step is still saved.
                OnFinish();
                WriteOutputFile();
                CurrentStep = null;
            }
        }
        
        /// <summary>
        /// Body of step action, called from within Perform.
        /// </summary>
        protected abstract void OnPerform();

        /// <summary>
        /// True if this step has made changes to the assembly document.
        /// </summary>
        public bool ChangesMade
        {
            get {return changesMade;}
        }

        /// <summary>
        /// Called after an output file is successfully created by OnPerform to restore the assembly to
        /// its original state.
        /// </summary>
        /// <param name="saveChanges">True if changes should be saved.</param>
        public virtual void Cleanup(bool saveChanges)
        {
        }

        /// <summary>
        /// Called before OnPerform
        /// </summary>
        protected virtual void OnStart()
        {   
        }

        /// <summary>
        /// Called after OnPerform
        /// </summary>
        protected virtual void OnFinish()
        {
        }
        
        /// <returns>The name of an output file for this step.</returns>
        protected abstract string GetOutputFileName();

        /// <summary>
        /// Text output created during execution of this step.
        /// </summary>
        protected TextWriter OutputWriter
        {
            get {return outputWriter;}
        }

        /// <summary>
        /// Any character above 127 lies outside the ASCII range.
        /// </summary>
        private static bool HasUnicodeCharacters(StringBuilder sb)
        {
            int chars = sb.Length;
            for (int i=0;i<chars;++i)
            {
                if (sb[i] > 127)
                    return true;
            }
            return false;
        }
        
        private void WriteOutputFile() 
        {
            StringWriter sw = outputWriter as StringWriter;
            // Nothing is written when the step produced no text, so no empty file replaces an
            // existing one.
            if (sw == null || sw.GetStringBuilder().Length == 0)
                return;
            
            Stream s = CreateOutputFile();
            // A null stream means the user declined to overwrite or the file could not be created;
            // the text is then not written.
            if (s != null) 
            {
                StringBuilder sb = sw.GetStringBuilder();
                
                try
                {
                    // Disposing this writer also closes the file stream, so the file is closed
                    // even if writing fails.
                    using (StreamWriter textWriter = new StreamWriter(s, Adopter.OutputFileEncoding))
                        textWriter.Write(sb.ToString());
                }
                finally
                {
                    // The buffer is released only once the file was opened; if no file was opened,
                    // the text stays in OutputWriter.
                    outputWriter.Close();
                    outputWriter = null;
                }
            }

            // Auxiliary files are created whenever the step produced text, even if the main file
            // was skipped.
            CreateAuxiliaryFiles();
        }

        protected virtual string GetOutputDirectory()
        {
            return Adopter.Instance.OutputDirectory;
        }

        private Stream CreateOutputFile() 
        {
            string outputFileName = GetOutputFileName();
            string path = Path.Combine(GetOutputDirectory(),
                                       outputFileName);
            
            // Subclasses may clear promptIfOutputFileExists to overwrite without asking;
            // FileMode.Create truncates any existing file.
            if (promptIfOutputFileExists && File.Exists(path))
            {
                AdoptOverwriteMode mode = Adopter.Instance.RaiseFileExists(path);
                if (mode == AdoptOverwriteMode.noOverwrite)
                    return null;
            }
            Stream os = null;
            try
            {
                os = new FileStream(path,
                                    FileMode.Create,
                                    FileAccess.Write,
                                    FileShare.Read);
            }
            catch (Exception ex)
            {
                // An open failure is reported through the adopter instead of being thrown, and the
                // method returns null.
                AdoptException aex = new AdoptException(AdoptError.CreateOutputFileError, ex);
                Adopter.Instance.RaiseStepException(aex);
            }
            return os;
        }

        protected virtual void CreateAuxiliaryFiles()
        {
        }
    }
}
