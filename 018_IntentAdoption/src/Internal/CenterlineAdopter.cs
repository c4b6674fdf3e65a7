/*
 * Turns one drawing centerline into a rule definition written through OutputWriter. PerformAdopt
 * picks a unique rule name and a design, fills a ParameterValueDictionary through GetDetails, and
 * formats both through the "iks.Centerline" template. GetDetails always records the owning view's
 * IntentName attribute, then branches on the centerline type: fit-point centerlines, bisectors and
 * work-feature centerlines each get their own entity parameters. Layer, Visible? and Style are
 * added last, whatever the type. Fit points may be geometry intents or centermarks, and both are
 * resolved to a part reference chain plus an entity name.
 */
using System;
using System.Text;
using Autodesk.Intent;
using Autodesk.Intent.InventorUtils;
using Inventor;

namespace Intent.Adoption.Internal
{
	/// <summary>Adopter for centerlines.</summary>
	internal class CenterlineAdopter : ObjectAdopter
	{
		/// <summary>
		/// The centerline being adopted, set once by the constructor and read by the properties and
		/// every helper.
		/// </summary>
		private Centerline _CL;

		/// <summary>Constructs a CenterlineAdopter.</summary>
		/// <param name="cl">The Centerline to adopt.</param>
		public CenterlineAdopter(Centerline cl)
		{
			_CL = cl;
		}

		/// <summary>Performs the Centerline adoption.</summary>
		protected override void PerformAdopt()
		{
			// Read once and stored, because each read of RuleName calls UniqueName again.
			ruleName = RuleName;

			try
			{
				ParameterValueDictionary parmValues = new ParameterValueDictionary();
				// Any exception thrown while gathering details lands in the catch below, so
				// nothing is written for this centerline.
				GetDetails(parmValues);

				string design = IntentDesign;
				string template = AdoptUtil.GetTemplate("iks.Centerline");
				// The template receives three arguments in order: rule name, design, and the
				// dictionary's text.
				OutputWriter.WriteLine(template, ruleName, design, parmValues.ToString());
			}
			catch (Exception e)
			{
				ReportException(e);
			}
		}

		#region Properties

		/// <summary>Get the rule name for the centerline.</summary>
		public string RuleName
		{
			get 
			{
				// Bisector centerlines take "Bisector" as the base name and every other type takes
				// "Centerline". UniqueName then derives the actual rule name from that base.
				string baseName = 
					(_CL.CenterlineType == CenterlineTypeEnum.kBisectorCenterline)
					? "Bisector" : "Centerline";

				return IntentAPI.Instance.Utilities.UniqueName(baseName);
			}
		}

		/// <summary>Returns the centerline design (IvCenterline or IvBisector).</summary>
		public string IntentDesign
		{
			get 
			{ 
				// Uses the same type test as RuleName, so a bisector's name and design always
				// agree.
				return (_CL.CenterlineType == CenterlineTypeEnum.kBisectorCenterline)
					? "IvBisector" : "IvCenterline";
			}
		}

		#endregion

		/// <summary>
		/// Resolves a geometry intent to its entity path, entity name and closest point. When the
		/// geometry is a DrawingCurve, it also builds an intent string, with an elliptical flag
		/// taken from the curve type; otherwise intentName is null.
		/// </summary>
		private void GetPartAndEntityInfo(DrawingView view, GeometryIntent intent,
			out RefChain entityPath, out string entityName, out string intentName,
			out string closestPoint)
		{
			DrawingCurve dc = intent.Geometry as DrawingCurve;
			CurveTypeEnum curveType;
			// dc is passed on even when Geometry is not a DrawingCurve and the cast gave null.
			AdoptUtil.GetEntityInfo(dc, out curveType, out entityName, out entityPath, out closestPoint);

			DrawingCurve curve = intent.Geometry as DrawingCurve;
			if (curve != null)
				intentName = AdoptUtil.GetIntentString(view, intent, AdoptUtil.IsEllipticalCurve(curve.CurveType));
			else
				intentName = null;
		}

		/// <summary>
		/// Part and entity are always written under the given keys. Intent and closest point are
		/// added only when both the key and the value are non-empty, so passing a null key drops
		/// that parameter.
		/// </summary>
		private void GetPartDetails(ParameterValueDictionary details, DrawingView view, GeometryIntent intent,
			string partNo, string entityNo, string intentNo, string closestPtNo)
		{
			string entityName;
			RefChain entityPath;
			string intentName, closestPoint;
			GetPartAndEntityInfo(view, intent, out entityPath, out entityName, out intentName,out closestPoint);

			details.AddPartRefChain(partNo, entityPath);
			details.AddStringValue(entityNo, entityName);
			
			if (!string.IsNullOrEmpty(intentNo) && !string.IsNullOrEmpty(intentName))
				details.Add(intentNo, intentName);

			if (!string.IsNullOrEmpty(closestPtNo) && !string.IsNullOrEmpty(closestPoint))
				details.Add(closestPtNo, closestPoint);
		}

