using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Autodesk.Intent.Kernel;
using Autodesk.Intent.Properties;

namespace Autodesk.Intent
{
    /// <summary>
    /// Class <c>Model</c> represents the active model, and the various data held by the model.
    /// </summary>
    public sealed class Model
    {
        /// <summary>
        /// Constant string used when rendering the model.
        /// </summary>
        private const string RenderSelfRule = "RenderSelf";

        /// <summary>
        /// Private member which contains the project part.
        /// </summary>
        private Part _ProjectPart;

        /// <summary>
        /// Private member which contains the root.
        /// </summary>
        private Part _RootPart;
        
        /// <summary>
        /// Private member which contains the emptiness state of the model.
        /// </summary>
        private ModelEmptyState _IsEmpty;

        /// <summary>
        /// Per-model unique identifier (used for persisting per-model settings)
        /// </summary>
        private string _documentKey;

        /// <summary>
        /// Enumeration which contains all model emptiness states.
        /// </summary>
        internal enum ModelEmptyState
        {
            /// <summary>
            /// The Model is empty.
            /// </summary>
            Empty,

            /// <summary>
            /// The Model is not empty.
            /// </summary>
            NotEmpty
        }

        /// <summary>
        /// Initializes a new instance of Model class. Do not use.
        /// </summary>
        /// <param name="enumerator">The model enumerator supplying the models we have.</param>
        internal Model(ModelsEnumerator enumerator)
        {
            // The enumerator is only checked for null here; nothing from it is kept by this
            // instance.
            if (enumerator == null)
                throw new ArgumentNullException("enumerator");

            // A new model always starts in the Empty state, so Root, ProjectPart and IsModified
            // throw until a load succeeds.
            this.Initialize();
        }

        /// <summary>
        /// The root of the model
        /// </summary>
        /// <exception cref="APINoLoadedModelException">if the model is empty</exception>
        public Part Root
        {
            get
            {
                this.ValidateModelEmptiness(ModelEmptyState.NotEmpty);

                return _RootPart;
            }
        }

        /// <summary>
        /// The project part (this is the root of the tree).
        /// </summary>
        public Part ProjectPart
        {
            get
            {
                this.ValidateModelEmptiness(ModelEmptyState.NotEmpty);

                return _ProjectPart;
            }
            set
            {
                _ProjectPart = value;
                
                // Root is always rebuilt as the project part's chain plus "Root", so both parts
                // must be replaced together.
                RefChain chain = new RefChain(_ProjectPart);
                chain.Append("Root");

                _RootPart = new Part(chain);
            }
        }

        /// <summary>
        /// The name of the document rule, i.e. the last name in the project part's reference chain.
        /// </summary>
        public string DocumentRuleName
        {
            get
            {
                // This getter skips the emptiness check, because the project part is created by
                // the constructor and is never null.
                return _ProjectPart.RefChain.Last;
            }
        }

        /// <summary>
        /// Per-model unique identifier (used for persisting per-model settings)
        /// </summary>
        public string DocumentKey
        {
            get { return _documentKey; }
            set { _documentKey = value; }
        }

        /// <summary>
        /// Whether this model has been modified (using DFK to decide it)
        /// </summary>
        public bool IsModified
        {
            get 
            {
                this.ValidateModelEmptiness(ModelEmptyState.NotEmpty);

                return DFKWrapper.ModelIsModified; 
            }
            internal set
            {
                this.ValidateModelEmptiness(ModelEmptyState.NotEmpty);

                DFKWrapper.ModelIsModified = value;
            }
        }

        /// <summary>
        /// Initializes the default project parts.
        /// </summary>
        private void Initialize()
        {
            this.CreateDefaultParts();

            _IsEmpty = ModelEmptyState.Empty;
        }

        /// <summary>
        /// Creates the default project parts.
        /// </summary>
        private void CreateDefaultParts()
        {
            // Default parts are only created once; after Reset, any project part assigned through
            // the setter is kept, so a reload imports under the same name.
            if (_ProjectPart == null)
            {
                _ProjectPart = new Part(TokenIDList.ProjectRef);
                _RootPart = new Part(TokenIDList.ProjectRootRef);
            }
        }

