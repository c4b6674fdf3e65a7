namespace Autodesk.Intent {
    /// <summary>
    /// Represents possible errors returned by the API.
    /// </summary>
    public enum APIError {
        
        /// <remarks/>
        General,
        
        /// <remarks/>
        APINotInitialized,
        
        /// <remarks/>
        APIAlreadyInitialized,
        
        /// <remarks/>
        NoLoadedModel,
        
        /// <remarks/>
        ModelIsAlreadyEmpty,
        
        /// <remarks/>
        ModelNotEmpty,
    }
}
