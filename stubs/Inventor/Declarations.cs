// Stand-in for the CAD host (see Host.cs): the part of its API that the callers name but that the
// in-memory host does not model (the annotations of drawings, B-rep geometry, patterns, composite
// iMates, sheet metal, options, the change manager), declared only; and the interfaces of the
// constraints, iMates and representations that Constraints.cs models.
using System.Collections;

namespace Inventor
{
	public enum ObjectTypeEnum
	{
		kComponentOccurrenceObject = 67113776,
		kFaceObject = 67119408,
		kFaceProxyObject = 67119520,
		kEdgeObject = 67120176,
		kEdgeProxyObject = 67120288,
		kVertexObject = 67120432,
		kVertexProxyObject = 67120544,
		kWorkPlaneObject = 83896064,
		kWorkPlaneProxyObject = 83896176,
		kWorkAxisObject = 83897472,
		kWorkAxisProxyObject = 83897584,
		kWorkPointObject = 83898880,
		kWorkPointProxyObject = 83898992,
		kAssemblyConstraintObject = 100663296,
		kMateConstraintObject = 100663552
	}

	public enum ProductEditionEnum
	{
		kInventorProductEdition = 0,
		kInventorOEMProductEdition = 1
	}

	/// <summary>Marks the proxies: an object of a component seen from an assembly.</summary>
	public interface IRxGeometryProxy { }

	public interface ApplicationAddIn
	{
		string ClassIdString { get; }
	}

	public interface ApplicationAddIns : IEnumerable { }

	public interface AssemblyOptions { }
	public interface Color { }
	public interface DesignProjectManager { }
	public interface FileDialog { }
	public interface ObjectsEnumeratorByVariant { }

	public interface ColorScheme
	{
		Color HighlightColor { get; }
		Color HighlightColor2D { get; }
	}

	public interface HighlightSet
	{
		Color Color { get; set; }
		void AddItem(object Item);
		void Delete();
	}

	public interface DisplayOptions
	{
		bool Show3DIndicator { get; set; }
	}

	public enum DefaultDrawingFileTypeEnum
	{
		kIDWDefaultDrawingFileType = 1,
		kDWGDefaultDrawingFileType
	}

	public interface DrawingOptions
	{
		DefaultDrawingFileTypeEnum DefaultDrawingFileType { get; set; }
		bool EnableBackgroundUpdates { get; set; }
		bool MemorySavingMode { get; set; }
	}

	public interface FileManager
	{
		string GetTemplateFile(DocumentTypeEnum DocumentType, SystemOfMeasureEnum SystemOfMeasure, DraftingStandardEnum DraftingStandard, object DocumentSubType);
	}

	public enum SystemOfMeasureEnum { }

	public enum DraftingStandardEnum { }

	public interface FileOptions
	{
		string DesignDataPath { get; }
	}

	public interface GeneralOptions
	{
		string TextAppearance { get; }
		double TextSize { get; }
	}

	public interface iFeatureOptions
	{
		string SheetMetalPunchesRootPath { get; }
	}

	public interface ChangeManager
	{
		ChangeDefinitions Add(string ClientId);
	}

	public interface ChangeDefinitions
	{
		ChangeDefinitionObject Add(string InternalName, string CommandName);
	}

	public interface ChangeDefinitionObject
	{
		ChangeProcessor CreateChangeProcessor();
	}

	public delegate void ChangeProcessorSink_OnExecuteEventHandler(_Document Document, NameValueMap Context, ref bool Succeeded);
	public delegate void ChangeProcessorSink_OnTerminateEventHandler();

	public interface ChangeProcessor
	{
		bool Transact { get; set; }
		event ChangeProcessorSink_OnExecuteEventHandler OnExecute;
		event ChangeProcessorSink_OnTerminateEventHandler OnTerminate;
		void Execute(_Document Document);
	}

	public interface ChangeProcessorSink { }

	public interface ReferenceKeyManager
	{
		object BindKeyToObject(ref byte[] ReferenceKey, int KeyContext, out object MatchType);
		int CreateKeyContext();
		int LoadContextFromArray(ref byte[] ContextData);
		void SaveContextToArray(int KeyContext, ref byte[] ContextData);
	}

	public interface Box
	{
		void Expand(double Distance);
	}

	public interface TransientBRep
	{
		SurfaceBody CreateSolidBlock(Box Box);
	}

