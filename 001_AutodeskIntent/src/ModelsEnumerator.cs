using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Intent.Kernel;

namespace Autodesk.Intent
{
    /// <summary>
    /// This class both implements IEnumerator and enumerable<model>. Hence, can then be called in
    /// foreach statements, and can also be iterated upon by using the iEnumerator
    /// </summary>
    public sealed class ModelsEnumerator : IEnumerable<Model>
    {
        #region Fields
        private List<Model> _modelContainer;
        private int _activeModelIndex;
        private Dictionary<string, Model> _doc2ModelMap;
        private int _docID = 0;   // for rule naming of each document part
        #endregion

        #region Constructors
        internal ModelsEnumerator()
        {
            // Starts with one default model not tied to any document; index 0 is also the fallback
            // active model.
            _modelContainer = new List<Model>(1);
            _modelContainer.Add(new Model(this));
            
        }
        #endregion

        #region Properties
        /// <summary>
        /// Returns the <see cref="Model"/> object at the specified index.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public Model this[int index] { get { return _modelContainer[index]; } } 

        /// <summary>
        /// Returns the number of models in this ModelsEnumerator
        /// </summary>
        public int Count { get { return _modelContainer.Count; } }

        /// <summary>
        /// Returns the active IntentModel
        /// </summary>
        public Model ActiveModel { get { return _modelContainer[_activeModelIndex]; } }

        #endregion

        #region Methods
        /// <summary>
        /// Activates the specified IntentModel. There can only be one active model per XDFK session in this API.
        /// </summary>
        /// <param name="m">The IntentModel to activate</param>
        public void Activate(Model m)
        {
            int index;

            try
            {
                // A model not in the list yields -1, which is then stored and makes ActiveModel
                // throw on its next read.
                index = _modelContainer.FindIndex(item => Object.Equals(m, item));
                
            }
            catch (ArgumentOutOfRangeException)
            {
                // note: ArgumentOutOfRangeException is Never really thrown 'cause FindIndex returns -1 (not found), or >= 0 (found)
                index = 0;
            }

            _activeModelIndex = index;
        }

        /// <summary>
        /// Creates a new document model. Autodesk.Intent is mult-document enabled. This method will create a model and 
        /// part, and compile the script text with documentKey and add them as child part into the root part.
        /// </summary>
        /// <param name="documentKey">The host application's unique id for a document to associate with an Intent model. </param>
        /// <returns></returns>
        public Model NewDocumentModel(string documentKey)
        {
            // Keys are compared with leading zeros ignored, so "007" and "7" count as the same
            // document.
            if (Doc2ModelMap.ContainsKey(documentKey))
            {
                throw new InvalidOperationException("document Key already exists");
            }

            // create new model
            Model newModel = new Model(this);
            // add
            _modelContainer.Add(newModel);
            Doc2ModelMap.Add(documentKey, newModel);
            // create project part reference
            newModel.DocumentKey = documentKey;

            // The document's part is a child of the Root part
            string partName = nextDocumentRuleName;
            
            // Part path and rule names share partName, taken once, because each read of
            // nextDocumentRuleName advances the counter.
            Part documentPart = new Part(new RefChain("%%project.Root." + partName));
            newModel.ProjectPart = documentPart;

            // add it to the Document hierarchy
            string ruleAction = createSimpleChildRule(partName, "%%Project");
            // First a Document_n child of type Project is added under the project root, then a
            // Root child of BasePart inside that new part; the second rule needs the first.
            DFKWrapper.CreateDynamicRule(TokenIDList.ProjectRootRef, ruleAction);
            // add the document part of the Root hierarchy
            ruleAction = createSimpleChildRule("Root","BasePart");
            DFKWrapper.CreateDynamicRule(TokenIDList.ProjectRootRef + new TokenID(partName), ruleAction);

            // Stores the host's key on the part itself under the documentID2 slot.
            documentPart.SetSlot("documentID2", documentKey);

            return newModel;
        }

        private Dictionary<string, Model> Doc2ModelMap 
        {
            get 
            {
                if (_doc2ModelMap == null)
                {
                    _doc2ModelMap = new Dictionary<string, Model>(DocumentKeyStringComparer.Instance);
                }
                return _doc2ModelMap;
            }
        }