		/// <summary>
		/// Accepts either a GeometryIntent or a Centermark. Any other object, or a centermark of
		/// another attachment type, adds nothing to details.
		/// </summary>
		private void GetFitPointDetails(DrawingView drView, ParameterValueDictionary details, object fitPoint,
			string partNo, string entityNo, string intentNo, string closestPointNo)
		{
			GeometryIntent gi = fitPoint as GeometryIntent;
			if (gi != null)
			{
				GetPartDetails(details, drView, gi, partNo, entityNo, intentNo, closestPointNo);
			}
			else

			{
				// Optionally, my be a centermark (that is attached to a
				// GeometryIntent, or a point in a model):

				Centermark cm = fitPoint as Centermark;
				if (cm != null)
				{
					if (cm.CentermarkType == CentermarkTypeEnum.kAttachDrawingToPartCentermark)
					{
						GeometryIntent giAnchor = cm.AttachedEntity as GeometryIntent;
						GetPartDetails(details, drView, giAnchor, partNo, entityNo, intentNo, closestPointNo);
					}
					else if (cm.CentermarkType == CentermarkTypeEnum.kAttachDrawingToModelCentermark)
					{
						// A model-attached centermark sits on a work feature of the model rather
						// than on drawing geometry.
						object mwf = cm.ModelWorkFeature;

						
						// Get containing occurrence (may be null if the
						// centermark is attached to a part file):

						ComponentOccurrence occ = 
							InventorObjectUtil.GetPropertyValue(mwf, "ContainingOccurrence") as ComponentOccurrence;

						// With no containing occurrence, the point lives in the part file itself.
						// The part is then reached through the view's IntentName attribute and
						// that part's "Model" child.
						if (occ == null)
						{
							// The centermark is attached to a point
							// in the part file. We can get the part
							// using our link to the drawing view:

							string intentName = AdoptUtil.GetEntityAttribute(drView, "IntentName");
							Autodesk.Intent.Part viewPart = (Autodesk.Intent.Part)
								Autodesk.Intent.IntentAPI.Instance.ActiveRoot[intentName];

							Autodesk.Intent.Part viewModelPart = (Autodesk.Intent.Part)viewPart["Model"];
							RefChain occPath = viewModelPart.RefChain;

							details.AddPartRefChain(partNo, occPath);
						}
						else
						{
							// The centermark is attached to a point in
							// another part, so get the path:

							RefChain occPath = AdoptUtil.GetPartPath(occ);
							details.AddPartRefChain(partNo, occPath);
						}

						bool isOrigin;
						string origPointName = AdoptUtil.GetEntityName(mwf, out isOrigin);
						details.AddStringValue(entityNo, origPointName);
					}
				}
			}
		}

