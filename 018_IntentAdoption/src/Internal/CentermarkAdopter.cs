/*
 * Adopts a single center mark by collecting its details and writing them through the centermark
 * template into the output writer that the base class creates in Adopt. Any exception raised along
 * the way is passed to ReportException. GetDetails first records the owning view by its IntentName
 * attribute. It then records the attached drawing curve or the model work feature, depending on
 * the center mark type, followed by visibility, style and layer.
 */
using System;

using Inventor;
using Autodesk.Intent;
using Autodesk.Intent.InventorUtils;

namespace Intent.Adoption.Internal
{
	class CentermarkAdopter : ObjectAdopter
	{
		private Inventor.Centermark _CM;
		public CentermarkAdopter(Inventor.Centermark cm)
		{
			_CM = cm;
		}

		protected override void PerformAdopt()
		{
			// The name is stored in the base field so Rule returns it after adoption; RuleName
			// calls UniqueName on each read, so it is read once here and reused below.
			ruleName = this.RuleName;

			try 
			{
				ParameterValueDictionary details = new ParameterValueDictionary();
				GetDetails(details);
				String designName = IntentDesign;

				String template = AdoptUtil.GetTemplate("iks.Centermark");

				// The template receives the rule name, the design name and the dictionary text as
				// its format arguments, in that order.
				OutputWriter.WriteLine(template, ruleName, designName, details.ToString());
			}
			catch (Exception ex)
			{
				ReportException(ex);
			}
		}//end PerformAdopt

		public String RuleName
		{
			get
			{
				return IntentAPI.Instance.Utilities.UniqueName("Centermark");
			}
		}

		public String  IntentDesign
		{
			get
			{
				return "IvCentermark";
			}
		}

		private void GetDetails(ParameterValueDictionary details)
		{
			Inventor.DrawingView dv = DrawingDocumentUtil.GetDrawingView(_CM);
			String viewName = AdoptUtil.GetEntityAttribute(dv, "IntentName");
			details.AddPartRef("View",viewName);
			// For any other center mark type, neither part1 nor entity1 is added; only the view
			// and the trailing values are written.
			if(_CM.CentermarkType == CentermarkTypeEnum.kAssociatedEntityCntrmrkType)
			{
				CurveTypeEnum csType;
				String dcClassName, dcClosestPoint;
				RefChain dcRC;

				// The attached entity is cast to GeometryIntent and its geometry to DrawingCurve;
				// only the reference chain and class name are kept, and the curve type and closest
				// point go unused.
				GeometryIntent attachedIntent = _CM.AttachedEntity as GeometryIntent;
				DrawingCurve drawingCurve = attachedIntent.Geometry as DrawingCurve;
				AdoptUtil.GetEntityInfo(drawingCurve, out csType, out dcClassName, out dcRC, out dcClosestPoint);

				details.AddPartRefChain("part1", dcRC);
				details.AddStringValue("entity1", dcClassName);
			}
			else if(_CM.CentermarkType == CentermarkTypeEnum.kWorkFeatureCntrmrkType)
			{
				Object wf = _CM.ModelWorkFeature;
				RefChain wfRC;
				String wfClassName;

				// Work features go through the overload that takes the view and returns only a
				// class name and a reference chain.
				AdoptUtil.GetEntityInfo(dv,wf, out wfClassName, out wfRC);
				details.AddPartRefChain("part1",wfRC);
				details.AddStringValue("entity1",wfClassName);
			}
			#region section boolean and NameValue

			details.Add("ExtensionLinesVisible?", _CM.ExtensionLinesVisible);
			details.Add("Visible?", _CM.Visible);

			details.AddStringValue("Style", _CM.Style.Name);
			details.AddStringValue("Layer", _CM.Layer.Name);
			#endregion
		}//end GetDetails
	}//end CentermarkAdopter class

}
