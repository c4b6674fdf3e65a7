/*
 * Defines a named change command for an Inventor document. The constructor registers a change
 * definition under the internal name through IntentChangeDefs. Execute then takes one of two
 * paths. It either connects a new CChangeProcessor linked back to this request, or it calls the
 * subclass's OnExecute directly with a fresh name-value context. OnTerminate disconnects and
 * releases any processor that Execute created.
 */
using Inventor;

namespace Autodesk.Intent.InventorUtils
{
    public abstract class CChangeRequest
    {
        protected string InternalName { get; set; }
        protected string CommandName { get; set; }
        protected bool UseChangeProcessor { get; set; }
        private CChangeProcessor m_pChangeProcessor;

        public abstract void OnExecute(_Document pDocument, NameValueMap pContext, out bool pSucceeded);

        public CChangeRequest(string internalName, string commandName, bool useCP)
        {
            InternalName = internalName;
            CommandName = commandName;
            UseChangeProcessor = useCP;
            m_pChangeProcessor = null;
            // Registering twice under the same internal name reuses the first definition, because
            // IntentChangeDefs caches definitions by name.
            CreateChangeDefinition();
        }

        private void CreateChangeDefinition()
        {
            IntentChangeDefs.CreateDefinition(InternalName, CommandName);
        }

        public bool Execute(_Document pDocument)
        {
            var success = false;
            if (UseChangeProcessor)
            {
                // A new processor is made on every Execute call and replaces the reference held
                // from any earlier call.
                m_pChangeProcessor = new CChangeProcessor();
                m_pChangeProcessor.SetParentRequest(this);
                success = m_pChangeProcessor.Connect(InternalName, pDocument);
            }
            else
            {
                var context = ThisApplication.TransientObjects.CreateNameValueMap();
                OnExecute(pDocument, context, out success);
            }

            return success;
        }

        /// <summary>
        /// The processor is set to null after disconnecting, so a repeated call does nothing.
        /// </summary>
        public virtual void OnTerminate()
        {
            if (m_pChangeProcessor != null)
            {
                m_pChangeProcessor.Disconnect();
                m_pChangeProcessor = null;
            }
        }
    }
}
