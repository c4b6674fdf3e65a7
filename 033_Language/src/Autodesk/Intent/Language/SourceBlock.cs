using System.Text;

namespace Autodesk.Intent.Language
{
    /// <summary>
    /// Break out the different blocks of code
    /// This is used so that the annotations, or commentary can be
    /// replicated in the <c>MetaCacheData</c> and generated v4 source.
    /// </summary>
    internal class SourceBlock
    {
        /// <summary>
        /// This is the start of the code, which contains information about the entity.
        /// <code>// This rule calculates the gross motor weight of unimog.
        /// //</code>
        /// </summary>
        private StringBuilder m_leadComment;

        /// <summary>
        /// This is some end of rule comments about this particular rule.
        /// May contain developer details, TODOs, etc..
        /// <code>
        /// // Check the Motor weight to make sure its greater than 0.
        /// // Doing both algorithms and averaging/selecting best value.
        /// </code>
        /// </summary>
        private StringBuilder m_tailComment;

        /// <summary>
        /// The Annotation block only contains the annotations, and since it
        /// can span multiple lines (<code>{{ ... }}</code>), it is necessary
        /// to break this out.
        /// </summary>
        private StringBuilder m_annotations;

        /// <summary>
        /// The main source being any blocks between the annotation, the comments
        /// before and after the code..
        /// </summary>
        private StringBuilder m_mainSource;

        /// <summary>
        /// This is the block of comments at the beginning of the parse block.
        /// </summary>
        public StringBuilder LeadComment
        {
            // Returns the same builder that is stored, so appending through this property changes
            // this block's lead comment directly.
            get { return m_leadComment; }
            set { m_leadComment = value; }
        }

        /// <summary>
        /// This ia the block of comments at the end of the currect parse block.
        /// </summary>
        public StringBuilder TailComment
        {
            // The stored builder itself is handed out, so text appended here stays part of this
            // block until Clear or a new assignment replaces it.
            get { return m_tailComment; }
            set { m_tailComment = value; }
        }

        /// <summary>
        /// This contains all the annotations for the entity
        /// </summary>
        public StringBuilder Annotations
        {
            // Null until a builder is assigned. Annotations spanning several lines are kept
            // together in this one builder.
            get { return m_annotations; }
            set { m_annotations = value; }
        }

        /// <summary>
        /// This is all of the code in the main, unmarked area.
        /// </summary>
        public StringBuilder MainSource
        {
            // Null until assigned. Holds the code that is not a comment or an annotation, so text
            // placed here should not repeat the other three blocks.
            get { return m_mainSource; }
            set { m_mainSource = value; }
        }

        /// <summary>
        /// Drops all four blocks by setting them to null rather than emptying them, so after Clear
        /// every property returns null until a new builder is assigned. Callers that append must
        /// create fresh builders first.
        /// </summary>
        public void Clear()
        {
            m_leadComment   = null;
            m_annotations   = null;
            m_mainSource    = null;
            m_tailComment   = null;
        }
    }
}
