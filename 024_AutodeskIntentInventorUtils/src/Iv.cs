using System;
using System.Diagnostics;
using Inventor;

namespace Autodesk.Intent.InventorUtils
{
	public static class Iv
	{
		/// <summary>
		/// XTend's equivalent to the "Intent Properties" PropertySet.
		/// This property set should be used to store Intent's information.
		/// </summary>
		public const string STR_INTENT_PROPERTYSET_NAME = "Intent Properties";

		/// <summary>
		/// XTend's equivalent to the "{B7609B0C-BAE9-4440-BAF2-461DA97182E9}" GUID.
		/// This property set should be used to store Intent's information.
		/// </summary>
		public const string STR_INTENT_PROPERTYSET_INTERNALNAME = "{B7609B0C-BAE9-4440-BAF2-461DA97182E9}";

		/// <summary>
		/// Property ID used with Inventor.PropertySets; To denote name of the design.
		/// </summary>
		public const int INTENT_PROPERTYID_ADOPT_DESIGNNAME = 10;

		/// <summary>
		/// Used in the Intent PropertySet. This property stores name of the design last run on the an any Intent-enabled document.
		/// Displayable to users.
		/// </summary>
		public const string INTENT_PROPERTYNAME_RUNTIME_DESIGN = "RuntimeDesign";

		/// <summary>
		/// Used in the Intent PropertySet. Property ID corresponds to the INTENT_PROPERTYNAME_RUNTIME_DESIGN.
		/// </summary>
		public const int INTENT_PROPERTYID_RUNTIME_DESIGN = 20;

		/// <summary>
		/// Gets the Intent name associated with the specified Inventor object.
		/// </summary>
		/// <param name="pComponent">Inventor object</param>
		/// <param name="str">Returned name.</param>
		/// <returns>True if the name exists.</returns>
		public static bool getIntentName(object pComponent, out string str)
		{
			// The name lives in the "Intent" attribute set under the "IntentName" attribute.
			return getIntentAttribute(pComponent, "IntentName", out str);
		}

		/// <summary>
		/// Assigns a unique id to the specified Inventor object
		/// </summary>
		/// <param name="pComponent">Component to which the unique id must be assigned</param>
		/// <param name="name">Value of the unique id to be set</param>
		public static void setIntentName(object pComponent, string name)
		{
			setIntentAttribute(pComponent, "IntentName", name);
		}

		/// <summary>
		/// Gets the specified "Intent" AttributeSet's attribute on the Inventor object.
		/// </summary>
		/// <param name="pComponent">Inventor object to read attribute from</param>
		/// <param name="attrName">Name of the attribute to read</param>
		/// <param name="str">Output - attribute's value</param>
		/// <returns>True if attribute exists and has text type.</returns>
		public static bool getIntentAttribute(object pComponent, string attrName, out string str)
		{
			// The output stays empty whenever false is returned.
			str = string.Empty;
			// Objects without an AttributeSets property give null here, and the method returns
			// false.
			AttributeSets pSets = InventorObjectUtil.GetPropertyValue(pComponent, "AttributeSets") as AttributeSets;
			if (pSets == null) return false;
			try
			{
				string attSetName = "Intent";
				if (pSets.get_NameIsUsed(attSetName))
				{
					AttributeSet aSet = pSets.get_Item(attSetName);
					if (aSet.get_NameIsUsed(attrName))
					{
						Inventor.Attribute part_att = aSet.get_Item(attrName);
						// Attributes that are not text are treated as missing.
						if (part_att.ValueType == ValueTypeEnum.kStringType)
						{
							str = part_att.Value.ToString();
							return true;
						}
					}
				}
			}
			catch { }
			return false;
		}


		/// <summary>
		/// If the attribute set with name "Intent" exists, return this object,
		/// otherwise create a new attribute set object, named "Intent",
		/// and return it.
		/// </summary>
		/// <param name="pComponent">A pComponent may be used in the test. A NULL pointer to Component
		/// object is possible if no components to be read or written.</param>
		/// <returns></returns>
		public static AttributeSet CreateIntentAttset(object pComponent)
		{
			AttributeSets pSets = InventorObjectUtil.GetPropertyValue(pComponent, "AttributeSets") as AttributeSets;
			if (pSets == null) return null;
			AttributeSet aSet = null;
			try
			{
				string attSetName = "Intent";
				if (pSets.get_NameIsUsed(attSetName))
				{
					aSet = pSets.get_Item(attSetName);
				}
				else
				{
					// The set is created on first use, so this method has a side effect on the
					// component even when it is only used to read.
					aSet = pSets.Add(attSetName, false);
				}
			}
			catch { }
			return aSet;
		}
		
