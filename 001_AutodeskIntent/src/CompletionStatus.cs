namespace Autodesk.Intent {
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// Specifies the qualitative constraint completeness of a generative model or part of a generative model.
    /// </summary>
    public enum CompletionStatus {
        
        /// <summary>
        /// The local model is deficient in constraints and the local model or any subsequently built parameters may not evaluate/build successfully.
        /// </summary>
        Incomplete,
        
        /// <summary>
        /// There are sufficient constraints in the local model and any subsequently built parameters to evaluate/build successfully.
        /// </summary>
        Sufficient,
        
        /// <summary>
        /// The local model is exactly constrained / dimensioned and the model or a sub-part of the model will evaluate/build successfully.
        /// </summary>
        Complete,
        
        /// <summary>
        /// There are more constraints in the local model and any subsequently built parameters than are sufficient to build them.
        /// </summary>
        Overspecified,
    }
}
