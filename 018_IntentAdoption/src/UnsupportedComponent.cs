/*
 * Stands for any unrecognized object. With no name or file set, Initialize leaves its design unset
 * and Adopt false.
 */
using System;
using System.Windows.Forms;
using Intent.Adoption.Internal;
using Inventor;

namespace Intent.Adoption
{
    public class UnsupportedComponent : AdoptComponent
    {
        public UnsupportedComponent(object inventorObj, AdoptComponent parent) : base(parent)
        {
        }

        override public ComponentType Type
        {
            get { return ComponentType.Unsupported; }
        }
    }
}
