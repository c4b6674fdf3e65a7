using System;
using System.Windows.Forms;
using Autodesk.Intent.API;
using Autodesk.Intent.IO;
using Intent.Adoption.Internal;
using Intent.Utils;
using Autodesk.Intent.MFG.Inventor;
using Autodesk.Intent.MFG.Inventor.Translators;
using Inventor;

namespace Intent.Adoption
{
    public class UnsupportedComponent : AdoptComponent
    {
        /// <summary>
        /// The object is not stored, so this wrapper carries only its parent and type.
        /// </summary>
        public UnsupportedComponent(object inventorObj, AdoptComponent parent) : base(parent)
        {
        }

        override public ComponentType Type
        {
            get { return ComponentType.Unsupported; }
        }
    }
}