	public interface SurfaceBodies : IEnumerable
	{
		int Count { get; }
	}

	public interface SurfaceBody
	{
		Edges Edges { get; }
		Faces Faces { get; }
		object Parent { get; }
		Vertices Vertices { get; }
	}

	public enum SurfaceTypeEnum
	{
		kCylinderSurface = 1,
		kConeSurface,
		kSphereSurface,
		kTorusSurface,
		kBSplineSurface,
		kEllipticalCylinderSurface,
		kEllipticalConeSurface
	}

	public interface Face
	{
		AttributeSets AttributeSets { get; }
		Edges Edges { get; }
		SurfaceBody Parent { get; }
		SurfaceTypeEnum SurfaceType { get; }
		Vertices Vertices { get; }
		object GetSourceFace(bool ThroughAllOverrides);
	}

	public interface FaceProxy : Face, IRxGeometryProxy
	{
		Face NativeObject { get; }
	}

	public interface Faces : IEnumerable
	{
		int Count { get; }
	}

	public interface Edge
	{
		AttributeSets AttributeSets { get; }
		SurfaceBody Parent { get; }
		object GetSourceEdge(bool ThroughAllOverrides);
	}

	public interface EdgeProxy : Edge, IRxGeometryProxy
	{
		Edge NativeObject { get; }
	}

	public interface Edges : IEnumerable
	{
		int Count { get; }
	}

	public interface Vertex
	{
		AttributeSets AttributeSets { get; }
		SurfaceBody Parent { get; }
		object GetSourceVertex(bool ThroughAllOverrides);
	}

	public interface VertexProxy : Vertex, IRxGeometryProxy
	{
		Vertex NativeObject { get; }
	}

	public interface Vertices : IEnumerable
	{
		int Count { get; }
	}

	public interface ComponentOccurrenceProxy : ComponentOccurrence, IRxGeometryProxy
	{
		ComponentOccurrence NativeObject { get; }
	}

	public interface ComponentOccurrencesEnumerator : IEnumerable
	{
		int Count { get; }
		ComponentOccurrence this[int Index] { get; }
	}

	public interface ComponentDefinitions : IEnumerable { }

	public interface OccurrencePatternElement
	{
		OccurrencePattern Parent { get; }
	}

	public enum BOMStructureEnum
	{
		kDefaultBOMStructure = 1
	}

	public enum BOMQuantityTypeEnum
	{
		kEachBOMQuantity = 1
	}

	public interface BOMQuantity
	{
		string BaseUnits { get; }
		void GetBaseQuantity(out BOMQuantityTypeEnum QuantityType, out object Quantity);
	}

	public interface VirtualComponentDefinition : ComponentDefinition
	{
		BOMQuantity BOMQuantity { get; }
		BOMStructureEnum BOMStructure { get; }
		string DisplayName { get; }
	}

	public interface ReferenceComponents
	{
		DerivedPartComponents DerivedPartComponents { get; }
	}

	public interface DerivedPartComponents : IEnumerable { }

	public interface DerivedPartComponent
	{
		bool LinkedToFile { get; }
		string Name { get; }
		DocumentDescriptor ReferencedDocumentDescriptor { get; }
		FileDescriptor ReferencedFile { get; }
	}

	public enum HealthStatusEnum
	{
		kUpToDateHealth = 1,
		kSuppressedHealth,
		kNoHealthStatus
	}

	public enum InferredTypeEnum
	{
		kNoInference = 1,
		kInferredLine,
		kInferredPoint
	}

	public interface AssemblyConstraints : IEnumerable
	{
		int Count { get; }
		AssemblyConstraint this[int Index] { get; }
		MateConstraint AddMateConstraint(object EntityOne, object EntityTwo, object Offset, InferredTypeEnum EntityOneInferenceType = InferredTypeEnum.kNoInference, InferredTypeEnum EntityTwoInferenceType = InferredTypeEnum.kNoInference, object BiasPointOne = null, object BiasPointTwo = null);
		FlushConstraint AddFlushConstraint(object EntityOne, object EntityTwo, object Offset, object BiasPointOne = null, object BiasPointTwo = null);
		AngleConstraint AddAngleConstraint(object EntityOne, object EntityTwo, object Angle, object BiasPointOne = null, object BiasPointTwo = null);
		InsertConstraint AddInsertConstraint(object EntityOne, object EntityTwo, bool AxesOpposed, object Distance, object BiasPointOne = null, object BiasPointTwo = null);
		TangentConstraint AddTangentConstraint(object EntityOne, object EntityTwo, bool InsideTangency, object Offset, object BiasPointOne = null, object BiasPointTwo = null);
	}

