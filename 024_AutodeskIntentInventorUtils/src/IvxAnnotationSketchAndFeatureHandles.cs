/*
 * Defines typed handles for drawing annotations, sketch entities, work features, parts lists,
 * break operations and sheets. Each constructor passes the Inventor object, its token list and an
 * object-type tag to IvxComponentHandle. Each ToString puts a type label and one identifying
 * property of the object in front of the base text. Break operations and sheets also change
 * deletion behavior. Break operations delete at once when marked, and sheets delete through the
 * sheet's own Delete call.
 */
using Inventor;
using Autodesk.Intent.Kernel;

namespace Autodesk.Intent.InventorUtils
{
    public class IvxLeaderNoteHandle : IvxComponentHandle<LeaderNote>
    {
        public IvxLeaderNoteHandle(LeaderNote obj, TokenIDList tidl)
            : base(obj, tidl, IvxObjectType.ivLeaderNote)
        {
        }
        public override string ToString()
        {
            // Reads the note text, so it needs a live LeaderNote.
            return "LeaderNote: " + InventorObject.Text + ", " + base.ToString();
        }
    }

    public class IvxSketchedSymbolHandle : IvxComponentHandle<SketchedSymbol>
    {
        public IvxSketchedSymbolHandle(SketchedSymbol obj, TokenIDList tidl)
            : base(obj, tidl, IvxObjectType.ivSketchedSymbol)
        {
        }
        public override string ToString()
        {
            return "SketchedSymbol: " + InventorObject.Name + ", " + base.ToString();
        }
    }

    public class IvxBalloonHandle : IvxComponentHandle<Balloon>
    {
        public IvxBalloonHandle(Balloon obj, TokenIDList tidl)
            : base(obj, tidl, IvxObjectType.ivBalloon)
        {
        }

        public override string ToString()
        {
            // Inventor collections are indexed from 1, so this shows the value of the first
            // balloon value set.
            return "Balloon: " + InventorObject.BalloonValueSets[1].Value + ", " + base.ToString();
        }
    }

    public class IvxDrawingSketchHandle : IvxComponentHandle<DrawingSketch>
    {
        public IvxDrawingSketchHandle(DrawingSketch obj, TokenIDList tidl)
            : base(obj, tidl, IvxObjectType.ivDrawingSketch)
        {
        }
        public override string ToString()
        {
            return "DrawingSketch: " + InventorObject.Name + ", " + base.ToString();
        }
    }

    public class IvxSketchArcHandle : IvxComponentHandle<SketchArc>
    {
        public IvxSketchArcHandle(SketchArc obj, TokenIDList tidl)
            : base(obj, tidl, IvxObjectType.ivSketchArc)
        {
        }

        public override string ToString()
        {
            // The radius is joined to the string as the raw number returned by the API.
            return "SketchArc: " + InventorObject.Radius + ", " + base.ToString();
        }
    };

    public class IvxSketchCircleHandle : IvxComponentHandle<SketchCircle>
    {
        public IvxSketchCircleHandle(SketchCircle obj, TokenIDList tidl)
            : base(obj, tidl, IvxObjectType.ivSketchCircle)
        {
        }
        public override string ToString()
        {
            return "SketchCircle: " + InventorObject.Radius + ", " + base.ToString();
        }
    };

    public class IvxSketchLineHandle : IvxComponentHandle<SketchLine>
    {
        public IvxSketchLineHandle(SketchLine obj, TokenIDList tidl)
            : base(obj, tidl, IvxObjectType.ivSketchLine)
        {
        }
        public override string ToString()
        {
            // Shows only the X and Y of the start and end points, written as [x1, y1 - x2, y2].
            return "SketchLine: [" +
                InventorObject.Geometry.StartPoint.X + ", " + InventorObject.Geometry.StartPoint.Y + " - " +
                InventorObject.Geometry.EndPoint.X + ", " + InventorObject.Geometry.EndPoint.Y + "],  " +
                base.ToString();
        }
    };

    public class IvxSketchTextHandle : IvxComponentHandle<TextBox>
    {
        public IvxSketchTextHandle(TextBox obj, TokenIDList tidl)
            : base(obj, tidl, IvxObjectType.ivTextBox)
        {
        }
        public override string ToString()
        {
            return "SketchText: [" + InventorObject.Text + "],  " + base.ToString();
        }
    };

    public class IvxPositionalRepresentationHandle : IvxComponentHandle<PositionalRepresentation>
    {
        /// <summary>
        /// The object-type tag passed here is ivTextBox.
        /// </summary>
        public IvxPositionalRepresentationHandle(PositionalRepresentation obj, TokenIDList tidl)
            : base(obj, tidl, IvxObjectType.ivTextBox)
        {
        }
        public override string ToString()
        {
            return "PosRep: [" + InventorObject.Name + "],  " + base.ToString();
        }
    };