        /// <summary>
        /// Resets the Model, i.e. it returns to an empty model state.
        /// </summary>
        public void Reset()
        {
            // Undo history is cleared before the reset events, so undo and redo can never cross a
            // reset, even one that fails.
            UndoManager.Clear();

            try
            {
                IntentAPI.Instance.ModelEvents.FireBeforeModelReset();

                // The handler is removed before the kernel reset so that reset changes are not
                // reported as user edits; Load adds it back.
                DFKWrapper.Host.ModelModified -= this.Host_ModelModified;

                DFKWrapper.ResetModel(_ProjectPart.RefChain.TokenIDList);

                this.Initialize();

                IntentAPI.Instance.ModelEvents.FireAfterModelReset(true);
            }
            catch (Exception)
            {
                // Listeners always get an AfterModelReset, with false on failure, before the
                // exception is rethrown.
                IntentAPI.Instance.ModelEvents.FireAfterModelReset(false);

                throw;
            }
        }

        /// <summary>
        /// Load the model from XML string
        /// </summary>
        /// <param name="strModel">XML string to load model from</param>
        public void LoadFromString(string strModel)
        {
            // An empty string is refused the same way as null, since it cannot hold a model.
            if (string.IsNullOrEmpty(strModel))
                throw new ArgumentNullException("strModel");

            string tempFileName = Path.GetTempPath();
            // A GUID in the name keeps concurrent loads from overwriting each other's temporary
            // file.
            tempFileName = Path.Combine(tempFileName, "Intent." + Guid.NewGuid().ToString("N") + ".IKM");
            File.WriteAllText(tempFileName, strModel, Encoding.UTF8);

            try
            {
                this.LoadFromFile(new FileInfo(tempFileName));
            }
            finally
            {
                // The temporary file is removed even when the import throws.
                File.Delete(tempFileName);
            }
        }

        /// <summary>
        /// Loads the model from the specified file.
        /// </summary>
        /// <param name="fileName">The file which holds the model.</param>
        /// <exception cref="ArgumentNullException">if the <paramref name="fileName"/> is empty.</exception>
        /// <exception cref="FileNotFoundException">if the <paramref name="fileName"/> is non-empty but doesn't point to an existing filename.</exception>
        /// <exception cref="APIModelNotEmptyException">if the model is not empty.</exception>
        [Obsolete("Use LoadFromString() or LoadFromFile()", false)]
        public void Load(string fileName)
        {
            this.LoadFromFile(new FileInfo(fileName));
        }

        /// <summary>
        /// Loads the model using the given import call.
        /// </summary>
        /// <param name="importModel">The call which imports the model into the kernel.</param>
        /// <exception cref="APIModelNotEmptyException">if the model is not empty.</exception>
        private void Load(MethodInvoker importModel)
        {
            // Loading over a loaded model throws; call Reset first.
            this.ValidateModelEmptiness(ModelEmptyState.Empty);

            importModel.Invoke();

            // The state is set only after the import returns, so a failed import leaves the model
            // Empty and the load can be retried.
            this._IsEmpty = ModelEmptyState.NotEmpty;

            // The handler is attached once per load; Reset detaches it, so load and reset must
            // stay paired or events fire twice.
            DFKWrapper.Host.ModelModified += this.Host_ModelModified;
        }

        /// <summary>
        /// Loads the model from the specified file.
        /// </summary>
        /// <param name="fileName">The file which holds the model.</param>
        /// <param name="nha">The parent design rule parent of the new design rule.</param>
        /// <param name="childName">The name of the new design.</param>
        /// <exception cref="APIModelNotEmptyException">if the model is not empty.</exception>
        public void LoadFromFile(FileInfo fileName, TokenIDList nha, TokenID childName)
        {
            this.Load(() =>
                {
                    DFKWrapper.ImportModel(nha, fileName.FullName, childName);
                });
        }

