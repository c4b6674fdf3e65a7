/*
 * Keeps an ordered list of Parameter wrappers, filled either from existing wrappers or by wrapping
 * kernel parameters, and exposes it by position, by name and by enumeration. Name matching
 * throughout goes through the API's EqualsName, and the first match in list order wins.
 */
using System.Collections;
using System.Collections.Generic;
using Autodesk.Intent.Kernel;


namespace Autodesk.Intent
{
    public class ParametersEnumerator : IEnumerable<Parameter>
    {
        private readonly List<Parameter> _parameters;

        internal ParametersEnumerator()
        {
            _parameters = new List<Parameter>();
        }

        /// <summary>
        /// Adds with searchForName false, so entries whose names match are kept side by side rather
        /// than merged.
        /// </summary>
        internal ParametersEnumerator(List<Parameter> parameters) : this()
        {
            foreach (Parameter parameter in parameters)
            {
                Add(parameter, false);
            }
        }

        internal ParametersEnumerator(IEnumerable<Autodesk.Intent.Kernel.Parameter> parameters) : this()
        {
            foreach (Autodesk.Intent.Kernel.Parameter parameter in parameters)
            {
                Add(new Parameter(parameter), false);
            }
        }

        /// <summary>
        /// With searchForName true, a name already in the list only has its Formula overwritten by
        /// the incoming one; the passed object is not stored and Count does not change. Otherwise
        /// the parameter is appended at the end.
        /// </summary>
        internal void Add(Parameter parameter, bool searchForName)
        {
            if (searchForName)
            {
                string name = parameter.Name;
                for (int i = 0; i < _parameters.Count; i++)
                {
                    if (IntentAPI.Instance.Utilities.EqualsName(_parameters[i].Name, name))
                    {
                        _parameters[i].Formula = parameter.Formula;
                        return;
                    }
                }
            }
            _parameters.Add(parameter);
        }

        /// <summary>
        /// An index outside 0..Count-1 throws from the underlying List.
        /// </summary>
        public Parameter this[int index]
        {
            get
            {
                return _parameters[index];
            }
        }

        public Parameter this[string name]
        {
            get
            {
                return Find(name);
            }
        }

        /// <summary>
        /// Linear scan that returns null for an unknown name, so the string indexer never throws
        /// for one.
        /// </summary>
        public Parameter Find(string name)
        {
            foreach (Parameter param in _parameters)
                if (IntentAPI.Instance.Utilities.EqualsName(param.Name, name))
                    return param;
            return null;
        }

        public int Count
        {
            get
            {
                return _parameters.Count;
            }
        }

        #region IEnumerable Members

        public IEnumerator<Parameter> GetEnumerator()
        {
            return _parameters.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _parameters.GetEnumerator();
        }

        #endregion

        public override string ToString()
        {
            return ToStringHelper.ToString(_parameters);
        }
    }
}
