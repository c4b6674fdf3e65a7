/*
 * Collects the settings of an angular drawing dimension into a parameter dictionary so a rule can
 * be written for it. GetDetails first lets the base class add its entries. It then resolves each
 * of the two attached geometry intents, and a third when present, to a part reference chain, an
 * entity class name and an optional closest point. Text placement, formatting, arrowhead,
 * quadrant, style and layer values follow. The drawing view found from the first intent is shared
 * by the text-origin and geometry-intent conversions, so both are expressed relative to that view.
 */
using System;
using System.Runtime.InteropServices;

using Inventor;
using Autodesk.Intent;
using Autodesk.Intent.InventorUtils;

namespace Intent.Adoption.Internal
{
	public class AngularGeneralDimensionHelper : GeneralDimensionHelper
	{
		/// <summary>
		/// Typed view of the dimension passed to the constructor; the as cast yields null for any
		/// other dimension kind, so callers must pass an AngularGeneralDimension for GetDetails to
		/// work.
		/// </summary>
		AngularGeneralDimension angGeneralDimension;
		public AngularGeneralDimensionHelper(GeneralDimension generalDim) : base(generalDim)
		{
			angGeneralDimension = generalDim as AngularGeneralDimension;
		}

		#region section RuleTemplate properties

		public override string IntentDesign
		{
			get
			{
				return "IvAngularDimension";
			}
		}

		public override string IntentRuleName
		{
			get
			{
				return IntentAPI.Instance.Utilities.UniqueName("AngularDimension");
			}
		}

		protected override void GetDetails(ParameterValueDictionary details)
		{
			base.GetDetails(details);

			RefChain refChain1, refChain2;
			String className1, className2, ClosestPoint1, ClosestPoint2, ClosestPoint3;
			CurveTypeEnum entityOneCurveType, entityTwoCurveType;
			try
			{
				// Both lookups sit in one try, so a COM failure on either leaves the method before
				// any part or entity entries are added, and the exception reaches the caller
				// unchanged.
				AdoptUtil.GetEntityInfo(angGeneralDimension.IntentOne, out entityOneCurveType, out className1, out refChain1, out ClosestPoint1);
				AdoptUtil.GetEntityInfo(angGeneralDimension.IntentTwo, out entityTwoCurveType, out className2, out refChain2, out ClosestPoint2);
			}
			catch (COMException)
			{
				throw;
			}

			details.AddPartRefChain("part1", refChain1);
			details.AddPartRefChain("part2", refChain2);
			details.AddStringValue("entity1", className1);
			// A ClosestPoint entry is added only when the lookup returned a non-empty string,
			// while the entity class name is always added.
			if (!String.IsNullOrEmpty(ClosestPoint1))
			{
				details.Add("ClosestPoint1", ClosestPoint1);
			}
			details.AddStringValue("entity2", className2);			
			if (!String.IsNullOrEmpty(ClosestPoint2))
			{
				details.Add("ClosestPoint2", ClosestPoint2);
			}

			// The text origin is in the drawing view's coordinate space, we need to	
			// find out the drawing view first - all linear dims belong to a view in Inventor 
			DrawingView drawingView = DrawingDocumentUtil.GetDrawingView(angGeneralDimension.IntentOne);
				
			// The third intent is optional; when it is null, no part3, entity3, ClosestPoint3 or
			// intent3 entries are written.
			if (angGeneralDimension.IntentThree != null)
			{
				CurveTypeEnum entityThreeCurveType;
				String className3;
				RefChain refChain3;
				try
				{
					AdoptUtil.GetEntityInfo(angGeneralDimension.IntentThree, out entityThreeCurveType, out className3, out refChain3, out ClosestPoint3);
				}
				catch (COMException)
				{
					throw;
				}
				
				details.AddPartRefChain("part3", refChain3);
				details.AddStringValue("entity3", className3);
				if (!String.IsNullOrEmpty(ClosestPoint3))
				{
					details.Add("ClosestPoint3", ClosestPoint3);
				}

				// The elliptical flag comes from the curve type that the third lookup just
				// returned.
				AddGeometryIntent(drawingView, details, "intent3", angGeneralDimension.IntentThree, AdoptUtil.IsEllipticalCurve(entityThreeCurveType));
			}

			// The text origin is turned into a string relative to the drawing view found from the
			// first intent.
			String tOrigin = GetTextOriginString(drawingView, angGeneralDimension.Text.Origin);
			details.Add("textOrigin", tOrigin);

			String formattedText = angGeneralDimension.Text.FormattedText;
			details.AddStringValue("formattedText", formattedText);

			HorizontalTextAlignmentEnum horizontalTextAlignment = angGeneralDimension.Text.HorizontalJustification;
			String hJustification = GetHorizontalTextAlignment(horizontalTextAlignment);
			details.AddName("HorizontalJustification", hJustification);

			VerticalTextAlignmentEnum verticalTextAlignment = angGeneralDimension.Text.VerticalJustification;
			String vJustification = GetVerticalTextAlignment(verticalTextAlignment);
			details.AddName("VerticalJustification", vJustification);

			double lineSpacing = angGeneralDimension.Text.LineSpacing;
			details.Add("LineSpacing", lineSpacing);

			TextLineSpacingTypeEnum lineSpacingType = angGeneralDimension.Text.LineSpacingType;
			String lSpacingType = GetLineSpacingType(lineSpacingType);
			details.AddName("LineSpacingType", lSpacingType);

			// Each intent entry is converted relative to the same drawing view, with a flag saying
			// whether the curve type from the earlier lookup is elliptical.
			AddGeometryIntent(drawingView, details, "intent1", angGeneralDimension.IntentOne, AdoptUtil.IsEllipticalCurve(entityOneCurveType));
			AddGeometryIntent(drawingView, details, "intent2", angGeneralDimension.IntentTwo, AdoptUtil.IsEllipticalCurve(entityTwoCurveType));
			HandleArrowheads(details, angGeneralDimension as GeneralDimension);

			// useQuadrant? is written when either the second or the third intent exists, while
			// oppositeangle? is written in every case.
			if (angGeneralDimension.IntentTwo != null || angGeneralDimension.IntentThree != null)
			{
				details.Add("useQuadrant?", angGeneralDimension.UseQuadrant);
			}
			details.Add("oppositeangle?", angGeneralDimension.OppositeAngle);

			String dimStyle = angGeneralDimension.Style.Name;
			details.AddStringValue("dimStyle", dimStyle);

			String layer = angGeneralDimension.Layer.Name;
			details.AddStringValue("layer", layer);

		}//end GetDetails
		#endregion
	} // AngularGeneralDimensionHelper
}
