namespace Autodesk.Intent.InventorUtils
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using Inventor;

    /// <summary>
    /// Static utility class that exposes core functionality to the plugin infrastructure.
    /// </summary>
    public static class InventorObjectUtil
    {
        private const BindingFlags kGetInstanceProperty = BindingFlags.Instance | BindingFlags.GetProperty;
        private const BindingFlags kSetInstanceProperty = BindingFlags.Instance | BindingFlags.SetProperty;

        /// <summary>
        /// A shared format with three decimal digits, built once by the static constructor.
        /// </summary>
        private static NumberFormatInfo NFI;

        static InventorObjectUtil()
        {
            NFI = new NumberFormatInfo();
            NFI.NumberDecimalDigits = 3;
        }

        /// <summary>
        /// Gets the type of the Inventor object.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns></returns>
        public static ObjectTypeEnum GetObjectType(Object obj)
        {
            // GetPropertyValue returns null when there is no Type property; unboxing that null to
            // the enum then throws a NullReferenceException.
            return (ObjectTypeEnum)(InventorObjectUtil.GetPropertyValue(obj, "Type"));
        }

        /// <summary>
        /// Calls the method.
        /// </summary>
        /// <param name="obj">The Inventor object.</param>
        /// <param name="methodName">Name of the method.</param>
        /// <param name="args">The argumes to the call.</param>
        /// <returns>The object result of the call.</returns>
        /// <exception cref="System.ArgumentNullException">obj</exception>
        [DebuggerStepThrough]
        public static object CallMethod(object obj, string methodName, object[] args)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            // Any failure in the call, including a missing member, gives null, so a null result
            // can mean a failed call as well as a real null return.
            try
            {
                return obj.GetType().InvokeMember(methodName, BindingFlags.InvokeMethod, null, obj, args);
            }
            catch (Exception)
            {
                //there are various circumstances here; often transient properties; but also stuff that doesn't exist
                return null;
            }
        }

        /// <summary>
        /// Gets the property value.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>The object result of the get.</returns>
        /// <exception cref="System.ArgumentNullException">obj</exception>
        [DebuggerStepThrough]
        public static object GetPropertyValue(object obj, string propertyName)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            // A missing or failing property reads as null, so callers cannot tell it apart from a
            // property whose value is null.
            try
            {
                return obj.GetType().InvokeMember(propertyName, BindingFlags.GetProperty, null, obj, null);
            }
            catch (Exception)
            {
                //there are various circumstances here; often transient properties; but also stuff that doesn't exist
                return null;
            }
        }

        /// <summary>
        /// Sets the property value.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="System.ArgumentNullException">obj</exception>
        /// <exception cref="System.Exception"></exception>
        [DebuggerStepThrough]
        public static void SetPropertyValue(object obj, string propertyName, object value)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            // Unlike the getters, a failed set is not swallowed; the exception reaches the caller.
            try
            {
                object[] args = new object[1] { value };

                obj.GetType().InvokeMember(
                    propertyName,
                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.SetProperty, null,
                    obj, args);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Determines if the given property is present on an inventor object.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="propertyName">The property name</param>
        /// <returns>bool</returns>  
        /// <exception cref="System.ArgumentNullException">obj</exception>
        [DebuggerStepThrough]
        public static bool HasProperty(Object obj, string propertyName)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            var bRetVal = false;
            // The property counts as present only if reading it succeeds; a property that exists
            // but throws when read reports false.
            try
            {
                obj.GetType().InvokeMember(propertyName, BindingFlags.GetProperty, null, obj, null);
                bRetVal = true;
            }
            catch
            {
            }
            return bRetVal;
        }

        /// <summary>
        /// Invokes the method.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="methodName">Name of the method.</param>
        /// <param name="args">The arguments.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">obj</exception>
        [DebuggerStepThrough]
        public static object InvokeMethod(object obj, string methodName, params object[] args)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            try
            {
                object result = obj.GetType().InvokeMember(methodName,
                    BindingFlags.InvokeMethod, null, obj, args);

                return result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the attribute sets for the given Inventor object instance.
        /// </summary>
        /// <param name="objType">Type of the object.</param>
        /// <param name="selectedEnt">The selected object.</param>
        /// <returns></returns>
        public static AttributeSets GetInventorAttributeSets(ObjectTypeEnum objType, object selectedEnt)
        {
            // Only proxy and plain faces, edges and vertices are handled; any other type returns
            // null. For a proxy, the attributes come from its native object.
            AttributeSets attrSets = null;

            if (objType == ObjectTypeEnum.kFaceProxyObject)
            {
                // The type code is trusted; if selectedEnt is not the matching interface, the 'as'
                // cast gives null and the next line throws.
                var face = selectedEnt as FaceProxy;
                var nativeObj = face.NativeObject;
                attrSets = nativeObj.AttributeSets;
            }
            else if (objType == ObjectTypeEnum.kEdgeProxyObject)
            {
                var edge = selectedEnt as EdgeProxy;
                var nativeObj = edge.NativeObject;
                attrSets = nativeObj.AttributeSets;
            }
            else if (objType == ObjectTypeEnum.kVertexProxyObject)
            {
                var vertex = selectedEnt as VertexProxy;
                var nativeObj = vertex.NativeObject;
                attrSets = nativeObj.AttributeSets;
            }
            else if (objType == ObjectTypeEnum.kFaceObject)
            {
                var face = selectedEnt as Face;
                attrSets = face.AttributeSets;
            }
            else if (objType == ObjectTypeEnum.kEdgeObject)
            {
                Edge edge = selectedEnt as Edge;
                attrSets = edge.AttributeSets;
            }
            else if (objType == ObjectTypeEnum.kVertexObject)
            {
                var vertex = selectedEnt as Vertex;
                attrSets = vertex.AttributeSets;
            }
            return attrSets;
        }

        /// <summary>
        /// Adds a attribute to the InventorObject.
        /// </summary>
        /// <param name="inventorObj">The inventor obj.</param>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <param name="attributeValue">The attribute value.</param>
        /// <exception cref="System.ArgumentNullException">inventorObj</exception>
        public static void AddTransientAttribute(Object inventorObj, String attributeName, string attributeValue)
        {
            if (inventorObj == null)
                throw new ArgumentNullException("inventorObj");

            AttributeSets attributeSets;
            // An object with no readable AttributeSets is left unchanged without any error.
            try
            {
                attributeSets = (AttributeSets)inventorObj.GetType().InvokeMember("AttributeSets",
                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty, null,
                    inventorObj, null);
            }
            catch (Exception)
            {
                return;
            }

            AttributeSet pAttributeSet = null;
            // All transient values share one set named "IntentTransient", which is created on
            // first use; a second call with the same name overwrites the value.
            if (attributeSets.get_NameIsUsed("IntentTransient"))
            {
                pAttributeSet = attributeSets.get_Item("IntentTransient");
            }
            else
            {
                pAttributeSet = attributeSets.AddTransient("IntentTransient", false);
            }

            Inventor.Attribute pAttribute2;
            if (pAttributeSet != null)
            {
                if (pAttributeSet.get_NameIsUsed(attributeName))
                {
                    pAttribute2 = pAttributeSet.get_Item(attributeName);
                    pAttribute2.Value = attributeValue;
                }
                else
                {
                    pAttribute2 = pAttributeSet.Add(attributeName, ValueTypeEnum.kStringType, attributeValue);
                }
            }
        }

        /// <summary>
        /// Gets the transient attribute, if any, associated for the object.
        /// </summary>
        /// <param name="inventorObj">The inventor obj.</param>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">inventorObj</exception>
        public static string GetTransientAttribute(Object inventorObj, String attributeName)
        {
            if (inventorObj == null)
                throw new ArgumentNullException("inventorObj");

            AttributeSets attributeSets;
            try
            {
                attributeSets = (AttributeSets)inventorObj.GetType().InvokeMember("AttributeSets",
                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty, null,
                    inventorObj, null);
            }
            catch (Exception)
            {
                return null;
            }

            AttributeSet pAttributeSet = null;
            // If the shared transient set was never created, nothing was stored, so the result is
            // null.
            if (attributeSets.get_NameIsUsed("IntentTransient"))
            {
                pAttributeSet = attributeSets.get_Item("IntentTransient");
            }
            else
            {
                return null;
            }

            Inventor.Attribute pAttribute2;
            if (pAttributeSet != null)
            {
                if (pAttributeSet.get_NameIsUsed(attributeName))
                {
                    pAttribute2 = pAttributeSet.get_Item(attributeName);
                    // A value that is not a string comes back as null.
                    return pAttribute2.Value as string;
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// Determines if the input Inventor creation is a proxy object.
        /// </summary>
        /// <param name="inventorObject">The inventor object.</param>
        /// <returns>bool</returns>
        public static bool IsInventorProxy(object inventorObject)
        {
            // Proxy objects are recognized by the IRxGeometryProxy interface, not by the object
            // type code.
            return (inventorObject is IRxGeometryProxy);
        }

        /// <summary>
        /// Gets the reference key.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="keyContext">The key context.</param>
        /// <returns>bytes</returns>
        private static byte[] GetRefKey(Object obj, int keyContext)
        {
            var key = new byte[0];
            try
            {
                // GetReferenceKey fills its first argument by reference. The ParameterModifier
                // marks slot 0 as by-ref, so the filled array comes back through args[0].
                object[] args = new object[2];
                args[0] = key;
                args[1] = keyContext;
                var modifier = new ParameterModifier[1];
                modifier[0] = new ParameterModifier(2);
                modifier[0][0] = true;
                modifier[0][1] = false;
                obj.GetType().InvokeMember("GetReferenceKey",
                    BindingFlags.InvokeMethod, null, obj, args, modifier, CultureInfo.InvariantCulture, null);

                key = (byte[])(args[0]);
            }
            catch (Exception)
            {
                // A failure gives null, and that null then passes into BindKeyToObject below.
                return null;
            }
            return key;
        }

        /// <summary>
        /// Given an inventor object that belongs to the given reference document, and the other source document,
        /// this utility returns the inventor objec that is equivalent in the target document as determined by the reference key manager.
        /// </summary>
        /// <param name="refObject">The ref object.</param>
        /// <param name="refDoc">The ref doc.</param>
        /// <param name="otherDoc">The other doc.</param>
        /// <returns>object</returns>
        public static object FindRelatedObjectInDocument(object refObject, Document refDoc, Document otherDoc)
        {
            var refKeyManager = refDoc.ReferenceKeyManager;
            var otherKeyManager = otherDoc.ReferenceKeyManager;

            var refKeyContext = refKeyManager.CreateKeyContext();
            byte[] refKey = GetRefKey(refObject, refKeyContext);

            int newKeyContext;
            // A key context is only valid in the manager that created it. Between two documents it
            // is saved to bytes and loaded into the other manager.
            if (refDoc.Equals(otherDoc))
                newKeyContext = refKeyContext;
            else
            {
                var bytes = new byte[0];
                refKeyManager.SaveContextToArray(refKeyContext, ref bytes);
                newKeyContext = otherKeyManager.LoadContextFromArray(ref bytes);
            }

            object relatedObject = null;
            try
            {
                Object otherDocSelectedObj;
                relatedObject = otherKeyManager.BindKeyToObject(ref refKey, newKeyContext, out otherDocSelectedObj);

                // A key can bind to several objects; in that case the first one is taken, and
                // Inventor collections start at index 1.
                var collection = relatedObject as ObjectCollection;
                if (collection != null && collection.Count > 0)
                    relatedObject = collection[1];
            }
            catch (Exception)
            {
                return null;
            }
            return relatedObject;
        }

        /// <summary>
        /// This simple dynamic utilty marks an Inventor object as an Intent component
        /// for the pupose of filtering later selections
        /// </summary>
        /// <param name="component">The Inventor object.</param>
        /// <exception cref="System.ArgumentNullException">component</exception>
        public static void MarkAsIntentComponent(Object component)
        {
            if (component == null)
                throw new ArgumentNullException("component");

            AttributeSets attribSets;
            try
            {
                attribSets = (AttributeSets)component.GetType().InvokeMember("AttributeSets",
                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty, null,
                    component, null, CultureInfo.CurrentCulture);
            }
            catch
            {
                return;
            }

            MarkAsIntentComponent(attribSets);
        }

        const string IntentAttrSetName = "Intent";
        const string IntentCreatedAttributeName = "IntentCreated";

        /// <summary>
        /// Update the given attribute set with Intent specific attributes
        /// </summary>
        /// <param name="attrSets">The attr sets.</param>
        public static void MarkAsIntentComponent(AttributeSets attrSets)
        {
            AttributeSet attribSet;
            if (attrSets.get_NameIsUsed(IntentAttrSetName))
                attribSet = attrSets.get_Item(IntentAttrSetName);
            else
                attribSet = attrSets.Add(IntentAttrSetName, false);

            // The flag is stored as an integer, so true becomes 1.
            var boolVal = Convert.ToInt32(true);

            if (attribSet.get_NameIsUsed(IntentCreatedAttributeName))
            {
                var attr = attribSet.get_Item(IntentCreatedAttributeName);
                // This cast assumes the stored attribute is an integer; any other value type
                // throws here.
                var setVal = (int)attr.Value;
                // The attribute is written only when the stored value differs from 1.
                if (boolVal != setVal)
                    attr.Value = boolVal;
            }
            else
            {
                attribSet.Add(IntentCreatedAttributeName, ValueTypeEnum.kIntegerType, boolVal);
            }
        }

        /// <summary>
        /// Determines whether the given Inventor object is an intent component
        /// by inspecting its attrib set.
        /// </summary>
        /// <param name="component">The Inventor object.</param>
        /// <returns>bool</returns>
        public static bool IsIntentComponent(Object component)
        {
            if (component == null)
                return false;

            AttributeSets attrSets;
            try
            {
                attrSets = (AttributeSets)component.GetType().InvokeMember("AttributeSets",
                    BindingFlags.Public | BindingFlags.Instance | BindingFlags.GetProperty, null,
                    component, null, CultureInfo.CurrentCulture);
            }
            catch (Exception)
            {
                return false;
            }

            return IsIntentComponent(attrSets);
        }

        /// <summary>
        /// Determines whether the given Inventor object is an intent component
        /// by inspecting its attrib set.
        /// </summary>
        /// <param name="attrSets">The attr sets.</param>
        /// <returns>bool</returns>
        public static bool IsIntentComponent(AttributeSets attrSets)
        {
            // Any non-zero integer counts as marked, and a value of another type counts as not
            // marked.
            if (attrSets == null)
                return false;

            if (attrSets.get_NameIsUsed(IntentAttrSetName))
            {
                var attribSet = attrSets.get_Item(IntentAttrSetName);
                if (attribSet.get_NameIsUsed(IntentCreatedAttributeName))
                {
                    var attr = attribSet.get_Item(IntentCreatedAttributeName);
                    if (attr.ValueType == ValueTypeEnum.kIntegerType)
                    {
                        var val = (int)attr.Value;
                        return (val != 0);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Structure to hold selected entity info.
        /// </summary>
        public class SelectedEntity
        {
            public string EntityName { get; set; }

            public Part Part { get; set; }

            public string InferrenceType { get; set; }

            public bool IsIntentWorkFeature { get; set; }
        }

        /// <summary>
        /// Gets the entity information.
        /// </summary>
        /// <param name="selectedEnt">The selected ent.</param>
        /// <param name="addIfNotFound">if set to <c>true</c> [add if not found].</param>
        /// <returns></returns>
        public static SelectedEntity GetEntityInfo(object selectedEnt, bool addIfNotFound)
        {
            var retVal = new SelectedEntity();
            retVal.InferrenceType = "NoInference";
            retVal.IsIntentWorkFeature = false;

            // Only proxy faces, edges and vertices get an owning Part and an inference; a plain
            // face, edge or vertex keeps "NoInference", and its attributes are read directly.
            ObjectTypeEnum objType = (ObjectTypeEnum)(GetPropertyValue(selectedEnt, "Type"));
            // A work feature is named after its own Name property rather than an attribute, and
            // addIfNotFound has no effect on it.
            if (IsWorkFeature(objType))
            {
                var workFeatInfo = GetWorkFeatureInfo(objType,selectedEnt);
                if (workFeatInfo == null)
                    return null;

                retVal.EntityName = workFeatInfo.EntityName;
                retVal.Part = workFeatInfo.Part;
                retVal.IsIntentWorkFeature = workFeatInfo.IsIntentWorkFeature;
            }
            else
            {
                Face face = null;
                Edge edge = null;
                Vertex vertex = null;

                SurfaceBody parentPrim = null;
                if (objType == ObjectTypeEnum.kFaceProxyObject)
                {
                    // Curved and freeform faces infer a line, elliptical faces a point, and all
                    // other surfaces keep "NoInference".
                    parentPrim = ((Face)selectedEnt).Parent;

                    face = (Face)selectedEnt;
                    if ((face.SurfaceType == SurfaceTypeEnum.kCylinderSurface) ||
                        (face.SurfaceType == SurfaceTypeEnum.kConeSurface) ||
                        (face.SurfaceType == SurfaceTypeEnum.kSphereSurface) ||
                        (face.SurfaceType == SurfaceTypeEnum.kTorusSurface) ||
                        (face.SurfaceType == SurfaceTypeEnum.kBSplineSurface))
                    {
                        retVal.InferrenceType = "InferredLine";
                    }
                    else if ((face.SurfaceType == SurfaceTypeEnum.kEllipticalCylinderSurface) ||
                             (face.SurfaceType == SurfaceTypeEnum.kEllipticalConeSurface))
                    {
                        retVal.InferrenceType = "InferredPoint";
                    }
                }
                else if (objType == ObjectTypeEnum.kEdgeProxyObject)
                {
                    parentPrim = ((Edge)selectedEnt).Parent;
                    edge = (Edge)selectedEnt;
                    retVal.InferrenceType = "InferredPoint";
                }
                else if (objType == ObjectTypeEnum.kVertexProxyObject)
                {
                    parentPrim = ((Vertex)selectedEnt).Parent;
                    vertex = (Vertex)selectedEnt;
                    retVal.InferrenceType = "InferredPoint";
                }

                if (parentPrim != null)
                {
                    // The body's parent is cast straight to an occurrence, which holds for proxies
                    // inside an assembly.
                    ComponentOccurrence parentOcc = (ComponentOccurrence)parentPrim.Parent;
                    retVal.Part = GetPartFromOccurrence(parentOcc);
                    // With a body override, the proxy's geometry is not the source body, so the
                    // source entity is looked up and its type taken again before reading
                    // attributes.
                    if (parentOcc.HasBodyOverride)
                    {
                        if (face != null)
                        {
                            selectedEnt = face.GetSourceFace(true);
                            objType = GetObjectType(selectedEnt);
                        }
                        else if (edge != null)
                        {
                            selectedEnt = edge.GetSourceEdge(true);
                            objType = GetObjectType(selectedEnt);
                        }
                        else if (vertex != null)
                        {
                            selectedEnt = vertex.GetSourceVertex(true);
                            objType = GetObjectType(selectedEnt);
                        }
                    }
                }

                // An entity type not handled by GetInventorAttributeSets gives null here, and the
                // next line then throws.
                AttributeSets attrSets = GetInventorAttributeSets(objType, selectedEnt);

                AttributeSet attribSet = null;
                if (attrSets.get_NameIsUsed(IntentAttrSetName))
                {
                    attribSet = attrSets.get_Item(IntentAttrSetName);
                }
                else if (addIfNotFound)
                {
                    attribSet = attrSets.Add(IntentAttrSetName, false);
                }

                Inventor.Attribute pAttribute2 = null;
                if (attribSet != null)
                {
                    // A stored name is reused. Otherwise, and only when addIfNotFound is set, a
                    // new unique name is made and written, so later calls return the same name.
                    if (attribSet.get_NameIsUsed("Name"))
                    {
                        pAttribute2 = attribSet.get_Item("Name");
                        retVal.EntityName = pAttribute2.Value as string;
                    }
                    else  if (addIfNotFound)
                    {
                        string entName = GetUniqueEntityName(objType);
                        pAttribute2 = attribSet.Add("Name", ValueTypeEnum.kStringType, entName);
                        retVal.EntityName = pAttribute2.Value as string;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Gets the root part.
        /// </summary>
        /// <returns></returns>
        private static Part GetRootPart()
        {
            return IntentAPI.Instance.ActiveModel.Root;
        }

        /// <summary>
        /// Gets the part from occurrence.
        /// </summary>
        /// <param name="compOcc">The comp occ.</param>
        /// <returns></returns>
        private static Part GetPartFromOccurrence(ComponentOccurrence compOcc)
        {
            if (compOcc == null)
                return null;

            // A null result from this reflection read would make GetPartFromAttributeSet throw.
            AttributeSets attSets = (AttributeSets)GetPropertyValue(compOcc, "AttributeSets");
            return GetPartFromAttributeSet(attSets);
        }

        /// <summary>
        /// Gets the part from attribute set.
        /// </summary>
        /// <param name="attSets">The att sets.</param>
        /// <returns></returns>
        private static Part GetPartFromAttributeSet(AttributeSets attSets)
        {
            if (attSets.get_NameIsUsed(IntentAttrSetName))
            {
                var attrib = attSets.get_Item(IntentAttrSetName);
                if (attrib.get_NameIsUsed("IntentName"))
                {
                    var partName = (string)attrib.get_Item("IntentName").Value;
                    var refkey = new RefChain(partName);
                    // The stored IntentName is resolved as a reference chain against the active
                    // root; the cast assumes that chain names a Part.
                    return (Part)IntentAPI.Instance.ActiveRoot[refkey];
                }
            }
            return null;
        }

        /// <summary>
        /// Determines whether [is intent work feature] [the specified att sets].
        /// </summary>
        /// <param name="attrSets">The att sets.</param>
        /// <returns>
        ///   <c>true</c> if [is intent work feature] [the specified att sets]; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsIntentWorkFeature(AttributeSets attrSets)
        {
            // This uses the same rule as IsIntentComponent: an integer "IntentCreated" attribute
            // that is not zero.
            if (attrSets.get_NameIsUsed(IntentAttrSetName))
            {
                AttributeSet attribSet = attrSets.get_Item(IntentAttrSetName);
                if (attribSet.get_NameIsUsed(IntentCreatedAttributeName))
                {
                    var attr = attribSet.get_Item(IntentCreatedAttributeName);
                    if (attr.ValueType == ValueTypeEnum.kIntegerType)
                    {
                        var val = (int)attr.Value;
                        return (val != 0);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Determines whether [is work feature] [the specified obj type].
        /// </summary>
        /// <param name="objType">Type of the obj.</param>
        /// <returns>
        ///   <c>true</c> if [is work feature] [the specified obj type]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsWorkFeature(ObjectTypeEnum objType)
        {
            switch (objType)
            {
                case ObjectTypeEnum.kWorkPlaneObject:
                case ObjectTypeEnum.kWorkPlaneProxyObject:
                case ObjectTypeEnum.kWorkAxisObject:
                case ObjectTypeEnum.kWorkAxisProxyObject:
                case ObjectTypeEnum.kWorkPointObject:
                case ObjectTypeEnum.kWorkPointProxyObject:
                    return true;
                default:

                    return false;
            }
        }

        /// <summary>
        /// Determines whether [is work feature] [the specified obj].
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns>
        ///   <c>true</c> if [is work feature] [the specified obj]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsWorkFeature(object obj)
        {
            // This throws if obj has no Type property, because a null value cannot be unboxed to
            // the enum.
            var objType = (ObjectTypeEnum)(GetPropertyValue(obj, "Type"));
            return IsWorkFeature(objType);
        }

        /// <summary>
        /// Gets the name of the unique entity.
        /// </summary>
        /// <param name="objType">Type of the obj.</param>
        /// <returns></returns>
        internal static string GetUniqueEntityName(ObjectTypeEnum objType)
        {
            // Any type other than a face, edge or vertex returns null.
            string uniqueName = null;
            if (objType == ObjectTypeEnum.kFaceProxyObject || objType == ObjectTypeEnum.kFaceObject)
            {
                uniqueName = IntentAPI.Instance.Utilities.UniqueName("Face");
            }
            else if (objType == ObjectTypeEnum.kEdgeProxyObject || objType == ObjectTypeEnum.kEdgeObject)
            {
                uniqueName = IntentAPI.Instance.Utilities.UniqueName("Edge");
            }
            else if (objType == ObjectTypeEnum.kVertexProxyObject || objType == ObjectTypeEnum.kVertexObject)
            {
                uniqueName = IntentAPI.Instance.Utilities.UniqueName("Vertex");
            }
            return uniqueName;
        }

        /// <summary>
        /// Workfeature Info
        /// </summary>
        private class WorkFeatureInfo
        {
            public string EntityName { get; set; }

            public Part Part { get; set; }

            public bool IsIntentWorkFeature { get; set; }

            public WorkFeatureInfo(Part part, string entityName, bool isIntentWorkFeature)
            {
                Part = part;
                EntityName = entityName;
                IsIntentWorkFeature = isIntentWorkFeature;
            }
        }

        /// <summary>
        /// Gets the work feature info.
        /// </summary>
        /// <param name="objType">Type of the obj.</param>
        /// <param name="selectedEnt">The selected ent.</param>
        /// <returns></returns>
        private static WorkFeatureInfo GetWorkFeatureInfo(ObjectTypeEnum objType, object selectedEnt)
        {
            // A proxy work feature belongs to the Part of its containing occurrence; a plain one
            // belongs to the root Part of the active model.
            if (objType == ObjectTypeEnum.kWorkPointProxyObject)
            {
                var wpProxy = selectedEnt as WorkPointProxy;
                var irefWP = wpProxy.NativeObject;
                return new WorkFeatureInfo(GetPartFromOccurrence(wpProxy.ContainingOccurrence),
                    irefWP.Name, IsIntentWorkFeature(irefWP.AttributeSets));
            }
            else if (objType == ObjectTypeEnum.kWorkPointObject)
            {
                var irefWP = selectedEnt as WorkPoint;
                return new WorkFeatureInfo(GetRootPart(),
                    irefWP.Name, IsIntentWorkFeature(irefWP.AttributeSets));
            }
            else if (objType == ObjectTypeEnum.kWorkAxisProxyObject)
            {
                var waxisProxy = selectedEnt as WorkAxisProxy;
                var irefWaxis = waxisProxy.NativeObject;
                return new WorkFeatureInfo(GetPartFromOccurrence(waxisProxy.ContainingOccurrence),
                    irefWaxis.Name, IsIntentWorkFeature(irefWaxis.AttributeSets));
            }
            else if (objType == ObjectTypeEnum.kWorkAxisObject)
            {
                var irefWa = selectedEnt as WorkAxis;
                return new WorkFeatureInfo(GetRootPart(),
                    irefWa.Name, IsIntentWorkFeature(irefWa.AttributeSets));
            }
            else if (objType == ObjectTypeEnum.kWorkPlaneProxyObject)
            {
                var wpProxy = selectedEnt as WorkPlaneProxy;
                var irefWP = wpProxy.NativeObject;
                return new WorkFeatureInfo(GetPartFromOccurrence(wpProxy.ContainingOccurrence),
                    irefWP.Name, IsIntentWorkFeature(irefWP.AttributeSets));
            }
            else if (objType == ObjectTypeEnum.kWorkPlaneObject)
            {
                var irefWP = selectedEnt as WorkPlane;
                return new WorkFeatureInfo(GetRootPart(),
                    irefWP.Name, IsIntentWorkFeature(irefWP.AttributeSets));
            }
            return null;
        }
    }
}