        /// <summary>
        /// Reading this property has a side effect: each read yields a new name, Document_1,
        /// Document_2 and so on, never reused after deletion.
        /// </summary>
        private string nextDocumentRuleName 
        { 
            get 
            {
                _docID ++ ;
                return "Document_" + _docID; 
            } 
        }

        /// <summary>
        /// Gets the model associated with a given document id
        /// </summary>
        /// <param name="documentKey"></param>
        /// <returns></returns>
        public Model GetModelForDocument(string documentKey)
        {
            Model model;
            if (!Doc2ModelMap.TryGetValue(documentKey, out model))
            {
                return null;
            }
            return model;
        }

        /// <summary>
        /// Sets the active model for the fiiven documentkey if it exists
        /// </summary>
        /// <param name="documentKey"></param>
        public void SetActiveModel(string documentKey)
        {
            // Throws for unknown keys rather than returning; activation is skipped when the model
            // is already active.
            if (Doc2ModelMap.ContainsKey(documentKey))
            {
                Model newActiveModel = Doc2ModelMap[documentKey];
                if (!Object.Equals(newActiveModel, this.ActiveModel))
                {
                    Activate(newActiveModel);
                }
                return;
            }
            throw new InvalidOperationException("No model is associated with documentKey");
        }


        /// <summary>
        /// Deletes the current IntentModel, and it's mappings.
        /// </summary>
        /// <param name="m"></param>
        public void DeleteModel(Model m)
        {
            // remove mapping
            if (Doc2ModelMap.ContainsKey(m.DocumentKey))
            {
                // Models without a key, such as the initial one, are skipped here; a null
                // DocumentKey would throw in the comparer.
                Doc2ModelMap.Remove(m.DocumentKey);
            }

            // destroy model
            m.ProjectPart.DeleteDynamicRules(true, true);
            // Resets to 0 when the active model is removed; removing an earlier model shifts
            // indices, so the stored index moves down by one to keep the same model.
            int removedIndex = _modelContainer.IndexOf(m);
            if (Object.Equals(_modelContainer[_activeModelIndex], m))
            {
                _activeModelIndex = 0;
            }
            else if (removedIndex >= 0 && removedIndex < _activeModelIndex)
            {
                _activeModelIndex--;
            }
            _modelContainer.Remove(m);
        }

        private string createSimpleChildRule(string childName, string designName)
        {
            // Produces rule text such as "Child Document_1 As :%%Project ... End Child" with CRLF
            // and tabs.
            return string.Format("\r\n\tChild {0} As :{1}\r\n\tEnd Child\r\n", childName, designName);
        }
        #endregion

        #region IEnumerator
        public IEnumerator<Model> GetEnumerator()
        {
            return _modelContainer.GetEnumerator();
        }

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return _modelContainer.GetEnumerator();
        }
        #endregion

        /// <summary>Returns a <see cref="System.String"/> that represents the current <see cref="System.Object"/>.</summary>
        /// <remarks>
        /// We need this override because the base object's ToString does not show the contents of the ModelsEnumerator.  This effects really
        /// only the debugger, since no one else should be calling ToString on this object.
        /// </remarks> 
        /// <returns>A <see cref="System.String"/> that represents the current <see cref="System.Object"/>.</returns>
        public override string ToString()
        {
            return ToStringHelper.ToString(_modelContainer);
        }

        /// <summary>
        /// Comparer that ignores leading '0' characters, so "0012" and "12" hash and compare equal,
        /// and "000" equals "". Null keys throw.
        /// </summary>
        class DocumentKeyStringComparer : StringComparer
        {
            internal static StringComparer Instance = new DocumentKeyStringComparer();
            
            public override int Compare(string x, string y)
            {
                string xValue = x.TrimStart('0');
                string yValue = y.TrimStart('0');

                return String.Compare(xValue, yValue, StringComparison.Ordinal);
            }

            public override bool Equals(string x, string y)
            {
                string xValue = x.TrimStart('0');
                string yValue = y.TrimStart('0');

                return String.Equals(xValue, yValue);
            }

            public override int GetHashCode(string obj)
            {
                return obj.TrimStart('0').GetHashCode();
            }
        }

    }
}
