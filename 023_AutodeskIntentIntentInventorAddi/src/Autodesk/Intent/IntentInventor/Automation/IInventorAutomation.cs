using System;

namespace Autodesk.Intent.IntentInventor.Automation
{
    /// <summary>
    /// Provides a likely set of events to service from the user application. can be used by either an automation component or by
    /// the dependent user code. 
    /// </summary>
    public interface IHostAPIEvents
    {
        /// <summary>
        /// Raised before a model loads, so a handler can prepare state that the load relies on.
        /// </summary>
        event EventHandler BeforeModelLoad;
        /// <summary>
        /// Raised once loading finishes. A handler can depend on the model being present.
        /// </summary>
        event EventHandler AfterModelLoad; 
    }
    /// <summary>
    /// This interface provides a interface set for managing interaction with the Intent host
    /// application.  It exposes a named set of operations and properties needed to run with 
    /// the intent client host.
    /// </summary>
    public interface IHostAPI
    {
        /// <summary>
        /// an accessor for the API that provides access to Intent commands and properties
        /// </summary>
        IntentAPI IntentAPI { get; }
        /// <summary>
        /// A pointer to the current host application.
        /// </summary>
        Inventor.Application HostApplication { get; }
        /// <summary>
        /// A variable defining whether the model is stored with the origin document or with the loaded components.  An easy way
        /// to define whether the Cad system can cache a model in its own files.
        /// </summary>
        bool StoreModelExternally { get;set;}
        /// <summary>
        /// Whether Intent should define the size changes to the model, or the size of the model should be latched based upon
        /// changes to the model.
        /// </summary>
        bool AutomaticModelUpdate {get;set;}
        /// <summary>
        /// A service function that exports the model back to the Cad format
        /// </summary>
        /// <param name="ikpFile"></param>
        /// <param name="iamFile"></param>
        /// <returns></returns>
        bool ExportModel(string ikpFile, string iamFile);
        /// <summary>
        /// The default template file name
        /// </summary>
        string DefaultTemplateFileName { get;}
        /// <summary>
        /// Create a model from the original ikp code into a Cad format
        /// </summary>
        /// <param name="iamFileName"></param>
        /// <param name="templateFileName"></param>
        /// <param name="designName"></param>
        /// <returns></returns>
        Inventor.AssemblyDocument CreateModel(string iamFileName,string templateFileName, string designName);

        /// <summary>
        /// Returns the intent string of a file
        /// </summary>
        /// <param name="fileName">ikp file</param>
        /// <returns></returns>
        string GetIntentModelString(string fileName);

        /// <summary>
        /// The top level assembly document
        /// </summary>
        Inventor.AssemblyDocument TopLevelAssembly { get;}

        /// <summary>
        /// A service function that allows the user to either resolve an Intent model in un-attached mode or attached mode.
        /// </summary>
        /// <param name="part"></param>
        /// <returns></returns>
        object HostObjectFromPart(Part part);

        /// <summary>
        /// A service function that returns an object based upon a reference code
        /// </summary>
        /// <param name="refChain"></param>
        /// <returns></returns>
        object HostObjectFromRefChain(string refChain);

        /// <summary>
        /// A service function that defines the reference string for the host object, this may be part 
        /// of an assembly of a lone part.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        string RefChainFromHostObject(object value);

        /// <summary>
        /// A notification system that identifies an Intent error has occurred and defines the 
        /// function that satisfied as a translator.
        /// </summary>
        /// <param name="value"></param>
        void ShowLastError(object value);
        /// <summary>
        /// An access port to the host event services of the current host.
        /// </summary>
        IHostAPIEvents Events { get; }

        /// <summary>
        /// An interface for determining the current unit systems from the host
        /// </summary>
        Inventor.UnitsTypeEnum ProjectLinearUnits { get;}

        /// <summary>
        /// Provides executable access to the closing of all unreferenced open documents.
        /// </summary>
        void CloseAllUnreferencedDocs();

        /// <summary>
        /// Receates the complete directory of Intenttified Inventor files and places it into the destination folder.
        /// </summary>
        /// <param name="destinationFolder">destination path</param>
        /// <param name="overwriteExistingFiles">true or false</param>
        void DeIntentify(
            string destinationFolder,
            bool overwriteExistingFiles);
    }
}
