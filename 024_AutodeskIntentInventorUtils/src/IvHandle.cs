using Autodesk.Intent.Kernel;
using System.Threading;
using Inventor;

namespace Autodesk.Intent.InventorUtils
{
    /// A handle is created for one object an will reference this object until 
    /// the object is deleted (automatically) and the handle is released (manually).
    public class IvHandleBase

    {
        /// <summary>
        /// Shared by all handles; only ever incremented, so handle strings are not reused within a
        /// process.
        /// </summary>
        private static long _NextHandle = 0;
        #region ObjectType

        public IvxObjectType  ObjectType { get; private set; }

        public static string GetObjectTypeString(IvxObjectType oType)
        {
            return IvxObjectTypeHelper.GetObjectTypeString(oType);
        }

        #endregion

        public object IvObject { get; set; }
        public string Handle { get; private set; }

        /// <summary>
        /// Each new handle is registered in the global table at once, so it stays reachable by
        /// string until Release is called.
        /// </summary>
        public IvHandleBase(  object obj ,  IvxObjectType ot )
        {
            IvObject = obj;
            Handle = NextHandle();
            ObjectType = ot;
            
            // Register in All-Handles table
            AllIvHandles.Instance.Add( Handle, this );
        }

        private static string NextHandle()
        {
            // According to MSDN, the Interlocked.Increment operation is thread safe as long as the field is aligned 
            // on a 4-byte boundary on a 32-bit system, and an 8-byte boundary on a 64-bit system. By the C# spec and .NET Framework spec, 
            // these operations are only guarenteed thread safe when the operand is a 32-bit type (such as int). 
            // On 64-bit systems, there are Interlocked operations for 64-bit types (such as long and ulong).
            // So to be safe we're making class attribute of 'long' type
            long c = Interlocked.Increment(ref _NextHandle);
            // Example: the third handle created gets "Iv:3".
            return "Iv:" + c;
        }

 
        /// <summary>
        /// Lookup goes through the global table; handles that were released are no longer found.
        /// </summary>
        public static IvHandleBase GetHandle(string s)
        {
            return AllIvHandles.Instance[s];
        }
        public static IvHandleBase GetHandle(object o)
        {
            return AllIvHandles.Instance[o];
        }

        #region Delete


        /// <summary>
        /// The base class supports no deletion marking, so every delete call reports failure unless
        /// a subclass overrides it.
        /// </summary>
        public virtual bool MarkForDelete()
        {
            return false; // Failed
        }


        public virtual bool UnMarkForDelete()
        {
            return false; // Failed
        }

        public virtual bool IsMarkedForDelete()
        {
            return false;
        }

        public virtual bool HasPostponedDeletion()
        {
            return false;
        }

        #endregion

        #region Release

        /// <summary>
        /// Calling this twice is harmless: the handle string is cleared, so the second call does
        /// nothing.
        /// </summary>
        public virtual void Release()
        {
            if (Handle != null)
            {
                AllIvHandles.Instance.Remove(Handle);
                Handle = null;
            }
        }

       
        #endregion

        /// <summary>
        /// Calls the Inventor object's Delete by late binding, so it works for any object type that
        /// exposes that method.
        /// </summary>
        public virtual void deleteObject()
        {
            InventorObjectUtil.InvokeMethod(IvObject, "Delete", null);
        }

        public override string ToString()
        {
            return Handle + "[" + GetObjectTypeString(ObjectType) + "]";
        }
    }

    /// A templated handle is typically provided for all objects used by Intent

    public abstract class IvHandle<INVENTORCLASS> : IvHandleBase where INVENTORCLASS : class
    {
        public IvHandle( INVENTORCLASS invObject, IvxObjectType ot ) : base(invObject, ot)
        {
            InventorObject = invObject;
        }

        public INVENTORCLASS Get()
        {
            return InventorObject;
        }

        public INVENTORCLASS InventorObject { get; private set; }

        public static INVENTORCLASS Get(string s)
        {
            // Returns null when the stored object is not of the requested type.
            return IvHandleBase.GetHandle(s).IvObject as INVENTORCLASS;
        }
    }


    // For all other object types, like Features, we don't need an extra specialized handle class.
    // All other objects have a 'Document' object in ancestry that is used to create a IvxDocumentHandle object.   


    /// A specialized handle for IvxDocument.
    public class IvxDocumentHandle : IvHandle<Document>
    {
        /// <summary>
        /// A zero token means no design, so a generic document handle never writes design
        /// properties.
        /// </summary>
        public IvxDocumentHandle( Document doc ) : this( doc, IvxObjectType.ivGenericDocument, new TokenID(0) )
        {
        }
        #region protected

        protected IvxDocumentHandle(Document doc, IvxObjectType ot, TokenID intenDesign) 
            : base(doc, ot)
        {

            // Design properties are written only for a nonzero token, which keeps documents
            // without a design free of Intent properties.
            if((int)intenDesign != 0)
                SetIntentDesign(intenDesign);
        }

        #endregion


        public static Document GetGenericDocument(string handleStr)
        {
            IvHandleBase h = GetHandle(handleStr);
            object obj = h.IvObject;
            // Returns null when the handle holds something other than a Document.
            return obj as Document;
        }


        public void SetIntentDesign(TokenID designName)
        {
            Iv.setIntentDesign(InventorObject, designName.AsString);
        }

        /// <summary>
        /// Documents always report postponed deletion, unlike the base class.
        /// </summary>
        public override bool HasPostponedDeletion()
        {
            return true;
        }

        public override string ToString()
        {
            // Shown as "[]" when the document has no full name, for example when it has never been
            // saved.
            string docName = string.IsNullOrEmpty(Get().FullDocumentName) ? "[]" : Get().FullDocumentName;
            return "Doc " + docName + ", " + base.ToString();
        }
    }

    public class IvxAssemblyDocumentHandle : IvxDocumentHandle
    {
        #region Constructor

        public IvxAssemblyDocumentHandle(AssemblyDocument doc, TokenID intenDesign)
            : base(doc as Inventor.Document, IvxObjectType.ivAssemblyDocument, intenDesign)
        {
        }

        #endregion
        public override string ToString()
        {
            return "Assembly " + base.ToString();
        }
    }

    public class IvxPartDocumentHandle : IvxDocumentHandle
    {
        #region Constructor

        public IvxPartDocumentHandle(PartDocument doc, TokenID intenDesign)
            : base(doc as Inventor.Document, IvxObjectType.ivPartDocument, intenDesign)
        {
        }

        #endregion
        public override string ToString()
        {
            return "Part " + base.ToString();
        }
    }

    public class IvxDrawingDocumentHandle : IvxDocumentHandle
    {
        #region Constructor

        public IvxDrawingDocumentHandle(DrawingDocument doc, TokenID intenDesign)
            : base(doc as Document, IvxObjectType.ivDrawingDocument, intenDesign)
        {
        }

        #endregion
        public override string ToString()
        {
            return "Drawing " + base.ToString();
        }
    }
}