	public interface AssemblyConstraint
	{
		object EntityOne { get; }
		object EntityTwo { get; }
		HealthStatusEnum HealthStatus { get; }
		iMateResult iMateResult { get; }
		string Name { get; }
		ComponentOccurrence OccurrenceOne { get; }
		ComponentOccurrence OccurrenceTwo { get; }
		ObjectTypeEnum Type { get; }
		void Delete();
	}

	public interface AngleConstraint : AssemblyConstraint
	{
		Parameter Angle { get; }
	}

	public interface FlushConstraint : AssemblyConstraint
	{
		Parameter Offset { get; }
	}

	public interface MateConstraint : AssemblyConstraint
	{
		InferredTypeEnum EntityOneInferredType { get; }
		InferredTypeEnum EntityTwoInferredType { get; }
		Parameter Offset { get; }
	}

	public interface InsertConstraint : AssemblyConstraint
	{
		bool AxesOpposed { get; }
		Parameter Distance { get; }
	}

	public interface TangentConstraint : AssemblyConstraint
	{
		bool InsideTangency { get; }
		Parameter Offset { get; }
	}

	public interface DimensionConstraint { }

	public interface OccurrencePatterns : IEnumerable
	{
		int Count { get; }
		OccurrencePattern this[int Index] { get; }
	}

	public interface OccurrencePattern
	{
		string Name { get; }
		ObjectCollection ParentComponents { get; set; }
		ObjectTypeEnum Type { get; }
		void Delete();
	}

	public interface CircularOccurrencePattern : OccurrencePattern
	{
		Parameter AngleOffset { get; }
		object AxisEntity { get; }
		bool AxisEntityNaturalDirection { get; }
		Parameter ElementCount { get; }
	}

	public interface FeatureBasedOccurrencePattern : OccurrencePattern
	{
		object FeaturePattern { get; }
	}

	public interface iMateDefinitions : IEnumerable { }

	public interface iMateDefinition
	{
		string Name { get; }
	}

	public interface iMateResults : IEnumerable
	{
		int Count { get; }
		iMateResult this[int Index] { get; }
		iMateResult AddByTwoiMates(object iMateOne, object iMateTwo);
	}

	public interface iMateResult
	{
		AssemblyConstraints Constraints { get; }
		bool IsComposite { get; }
		string Name { get; }
		iMateResult ParentComposite { get; }
		bool Suppressed { get; }
		void Delete();
		void GetInputs(out iMateDefinition iMateDefinitionOne, out object iMateDefinitionTwo);
	}

	public interface RepresentationsManager
	{
		DesignViewRepresentations DesignViewRepresentations { get; }
		PositionalRepresentations PositionalRepresentations { get; }
		DesignViewRepresentation ActiveDesignViewRepresentation { get; }
	}

	public enum DesignViewTypeEnum
	{
		kMasterDesignViewType = 1
	}

	public interface DesignViewRepresentations : IEnumerable
	{
		int Count { get; }
		DesignViewRepresentation this[object Index] { get; }
		DesignViewRepresentation Add(string Name, bool Private);
	}

	public interface DesignViewRepresentation
	{
		DesignViewTypeEnum DesignViewType { get; }
		string Name { get; }
		void Activate();
	}

	public interface PositionalRepresentations : IEnumerable
	{
		int Count { get; }
		PositionalRepresentation this[object Index] { get; }
	}

	public interface PositionalRepresentation
	{
		bool Master { get; }
		string Name { get; }
		void RemoveConstraintSuppressionOverride(AssemblyConstraint Constraint);
		void RemoveConstraintValueOverride(AssemblyConstraint Constraint);
		void RemoveFlexibleOverride(ComponentOccurrence Occurrence);
		void RemoveGroundingOverride(ComponentOccurrence Occurrence);
		void RemovePositionalRepresentationOverride(ComponentOccurrence Occurrence);
		void RemoveTransformOverride(ComponentOccurrence Occurrence);
	}

	public interface Features : IEnumerable
	{
		int Count { get; }
		PartFeature this[int Index] { get; }
		NonParametricBaseFeatures NonParametricBaseFeatures { get; }
		ExtrudeFeatures ExtrudeFeatures { get; }
		HoleFeatures HoleFeatures { get; }
	}

