namespace Autodesk.Intent.InventorUtils
{
    using System;
    using System.Runtime.InteropServices;
    using Inventor;

    /// <summary>
    /// This class imlements the ChangeProcessorSink interface for document updates.
    /// </summary>
    public class CChangeProcessor : ChangeProcessorSink
    {
        #region Members

        private ChangeProcessor m_pChangeProcessorObj;

        private CChangeRequest m_pParentRequest;

        private Exception _Exception;

        #endregion

        #region Constructors
        /// <summary>
        /// constructor
        /// </summary>
        public CChangeProcessor()
        {
            this.m_pChangeProcessorObj = null;
            this.m_pParentRequest = null;
        }

        #endregion

        #region Staic/Public/Protected/Internal Methods

        /// <summary>
        /// Sets the parent request.
        /// </summary>
        /// <param name="pParentRequest">The parent request.</param>
        public void SetParentRequest(CChangeRequest pParentRequest)
        {
            m_pParentRequest = pParentRequest;
        }

        /// <summary>
        /// Connects this sink to a new change processor of the named change definition and runs it
        /// on the document. False when no definition has that name.
        /// </summary>
        public bool Connect(string internalName, _Document doc)
        {
            m_pChangeProcessorObj = IntentChangeDefs.CreateProcessor(internalName, true);
            if (m_pChangeProcessorObj == null)
                return false;
            m_pChangeProcessorObj.OnExecute += OnExecute;
            m_pChangeProcessorObj.OnTerminate += OnTerminate;
            m_pChangeProcessorObj.Execute(doc);
            return true;
        }

        /// <summary>
        /// Detaches this sink from its change processor, if it has one.
        /// </summary>
        public void Disconnect()
        {
            if (m_pChangeProcessorObj == null)
                return;
            m_pChangeProcessorObj.OnExecute -= OnExecute;
            m_pChangeProcessorObj.OnTerminate -= OnTerminate;
            m_pChangeProcessorObj = null;
        }

        /// <summary>
        /// executes the update
        /// </summary>
        /// <param name="Document"> a document part, assembly or drawing</param>
        /// <param name="Context">context.Item(_T("ModelUpdate")) gives the type of the update</param>
        /// <param name="Succeeded">set to true if the update succeeded.</param>
        public void OnExecute(_Document Document, NameValueMap Context, ref bool Succeeded)
        {
            // Succeeded is forced to false before the call, so when the parent request throws the
            // flag stays false and the stored exception is rethrown below.
            try
            {
                Succeeded = false;
                _Exception = null;
                m_pParentRequest.OnExecute(Document, Context, out Succeeded);
                // Success is taken from what the parent wrote to its out argument.
            }
            catch (Exception ex)
            {
                _Exception = ex;
            }

            // A COM exception is rethrown as it is, and a reflection wrapper is unwrapped to its
            // inner exception, so the caller sees the real failure.
            if (!Succeeded)
            {
                var exception = _Exception as COMException;
                if (exception != null)
                    throw exception;

                var ex = _Exception as System.Reflection.TargetInvocationException;
                if (ex != null)
                    throw (ex.InnerException);

                // _Exception is cleared at the start of each call, so only an exception from this
                // call is rethrown.
                if (_Exception != null)
                    throw _Exception;
            }
        }

        /// <summary>
        /// executes after the update is complete
        /// </summary>
        public void OnTerminate()
        {
            // This assumes SetParentRequest was called first; with no parent set, this line throws
            // a NullReferenceException.
            m_pParentRequest.OnTerminate();
        }

        /// <summary>
        /// Ons the read from script.
        /// </summary>
        /// <param name="Document">The document.</param>
        /// <param name="Inputs">The inputs.</param>
        /// <param name="Context">context.Item(_T("ModelUpdate")) gives the type of the update  </param>
        public void OnReadFromScript(_Document Document, string Inputs, NameValueMap Context)
        {
            //not implemented
        }

        /// <summary>
        /// Ons the write to script.
        /// </summary>
        /// <param name="Document">a document part, assembly or drawing</param>
        /// <param name="Context">context.Item(_T("ModelUpdate")) gives the type of the update</param>
        /// <param name="ResultInputs">The result inputs.</param>
        public void OnWriteToScript(_Document Document, NameValueMap Context, out string ResultInputs)
        {
            // The script is always written as the fixed text "NYI", whatever the document or
            // context.
            ResultInputs = "NYI";
        }

        #endregion
    }
}
