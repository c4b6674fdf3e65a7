using System;
using Autodesk.Intent.InventorUtils;
using Inventor;

namespace Intent.Adoption.Internal
{
    /// <summary>
    /// Writes the parameters of a drawing dimension's child: its view, then (in the helper of its
    /// kind) its entities, text, arrowheads and style; the helpers share the text and geometry
    /// conversions here.
    /// </summary>
    public abstract class GeneralDimensionHelper
    {
        protected GeneralDimension theGeneralDimension;

        protected GeneralDimensionHelper(GeneralDimension generalDim)
        {
            theGeneralDimension = generalDim;
        }

        /// <summary>The helper of the dimension's kind; a kind that has none is not supported.</summary>
        public static GeneralDimensionHelper CreateHelper(GeneralDimension generalDim)
        {
            if (generalDim is LinearGeneralDimension)
                return new LinearGeneralDimensionHelper(generalDim);
            if (generalDim is AngularGeneralDimension)
                return new AngularGeneralDimensionHelper(generalDim);
            // A diameter dimension is a radius dimension as well, so it is asked for first.
            if (generalDim is DiameterGeneralDimension)
                return new DiameterGeneralDimensionHelper(generalDim);
            if (generalDim is RadiusGeneralDimension)
                return new RadiusGeneralDimensionHelper(generalDim);
            throw new UnsupportedGeneralDimensionException(generalDim);
        }

        public abstract string IntentDesign { get; }

        /// <summary>A new unique name on each read.</summary>
        public abstract string IntentRuleName { get; }

        public ParameterValueDictionary GetParameterValues()
        {
            ParameterValueDictionary details = new ParameterValueDictionary();
            GetDetails(details);
            return details;
        }

        /// <summary>
        /// The view that the dimension is in, by the name Intent gave it: the view of its first
        /// entity (IntentOne, or Intent for a radius or diameter).
        /// </summary>
        protected virtual void GetDetails(ParameterValueDictionary details)
        {
            object intent = InventorObjectUtil.GetPropertyValue(theGeneralDimension, "IntentOne") ?? InventorObjectUtil.GetPropertyValue(theGeneralDimension, "Intent");
            DrawingView view = DrawingDocumentUtil.GetDrawingView(intent);
            details.AddPartRef("View", AdoptUtil.GetEntityAttribute(view, "IntentName"));
        }

        /// <summary>The text's origin as a point of the view.</summary>
        protected static string GetTextOriginString(DrawingView view, Point2d origin)
        {
            return AdoptUtil.GetViewPointString(view, origin);
        }

        protected static string GetHorizontalTextAlignment(HorizontalTextAlignmentEnum alignment)
        {
            return AdoptUtil.GetEnumName(alignment);
        }

        protected static string GetVerticalTextAlignment(VerticalTextAlignmentEnum alignment)
        {
            return AdoptUtil.GetEnumName(alignment);
        }

        protected static string GetLineSpacingType(TextLineSpacingTypeEnum spacingType)
        {
            return AdoptUtil.GetEnumName(spacingType);
        }

        /// <summary>Where an entity of the dimension is taken, when it is a point rather than the whole curve.</summary>
        protected static void AddGeometryIntent(DrawingView view, ParameterValueDictionary details, string name, GeometryIntent intent, bool isElliptical)
        {
            string intentString = AdoptUtil.GetIntentString(view, intent, isElliptical);
            if (intentString != null)
                details.Add(name, intentString);
        }

        /// <summary>Whether the arrowheads are inside, when the host tells it for the dimension.</summary>
        protected static void HandleArrowheads(ParameterValueDictionary details, GeneralDimension generalDim)
        {
            object inside = InventorObjectUtil.GetPropertyValue(generalDim, "ArrowheadsInside");
            if (inside is bool)
                details.Add("ArrowheadsInside?", (bool)inside);
        }
    }
}
