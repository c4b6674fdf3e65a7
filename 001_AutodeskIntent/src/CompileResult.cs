namespace Autodesk.Intent {
    using System;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// Returned by most Compile methods to provide detailed build results.
    /// </summary>
    /// <remarks>
    /// To be used in conjunction with IModel.Compile to get the results and architectural impact of recompilation.
    /// </remarks>
    [System.FlagsAttribute()]
    public enum CompileResult {
        
        /// <remarks/>
        None = 0,
        
        /// <remarks/>
        CommentChange = 1,
        
        /// <remarks/>
        RuleDelete = 2,
        
        /// <remarks/>
        RuleChange = 4,
        
        /// <remarks/>
        RuleAdd = 8,

        /// <remarks/>
        RuleModify = RuleDelete | RuleChange | RuleAdd,

        /// <remarks/>
        MixinDelete = 0x00000010,

        /// <remarks/>
        MixinChange = 0x00000020,

        /// <remarks/>
        MixinAdd = 0x00000040,

        /// <remarks/>
        MixinModify = MixinDelete | MixinChange | MixinAdd,

        /// <remarks/>
        AnnotationDelete = 0x00000080,

        /// <remarks/>
        AnnotationChange = 0x00000100,

        /// <remarks/>
        AnnotationAdd = 0x00000200,

        /// <remarks/>
        AnnotationModify = AnnotationDelete | AnnotationChange | AnnotationAdd,

        /// <remarks/>
        Unknown = -1,
    }
}
