using System;
using System.Windows.Forms;
using Intent.Adoption.Internal;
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

    /// <summary>The kind of a component to adopt.</summary>
    public enum ComponentType
    {
        Assembly,
        Part,
        DerivedPart,
        Unsupported
    }

    /// <summary>
    /// A component of the document to adopt, in the tree that the wizard's pages show: its file,
    /// whether it is adopted already (its design then is the one saved with it) or is to be
    /// adopted now, and the names of its design and parent design.
    /// </summary>
    public abstract class AdoptComponent
    {
        private readonly AdoptComponent parent;

        protected AdoptComponent(AdoptComponent parent)
        {
            this.parent = parent;
        }

        public AdoptComponent Parent
        {
            get { return parent; }
        }

        public string Name { get; protected set; }

        public string FileName { get; protected set; }

        public abstract ComponentType Type { get; }

        public bool AlreadyAdopted { get; private set; }

        /// <summary>Whether the component is adopted in this run.</summary>
        public bool Adopt { get; set; }

        public string DesignName { get; set; }

        public string ParentDesign { get; set; }

        public string ParentDesignDisplayName { get; set; }

        protected virtual string GetSavedDesign()
        {
            return null;
        }

        protected virtual string GetSavedParentDesign()
        {
            return null;
        }

        protected virtual string GetSavedPart()
        {
            return null;
        }

        protected virtual Parameters GetParameters()
        {
            return null;
        }

        /// <summary>
        /// An adopted component keeps its saved design and parent design; any other is to be
        /// adopted, when it is supported, as a design named after its file, under the parent
        /// design chosen for the wizard.
        /// </summary>
        internal void Initialize()
        {
            string savedDesign = GetSavedDesign();
            AlreadyAdopted = !string.IsNullOrEmpty(savedDesign);
            if (AlreadyAdopted)
            {
                DesignName = savedDesign;
                ParentDesign = ParentDesignDisplayName = GetSavedParentDesign();
            }
            else if (FileName != null)
            {
                DesignName = Autodesk.Intent.IntentAPI.Instance.Utilities.CoerceName(System.IO.Path.GetFileNameWithoutExtension(FileName));
                ParentDesign = AdoptUtil.IntentParentDesign;
            }
            Adopt = !AlreadyAdopted && Type != ComponentType.Unsupported;
        }
    }
}
