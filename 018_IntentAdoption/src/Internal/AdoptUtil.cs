using System;
using System.Collections;
using System.IO;

using Autodesk.Intent;
using Autodesk.Intent.InventorUtils;
using Autodesk.Intent.Utils;
using Inventor;

namespace Intent.Adoption.Internal
{
    /// <summary>
    /// The adoption's helpers: the code templates; the marks that adoption leaves in the "Intent"
    /// attribute set (DesignName and ParentDesign on an adopted document, IntentName on an adopted
    /// occurrence), read back; the names and parts of entities; and the host's units and
    /// enumerations as source text.
    /// </summary>
    public static class AdoptUtil
    {
        private static readonly ResourceUtil Templates = new ResourceUtil("Intent.Adoption.Adopter.Templates", typeof(AdoptUtil).Assembly);

        /// <summary>The fixed definitions of the origin work plane, axis and point.</summary>
        private static readonly int[] OriginDefinitionTypes = { 12041, 12551, 12806 };

        /// <summary>The parent design chosen for the components to adopt.</summary>
        public static string IntentParentDesign { get; set; }

        /// <summary>The folder of the project's library, where the adopted designs are written.</summary>
        public static DirectoryInfo ProjectLibraryPath { get; set; }

        /// <summary>A code template; its placeholders are filled with string.Format.</summary>
        public static string GetTemplate(string name)
        {
            return Templates.GetString(name);
        }

        /// <summary>An attribute of the entity's "Intent" attribute set, or null when it has none.</summary>
        public static string GetEntityAttribute(object entity, string attributeName)
        {
            string value;
            return Iv.getIntentAttribute(entity, attributeName, out value) ? value : null;
        }

        public static string GetIntentDesign(ComponentDefinition definition)
        {
            return GetEntityAttribute(definition.Document, "DesignName");
        }

        public static string GetIntentParentDesign(ComponentDefinition definition)
        {
            return GetEntityAttribute(definition.Document, "ParentDesign");
        }

        public static string GetIntentPart(ComponentDefinition definition)
        {
            return GetEntityAttribute(definition.Document, "IntentName");
        }

        /// <summary>
        /// A definition whose document carries a design is adopted; refFileName is then its file.
        /// </summary>
        public static bool IsAlreadyAdopted(ComponentDefinition definition, out string refFileName)
        {
            refFileName = null;
            if (GetIntentDesign(definition) == null)
                return false;
            refFileName = ((_Document)definition.Document).FullFileName;
            return true;
        }

        /// <summary>The part's reference chain that adoption stored on the occurrence, or null.</summary>
        public static string GetRCFromAttset(ComponentOccurrence occurrence)
        {
            return GetEntityAttribute(occurrence, "IntentName");
        }

        /// <summary>
        /// The part of an occurrence from the assembly's design: the name of each occurrence on its
        /// path, e.g. Frame_1.Bolt_2; with no occurrence the assembly itself, Me.
        /// </summary>
        public static RefChain GetPartPath(ComponentOccurrence occurrence)
        {
            if (occurrence == null)
                return IntentAPI.Instance.Utilities.MakeRefChain("Me");
            RefChain path = IntentAPI.Instance.Utilities.MakeRefChain(null);
            foreach (ComponentOccurrence each in (IEnumerable)occurrence.OccurrencePath ?? new object[] { occurrence })
                path.Append(IntentAPI.Instance.Utilities.CoerceName(each.Name));
            return path;
        }

        /// <summary>
        /// The name of an entity: a work feature's own name (isOrigin when it is one of the origin
        /// features), else the name that Intent keeps for it.
        /// </summary>
        public static string GetEntityName(object entity, out bool isOrigin)
        {
            isOrigin = false;
            if (!InventorObjectUtil.IsWorkFeature(entity))
                return GetSavedName(entity);
            object feature = Iv.getNativeObject(entity) ?? entity;
            object definition = InventorObjectUtil.GetPropertyValue(feature, "DefinitionType");
            isOrigin = definition is int && Array.IndexOf(OriginDefinitionTypes, (int)definition) >= 0;
            return (string)InventorObjectUtil.GetPropertyValue(feature, "Name");
        }

        /// <summary>The name that Intent keeps for an entity, given to it now if it has none.</summary>
        public static string GetSavedName(object entity)
        {
            return InventorObjectUtil.GetEntityInfo(entity, true).EntityName;
        }

