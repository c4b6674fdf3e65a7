using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using Autodesk.Intent.Utils;

namespace Autodesk.Intent.IntentInventor.Addin
{
    /// <summary>
    /// Serialized as the AutodeskIntent root element with no namespace; all public read/write
    /// properties become elements unless marked XmlIgnore.
    /// </summary>
    [XmlRootAttribute("AutodeskIntent", Namespace = "", IsNullable = false)]
    public class IntentConfigurationXmlData
    {
        private const string _CONFIGVersion = "1";
        private const string _DefaultDesignPath = ".\\Design Files";
        private const string _DefaultDesignPath1 = "Design Files"; // backwards compatible

        private Units _Units;
        private string _DesignPath;
        private List<string> _Dependents;
        private bool _HasDesignData = false;
        private bool _HasDependentDesignsData = false;
        private bool _HasUnitsData = false;
        private bool _IsDefaultIPJ = false;

        public IntentConfigurationXmlData()
        {
            InitDefaults();
        }

        [XmlIgnore]
        public bool IsDefaultDesignPath
        {
            // Compares against the default, so an empty stored path also counts as default because
            // DesignsPath then returns the default.
            get { return PathUtil.PathsAreEqual(_DefaultDesignPath, DesignsPath); }
        }
        public string DesignsPath
        {
            get
            {
                // An empty stored path means the user never chose a folder, so the default is
                // reported without being stored.
                if (!String.IsNullOrEmpty(_DesignPath))
                {
                    return _DesignPath;
                }
                return _DefaultDesignPath;
            }
            set
            {
                // Both the current and the older default spelling map to empty, so a value read
                // back from an older file still counts as default.
                if (PathUtil.PathsAreEqual(value, _DefaultDesignPath) || PathUtil.PathsAreEqual(value, _DefaultDesignPath1))
                {
                    // if the value is the same as our default path, then leave
                    // this transient and empty - we use that to preserve user choice in file location
                    // so it can be overwritten with data from another file - we don't want the choice
                    // to be defaulted in code.
                    _DesignPath = String.Empty;
                }
                else
                {
                    _DesignPath = value;
                }
                // Set even when the value maps to empty, so HasIntentData sees that this file
                // carried a design path.
                _HasDesignData = true;
            }
        }
        public Units Units
        {
            get { return _Units; }
            set
            {
                _HasUnitsData = true;
                // Only the setter marks units as present; the default from InitDefaults leaves the
                // flag false.
                _Units = Units.Check(value);
            }
        }

        public string[] Dependents
        {
            // Returns a copy, so changing the array does not change the stored list.
            get { return _Dependents.ToArray(); }
            set
            {
                _HasDependentDesignsData = true;
                _Dependents.Clear();
                // A null value throws here after the list is already cleared and the flag already
                // set.
                _Dependents.AddRange(value);
            }
        }

        public bool IsDefaultIPJCopy
        {
            get { return _IsDefaultIPJ; }
            set { _IsDefaultIPJ = value;}
        }

        /// <summary>
        /// Indicates if all the data is being carried by this CONF file
        /// </summary>
        public bool HasIntentData { get { return _HasDesignData && _HasDependentDesignsData && _HasUnitsData; } }
        /// <summary>
        /// Set the flags indicating if data is being set in this confdata object
        /// </summary>
        /// <param name="hasData"></param>
        public void IntentDataIsSet(bool hasData)
        {
            // Lets a caller mark all three parts present or absent at once, for example after
            // copying or resetting data.
            _HasDesignData = _HasDependentDesignsData = _HasUnitsData = hasData;
        }

        private void InitDefaults()
        {
            // Note, file can still be read in if these values are not set.
            // Cleanly skips trying to set those values.
            _Units = new Units();
            // Stored as the default itself; the setter path would store empty, but the getter
            // returns the default either way.
            _DesignPath = _DefaultDesignPath;
            _Dependents = new List<string>();
            _IsDefaultIPJ = false;
        }
    }
}
