using System;
using System.Collections.Generic;

using Autodesk.Intent;


namespace Intent.Adoption.Internal
{
    /// <summary>
    /// Adopt version of <c>IKParameters</c>, used to store name/value 
    /// pairs.
    /// </summary>
    [Serializable()]
    public class ParameterValueDictionary : System.Collections.Generic.Dictionary<string, string>
    {
        /// <summary>
        /// Constructs a new <c>ParameterValueDictionary</c>.
        /// </summary>
        public ParameterValueDictionary() : base(StringComparer.OrdinalIgnoreCase)
        {
        }


        /// <summary>
        /// Returns true if the dictionary contains the given name.
        /// </summary>
        /// <param name="name">
        /// Name to test for.
        /// </param>
        /// <returns>
        /// True if the name is in the dictionary.
        /// </returns>
        public bool Contains(string name)
        {
            // Matches names without regard to case, the same way every Add below detects
            // duplicates.
            return this.ContainsKey(name);
        }

        /// <summary>
        /// Adds an integer to the dictionary.
        /// </summary>
        /// <param name="name">
        /// Name of parameter.
        /// </param>
        /// <param name="value">
        /// Value of parameter. Will be converted to the correct string to 
        /// go into the IKS file.
        /// </param>
        public void Add(string name, int value)
        {
            // The key comparer is OrdinalIgnoreCase, so "Width" and "width" name the same
            // parameter; adding both throws ArgumentException from the base Add, as does any
            // second Add under an existing name.
            base.Add(name, LanguageUtil.GetValueString(value));
        }


        /// <summary>
        /// Adds a double to the dictionary.
        /// </summary>
        /// <param name="name">
        /// Name of parameter.
        /// </param>
        /// <param name="value">
        /// Value of parameter. Will be converted to the correct string to 
        /// go into the IKS file.
        /// </param>
        public void Add(string name, double value)
        {
            // The value is stored already formatted for the IKS file, so the dictionary only ever
            // holds source text, never the original number.
            base.Add(name, LanguageUtil.GetValueString(value));
        }


        /// <summary>
        /// Adds an boolean to the dictionary.
        /// </summary>
        /// <param name="name">
        /// Name of parameter.
        /// </param>
        /// <param name="value">
        /// Value of parameter.
        /// </param>
        public void Add(string name, bool value)
        {
            base.Add(name, LanguageUtil.GetValueString(value));
        }


        /// <summary>
        /// Adds a name (i.e., the name is returned by any other macro) to the 
        /// dictionary.
        /// </summary>
        /// <param name="name">
        /// Name of parameter.
        /// </param>
        /// <param name="value">
        /// Value of parameter.
        /// </param>
        public void AddName(string name, string value)
        {
            // Unlike AddStringValue, the value is written as a name rather than a quoted literal,
            // so the two must not be swapped for the same text.
            base.Add(name, LanguageUtil.MakeNameString(value));
        }


        /// <summary>
        /// Adds a part ref (i.e., a name to the current part) to the 
        /// dictionary.
        /// </summary>
        /// <param name="name">
        /// Name of parameter.
        /// </param>
        /// <param name="partRef">
        /// Part reference to add.
        /// </param>
        public void AddPartRef(string name, string partRef)
        {
            base.Add(name, LanguageUtil.MakePartRefString(partRef));
        }


        /// <summary>
        /// Adds a RefChain to the list.
        /// </summary>
        /// <param name="name">
        /// Name of parameter.
        /// </param>
        /// <param name="partRefs">
        /// RefChain of names to add.
        /// </param>
        public void AddPartRefChain(string name, RefChain partRefs)
        {
            // The chain's own ToString is stored as is, with no further formatting by
            // LanguageUtil.
            base.Add(name, partRefs.ToString());
        }


        /// <summary>
        /// Adds a string value (i.e., a quoted string macro arg) to the 
        /// dictionary.
        /// </summary>
        /// <param name="name">
        /// Name of parameter.
        /// </param>
        /// <param name="value">
        /// String value.
        /// </param>
        public void AddStringValue(string name, string value)
        {
            base.Add(name, LanguageUtil.MakeStringLiteral(value));
        }


        /// <summary>
        /// Adds a list to the dictionary.
        /// </summary>
        /// <param name="name">
        /// Name of list.
        /// </param>
        /// <param name="listContents">
        /// String array containing the contents of the entries in the list.
        /// </param>
        public void AddList(string name, string[] listContents)
        {
            base.Add(name, LanguageUtil.MakeListString(listContents));
        }


        /// <summary>
        /// Adds a point.
        /// </summary>
        /// <param name="name">
        /// Parameter name.
        /// </param>
        /// <param name="x">
        /// X value of point.
        /// </param>
        /// <param name="y">
        /// Y value of point.
        /// </param>
        /// <param name="z">
        /// Z value of point.
        /// </param>
        public void AddPoint(string name, double x, double y, double z)
        {
            // Plain coordinates are treated as lengths and converted to the file's units by
            // default; pass false to the five-argument overload when they are already in those
            // units.
            this.AddPoint(name, x, y, z, true);
        }


