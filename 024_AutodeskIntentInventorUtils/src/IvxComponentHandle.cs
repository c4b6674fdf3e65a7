/*
 * Wraps Inventor assembly and drawing objects (occurrences, constraints, patterns, iMates, drawing
 * views, dimensions, center marks and centerlines) in handles that carry an Intent token list.
 * Creating a handle with a token list tags the Inventor object as an Intent component, writes the
 * token string as its Intent name, and clears its deletion flag. The deletion flag is kept through
 * HandleStatusManager on the native object, so a proxy and the object it stands for share one
 * flag. Each subclass only fixes the object type and adds a readable prefix to ToString. Pattern
 * occurrences opt out of deletion entirely, and drawing views also clean up the section-line
 * sketch they leave on the parent view.
 */
namespace Autodesk.Intent.InventorUtils
{
    using Autodesk.Intent.Kernel;

    using Inventor;

    /// <summary>
    /// COMPCLASS is limited to reference types because the Inventor object is passed around as
    /// object and checked for being a proxy.
    /// </summary>
    public abstract class IvxComponentHandle<COMPCLASS> : IvHandle<COMPCLASS> where COMPCLASS : class
    {
        public IvxComponentHandle(COMPCLASS pObj, TokenIDList p, IvxObjectType ot)
            : base(pObj, ot)
        {
            TokenIDList = p;
            // With no token list the handle only wraps the object: it is not tagged as Intent,
            // gets no Intent name, and its deletion flag is left as it was.
            if (TokenIDList == null) return;

            SetIsIntent(pObj);
            SetIntentName(p);
            // This is a virtual call made during construction, so a subclass override runs here.
            // For IvxPatternOccurrenceHandle that override returns false and clears nothing.
            UnMarkForDelete();
        }

        public Autodesk.Intent.Kernel.TokenIDList TokenIDList { get; set; }

        /// <summary>
        /// Static form used without a handle; a proxy is tagged through its native object when Iv
        /// can resolve one.
        /// </summary>
        public static void SetIsIntent(object obj)
        {
            Iv.setIsIntentComponent(NativeInventorObject(obj));
        }

        /// <summary>
        /// Clears the deletion flag on the native object, so the flag is the same one that instance
        /// handles read.
        /// </summary>
        public static void UnMarkForDelete(object obj)
        {
            HandleStatusManager.SetHandleDeletionStatus(NativeInventorObject(obj), false);
        }

        /// <summary>
        /// Like the setter above, this static query resolves a proxy to its native object.
        /// </summary>
        public static bool IsMarkedForDelete(object obj)
        {
            return HandleStatusManager.GetHandleDeletionStatus(NativeInventorObject(obj));
        }

        public bool IsIntent
        {
            get { return Iv.isIntentComponent(NativeInventorObject(InventorObject)); }
            // Assigning false does nothing; this property can add the Intent tag but cannot remove
            // it.
            set{ if(value)Iv.setIsIntentComponent(NativeInventorObject(InventorObject));}
        }

        void SetIntentName(TokenIDList p)
        {
            Iv.setIntentName(InventorObject, p.AsString);
        }

        /// <summary>
        /// When the proxy check passes but Iv yields no native object, the proxy itself is used so
        /// that the callers still get a key.
        /// </summary>
        static object NativeInventorObject(object obj)
        {
            if (InventorObjectUtil.IsInventorProxy(obj))
            {
                var nativeObj = Iv.getNativeObject(obj);
                return nativeObj ?? obj;
            }
            return obj;
        }

        /// <summary>
        /// Always reports success, because the flag is stored outside the handle and setting it
        /// cannot be refused here.
        /// </summary>
        public override bool MarkForDelete()
        {
            SetDeletionStatus(true);
            return true;
        }

        public override bool UnMarkForDelete()
        {
            SetDeletionStatus(false);
            return true;
        }

        public override bool IsMarkedForDelete()
        {
            return GetDeletionStatus();
        }

        bool GetDeletionStatus()
        {
            return HandleStatusManager.GetHandleDeletionStatus(NativeInventorObject(InventorObject));
        }

        void SetDeletionStatus(bool status)
        {
            HandleStatusManager.SetHandleDeletionStatus(NativeInventorObject(InventorObject), status);
        }

        public override string ToString()
        {
            string tokenId;
            // Without a token list the Intent name stored on the Inventor object is read back,
            // giving e.g. "Attached to " followed by that name. With a token list the token string
            // is followed by the base handle text.
            if (TokenIDList == null)
            {
                Iv.getIntentName(InventorObject, out tokenId);
                tokenId = "Attached to " + tokenId;
            }
            else
            {
                tokenId = TokenIDList.AsString + ", " + base.ToString();
            }
            return tokenId;
        }

    }