        /// <summary>The part that holds an entity: the occurrence it lies in, or the assembly (Me).</summary>
        internal static RefChain GetEntityPart(object entity)
        {
            return GetPartPath(InventorObjectUtil.GetPropertyValue(entity, "ContainingOccurrence") as ComponentOccurrence);
        }

        /// <summary>
        /// The model entity that a drawing curve shows: the curve's type, the entity's name and
        /// part. No closest point is kept (null).
        /// </summary>
        public static void GetEntityInfo(DrawingCurve curve, out CurveTypeEnum curveType, out string className, out RefChain refChain, out string closestPoint)
        {
            curveType = curve.CurveType;
            GetEntityInfo(curve.Parent, curve.ModelGeometry, out className, out refChain);
            closestPoint = null;
        }

        public static void GetEntityInfo(GeometryIntent intent, out CurveTypeEnum curveType, out string className, out RefChain refChain, out string closestPoint)
        {
            GetEntityInfo(intent.Geometry as DrawingCurve, out curveType, out className, out refChain, out closestPoint);
        }

        /// <summary>
        /// A model entity seen in a drawing view: its name, and its part: the occurrence it lies
        /// in, or else the model of the view's part.
        /// </summary>
        public static void GetEntityInfo(DrawingView view, object entity, out string className, out RefChain refChain)
        {
            bool isOrigin;
            className = GetEntityName(entity, out isOrigin);
            ComponentOccurrence occurrence = InventorObjectUtil.GetPropertyValue(entity, "ContainingOccurrence") as ComponentOccurrence;
            if (occurrence != null)
            {
                refChain = GetPartPath(occurrence);
                return;
            }
            refChain = IntentAPI.Instance.Utilities.MakeRefChain(GetEntityAttribute(view, "IntentName"));
            refChain.Append("Model");
        }

        /// <summary>
        /// Where a geometry intent points: a point intent, or any intent on an elliptical curve,
        /// is written as its place in the view; other intents are the curve as a whole (null).
        /// </summary>
        public static string GetIntentString(DrawingView view, GeometryIntent intent, bool isElliptical)
        {
            if (!isElliptical && intent.IntentType != IntentTypeEnum.kPointEnumIntent)
                return null;
            return GetViewPointString(view, intent.PointOnSheet);
        }

        /// <summary>A point of the sheet as a point of the view: from the view's center, in the design's length units.</summary>
        internal static string GetViewPointString(DrawingView view, Point2d point)
        {
            return LanguageUtil.MakePointString(Adopter.Instance.ConvertLengthUnits(point.X - view.Center.X),
                Adopter.Instance.ConvertLengthUnits(point.Y - view.Center.Y), 0.0);
        }

        public static bool IsEllipticalCurve(CurveTypeEnum curveType)
        {
            return curveType == CurveTypeEnum.kEllipseFullCurve || curveType == CurveTypeEnum.kEllipticalArcCurve;
        }

        /// <summary>A suppressed occurrence is not adopted; the host tells by its Suppressed property.</summary>
        public static bool IsSuppressedOccurrence(ComponentOccurrence occurrence)
        {
            return occurrence != null && Equals(InventorObjectUtil.GetPropertyValue(occurrence, "Suppressed"), true);
        }

        public static string GetBOMStructureString(BOMStructureEnum structure)
        {
            return GetEnumName(structure);
        }

        /// <summary>A host enumeration's value as a name: its name without the leading k.</summary>
        internal static string GetEnumName(Enum value)
        {
            string name = value.ToString();
            return name.StartsWith("k") ? name.Substring(1) : name;
        }

        /// <summary>The length units of the adopted designs; units that they cannot have are centimetres.</summary>
        public static string GetIntentUnitsString(UnitsTypeEnum units)
        {
            switch (units)
            {
                case UnitsTypeEnum.kMillimeterLengthUnits:
                    return "mm";
                case UnitsTypeEnum.kMeterLengthUnits:
                    return "m";
                case UnitsTypeEnum.kInchLengthUnits:
                    return "in";
                case UnitsTypeEnum.kFootLengthUnits:
                    return "ft";
                default:
                    return "cm";
            }
        }

        /// <summary>The open document of the file, or null.</summary>
        public static Document FindInventorDocument(string fileName)
        {
            foreach (Document doc in Adopter.Instance.InventorApplication.Documents)
            {
                if (PathUtil.PathsAreEqual(doc.FullFileName, fileName))
                    return doc;
            }
            return null;
        }
    }
}
