/*
 * Raised with a design name. The message joins the NoSuchDesign resource and the name with " : ",
 * and setting DesignName later leaves that message unchanged.
 */
using System;
using System.Resources;

using Autodesk.IntentBase.Properties;
using Autodesk.Intent;

namespace Autodesk.Intent
{
    [Serializable()]
    public class NoSuchDesignException : IntentException 
    {
        private string _designName;

        public string DesignName
        {
            get { return _designName; }
            set { _designName = value; }
        }

        public NoSuchDesignException(string designName)
            : base(ExceptionCategory.General, Resources.NoSuchDesign + " : " + designName)
        {
            _designName = designName;
        }

    }
}
