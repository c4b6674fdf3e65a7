/*
 * Collects the settings of a linear drawing dimension into a parameter dictionary for rule
 * generation. After the base entries, it resolves both attached intents and adds text placement
 * and formatting. It then adds the two intent entries relative to the view of the first intent,
 * followed by arrowheads, style, layer and a dimension type name mapped from the enum. Unlike the
 * other dimension helpers, an intent's elliptical flag can be true only when both intents are
 * point intents.
 */
using System;
using System.Runtime.InteropServices;

using Inventor;
using Autodesk.Intent;
using Autodesk.Intent.InventorUtils;

namespace Intent.Adoption.Internal
{
	public class LinearGeneralDimensionHelper : GeneralDimensionHelper
	{
		/// <summary>
		/// Typed view of the constructor argument; the as cast gives null for other dimension
		/// kinds, so only a LinearGeneralDimension should be passed.
		/// </summary>
		LinearGeneralDimension linearGeneralDim;
		public LinearGeneralDimensionHelper(GeneralDimension generalDim) : base(generalDim)
		{
			linearGeneralDim = generalDim as LinearGeneralDimension;
		}

		#region section RuleTemplate properties

		public override string IntentDesign
		{
			get
			{
				return "IvLinearDimension";
			}
		}

		public override string IntentRuleName
		{
			get
			{
				return IntentAPI.Instance.Utilities.UniqueName("LinearDimension");
			}
		}

		/// <summary>
		/// Maps the enum to the lower camel case names written as the dimType entry, so
		/// kVerticalDimensionType gives vertical; any value not listed falls back to aligned.
		/// </summary>
		private string GetDimensionType(DimensionTypeEnum dimTypeEnum)
		{
			DimensionTypeEnum dtype = dimTypeEnum;
			switch (dtype)
			{
				case DimensionTypeEnum.kAlignedDimensionType:
					return "aligned";
				case DimensionTypeEnum.kArcLengthDimensionType:
					return "arcLength";
				case DimensionTypeEnum.kDiametricDimensionType:
					return "diametric";
				case DimensionTypeEnum.kHorizontalDimensionType:
					return "horizontal";
				case DimensionTypeEnum.kSymmetricDimensionType:
					return "symmetric";
				case DimensionTypeEnum.kVerticalDimensionType:
					return "vertical";
				default:
					return "aligned"; // is the default in Inventor and must be here because the switch statement ends with default and there could be Inventor enums we don't care about.
			}
		}

		protected override void GetDetails(ParameterValueDictionary details)
		{
			base.GetDetails(details);

			RefChain refChain1, refChain2;
			String className1, className2, ClosestPoint1, closestPoint2;
			CurveTypeEnum entityOneCurveType, entityTwoCurveType;

			try
			{
				// Both lookups sit in one try, so a COM failure on either propagates before any
				// part or entity entries are added.
				AdoptUtil.GetEntityInfo(linearGeneralDim.IntentOne, out entityOneCurveType, out className1, out refChain1, out ClosestPoint1);
				AdoptUtil.GetEntityInfo(linearGeneralDim.IntentTwo, out entityTwoCurveType, out className2, out refChain2, out closestPoint2);
			}
			catch (COMException)
			{
				throw;
			}

			details.AddPartRefChain("part1", refChain1);
			details.AddPartRefChain("part2", refChain2);
			details.AddStringValue("entity1", className1);
			// ClosestPoint entries are added only for non-empty lookup results, while the entity
			// class names are always added.
			if (!String.IsNullOrEmpty(ClosestPoint1))
			{
				details.Add("ClosestPoint1", ClosestPoint1);
			}
			details.AddStringValue("entity2", className2);
			if (!String.IsNullOrEmpty(closestPoint2))
			{
				details.Add("ClosestPoint2", closestPoint2);
			}
			// The text origin is in the drawing view's coordinate space, we need to	
			// find out the drawing view first - all linear dims belong to a view in Inventor
			DrawingView drawingView = DrawingDocumentUtil.GetDrawingView(linearGeneralDim.IntentOne);
			// The text origin is converted to a string relative to the drawing view found from the
			// first intent.
			String tOrigin = GetTextOriginString(drawingView, linearGeneralDim.Text.Origin);
			details.Add("textOrigin", tOrigin);

			String formattedText = linearGeneralDim.Text.FormattedText;
			details.AddStringValue("formattedText", formattedText);

			HorizontalTextAlignmentEnum horizontalTextAlignment = linearGeneralDim.Text.HorizontalJustification;
			String hJustification = GetHorizontalTextAlignment(horizontalTextAlignment);
			details.AddName("HorizontalJustification", hJustification);

			VerticalTextAlignmentEnum verticalTextAlignment = linearGeneralDim.Text.VerticalJustification;
			String vJustification = GetVerticalTextAlignment(verticalTextAlignment);
			details.AddName("VerticalJustification", vJustification);

			double lineSpacing = linearGeneralDim.Text.LineSpacing;
			details.Add("LineSpacing", lineSpacing);

			TextLineSpacingTypeEnum lineSpacingType = linearGeneralDim.Text.LineSpacingType;
			String lSpacingType = GetLineSpacingType(lineSpacingType);
			details.AddName("LineSpacingType", lSpacingType);

			IntentTypeEnum intentOneType = linearGeneralDim.IntentOne.IntentType;
			IntentTypeEnum intentTwoType = linearGeneralDim.IntentTwo.IntentType;
			// pointtopoint is true only when both intents are point intents; otherwise both
			// elliptical flags are false whatever the curve types are. For example, a point intent
			// paired with a curve intent sends false for both flags, even if the first entity is
			// elliptical.
			bool pointtopoint = (intentOneType == IntentTypeEnum.kPointEnumIntent && intentTwoType == IntentTypeEnum.kPointEnumIntent);
			AddGeometryIntent(drawingView, details, "intent1", linearGeneralDim.IntentOne, pointtopoint && AdoptUtil.IsEllipticalCurve(entityOneCurveType));
			AddGeometryIntent(drawingView, details, "intent2", linearGeneralDim.IntentTwo, pointtopoint && AdoptUtil.IsEllipticalCurve(entityTwoCurveType));

			HandleArrowheads(details, linearGeneralDim as GeneralDimension);

			String dimStyle = linearGeneralDim.Style.Name;
			details.AddStringValue("dimStyle", dimStyle);

			String layer = linearGeneralDim.Layer.Name;
			details.AddStringValue("layer", layer);

			// The type name is added with AddName, like the justification values, rather than as a
			// string value.
			String dimType = GetDimensionType(linearGeneralDim.DimensionType);

			details.AddName("dimType", dimType);

		}//end GetDetails
		#endregion
	} // LinearGeneralDimensionHelper
}
