/*
 * Holds a warning message and the rectangle where its icon is drawn, with no checks on either
 * value.
 */
using System.Drawing;

namespace Autodesk.Intent.UI.PartEditor
{
	internal class WarningInfo
	{
		private string warningMessage;	    
		private Rectangle iconRect;
        /// <summary>
        /// Virtual, so a subclass can change how the message is read or stored.
        /// </summary>
        public virtual string WarningMessage
        {
            get { return warningMessage; }
            set { warningMessage = value; }
        }		
        public Rectangle IconRect
        {
            get { return iconRect; }
            set { iconRect = value; }
        }
    }
}