		/// <summary>Fills the parameter values for the source statement.</summary>
		private void GetDetails(ParameterValueDictionary details)
		{
			// View (always required)

			DrawingView drView = GetDrawingView();
			string viewIntentName = AdoptUtil.GetEntityAttribute(drView, "IntentName");
			details.AddPartRef("View", viewIntentName);
			
			// Entities

			CenterlineTypeEnum ctype = _CL.CenterlineType;

			// Fit-point centerlines map to IvCenterline, with either numbered parameters or an
			// Entities list.
			if (ctype == CenterlineTypeEnum.kFitPointCenterline)
			{
				//  IvCenterline

				ObjectsEnumerator fitPoints = _CL.FitPoints;
				int count = fitPoints.Count;
				// FitPoints is indexed from 1, so exactly two points become
				// part1/entity1/intent1/ClosestPoint1 and part2/entity2/intent2/ClosestPoint2.
				if (count == 2)
				{
					// Use two-entity rule

					GetFitPointDetails(drView, details, fitPoints[1], "part1", "entity1", "intent1", "ClosestPoint1");
					GetFitPointDetails(drView, details, fitPoints[2], "part2", "entity2", "intent2", "ClosestPoint2");
				}
				else
				{
					// Use N-entity rule.

					string centerlineEntitiesString = "{";
					bool firstLoop = true;

					foreach(object fitPointData in fitPoints)
					{
						StringBuilder sb = new StringBuilder();
						GeometryIntent gi = fitPointData as GeometryIntent;
						if (gi != null)
						{
							sb.Append("{");
							string entityName, closestPoint;
							RefChain entityPath;
							string intentName;
							GetPartAndEntityInfo(drView, gi, out entityPath, out entityName, out intentName,
								out closestPoint);

							sb.Append(entityPath);
							sb.Append(",");
							sb.Append(LanguageUtil.MakeStringLiteral(entityName));
							sb.Append(",");
							sb.Append(intentName);
							if (!string.IsNullOrEmpty(closestPoint))
							{
								sb.Append(",");
								sb.Append(closestPoint);
							}
							sb.Append("}");
						}
						else
						{
							// Optionally, my be a centermark (that is attached to a
							// GeometryIntent, or a point in a model):

							Centermark cm = fitPointData as Centermark;
							if (cm != null)
							{
								// A model-attached centermark contributes only "{path,"name"}",
								// with the path taken from the containing occurrence.
								if (cm.CentermarkType == CentermarkTypeEnum.kAttachDrawingToModelCentermark)
								{
									object mwf = cm.ModelWorkFeature;

									// Get containing occurrence (may be null if the
									// centermark is attached to a part file):

									ComponentOccurrence occ = 
										InventorObjectUtil.GetPropertyValue(mwf, "ContainingOccurrence") as ComponentOccurrence;
									RefChain occPath = AdoptUtil.GetPartPath(occ);
									bool isOrigin;
									string origPointName = AdoptUtil.GetEntityName(mwf, out isOrigin);
									sb.Append("{");
									sb.Append(occPath);
									sb.Append(",");
									sb.Append(LanguageUtil.MakeStringLiteral(origPointName));
									sb.Append("}");
								}
								else if (cm.CentermarkType == CentermarkTypeEnum.kAttachDrawingToPartCentermark)
								{
									string entityName, closestPoint;
									RefChain entityPath;
									string intentName;
									GeometryIntent giAnchor = cm.AttachedEntity as GeometryIntent;
									GetPartAndEntityInfo(drView, giAnchor, out entityPath, out entityName, out intentName,
										out closestPoint);

									sb.Append("{");
									sb.Append(entityPath);
									sb.Append(",");
									sb.Append(LanguageUtil.MakeStringLiteral(entityName));

									// The closest point is appended only after an intent, which
									// keeps the fields in fixed positions within each entry.
									if (!string.IsNullOrEmpty(intentName))
									{
										sb.Append(",");
										sb.Append(intentName);
										if (!string.IsNullOrEmpty(closestPoint))
										{
											sb.Append(",");
											sb.Append(closestPoint);
										}
									}
									sb.Append("}");
								}
							}
						}

						string singleEntityString = sb.ToString();
						// Fit points that resolve to nothing leave sb empty and are skipped.
						// firstLoop then ensures ", " appears only between kept entries.
						if (!string.IsNullOrEmpty(singleEntityString))
						{
							if (!firstLoop) 
								centerlineEntitiesString += ", ";

							centerlineEntitiesString += singleEntityString;
							firstLoop = false;
						}
					}
					
					centerlineEntitiesString += "}";
					// Next, Closed? is set to true when the first and last fit points compare
					// equal with ==, which on object is reference equality.
					details.Add("Entities", centerlineEntitiesString);

					// Closed (optional):

					// Check if first point and last point are the same:

					if (fitPoints[1] == fitPoints[fitPoints.Count])
						details.Add("Closed?", true);
				}
			}
			else if (ctype == CenterlineTypeEnum.kBisectorCenterline)
			{
				// IvBisector

				GeometryIntent gi1, gi2;
				// Bisectors map to IvBisector, using the two entities that define the bisector.
				_CL.GetBisectorEntities(out gi1, out gi2);

				// Passing null intent keys means bisectors never get intent parameters, though
				// closest points are still recorded.
				GetFitPointDetails(drView, details, gi1, "part1", "entity1", null, "ClosestPoint1");
				GetFitPointDetails(drView, details, gi2, "part2", "entity2", null, "ClosestPoint2");
			}
			else if (ctype == CenterlineTypeEnum.kCenteredFromWorkFeatureCenterline)
			{
				// IvCenterline

				object obj = _CL.ModelWorkFeature;
				string entityName;
				RefChain entityPath;
				// Work-feature centerlines use the overload that takes the view together with the
				// work feature object.
				AdoptUtil.GetEntityInfo(drView, obj, out entityName, out entityPath);

				details.AddPartRefChain("part1", entityPath);
				details.AddStringValue("entity1", entityName);
			}

			// Layer

			details.AddStringValue("Layer", _CL.Layer.Name);

			// Visible?

			details.Add("Visible?", _CL.Visible);
 
			// Style attribute:

			details.AddStringValue("Style", _CL.Style.Name);
		}

		/// <summary>Returns the drawing view which contains the Centerline.</summary>
		private DrawingView GetDrawingView()
		{
			// The view is looked up from the centerline itself; GetDetails relies on its
			// IntentName attribute.
			return DrawingDocumentUtil.GetDrawingView(_CL);
		}
	}
}
