/*
 * Turns a part's build inputs into a single XML text block with no declaration. The block covers
 * the Inventor major version, units factor, input file name, timestamp, material, parameters,
 * feature states, skeleton inputs, custom properties, feature inputs and sheet metal info. An
 * integer options value can switch off four of the attributes, replacing each value with the
 * literal "ignored", so those inputs stop changing the text. Element and attribute names come from
 * the Globals constants, and the text is collected in a StringBuilder that is complete only after
 * the writer is closed.
 */
using System;
using System.IO;
using Autodesk.Intent;
using Autodesk.Intent.InventorUtils;
using System.Xml;
using System.Text;

namespace Intent.Inventor.ivhostlib
{
	using Value = Autodesk.Intent.Value;
    internal static class PartSignatureHash
    {
        
        //******************************************************************************************
        // This function creates the text of the XML document to hash.
        //******************************************************************************************
        internal static string GetXml(long inventorMajor,
                                    double unitsConversionFactor,
                                    string factoryFileName,
                                    DateTime factoryDateTime,
                                    string material, 
                                    PartParametersCollection paramValues,
                                    FeatureSuppressionStatesDictionary featureStates,
                                    SkeletonPartInputsDictionary skeletonInputs,
                                    CachedCustomPropertiesCollection customProperties,
                                    Value featureInputs,
                                    Value sheetMetalInfo,
                                    Value signatureOptions)
        {

            //***********************************************************************
            // Convert the options to local bools.
            //***********************************************************************
            bool ignoreInventorMajor = false;
            // Each flag is tied to one bit of the options mask, and all four default to false.
            bool ignoreInputs = false;
            bool ignoreUnits = false;
            bool ignoreDateTIme = false;
            // The options are applied only when they hold an integer; any other data type leaves
            // every attribute written with its real value. For example, options = 10 (8 | 2) sets
            // ignoreInputs and ignoreDateTIme and leaves the other two flags false.
            if (signatureOptions.DataType == DataType.Integer)
            {
                int options = (int)signatureOptions;
                if ((options & 1) != 0) ignoreInventorMajor = true;
                if ((options & 2) != 0) ignoreInputs = true;
                if ((options & 4) != 0) ignoreUnits = true;
                if ((options & 8) != 0) ignoreDateTIme = true;
            }

            
            //***********************************************************************
            // Create a string builder and an XML writer with options.
            //***********************************************************************
            StringBuilder sb = new StringBuilder();
            // Without the declaration, the output begins directly with the Part start tag.
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.OmitXmlDeclaration = true;
            // The writer buffers into sb, so the builder's contents are incomplete until Close
            // runs.
            XmlWriter xw = XmlWriter.Create(sb, settings);

            //***********************************************************************
            // Open the "Part" element.
            //***********************************************************************
            xw.WriteStartElement(Globals.FIM_Part);

            //***********************************************************************
            // Write the attributes.
            //***********************************************************************
            if (ignoreInventorMajor)
                xw.WriteAttributeString(Globals.FIM_InventorMajorAttr, "ignored");
            else
                xw.WriteAttributeString(Globals.FIM_InventorMajorAttr, XmlConvert.ToString(inventorMajor));

            // Bit 2 affects only this file-name attribute; the feature inputs written later do not
            // depend on it.
            if (ignoreInputs)
                xw.WriteAttributeString(Globals.FIM_InputFileNameAttr, "ignored");
            else
                xw.WriteAttributeString(Globals.FIM_InputFileNameAttr, factoryFileName);

            // XmlConvert formats the double without regard to the current culture, so the text
            // does not vary with locale.
            if (ignoreUnits)
                xw.WriteAttributeString(Globals.FIM_UnitsFactor, "ignored");
            else
                xw.WriteAttributeString(Globals.FIM_UnitsFactor, XmlConvert.ToString(unitsConversionFactor));

            // With the flag set, the attribute is still written but carries a fixed value, so
            // timestamp changes no longer alter the text.
            if (ignoreDateTIme)
                xw.WriteAttributeString(Globals.FIM_DateTimeAttr,"ignored");
            else
                xw.WriteAttributeString(Globals.FIM_DateTimeAttr, 
                                        XmlConvert.ToString(factoryDateTime, XmlDateTimeSerializationMode.Utc));
            
            // Material has no ignore flag and is always written with its real value.
            xw.WriteAttributeString(Globals.FIM_MaterialAttr, material);

            //***********************************************************************
            // Write the parameters.
            //***********************************************************************
            xw.WriteStartElement(Globals.FIM_ParametersElt);
            // Parameters are written in the collection's enumeration order, so the same values in
            // a different order give different text.
            foreach (PartParameter par in paramValues)
            {
                xw.WriteStartElement(Globals.FIM_ParameterElt);
                xw.WriteAttributeString(Globals.FIM_NameAttr, par.Name);
                // The value is written as its ToString text, and the writer escapes any
                // XML-special characters.
                xw.WriteValue(par.ParameterValue.ToString());
                xw.WriteEndElement();
            }
            xw.WriteEndElement(); // EndParameters

            //***********************************************************************
            // Write the feature states.
            //***********************************************************************
            xw.WriteStartElement(Globals.FIM_FeaturesElt);
            // Entries follow the dictionary's key enumeration order, and each value is looked up
            // by its key.
            foreach (string featName in featureStates.Keys)
            {
                xw.WriteStartElement(Globals.FIM_FeatureElt);
                xw.WriteAttributeString(Globals.FIM_NameAttr, featName);
                xw.WriteValue(featureStates[featName]);
                xw.WriteEndElement();
            }
            xw.WriteEndElement(); // Features

            //***********************************************************************
            // Write the skeleton inputs.
            //***********************************************************************
            xw.WriteStartElement(Globals.FIM_SkeletonsElt);
            // Same pattern as the features: one element per key, named by the key and holding that
            // key's value.
            foreach (string skelName in skeletonInputs.Keys)
            {
                xw.WriteStartElement(Globals.FIM_SkeletonElt);
                xw.WriteAttributeString(Globals.FIM_NameAttr, skelName);
                xw.WriteValue(skeletonInputs[skelName]);
                xw.WriteEndElement();
            }
            xw.WriteEndElement(); // Skeletons

            //***********************************************************************
            // Write the custom properties.
            //***********************************************************************
            xw.WriteStartElement(Globals.FIM_PropertiesElt);
            foreach (CustomProperty cp in customProperties)
            {
                xw.WriteStartElement(Globals.FIM_PropertyElt);
                xw.WriteAttributeString(Globals.FIM_NameAttr, cp.Name);
                // Like the parameters, each property value is written as its ToString text.
                xw.WriteValue(cp.Val.ToString());
                xw.WriteEndElement();
            }
            xw.WriteEndElement(); // Properties

            //***********************************************************************
            // Write the feature inputs. These are always written.
            //***********************************************************************
            xw.WriteStartElement(Globals.FIM_FeatureInputsElt);
            // ToFormula gives the value's text form, placed as the content of one child element.
            xw.WriteElementString(Globals.FIM_FeatureInputElt,featureInputs.ToFormula());
            xw.WriteEndElement();

            //***********************************************************************
            // Write the sheet metal inputs. These are always written.
            //***********************************************************************
            xw.WriteStartElement(Globals.FIM_SheetMetalInputsElt);
            // Sheet metal info is written as a single child element holding its formula text.
            xw.WriteElementString(Globals.FIM_SheetMetalInputElt, sheetMetalInfo.ToFormula());
            xw.WriteEndElement();

            
            //***********************************************************************
            // Finish the document.
            //***********************************************************************
            xw.WriteEndElement(); // EndPart
            // Closing flushes the buffered output into sb; calling sb.ToString before this could
            // return truncated text.
            xw.Close();

            // Returns only the Part element and its children, with no XML declaration in front.
            return sb.ToString();
        }
    }
}