	public enum PartFeatureExtentDirectionEnum
	{
		kPositiveExtentDirection = 1,
		kNegativeExtentDirection,
		kSymmetricExtentDirection
	}

	public enum PartFeatureOperationEnum
	{
		kJoinOperation = 1,
		kCutOperation,
		kIntersectOperation
	}

	public interface ExtrudeFeatures : IEnumerable
	{
		ExtrudeFeature AddByDistanceExtent(Profile Profile, object Distance, PartFeatureExtentDirectionEnum ExtentDirection, PartFeatureOperationEnum Operation, object TaperAngle = null);
	}

	public interface HoleFeatures : IEnumerable
	{
		HoleFeature AddDrilledByDistanceExtent(object PlacementDefinition, object HoleDiameter, object Distance, PartFeatureExtentDirectionEnum ExtentDirection, bool FlatBottom = false, object BottomTipAngle = null);
		SketchHolePlacementDefinition CreateSketchPlacementDefinition(ObjectCollection HoleCenterPoints);
	}

	public interface HoleFeature : PartFeature { }
	public interface SketchHolePlacementDefinition { }
	public interface Profile { }

	public interface Profiles : IEnumerable
	{
		Profile AddForSolid(bool Combine = true, object Curves = null, object Reserved = null);
	}

	public interface PartFeature
	{
		string Name { get; }
		ComponentDefinition Parent { get; }
		IEnumerable Participants { get; }
	}

	public interface ExtrudeFeature : PartFeature
	{
		void Delete(bool RetainConsumedSketches, bool RetainDependentFeaturesAndSketches, bool RetainDependentWorkFeatures);
	}

	public interface NonParametricBaseFeatures
	{
		NonParametricBaseFeature Add(object BaseSolid);
	}

	public interface NonParametricBaseFeature : PartFeature
	{
		void Delete(bool RetainConsumedSketches, bool RetainDependentFeaturesAndSketches, bool RetainDependentWorkFeatures);
	}

	public interface PlanarSketches : IEnumerable { }

	public interface PlanarSketch
	{
		string Name { get; }
		Profiles Profiles { get; }
		IEnumerable SketchPoints { get; }
		void Delete();
	}

	public interface SheetMetalComponentDefinition : PartComponentDefinition
	{
		FlatPattern FlatPattern { get; }
		bool HasFlatPattern { get; }
		SheetMetalStyles SheetMetalStyles { get; }
	}

	public interface SheetMetalStyles : IEnumerable { }

	public interface SheetMetalStyle
	{
		string Name { get; }
	}

	public interface FlatPattern
	{
		PlanarSketches Sketches { get; }
		WorkAxes WorkAxes { get; }
		WorkPlanes WorkPlanes { get; }
		WorkPoints WorkPoints { get; }
	}

	public interface DrawingStylesManager
	{
		IEnumerable CentermarkStyles { get; }
		IEnumerable DimensionStyles { get; }
		IEnumerable Layers { get; }
		IEnumerable TextStyles { get; }
	}

	public interface Layer
	{
		string Name { get; }
	}

	public interface DrawingStyle
	{
		string Name { get; }
	}

	public interface CentermarkStyle : DrawingStyle { }
	public interface DimensionStyle : DrawingStyle { }
	public interface TextStyle : DrawingStyle { }

	public interface DrawingBOMs : IEnumerable { }

	public interface DrawingBOM
	{
		DrawingBOMRows DrawingBOMRows { get; }
	}

	public interface DrawingBOMRows : IEnumerable { }

	public interface DrawingBOMRow
	{
		BOMRow BOMRow { get; }
	}

	public interface BOMRow
	{
		ComponentDefinitions ComponentDefinitions { get; }
	}

	public interface Sheets : IEnumerable
	{
		int Count { get; }
		Sheet this[int Index] { get; }
	}

	public interface Sheet
	{
		AttributeSets AttributeSets { get; }
		DrawingDimensions DrawingDimensions { get; }
		DrawingViews DrawingViews { get; }
		string Name { get; }
		object Parent { get; }
		void Delete(bool RetainSketchesAndDimensions);
	}

