/*
 * Collects named parameter values as text, formatting each typed value with a LanguageUtil helper
 * before storing it in the underlying NameValueCollection. Point and vector overloads without a
 * flag pass their coordinates through Adopter.Instance.ConvertLengthUnits first, so that singleton
 * must be usable when they are called. ToString hands the whole collection to
 * LanguageUtil.MakeParameterListString to build one string.
 */
using System;
using System.Collections.Specialized;

namespace Intent.Adoption.Internal
{
	[Serializable]
	public class ParameterValueCollection : NameValueCollection
	{
		public ParameterValueCollection()
		{
		}

        /// <summary>
        /// Returns false both when the name is absent and when it was added with a null value,
        /// since the NameValueCollection indexer yields null in both cases.
        /// </summary>
        public bool Contains(string name){
            return base[name] != null;
        }

        public void Add(string name, double value)
        {
            // Adding a name that is already present does not replace it: NameValueCollection
            // appends the value, and the indexer then returns both values joined by a comma.
            base.Add(name, LanguageUtil.GetValueString(value));
        }

        public void Add(string name, bool value)
        {
            base.Add(name, LanguageUtil.GetValueString(value));
        }

        public void AddName(string name, string value){
            base.Add(name, LanguageUtil.MakeNameString(value));
        }

        public void AddPartRef(string name, string partRef){
            base.Add(name, LanguageUtil.MakePartRefString(partRef));
        }

        public void AddPartRefChain(string name, Autodesk.Intent.RefChain partRefs)
        {
            // The chain's own ToString output is stored unchanged, with no LanguageUtil
            // formatting.
            base.Add(name, partRefs.ToString());
        }

        public void AddStringValue(string name, string value){
            base.Add(name, LanguageUtil.MakeStringLiteral(value));
        }

        public void AddList(string name, string[] listContents)
        {
            base.Add(name, LanguageUtil.MakeListString(listContents));
        }

        public void AddPoint(string name, double x, double y, double z)
        {
            AddPoint(name, x, y, z, true);
        }
        public void AddPoint(string name, Inventor.Point pt)
        {
            AddPoint(name, pt.X, pt.Y, pt.Z, true);
        }
        public void AddPoint(string name, double x, double y, double z, bool convertLengthUnits)
        {
            // With the flag true, each coordinate is converted on its own before the point string
            // is built.
            if (convertLengthUnits) {
                x = Adopter.Instance.ConvertLengthUnits(x);
                y = Adopter.Instance.ConvertLengthUnits(y);
                z = Adopter.Instance.ConvertLengthUnits(z);
            }
            base.Add(name, LanguageUtil.MakePointString(x, y, z));
        }

        public void AddVector(string name, double x, double y, double z)
        {
            AddVector(name, x, y, z, true);
        }
        public void AddVector(string name, Inventor.Vector v)
        {
            AddVector(name, v.X, v.Y, v.Z, true);
        }
        public void AddVector(string name, Inventor.UnitVector v)
        {
            // Passes false, so these components skip ConvertLengthUnits, unlike the
            // Inventor.Vector overload above.
            AddVector(name, v.X, v.Y, v.Z, false);
        }
        public void AddVector(string name, double x, double y, double z, bool convertLengthUnits)
        {
            if (convertLengthUnits)
            {
                x = Adopter.Instance.ConvertLengthUnits(x);
                y = Adopter.Instance.ConvertLengthUnits(y);
                z = Adopter.Instance.ConvertLengthUnits(z);
            }
            base.Add(name, LanguageUtil.MakeVectorString(x, y, z));
        }

        public override string ToString()
        {
            return LanguageUtil.MakeParameterListString(this);
        }
    }
}
