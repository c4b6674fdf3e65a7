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
    public abstract class ComponentFactory
    {
        public static AdoptComponent CreateComponent( object inventorObj )
        {
            return ComponentFactory.CreateComponent( inventorObj, null );
        }

        /// <summary>
        /// Picks the wrapper by the runtime type of the object and always calls Initialize before
        /// returning. Any object that matches none of the three types becomes an
        /// UnsupportedComponent, so this never returns null.
        /// </summary>
        public static AdoptComponent CreateComponent(object inventorObj, AdoptComponent parent)
        {
            AdoptComponent adoptCom;

            if (inventorObj is PartComponentDefinition)
            {
                adoptCom = new PartComponent(inventorObj as PartComponentDefinition, parent);
            }
            else if (inventorObj is AssemblyComponentDefinition)
            {
                adoptCom = new AssemblyComponent(inventorObj as AssemblyComponentDefinition, parent);
            }
            else if (inventorObj is global::Inventor.DerivedPartComponent)
            {
                adoptCom = new DerivedPartComponent(inventorObj as global::Inventor.DerivedPartComponent, parent);
            }
            else
            {
                adoptCom = new UnsupportedComponent(inventorObj, parent);
            }

            // Initialize runs here, after the constructor has finished, so the overrides can use
            // the fields that subclass constructors set.
            adoptCom.Initialize();

            return adoptCom;
        }

    }

    public class ComponentChangedEventArgs : EventArgs
    {
        // Member variables for properties.
        public readonly ComponentChangeType ChangeType;

        // Construction.
        public ComponentChangedEventArgs(ComponentChangeType changeType)
        {
            ChangeType = changeType;
        }
    }

}
