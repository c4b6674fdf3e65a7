using System;
using System.Collections.Generic;
using System.IO;

using Autodesk.Intent;
using Autodesk.Intent.InventorUtils;
using Inventor;

using Intent.Adoption.Schemas.AdoptInstructions;

namespace Intent.Adoption.Internal
{
    /// <summary>
    ///  Handle a Project adoption step
    /// </summary>
    public class ProjectStep : AdoptStep
    {
        // Constants ----
        
        internal const int kNumOriginWorkPlanes = 3;
        internal const int kNumOriginWorkAxes = 3;
        /// <summary>
        /// The origin features come first in each work feature collection; the strip below keeps
        /// only that many leading entries of each kind.
        /// </summary>
        internal const int kNumOriginWorkPoints = 1;

        // Private data -----

        private string  ProjectName;
        private string  RootDesign;
        private string ProjectFilePath;
        private string ProjectUnits;


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="project"></param>
        public ProjectStep( Project project )
        {
            this.ProjectName = project.Name;
            this.RootDesign = project.RootDesign;
            this.ProjectFilePath = project.FileName;
            
            UnitsTypeEnum ut = Adopter.Instance.LengthUnits;
            this.ProjectUnits = AdoptUtil.GetIntentUnitsString(ut);
        }


        /// <summary>
        /// The type of adopt step this class handles 
        /// </summary>
        public override StepType Type { get { return AdoptStep.StepType.Project; } }

        public override string Description
        {
            get
            {
                return Adopter.FormatString("ProjectStep.Description", this.ProjectName, this.RootDesign);
            }
        }

        /// <summary>
        /// The project file is named after the project, e.g. "Bracket" gives "Bracket.ikp".
        /// </summary>
        protected override string GetOutputFileName()
        {
            return this.ProjectName + ".ikp";
        }
        
        protected override void OnPerform()
        {
            CreateAdoptedIAMFile();
        }

        /// <summary>
        /// Create a .iam file that corresponds to the .ikp file
        /// that we will write after adopting the AssemblyStep;
        /// this .iam file stores the .ikp project name and rule names
        /// so that we have an equivalent Inventor project.
        /// </summary>
        private void CreateAdoptedIAMFile()
        {
            // Bail if we don't know the name of the project (e.g. this is a standalone part)
            if ( string.IsNullOrEmpty( this.ProjectFilePath ) )
            {
                return;
            }

            // Bail if the input project was not an assembly
            if ( Path.GetExtension( this.ProjectFilePath ) != ".iam" )
            {
                return;
            }

            // Come up with a suitable naming convention that won't clash w/ anyone else's
            string srcPath = this.ProjectFilePath;
            string fileName = Path.GetFileName(srcPath);
            string directory = Path.GetDirectoryName(srcPath);
            fileName = "Adopted." + fileName;
            srcPath = Path.Combine(directory, fileName);

            // If we already have an encoded Intent Project, just return (don't overwrite)
            if (File.Exists(srcPath))
            {
                return;
            }

            // Copy the .iam file next to the original
            FileInfo fileInfo = new FileInfo(this.ProjectFilePath);
            // Overwrite is allowed here only because the existence check above has already
            // returned when the target exists.
            fileInfo.CopyTo(srcPath, true);
            FileInfo origFile = new FileInfo(srcPath);
            // The copy keeps the source's read-only flag, which would block writing the project
            // data into it.
            if ( origFile.IsReadOnly )
                origFile.IsReadOnly = false;
            AssemblyDocumentEx ikpAsmDoc = new AssemblyDocumentEx(Adopter.Instance.InventorApplication, srcPath);
            AssemblyDocument inventorAsm = ikpAsmDoc.Open(false);

            // Strip out geometry, constraints and components
            StripAdoptedIAMFile(inventorAsm);

            // Write the minimal IAM content into the .ikp project file so that we can be associative
            string template = AdoptUtil.GetTemplate("iam.AssemblyFile");
            // Placeholder 0 is the root design, 1 the units string, 2 the current time.
            string content = string.Format(template, this.RootDesign, this.ProjectUnits, DateTime.Now);
            OutputWriter.Write(content);
            ikpAsmDoc.SetIntentData(content);

            // Must close the adopted IAM, otherwise we can't copy it when we write out the adopt tree
            ikpAsmDoc.ReallyClose();
        }

        /// <summary>
        /// True only when the constraint belongs to an iMate result that sits inside a composite;
        /// such constraints are left for the composite deletion below.
        /// </summary>
        private bool IsPartOfCompositeiMate(AssemblyConstraint constraint)
        {
            iMateResult iMateResult = constraint.iMateResult;
            if (iMateResult == null)
            {
                return false;
            }

            iMateResult parentComposite = iMateResult.ParentComposite;

            if (parentComposite == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Order matters: patterns go before occurrences, and occurrences before constraints and
        /// iMates; origin features are kept by position.
        /// </summary>
        private void StripAdoptedIAMFile(AssemblyDocument assyDoc)
        {
            AssemblyComponentDefinition asmCompDef = assyDoc.ComponentDefinition;

            // Delete all occurrence patterns
            foreach (OccurrencePattern occurrencePattern in asmCompDef.OccurrencePatterns)
                occurrencePattern.Delete();

            // Delete all Components
            foreach (ComponentOccurrence occurrence in asmCompDef.Occurrences)
                occurrence.Delete();

            // Delete all Assembly Constraints (including iMates)
            foreach (AssemblyConstraint constraint in asmCompDef.Constraints)
            {
                // Don't delete composite iMates (constraints belonging to iMates)
                if ( !IsPartOfCompositeiMate(constraint) )
                    constraint.Delete();
            }

            // Composite iMate results are deleted after the loose constraints, which also removes
            // the constraints that were skipped above.
            foreach (iMateResult iMateResult in asmCompDef.iMateResults)
            {
                if (iMateResult.IsComposite)
                    iMateResult.Delete();
            }

            // Delete all user-specified WorkPlanes, WorkAxes and WorkPoints
            WorkPlanes wplanes = asmCompDef.WorkPlanes;
            // With only the origin planes present nothing is deleted; otherwise every plane past
            // the first three is removed, e.g. five planes lose the last two.
            if (wplanes.Count > kNumOriginWorkPlanes)
            {
                int i = 0;
                foreach (WorkPlane plane in wplanes)
                    if (i++ >= kNumOriginWorkPlanes)
                        plane.Delete(false);
            }
            WorkAxes waxes = asmCompDef.WorkAxes;
            if (waxes.Count > kNumOriginWorkAxes)
            {
                int i = 0;
                foreach (WorkAxis axis in waxes)
                    if (i++ >= kNumOriginWorkAxes)
                        axis.Delete(false);
            }
            WorkPoints wpoints = asmCompDef.WorkPoints;
            if (wpoints.Count > kNumOriginWorkPoints)
            {
                int i = 0;
                foreach (WorkPoint point in wpoints)
                    if (i++ >= kNumOriginWorkPoints)
                        point.Delete(false);
            }
        }
    }
}
