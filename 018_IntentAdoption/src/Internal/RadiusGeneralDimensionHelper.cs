/*
 * Collects the settings of a radius drawing dimension into a parameter dictionary for rule
 * generation. After the base entries, the single attached intent is resolved to a part reference
 * chain, a class name and an optional closest point. The drawing view of that intent then anchors
 * the text origin and the intent entry. Text formatting, justification and spacing, arrowheads,
 * the leader flag, style and layer follow.
 */
using System;
using System.Runtime.InteropServices;

using Inventor;
using Autodesk.Intent;
using Autodesk.Intent.InventorUtils;

namespace Intent.Adoption.Internal
{
	public class RadiusGeneralDimensionHelper : GeneralDimensionHelper
	{
		/// <summary>
		/// Typed view of the constructor argument; the as cast gives null for other dimension
		/// kinds, so only a RadiusGeneralDimension should be passed.
		/// </summary>
		RadiusGeneralDimension radGeneralDimension;
		public RadiusGeneralDimensionHelper(GeneralDimension generalDim) : base(generalDim)
		{
			radGeneralDimension = generalDim as RadiusGeneralDimension;
		}

		#region section RuleTemplate properties

		public override string IntentDesign
		{
			get
			{
				return "IvRadiusDimension";
			}
		}

		public override string IntentRuleName
		{
			get
			{
				return IntentAPI.Instance.Utilities.UniqueName("RadiusDimension");
			}
		}

		protected override void GetDetails(ParameterValueDictionary details)
		{
			base.GetDetails(details);

			RefChain refChain1;
			String className1, closestPoint1;
			CurveTypeEnum entityOneCurveType;
			try
			{
				// A COM failure from this lookup propagates before any entries beyond the base
				// ones are added.
				AdoptUtil.GetEntityInfo(radGeneralDimension.Intent, out entityOneCurveType, out className1, out refChain1, out closestPoint1);
			}
			catch (COMException)
			{
				throw;
			}
			details.AddPartRefChain("part1", refChain1);
			details.AddStringValue("entity1", className1);
			// The closest point is optional and is added only when the lookup returned a non-empty
			// string.
			if (!String.IsNullOrEmpty(closestPoint1))
			{
				details.Add("ClosestPoint1", closestPoint1);
			}
			// The text origin is in the drawing view's coordinate space, we need to	
			// find out the drawing view first - all linear dims belong to a view in Inventor
			DrawingView drawingView = DrawingDocumentUtil.GetDrawingView(radGeneralDimension.Intent);
			// The origin is converted to a string relative to the drawing view found from the
			// dimension's intent.
			String tOrigin = GetTextOriginString(drawingView, radGeneralDimension.Text.Origin);
			details.Add("textOrigin", tOrigin);

			String formattedText = radGeneralDimension.Text.FormattedText;
			details.AddStringValue("formattedText", formattedText);

			HorizontalTextAlignmentEnum horizontalTextAlignment = radGeneralDimension.Text.HorizontalJustification;
			String hJustification = GetHorizontalTextAlignment(horizontalTextAlignment);
			details.AddName("HorizontalJustification", hJustification);

			VerticalTextAlignmentEnum verticalTextAlignment = radGeneralDimension.Text.VerticalJustification;
			String vJustification = GetVerticalTextAlignment(verticalTextAlignment);
			details.AddName("VerticalJustification", vJustification);

			double lineSpacing = radGeneralDimension.Text.LineSpacing;
			details.Add("LineSpacing", lineSpacing);

			TextLineSpacingTypeEnum lineSpacingType = radGeneralDimension.Text.LineSpacingType;
			String lSpacingType = GetLineSpacingType(lineSpacingType);
			details.AddName("LineSpacingType", lSpacingType);
			
			// The elliptical flag comes from the curve type returned by the earlier lookup.
			AddGeometryIntent(drawingView, details, "intent1", radGeneralDimension.Intent, AdoptUtil.IsEllipticalCurve(entityOneCurveType));
			HandleArrowheads(details, radGeneralDimension as GeneralDimension);
			details.Add("LeaderFromCenter?", radGeneralDimension.LeaderFromCenter);

			String dimStyle = radGeneralDimension.Style.Name;
			details.AddStringValue("dimStyle", dimStyle);

			String layer = radGeneralDimension.Layer.Name;
			details.AddStringValue("layer", layer);

		}//end GetDetails
		#endregion
	} // RadiusGeneralDimensionHelper
}