	public interface DrawingViews : IEnumerable
	{
		int Count { get; }
		DrawingView this[int Index] { get; }
		DrawingView AddBaseView(object Model, Point2d Position, double Scale, ViewOrientationTypeEnum ViewOrientation, DrawingViewStyleEnum ViewStyle, string ModelViewName = "", object ArbitraryCamera = null, NameValueMap AdditionalOptions = null);
	}

	public enum ViewOrientationTypeEnum
	{
		kFrontViewOrientation = 1
	}

	public enum DrawingViewStyleEnum
	{
		kHiddenLineDrawingViewStyle = 1
	}

	public interface DrawingView
	{
		Point2d Center { get; }
		double Height { get; }
		string Name { get; }
		Sheet Parent { get; }
		DrawingView ParentView { get; }
		DrawingSketches Sketches { get; }
		double Width { get; }
		void Delete();
		Point2d ModelToDrawingViewSpace(Point ModelPoint);
		void SetVisibility(object Object, bool Visibility);
	}

	public interface SectionDrawingView : DrawingView
	{
		DrawingSketch SectionLineSketch { get; }
	}

	public enum CurveTypeEnum
	{
		kEllipseFullCurve = 1,
		kEllipticalArcCurve
	}

	public interface DrawingCurve
	{
		CurveTypeEnum CurveType { get; }
		/// <summary>The entity of the model that the curve shows.</summary>
		object ModelGeometry { get; }
		DrawingView Parent { get; }
	}

	public enum IntentTypeEnum
	{
		kPointEnumIntent = 1
	}

	public interface GeometryIntent
	{
		object Geometry { get; }
		IntentTypeEnum IntentType { get; }
		Point2d PointOnSheet { get; }
	}

	public interface DrawingDimensions
	{
		GeneralDimensions GeneralDimensions { get; }
	}

	public interface GeneralDimensions : IEnumerable
	{
		int Count { get; }
		GeneralDimension this[int Index] { get; }
		GeneralDimensionsEnumerator Retrieve(object ViewOrSketch, object Objects);
	}

	public interface GeneralDimensionsEnumerator : IEnumerable
	{
		GeneralDimension this[int Index] { get; }
	}

	public enum HorizontalTextAlignmentEnum { }
	public enum VerticalTextAlignmentEnum { }
	public enum TextLineSpacingTypeEnum { }

	public interface DimensionText
	{
		string FormattedText { get; }
		HorizontalTextAlignmentEnum HorizontalJustification { get; }
		double LineSpacing { get; }
		TextLineSpacingTypeEnum LineSpacingType { get; }
		Point2d Origin { get; }
		string Text { get; }
		VerticalTextAlignmentEnum VerticalJustification { get; }
	}

	public interface GeneralDimension
	{
		Layer Layer { get; }
		DrawingStyle Style { get; }
		DimensionText Text { get; }
	}

	public enum DimensionTypeEnum
	{
		kAlignedDimensionType = 1,
		kArcLengthDimensionType,
		kDiametricDimensionType,
		kHorizontalDimensionType,
		kSymmetricDimensionType,
		kVerticalDimensionType
	}

	public interface LinearGeneralDimension : GeneralDimension
	{
		DimensionTypeEnum DimensionType { get; }
		GeometryIntent IntentOne { get; }
		GeometryIntent IntentTwo { get; }
	}

	public interface AngularGeneralDimension : GeneralDimension
	{
		GeometryIntent IntentOne { get; }
		GeometryIntent IntentThree { get; }
		GeometryIntent IntentTwo { get; }
		bool OppositeAngle { get; }
		bool UseQuadrant { get; }
	}

	public interface RadiusGeneralDimension : GeneralDimension
	{
		GeometryIntent Intent { get; }
		bool LeaderFromCenter { get; }
	}

	public interface DiameterGeneralDimension : RadiusGeneralDimension
	{
		bool SingleDimensionLine { get; }
	}

	public enum CentermarkTypeEnum
	{
		kAssociatedEntityCntrmrkType = 1,
		kAttachDrawingToModelCentermark,
		kAttachDrawingToPartCentermark,
		kWorkFeatureCntrmrkType
	}

	public interface Centermarks : IEnumerable
	{
		int Count { get; }
		Centermark this[int Index] { get; }
	}

	public interface Centermark
	{
		object AttachedEntity { get; }
		CentermarkTypeEnum CentermarkType { get; }
		bool ExtensionLinesVisible { get; }
		Layer Layer { get; }
		object ModelWorkFeature { get; }
		Sheet Parent { get; }
		Point2d Position { get; }
		DrawingStyle Style { get; }
		bool Visible { get; }
	}