    public class IvxCustomTableHandle : IvxComponentHandle<CustomTable>
    {
        public IvxCustomTableHandle(CustomTable obj, TokenIDList tidl)
            : base(obj, tidl, IvxObjectType.ivCustomTable)
        {
        }
        public override string ToString()
        {
            // Shows the title of the first column followed by "...". Inventor columns are indexed
            // from 1.
            return "CustomTable: [" + InventorObject.Columns[1].Title + "...],  " + base.ToString();
        }
    };

    public class IvxGeneralNoteHandle : IvxComponentHandle<GeneralNote>
    {
        public IvxGeneralNoteHandle(GeneralNote obj, TokenIDList tidl)
            : base(obj, tidl, IvxObjectType.ivGeneralNote)
        {
        }
        public override string ToString()
        {
            return "GeneralNote: [" + InventorObject.Text + "],  " + base.ToString();
        }
    };

    public class IvxWorkPlaneHandle : IvxComponentHandle<WorkPlane>
    {
        public IvxWorkPlaneHandle(WorkPlane obj, TokenIDList tidl)
            : base(obj, tidl, IvxObjectType.ivWorkPlane)
        {
        }
        public override string ToString()
        {
            return "WorkPlane: [" + InventorObject.Name + "],  " + base.ToString();
        }
    }

    public class IvxWorkAxisHandle : IvxComponentHandle<WorkAxis>
    {
        public IvxWorkAxisHandle(WorkAxis obj, TokenIDList tidl)
            : base(obj, tidl, IvxObjectType.ivWorkAxis)
        {
        }
        public override string ToString()
        {
            return "WorkAxis: [" + InventorObject.Name + "],  " + base.ToString();
        }
    }

    public class IvxWorkPointHandle : IvxComponentHandle<WorkPoint>
    {
        public IvxWorkPointHandle(WorkPoint obj, TokenIDList tidl)
            : base(obj, tidl, IvxObjectType.ivWorkPoint)
        {
        }
        public override string ToString()
        {
            return "WorkPoint: [" + InventorObject.Name + "],  " + base.ToString();
        }
    }

    /// <summary>
    /// Assembly features are wrapped through the PartFeature interface.
    /// </summary>
    public class IvxAssemblyFeatureHandle : IvxComponentHandle<PartFeature>
    {
        public IvxAssemblyFeatureHandle(PartFeature obj, TokenIDList tidl)
            : base(obj, tidl, IvxObjectType.ivAssemblyFeature)
        {
        }
        public override string ToString()
        {
            return "Assy Feature: [" + InventorObject.Name + "],  " + base.ToString();
        }
    }

    public class IvxPartsListHandle : IvxComponentHandle<PartsList>
    {
        public IvxPartsListHandle(PartsList obj, TokenIDList p)
            : base(obj, p, IvxObjectType.ivPartsList)
        {
        }

        public override string ToString()
        {
            return "PartsList: [" + InventorObject.Title + "],  " + base.ToString();
        }
    }

    public class IvxBreakOperationHandle : IvxComponentHandle<BreakOperation>
    {
        public IvxBreakOperationHandle(BreakOperation obj, TokenIDList p)
            : base(obj, p, IvxObjectType.ivBreakOperation)
        {
        }

        /// <summary>
        /// Deletes the break operation at once and reports success, instead of only marking it.
        /// </summary>
        public override bool MarkForDelete()
        {
            deleteObject();
            return true;
        }

        public override string ToString()
        {
            return "BreakOp " + base.ToString();
        }
    }

    public class IvxSheetHandle : IvxComponentHandle<Sheet>
    {
        /// <summary>
        /// This is stored from the constructor. The two-argument constructor sets it to true.
        /// </summary>
        private bool IsPreCreated { get; set; }

        public IvxSheetHandle(Inventor.Sheet obj, TokenIDList p, bool bPreCreated)
            : base(obj, p, IvxObjectType.ivSheet)
        {
            IsPreCreated = bPreCreated;
        }
        public IvxSheetHandle(Inventor.Sheet obj, TokenIDList p)
            : this(obj, p, true)
        {
        }

        /// <summary>
        /// Does nothing when the wrapped sheet is null. Otherwise the sheet is removed through
        /// Sheet.Delete with false as its argument.
        /// </summary>
        public override void deleteObject()
        {
            Sheet sheet = InventorObject;
            if (sheet != null)
            {
                sheet.Delete(false);
            }
        }

        public override string ToString()
        {
            return "Sheet " + InventorObject.Name + ", " + base.ToString();
        }
    }
}
