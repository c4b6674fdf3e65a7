/*
 * Collects the settings of a diameter drawing dimension into a parameter dictionary for rule
 * generation. After the base entries, the single attached intent is resolved to a part reference
 * chain, a class name and an optional closest point. The drawing view of that intent then anchors
 * the text origin and the intent entry. Text formatting, justification and spacing, arrowheads,
 * leader and dimension-line flags, style and layer follow.
 */
using System;
using System.Runtime.InteropServices;

using Inventor;
using Autodesk.Intent;
using Autodesk.Intent.InventorUtils;

namespace Intent.Adoption.Internal
{
	public class DiameterGeneralDimensionHelper : GeneralDimensionHelper
	{
		/// <summary>
		/// Typed view of the constructor argument; the as cast gives null for other dimension
		/// kinds, so only a DiameterGeneralDimension should be passed.
		/// </summary>
		DiameterGeneralDimension diaGeneralDimension;
		public DiameterGeneralDimensionHelper(GeneralDimension generalDim) : base(generalDim)
		{
			diaGeneralDimension = generalDim as DiameterGeneralDimension;
		}

		#region section RuleTemplate properties

		public override string IntentDesign
		{
			get
			{
				return "IvDiameterDimension";
			}
		}

		public override string IntentRuleName
		{
			get
			{
				return IntentAPI.Instance.Utilities.UniqueName("DiameterDimension");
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
				AdoptUtil.GetEntityInfo(diaGeneralDimension.Intent, out entityOneCurveType, out className1, out refChain1, out closestPoint1);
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
			DrawingView drawingView = DrawingDocumentUtil.GetDrawingView(diaGeneralDimension.Intent);
			// The origin is converted to a string relative to the drawing view found from the
			// dimension's intent.
			String tOrigin = GetTextOriginString(drawingView, diaGeneralDimension.Text.Origin);
			details.Add("textOrigin", tOrigin);

			String formattedText = diaGeneralDimension.Text.FormattedText;
			details.AddStringValue("formattedText", formattedText);

			HorizontalTextAlignmentEnum horizontalTextAlignment = diaGeneralDimension.Text.HorizontalJustification;
			String hJustification = GetHorizontalTextAlignment(horizontalTextAlignment);
			details.AddName("HorizontalJustification", hJustification);

			VerticalTextAlignmentEnum verticalTextAlignment = diaGeneralDimension.Text.VerticalJustification;
			String vJustification = GetVerticalTextAlignment(verticalTextAlignment);
			details.AddName("VerticalJustification", vJustification);

			double lineSpacing = diaGeneralDimension.Text.LineSpacing;
			details.Add("LineSpacing", lineSpacing);

			TextLineSpacingTypeEnum lineSpacingType = diaGeneralDimension.Text.LineSpacingType;
			String lSpacingType = GetLineSpacingType(lineSpacingType);
			details.AddName("LineSpacingType", lSpacingType);

			// The elliptical flag comes from the curve type returned by the earlier lookup.
			AddGeometryIntent(drawingView, details, "intent1", diaGeneralDimension.Intent, AdoptUtil.IsEllipticalCurve(entityOneCurveType));
			HandleArrowheads(details, diaGeneralDimension as GeneralDimension);

			// These are diameter-specific flags; the radius helper writes LeaderFromCenter? but
			// has no SingleDimensionLine? entry.
			details.Add("LeaderFromCenter?", diaGeneralDimension.LeaderFromCenter);
			details.Add("SingleDimensionLine?", diaGeneralDimension.SingleDimensionLine);

			String dimStyle = diaGeneralDimension.Style.Name;
			details.AddStringValue("dimStyle", dimStyle);

			String layer = diaGeneralDimension.Layer.Name;
			details.AddStringValue("layer", layer);

		}//end GetDetails
		#endregion
	} // DiameterGeneralDimensionHelper
}