	public enum CenterlineTypeEnum
	{
		kBisectorCenterline = 1,
		kCenteredFromWorkFeatureCenterline,
		kFitPointCenterline
	}

	public interface Centerlines : IEnumerable
	{
		int Count { get; }
		Centerline this[int Index] { get; }
	}

	public interface Centerline
	{
		CenterlineTypeEnum CenterlineType { get; }
		Point2d EndPoint { get; }
		ObjectsEnumerator FitPoints { get; }
		Layer Layer { get; }
		object ModelWorkFeature { get; }
		Sheet Parent { get; }
		Point2d StartPoint { get; }
		DrawingStyle Style { get; }
		bool Visible { get; }
		void GetBisectorEntities(out GeometryIntent EntityOne, out GeometryIntent EntityTwo);
	}

	public interface Leader
	{
		IEnumerable AllNodes { get; }
	}

	public interface LeaderNode
	{
		IEnumerable ChildNodes { get; }
		Point2d Position { get; }
		void AddLeader(object Points);
	}

	public interface LeaderNotes : IEnumerable
	{
		int Count { get; }
		LeaderNote this[int Index] { get; }
	}

	public interface LeaderNote
	{
		string Text { get; }
	}

	public interface GeneralNotes : IEnumerable
	{
		int Count { get; }
		GeneralNote this[int Index] { get; }
	}

	public interface GeneralNote
	{
		string Text { get; }
	}

	public interface Balloons : IEnumerable
	{
		int Count { get; }
		Balloon this[int Index] { get; }
	}

	public interface Balloon
	{
		BalloonValueSets BalloonValueSets { get; }
		Sheet Parent { get; }
	}

	public interface BalloonValueSets : IEnumerable
	{
		BalloonValueSet this[int Index] { get; }
		BalloonValueSet Add(object Component);
	}

	public interface BalloonValueSet
	{
		string OverrideValue { get; set; }
		string Value { get; }
	}

	public interface SketchedSymbols : IEnumerable
	{
		int Count { get; }
		SketchedSymbol this[int Index] { get; }
	}

	public interface SketchedSymbol
	{
		string Name { get; }
	}

	public interface CustomTables : IEnumerable
	{
		int Count { get; }
		CustomTable this[int Index] { get; }
	}

	public interface CustomTable
	{
		Columns Columns { get; }
	}

	public interface Columns
	{
		Column this[int Index] { get; }
	}

	public interface Column
	{
		string Title { get; }
	}

	public interface PartsLists : IEnumerable
	{
		int Count { get; }
		PartsList this[int Index] { get; }
	}

	public interface PartsList
	{
		string Title { get; }
	}

	public interface BreakOperations : IEnumerable
	{
		int Count { get; }
		BreakOperation this[int Index] { get; }
	}

	public interface BreakOperation { }

	public interface Sketch
	{
		object Parent { get; }
		SketchArcs SketchArcs { get; }
		SketchCircles SketchCircles { get; }
		SketchLines SketchLines { get; }
		TextBoxes TextBoxes { get; }
	}

	public interface DrawingSketch : Sketch
	{
		string Name { get; }
		void Delete();
		void Edit();
		void ExitEdit();
	}

	public interface DrawingSketches : IEnumerable
	{
		int Count { get; }
		DrawingSketch this[int Index] { get; }
	}

	public interface SketchArcs : IEnumerable
	{
		int Count { get; }
		SketchArc this[int Index] { get; }
	}

	public interface SketchArc
	{
		double Radius { get; }
	}

	public interface SketchCircles : IEnumerable
	{
		int Count { get; }
		SketchCircle this[int Index] { get; }
	}

	public interface SketchCircle
	{
		double Radius { get; }
	}

	public interface SketchLines : IEnumerable
	{
		int Count { get; }
		SketchLine this[int Index] { get; }
	}

	public interface SketchLine
	{
		LineSegment2d Geometry { get; }
	}

	public interface LineSegment2d
	{
		Point2d EndPoint { get; }
		Point2d StartPoint { get; }
	}

	public interface TextBoxes : IEnumerable
	{
		int Count { get; }
		TextBox this[int Index] { get; }
	}

	public interface TextBox
	{
		string Text { get; }
	}
}