        /// <summary>
        /// Loads the model from the specified file.
        /// </summary>
        /// <param name="fileName">The file which holds the model.</param>
        /// <exception cref="APIModelNotEmptyException">if the model is not empty.</exception>
        public void LoadFromFile(FileInfo fileName)
        {
            this.Load(() =>
                {
                    // The default project part is imported at the top level; a renamed project
                    // part is imported as a child of its parent under its own name.
                    if (string.Equals(_ProjectPart.RefChain.Last.ToString(), "%%project", StringComparison.OrdinalIgnoreCase))
                    {
                        DFKWrapper.ImportModel(fileName.FullName);
                    }
                    else
                    {
                        DFKWrapper.ImportModel(_ProjectPart.Parent.RefChain.TokenIDList, fileName.FullName, _ProjectPart.RefChain.Last);
                    }
                });
        }

        /// <summary>
        /// Host ModelModified event handler.
        /// </summary>
        /// <param name="sender"> See DFK documentation </param>
        /// <param name="e"> See DFK documentation </param>
        private void Host_ModelModified(object sender, Intent.Kernel.ModelModifiedEventArgs e)
        {
            IntentAPI.Instance.ModelEvents.FireModelModified(e.IsModified);
        }

        /// <summary>
        /// Exports the model.
        /// </summary>
        /// <returns>The exported model</returns>
        /// <exception cref="APINoLoadedModelException">if the model is empty.</exception>
        public string Export()
        {
            this.ValidateModelEmptiness(ModelEmptyState.NotEmpty);
            return DFKWrapper.ExportModel(this.ProjectPart.RefChain.TokenIDList);
        }

        /// <summary>
        /// Completes a full rebuild of the model.
        /// </summary>
        /// <remarks>
        /// This method is best called from a background thread for optimal UI performance.
        /// </remarks>
        public void Render()
        {
            // Rendering an empty model returns silently rather than throwing like Root would.
            if (this.IsEmpty)
                return;

            // The whole rebuild runs as one named undo group, so a single undo reverts everything
            // it changed.
            WrapIn.UndoGroup(Resources.Render,
                delegate
                {
                    // The path is taken before the try block so that the failure event can report
                    // it too.
                    string path = this.Root.RefChain.ToString();

                    try
                    {
                        IntentAPI.Instance.ModelEvents.FireBeforeRender(path);

                        // Asking for the RenderSelf rule value is what drives the rebuild; the
                        // result is not used.
                        this.Root.GetRuleValue(RenderSelfRule);

                        IntentAPI.Instance.ModelEvents.FireAfterRender(true, path);
                    }
                    catch (Exception)
                    {
                        IntentAPI.Instance.ModelEvents.FireAfterRender(false, path);
                        throw;
                    }
                });
        }

        /// <summary>
        /// Whether or not the model is empty at the moment.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return _IsEmpty == ModelEmptyState.Empty;
            }
        }

        /// <summary>
        /// Returns the model as a string
        /// </summary>
        /// <returns>The model as string</returns>
        public override string ToString()
        {
            if (IsEmpty)
                return Resources.Empty;

            string strModel = _RootPart.ToString();

            // A trailing "(*)" marks unsaved changes.
            if (this.IsModified)
                strModel += "(*)";

            return strModel;
        }

        /// <summary>
        /// Validates if the model is ready for the use of a particular method
        /// </summary>
        /// <param name="requiredState">The state which the model must be in, in order for the API to proceed</param>
        /// <exception cref="APIModelNotEmptyException">if the model needs to be empty but it's not.</exception>
        /// <exception cref="APINoLoadedModelException">if the model needs to not be empty but it is.</exception>
        private void ValidateModelEmptiness(ModelEmptyState requiredState)
        {
            // Both checks are needed: each required state throws its own exception type.
            if (requiredState == ModelEmptyState.Empty && !this.IsEmpty)
                throw new APIModelNotEmptyException();

            if (requiredState == ModelEmptyState.NotEmpty && this.IsEmpty)
                throw new APINoLoadedModelException();
        }
    }
}