        /// <summary>
        /// Adds a Point.
        /// </summary>
        /// <param name="name">
        /// Parameter name.
        /// </param>
        /// <param name="pt">
        /// Point to add.
        /// </param>
        public void AddPoint(string name, Inventor.Point pt)
        {
            // Inventor point coordinates are lengths, so they are always converted.
            this.AddPoint(name, pt.X, pt.Y, pt.Z, true);
        }


        /// <summary>
        /// Adds a point.
        /// </summary>
        /// <param name="name">
        /// Parameter name.
        /// </param>
        /// <param name="x">
        /// X value of point.
        /// </param>
        /// <param name="y">
        /// Y value of point.
        /// </param>
        /// <param name="z">
        /// Z value of point.
        /// </param>
        /// <param name="convertLengthUnits">
        /// If <c>true</c> the coordinates of the point are converted from the 
        /// current file units (if in differ).
        /// </param>
        public void AddPoint(string name, double x, double y, double z, bool convertLengthUnits)
        {
            // When false the coordinates are written exactly as given.
            if (convertLengthUnits)
            {
                // Each axis is converted separately through the same adopter instance, so all
                // three end up in one unit system; this needs Adopter.Instance to be set before
                // any point is added.
                x = Adopter.Instance.ConvertLengthUnits(x);
                y = Adopter.Instance.ConvertLengthUnits(y);
                z = Adopter.Instance.ConvertLengthUnits(z);
            }

            base.Add(name, LanguageUtil.MakePointString(x, y, z));
        }


        /// <summary>
        /// Adds a Vector.
        /// </summary>
        /// <param name="name">
        /// Parameter name.
        /// </param>
        /// <param name="x">
        /// X value of vector.
        /// </param>
        /// <param name="y">
        /// Y value of vector.
        /// </param>
        /// <param name="z">
        /// Z value of vector.
        /// </param>
        public void AddVector(string name, double x, double y, double z)
        {
            this.AddVector(name, x, y, z, true);
        }


        /// <summary>
        /// Add a Vector.
        /// </summary>
        /// <param name="name">
        /// Parameter name.
        /// </param>
        /// <param name="v">
        /// Vector to add.
        /// </param>
        public void AddVector(string name, Inventor.Vector v)
        {
            // A general Inventor vector carries a length, so its components are converted like a
            // point's.
            this.AddVector(name, v.X, v.Y, v.Z, true);
        }


        /// <summary>
        /// Add a UnitVector.
        /// </summary>
        /// <param name="name">
        /// Parameter name.
        /// </param>
        /// <param name="v">
        /// UnitVector to add.
        /// </param>
        public void AddVector(string name, Inventor.UnitVector v)
        // the v4 conversion function for the UnitVector was not being properly
        // calculated.  This is because the units of a UnitVector are eInputUnitsAngle
        // and not what was being passed into, namely, eInputUnitsLength.
        {
            // A unit vector's components are direction cosines, not lengths, so converting them
            // would rescale the direction; for example, 1.0 must stay 1.0 whatever the file's
            // length unit is.
            this.AddVector(name, v.X, v.Y, v.Z, false);
        }


        /// <summary>
        /// Add a Vector.
        /// </summary>
        /// <param name="name">
        /// Parameter name.
        /// </param>
        /// <param name="x">
        /// X value of vector.
        /// </param>
        /// <param name="y">
        /// Y value of vector.
        /// </param>
        /// <param name="z">
        /// Z value of vector.
        /// </param>
        /// <param name="convertLengthUnits">
        /// If <c>true</c> the coordinates of the vector are converted from the 
        /// current file units (if in differ).
        /// </param>
        public void AddVector(string name, double x, double y, double z, bool convertLengthUnits)
        {
            if (convertLengthUnits)
            {
                // Same per-axis conversion as AddPoint; a vector converted here must not be
                // converted again by the caller.
                x = Adopter.Instance.ConvertLengthUnits(x);
                y = Adopter.Instance.ConvertLengthUnits(y);
                z = Adopter.Instance.ConvertLengthUnits(z);
            }

            base.Add(name, LanguageUtil.MakeVectorString(x, y, z));
        }


        /// <summary>
        /// Converts the name and name/value pairs to a string useable to 
        /// create a macro in the current language.
        /// </summary>
        /// <returns>
        /// The string containing the list.
        /// </returns>
        public override string ToString()
        {
            // The order of the pairs in the output is whatever order LanguageUtil reads from the
            // dictionary.
            return LanguageUtil.MakeParameterListString(this);
        }
    }
}