		/// <summary>
		/// Set/creates attribute with specified name, with specified value (of Inventor type string).
		/// </summary>
		/// <param name="pComponent">Inventor object on which the attribute has to be set/created.</param>
		/// <param name="attrName">Attribute name to be set/created.</param>
		/// <param name="str">Value of the attribute.</param>
		public static void setIntentAttribute(object pComponent, string attrName, string str)
		{
			AttributeSets pSets = InventorObjectUtil.GetPropertyValue(pComponent, "AttributeSets") as AttributeSets;
			if (pSets == null) return;
			try
			{
				string attSetName = "Intent";
				AttributeSet aSet;
				if (pSets.get_NameIsUsed(attSetName))
				{
					aSet = pSets.get_Item(attSetName);
				}
				else
				{
					aSet = pSets.Add(attSetName, false);
				}
				Inventor.Attribute part_att;
				// The value is written only when it changes, which avoids needless edits to the
				// document.
				if (aSet.get_NameIsUsed(attrName))
				{
					part_att = aSet.get_Item(attrName);
					string val = part_att.Value.ToString();
					if (val != str) part_att.Value = (object)str;
				}
				else
				{
					part_att = aSet.Add(attrName, ValueTypeEnum.kStringType, (object)str);
				}
			}
			catch
			{
				// Failures are only traced, so callers get no sign that the write did not happen.
				Trace.WriteLine(string.Format("Attempt to set/add attribute {0} failed.\n", attrName));
			}
		}

		/// <summary>
		/// Returns proxy object's "NativeObject" property.
		/// </summary>
		/// <param name="pObject"></param>
		/// <returns>Native Inventor object</returns>
		public static object getNativeObject(object pObject)
		{
			return InventorObjectUtil.GetPropertyValue(pObject , "NativeObject");
		}

		/// <summary>
		/// Marks specified object as an added-in's component.
		/// </summary>
		/// <param name="pComponent">Inventor Component to mark.</param>
		public static void setIsIntentComponent(object pComponent)
		{
			InventorObjectUtil.MarkAsIntentComponent(pComponent);
		}
		/// <summary>
		/// Returns value indicating whether specified object is an added-in's component.
		/// </summary>
		/// <param name="pComponent">Object to check.</param>
		/// <returns>True if object has been marked as an added-in's component (where the specific add-in is the current one).</returns>
		public static bool isIntentComponent(object pComponent)
		{
			return InventorObjectUtil.IsIntentComponent(pComponent);
		}

		/// <summary>
		/// Marks an Inventor document as being an Intent document, hence would be used with Intent models.
		/// </summary>
		/// <remarks>XTend/Inventor-specific: This procedure uses the xtend's document interests to set properties.
		/// Document interests are the Inventor's efficient and built-in method for storing custom properties with the document in the session.
		/// </remarks>
		/// <param name="pDoc">Document object to mark as Intent document.</param>
		/// <param name="design">Adopted design's name</param>
		public static void setIntentDesign(Document pDoc, string design)
		{
			// PropertySet items of type string
			PropertySet psSet = GetItem(pDoc.PropertySets, STR_INTENT_PROPERTYSET_INTERNALNAME);
			// The set is found by internal name; on failure GetItem returns null and the set is
			// created with both display and internal names.
			if (psSet == null)
			{
				psSet = pDoc.PropertySets.Add(STR_INTENT_PROPERTYSET_NAME, STR_INTENT_PROPERTYSET_INTERNALNAME);
			}
			Property design_prop = null;
			try
			{
				foreach (Property prop in psSet)
				{
					// The property is matched by ID, not by name, so a renamed property is still
					// found.
					if ( prop.PropId == INTENT_PROPERTYID_RUNTIME_DESIGN )
					{
						design_prop = prop;
						break;
					}
				}
			}
			catch { }
			if (design_prop == null)
			{
				design_prop = psSet.Add(design, INTENT_PROPERTYNAME_RUNTIME_DESIGN, INTENT_PROPERTYID_RUNTIME_DESIGN);
			}
			else
			{
				// An existing property is assumed to hold a string; any other value type makes
				// this cast throw.
				string val = (string)design_prop.Value;
				if (val != design)
					design_prop.Value = design;
			}

			// The document interest is set after the properties, so the document is also marked
			// for the add-in.
			SetIntentInterest(pDoc);
		}

		public static void SetIntentInterest(Document doc)
		{
			try
			{
				DocumentInterests interests = doc.DocumentInterests;
				DocumentInterest intentInterest = null;

				{
					// Client IDs are compared without regard to case, so a GUID stored in
					// different casing still matches.
					string stripped_id = InventorGlobals.g_strAddinGuid;
					foreach (DocumentInterest interest in interests)
					{
						string key = interest.ClientId;
						if (string.Compare(key, stripped_id, StringComparison.OrdinalIgnoreCase) == 0)
						{
                            intentInterest = interest;
                            break;
						}
					}

					if (intentInterest == null) {
						// Added only when none exists, so repeated calls never add duplicate
						// interests.
						intentInterest = interests.Add (InventorGlobals.g_strAddinGuid, "Intent", DocumentInterestTypeEnum.kInterested, InventorGlobals.g_iDataVersion);
					}
				}

				if (intentInterest != null)
				{
					string data = intentInterest.ClientData;
					// The client data is rewritten only when it differs from the current product
					// version.
					if (data != InventorGlobals.g_strProductVersion)
					{
						intentInterest.ClientData = InventorGlobals.g_strProductVersion;
					}
				}
			}
			catch { }
		}

		private static PropertySet GetItem ( PropertySets coll, string name)
		{
			try
			{
				// The indexer throws when no set has this name, so the exception is turned into
				// null.
				return coll [name];
			}
			catch
			{
				return null;
			}
		}
	}
}