    // occurrence
    public class IvxComponentOccurrenceHandle : IvxComponentHandle<ComponentOccurrence>
    {
        public IvxComponentOccurrenceHandle(ComponentOccurrence occ, TokenIDList tidl) : base(occ, tidl, IvxObjectType.ivComponentOccurrence) { }
        public override string ToString()
        {
            return "Occ: " + InventorObject.Name + ", " + base.ToString();
        }
    }


    public class IvxAssemblyConstraintHandle : IvxComponentHandle<AssemblyConstraint>
    {
        public IvxAssemblyConstraintHandle(AssemblyConstraint obj, TokenIDList tidl) : base(obj, tidl, IvxObjectType.ivAssemblyConstraint) { }
        public override string ToString()
        {
            return "Constraint: " + InventorObject.Name + base.ToString();
        }
    }


    // occurrence pattern
    public class IvxOccurrencePatternHandle : IvxComponentHandle<OccurrencePattern>
    {
        public IvxOccurrencePatternHandle(OccurrencePattern obj, TokenIDList tidl) : base(obj, tidl, IvxObjectType.ivOccurrencePattern) { }
        public override string ToString()
        {
            return "OccPattern: " + InventorObject.Name + ", " + base.ToString();
        }
    }


    // iMateResult
    public class IvxiMateResultHandle : IvxComponentHandle<iMateResult>
    {
        public IvxiMateResultHandle(iMateResult obj, TokenIDList tidl) : base(obj, tidl, IvxObjectType.iviMateResult) { }
        public override string ToString()
        {
            return "IMateResult : " + InventorObject.Name + ", " + base.ToString();
        }
    }


    // iMateDefinition
    public class IvxiMateDefinitionHandle : IvxComponentHandle<iMateDefinition>
    {
        public IvxiMateDefinitionHandle(iMateDefinition obj, TokenIDList tidl) : base(obj, tidl, IvxObjectType.iviMateDefinition) { }
        public override string ToString()
        {
            return "iMateDefinition : " + InventorObject.Name + ", " + base.ToString();
        }
    }

    // pattern element occurrence 
    public class IvxPatternOccurrenceHandle : IvxComponentHandle<ComponentOccurrence>
    {
        /// <summary>
        /// Because the deletion overrides below return false without touching HandleStatusManager,
        /// any flag already stored for this occurrence is neither cleared at construction nor read
        /// back.
        /// </summary>
        public IvxPatternOccurrenceHandle(ComponentOccurrence pObj, TokenIDList p)
            : base(pObj, p, IvxObjectType.ivPatternOccurrence)
        {
        }

        // We never allow deletion of pattern elements. It causes nothing but problems

        public override bool MarkForDelete()
        {
            return false;
        }

        public override bool UnMarkForDelete()
        {
            return false;
        }

        public override bool IsMarkedForDelete()
        {
            return false;
        }

        public override bool HasPostponedDeletion()
        {
            return false;
        }

        public override string ToString()
        {
            return "PatternOccurrence : " + InventorObject.Name + ", " + base.ToString();
        }
    }


    // Drawing view
    public class IvxDrawingViewHandle : IvxComponentHandle<DrawingView>
    {
        /// <summary>
        /// Returns the first sketch whose name matches exactly, case included, or null if none
        /// does.
        /// </summary>
        protected static DrawingSketch GetSketchByName(DrawingSketches sketches, string name)
        {
            foreach (DrawingSketch sketch in sketches)
            {
                if (sketch.Name == name)
                    return sketch;
            }
            return null;
        }

        /// <summary>
        /// A section view's cutting line lives in a sketch on the parent view. The parent's sketch
        /// with the same name as SectionLineSketch is looked up there. A null view gives null.
        /// </summary>
        public static DrawingSketch GetSketch(SectionDrawingView view)
        {
            if (view == null)
                return null;

            DrawingView parentView = view.ParentView;
            DrawingSketch viewSketch = view.SectionLineSketch;
            DrawingSketches sketches = parentView.Sketches;
            DrawingSketch sketch = GetSketchByName(sketches, viewSketch.Name);

            // A sketch tagged as an Intent component is not returned, so callers that delete the
            // result leave Intent-managed sketches alone.
            if (Iv.isIntentComponent(sketch))
                sketch = null;

            return sketch;
        }

        /// <summary>
        /// The sketch is located before the view is deleted, because after deletion the view can no
        /// longer be asked for its parent or its section line.
        /// </summary>
        public static void DeleteWithSketch(SectionDrawingView view)
        {
            DrawingSketch sketch = GetSketch(view);
            view.Delete();

            if (sketch != null)
                sketch.Delete();
        }

        public IvxDrawingViewHandle(DrawingView view, bool flatPattern, TokenIDList p, IvxObjectType ot,
                                    TokenID intentDesign)
            : base(view, p, ot)
        {
            IsFlatPatternView = flatPattern;
            // A TokenID that converts to 0 means there is no design, so no DesignName attribute is
            // written.
            if ((int)intentDesign != 0)
                SetIntentDesign(intentDesign);
        }

