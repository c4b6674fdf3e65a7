using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

using Autodesk.Intent;
using Autodesk.Intent.InventorUtils;
using Inventor;

using Intent.Adoption.Schemas.AdoptInstructions;

namespace Intent.Adoption.Internal
{
    /// <summary>
    /// A step that adopts one document as a design: it writes the design's source file,
    /// &lt;design&gt;.iks, from the template iks.&lt;Type&gt;Design, and marks the document with the
    /// design and its parent design.
    /// </summary>
    public abstract class DesignStep : AdoptStep
    {
        private readonly string fileName;
        private readonly string designName;
        private readonly string parentDesign;
        private readonly Document inventorDoc;

        /// <summary>The document is opened (or found open) when the step is made.</summary>
        protected DesignStep(string fileName, string designName, string parentDesign)
        {
            this.fileName = fileName;
            this.designName = designName;
            this.parentDesign = parentDesign;
            inventorDoc = Adopter.Instance.InventorApplication.Documents.Open(fileName, false);
        }

        public string FileName
        {
            get { return fileName; }
        }

        /// <summary>The name of the design that the document becomes.</summary>
        public string ImplDesignName
        {
            get { return designName; }
        }

        public Document InventorDoc
        {
            get { return inventorDoc; }
        }

        public override string Description
        {
            get { return Adopter.FormatString(Type + "Step.Description", Path.GetFileName(fileName), designName); }
        }

        protected override string GetOutputFileName()
        {
            return designName + ".iks";
        }

        /// <summary>
        /// Placeholder 0 of the template is the design, 1 its parent design, 2 the document's file
        /// as a string, 3 the children of an assembly.
        /// </summary>
        protected override void OnPerform()
        {
            string body = GetDesignBody();
            string template = AdoptUtil.GetTemplate("iks." + Type + "Design");
            OutputWriter.Write(template, designName, parentDesign, LanguageUtil.MakeStringLiteral(fileName), body);
            using (LocalTransaction transaction = new LocalTransaction(inventorDoc, Properties.Resources.IntentAdoption))
            {
                SetIntentAttribute(inventorDoc, "DesignName", designName);
                SetIntentAttribute(inventorDoc, "ParentDesign", parentDesign);
                transaction.EOT();
            }
            changesMade = true;
        }

        /// <summary>What the design holds beside the document's file; a part holds nothing more.</summary>
        protected virtual string GetDesignBody()
        {
            return string.Empty;
        }

        /// <summary>Sets an attribute of the object's "Intent" attribute set, which is made when missing.</summary>
        protected static void SetIntentAttribute(object entity, string name, string value)
        {
            const string setName = "Intent";
            AttributeSets sets = (AttributeSets)InventorObjectUtil.GetPropertyValue(entity, "AttributeSets");
            AttributeSet set;
            try
            {
                set = sets.get_NameIsUsed(setName) ? sets.get_Item(setName) : sets.Add(setName, false);
            }
            catch (Exception ex)
            {
                throw new CreateAttributeSetException(setName, ex);
            }
            try
            {
                if (set.get_NameIsUsed(name))
                    set.get_Item(name).Value = value;
                else
                    set.Add(name, ValueTypeEnum.kStringType, value);
            }
            catch (Exception ex)
            {
                throw new CreateAttributeException(setName, name, ex);
            }
        }
    }

    /// <summary>Adopts a part document as a design.</summary>
    public class PartStep : DesignStep
    {
        public PartStep(Schemas.AdoptInstructions.Part part) : base(part.FileName, part.IntentDesign, part.ParentDesign)
        {
        }

        public override StepType Type
        {
            get { return StepType.Part; }
        }
    }

    /// <summary>
    /// Adopts an assembly document as a design whose children are its occurrences (of the
    /// documents that are adopted), constraints, composite iMates, patterns, its own work features
    /// and the reference parts of derived parts. An object that adoption does not support is
    /// reported and left out.
    /// </summary>
    public class AssemblyStep : DesignStep
    {
        private readonly List<ObjectAdopter> refParts = new List<ObjectAdopter>();

        public AssemblyStep(Assembly assembly) : base(assembly.FileName, assembly.IntentDesign, assembly.ParentDesign)
        {
        }

        public override StepType Type
        {
            get { return StepType.Assembly; }
        }

        /// <summary>A part that a derived part refers to and that the assembly does not hold: it becomes a child too.</summary>
        public void AddRefPart(string name, PartDocument refPartDoc)
        {
            refParts.Add(new RefPartAdopter(name, AdoptUtil.GetIntentDesign(refPartDoc.ComponentDefinition)));
        }

        /// <summary>
        /// Each adopted occurrence is marked with the name of its child, which is its part's
        /// reference chain in the design.
        /// </summary>
        protected override string GetDesignBody()
        {
            StringBuilder body = new StringBuilder();
            AssemblyComponentDefinition definition = ((AssemblyDocument)InventorDoc).ComponentDefinition;
            refParts.Clear();

            foreach (ComponentOccurrence occurrence in definition.Occurrences)
            {
                if (!Adopter.IsDocumentIncluded(occurrence, null))
                    continue;
                if (Adopt(body, () => new OccurrenceAdopter(occurrence)))
                    SetIntentAttribute(occurrence, "IntentName", AdoptUtil.GetPartPath(occurrence).ToString());
            }
            foreach (AssemblyConstraint constraint in definition.Constraints)
            {
                // The constraints of a composite iMate are adopted with it.
                if (constraint.iMateResult == null || constraint.iMateResult.ParentComposite == null)
                    Adopt(body, () => new ConstraintAdopter(constraint));
            }
            foreach (iMateResult result in definition.iMateResults)
            {
                if (result.IsComposite)
                    Adopt(body, () => new CompositeiMateConstraintAdopter(result));
            }
            foreach (OccurrencePattern pattern in definition.OccurrencePatterns)
                Adopt(body, () => new PatternAdopter(pattern));

            // The origin work features come first in their collections and are not adopted.
            AdoptWorkFeatures(body, definition.WorkPlanes, ProjectStep.kNumOriginWorkPlanes);
            AdoptWorkFeatures(body, definition.WorkAxes, ProjectStep.kNumOriginWorkAxes);
            AdoptWorkFeatures(body, definition.WorkPoints, ProjectStep.kNumOriginWorkPoints);

            foreach (ObjectAdopter refPart in refParts.ToArray())
                Adopt(body, () => refPart);
            return body.ToString();
        }

        private void AdoptWorkFeatures(StringBuilder body, IEnumerable features, int origins)
        {
            int i = 0;
            foreach (object feature in features)
            {
                if (i++ >= origins)
                    Adopt(body, () => Adopter.CreateObjectAdopter(feature));
            }
        }

        /// <summary>
        /// Adds what an adopter writes to the design. An object of a kind that adoption does not
        /// support is reported as a warning instead, and false is returned.
        /// </summary>
        private static bool Adopt(StringBuilder body, Func<ObjectAdopter> createAdopter)
        {
            try
            {
                ObjectAdopter adopter = createAdopter();
                adopter.Adopt();
                body.Append(adopter.RuleText);
                return true;
            }
            catch (Exception ex) when (ex is UnsupportedConstraintException || ex is UnsupportedPatternException || ex is UnsupportedOccurrenceException)
            {
                Adopter.Instance.RaiseStepWarning(ex.Message);
                return false;
            }
        }
    }

    /// <summary>Ends the step that is being performed: thrown with the error that stopped it.</summary>
    [Serializable]
    public class StepAbortException : Exception
    {
        public StepAbortException(Exception ex) : base(ex.Message, ex)
        {
        }
    }
}