        /// <summary>
        /// Plain drawing view: not a flat pattern, typed ivDrawingView, and passing TokenID(0) so
        /// no design attribute is set.
        /// </summary>
        public IvxDrawingViewHandle(DrawingView view, TokenIDList p) : this(view, false, p, IvxObjectType.ivDrawingView, new Autodesk.Intent.Kernel.TokenID(0)) { }
        public bool IsFlatPatternView { get; set; }

        void SetIntentDesign(TokenID designName)
        {
            Iv.setIntentAttribute(InventorObject, "DesignName", designName.AsString);
        }

        public override void deleteObject()
        {
            DrawingSketch sketch = null;

            try
            {
                // For a view that is not a SectionDrawingView the as cast yields null, so
                // GetSketch returns null. Any failure while finding the sketch is ignored so the
                // view is still deleted.
                sketch = GetSketch(InventorObject as SectionDrawingView);
            }
            catch
            {
            }

            base.deleteObject();

            // The sketch is deleted only after the base deletion, and only if one was found before
            // it.
            if (sketch!=null)
                sketch.Delete();
        }

        public override string ToString()
        {
            return "DrawingView: " + InventorObject.Name + ", " + base.ToString();
        }
    }


    // Dimension
    public class IvxGeneralDimensionHandle : IvxComponentHandle<GeneralDimension>
    {
        public IvxGeneralDimensionHandle(GeneralDimension obj, TokenIDList tidl) : base(obj, tidl, IvxObjectType.ivGeneralDimension) { }
        public override string ToString()
        {
            // Dimensions show their displayed text, e.g. "Dim: 25.00, " followed by the base text.
            return "Dim: " + InventorObject.Text.Text + ", " + base.ToString();
        }
    }

    public class IvxLinearDimensionHandle : IvxComponentHandle<LinearGeneralDimension>
    {
        public IvxLinearDimensionHandle(LinearGeneralDimension obj, TokenIDList tidl) : base(obj, tidl, IvxObjectType.ivLinearGeneralDimension) { }
        public override string ToString()
        {
            return "Linear Dim: " + InventorObject.Text.Text + ", " + base.ToString();
        }
    }

    public class IvxDiameterDimensionHandle : IvxComponentHandle<DiameterGeneralDimension>
    {
        public IvxDiameterDimensionHandle(DiameterGeneralDimension obj, TokenIDList tidl) : base(obj, tidl, IvxObjectType.ivDiameterGeneralDimension) { }
        public override string ToString()
        {
            return "Diameter Dim: " + InventorObject.Text.Text + ", " + base.ToString();
        }
    }

    public class IvxRadiusDimensionHandle : IvxComponentHandle<RadiusGeneralDimension>
    {
        public IvxRadiusDimensionHandle(RadiusGeneralDimension obj, TokenIDList tidl) : base(obj, tidl, IvxObjectType.ivRadiusGeneralDimension) { }
        public override string ToString()
        {
            return "Radius Dim: " + InventorObject.Text.Text + ", " + base.ToString();
        }
    }

    public class IvxAngularDimensionHandle : IvxComponentHandle<AngularGeneralDimension>
    {
        public IvxAngularDimensionHandle(AngularGeneralDimension obj, TokenIDList tidl) : base(obj, tidl, IvxObjectType.ivAngularGeneralDimension) { }
        public override string ToString()
        {
            return "Angular Dim: " + InventorObject.Text.Text + ", " + base.ToString();
        }
    }
    #region Autodesk.Intent.InventorUtils
    public class IvxCentermarkHandle : IvxComponentHandle<Centermark>
    {
        public IvxCentermarkHandle(Centermark obj, TokenIDList tidl) : base(obj, tidl, IvxObjectType.ivCentermark) { }
        public override string ToString()
        {
            // Shows the center mark's sheet position, e.g. a mark at (3, 4) gives "Centermark: [3,
            // 4], " followed by the base text.
            return string.Format("Centermark: [{0}, {1}], {2}", InventorObject.Position.X, InventorObject.Position.Y, base.ToString());
        }
    }

    public class IvxCenterlineHandle : IvxComponentHandle<Centerline>
    {
        public IvxCenterlineHandle(Centerline obj, TokenIDList tidl) : base(obj, tidl, IvxObjectType.ivCenterline) { }
        public override string ToString()
        {
            // The prefix tells bisectors from other centerlines. A centerline from (0, 0) to (1,
            // 2) gives "Centerline [0, 0 - 1, 2], " followed by the base text.
            var prefix = InventorObject.CenterlineType == CenterlineTypeEnum.kBisectorCenterline ? "Bisector [" : "Centerline [";
            return string.Format("{0}{1}, {2} - {3}, {4}], {5}", prefix,
                InventorObject.StartPoint.X, InventorObject.StartPoint.Y, InventorObject.EndPoint.X, InventorObject.EndPoint.Y, base.ToString());
        }
    }
    #endregion
}
