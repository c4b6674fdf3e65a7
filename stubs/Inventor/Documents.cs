// Stand-in for the CAD host (see Host.cs): its documents, opened by file name. A file holds the
// host's plain form of a document: empty, or XML whose elements are the document's content:
//   <Document LengthUnits="mm">
//     <Parameter Name="Length" Expression="25 mm" />       model parameters, kept in database units
//     <Occurrence File="Bolt.ipt" />                      (assembly) a component, opened with it
//     <WorkPlane Name="Mid" Origin="0 0 1" XAxis="1 0 0" YAxis="0 1 0" />   also WorkAxis, WorkPoint;
//                                    Grounded="false", Visible="false" (true when absent)
//     <iMate Name="iMate:1" Kind="Mate" Entity="XY Plane" Offset="0 mm" />   see Constraints.cs
//     <Constraint Kind="Mate" Name="Mate:1" One="Bolt:1/XY Plane" Two="Mid" Offset="5 mm" />
//                                    (assembly, after the occurrences) see Constraints.cs
//     <Sketch Name="Holes"><Point Position="1 2" /></Sketch>   a planar sketch's points, see Features.cs
//     <Sheet Name="Sheet:1" />                            (drawing) a sheet, see Drawings.cs
//   </Document>
// The extension gives the kind: .ipt part, .iam assembly, .idw or .dwg drawing. Parts and
// assemblies start with the origin work planes, axes and point; a drawing with its first sheet.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Inventor
{
	public enum DocumentTypeEnum
	{
		kPartDocumentObject = 12290,
		kAssemblyDocumentObject = 12291,
		kDrawingDocumentObject = 12292
	}

	public interface Documents : IEnumerable
	{
		int Count { get; }
		Document this[int Index] { get; }
		void CloseAll(bool UnreferencedOnly);
		Document Open(string FullDocumentName, bool OpenVisible);
	}

	public interface _Document
	{
		AttributeManager AttributeManager { get; }
		string DisplayName { get; }
		DocumentEvents DocumentEvents { get; }
		DocumentInterests DocumentInterests { get; }
		DocumentTypeEnum DocumentType { get; }
		string FullDocumentName { get; }
		string FullFileName { get; }
		bool Open { get; }
		PropertySets PropertySets { get; }
		ReferenceKeyManager ReferenceKeyManager { get; }
		SoftwareVersion SoftwareVersionSaved { get; }
		string SubType { get; }
		UnitsOfMeasure UnitsOfMeasure { get; }
		Views Views { get; }
		void Activate();
		void Close(bool SkipSave);
		HighlightSet CreateHighlightSet();
	}

	public interface Document : _Document { }

	public interface PartDocument : Document
	{
		PartComponentDefinition ComponentDefinition { get; }
	}

	public interface AssemblyDocument : Document
	{
		AssemblyComponentDefinition ComponentDefinition { get; }
		int FileSaveCounter { get; }
	}

	public interface DrawingDocument : Document
	{
		Sheet ActiveSheet { get; }
		DrawingBOMs DrawingBOMs { get; }
		Sheets Sheets { get; }
		DrawingStylesManager StylesManager { get; }
	}

	public interface View { }

	public interface Views : IEnumerable
	{
		int Count { get; }
		View this[int Index] { get; }
	}

	public class StandInViews : StandInList<View>, Views { }

	public class StandInView : View { }

	/// <summary>Objects that a document's views show highlighted in one colour, until the set is deleted.</summary>
	public class StandInHighlightSet : StandInList<object>, HighlightSet
	{
		private readonly List<HighlightSet> owner;

		internal StandInHighlightSet(List<HighlightSet> owner)
		{
			this.owner = owner;
			owner.Add(this);
		}

		public Color Color { get; set; }
		public void AddItem(object Item) { Items.Add(Item); }
		public void Delete() { owner.Remove(this); }
	}

	public delegate void DocumentEventsSink_OnChangeEventHandler(CommandTypesEnum ReasonsForChange, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
	public delegate void DocumentEventsSink_OnCloseEventHandler(EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);

	public interface DocumentEvents
	{
		event DocumentEventsSink_OnChangeEventHandler OnChange;
		event DocumentEventsSink_OnCloseEventHandler OnClose;
	}

	public delegate void ApplicationEventsSink_OnDocumentEventHandler(_Document DocumentObject, string FullDocumentName, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);

	public interface ApplicationEvents
	{
		event ApplicationEventsSink_OnDocumentEventHandler OnActivateDocument;
		event ApplicationEventsSink_OnDocumentEventHandler OnCloseDocument;
		event ApplicationEventsSink_OnDocumentEventHandler OnOpenDocument;
	}

	/// <summary>
	/// Raised for each file that a document references, before it is opened: a handler that
	/// returns kEventHandled gives the full file name to open instead of the one beside the document.
	/// </summary>
	public delegate void FileAccessEventsSink_OnFileResolutionEventHandler(string RelativeFileName, _Document ReferencingDocument, EventTimingEnum BeforeOrAfter, NameValueMap Context, out string FullFileName, out HandlingCodeEnum HandlingCode);

	public interface FileAccessEvents
	{
		event FileAccessEventsSink_OnFileResolutionEventHandler OnFileResolution;
	}

	/// <summary>The open documents, and the application and file events about them.</summary>
	public class StandInDocuments : StandInList<Document>, Documents, ApplicationEvents, FileAccessEvents
	{
		internal readonly StandInApplication App;

		public StandInDocuments(StandInApplication app) { App = app; }

		public event ApplicationEventsSink_OnDocumentEventHandler OnActivateDocument;
		public event ApplicationEventsSink_OnDocumentEventHandler OnCloseDocument;
		public event ApplicationEventsSink_OnDocumentEventHandler OnOpenDocument;
		public event FileAccessEventsSink_OnFileResolutionEventHandler OnFileResolution;

		internal static void Raise(ApplicationEventsSink_OnDocumentEventHandler handler, _Document doc, string name, EventTimingEnum timing)
		{
			HandlingCodeEnum code;
			if (handler != null)
				handler(doc, name, timing, StandInObjects.Context, out code);
		}

		internal void RaiseActivate(_Document doc, EventTimingEnum timing) { Raise(OnActivateDocument, doc, doc.FullDocumentName, timing); }
		internal void RaiseClose(_Document doc, EventTimingEnum timing) { Raise(OnCloseDocument, doc, doc.FullDocumentName, timing); }

		/// <summary>
		/// Returns the document when it is open already; else reads its file. A visible document gets
		/// a view and becomes the active one.
		/// </summary>
		public Document Open(string FullDocumentName, bool OpenVisible)
		{
			string name = Path.GetFullPath(FullDocumentName);
			StandInDocument doc = Items.Cast<StandInDocument>().FirstOrDefault(d => string.Equals(d.FullFileName, name, StringComparison.OrdinalIgnoreCase));
			if (doc == null)
			{
				Raise(OnOpenDocument, null, name, EventTimingEnum.kBefore);
				doc = StandInDocument.Read(App, name);
				Add(doc);
				Raise(OnOpenDocument, doc, name, EventTimingEnum.kAfter);
			}
			if (OpenVisible)
			{
				if (doc.Views.Count == 0)
					((StandInViews)doc.Views).Add(new StandInView());
				doc.Activate();
			}
			return doc;
		}

		/// <summary>The full name of a file that a document references, as the file events resolve it.</summary>
		internal string Resolve(string relativeName, StandInDocument referencing)
		{
			string full = null;
			HandlingCodeEnum code = HandlingCodeEnum.kEventNotHandled;
			if (OnFileResolution != null)
				OnFileResolution(relativeName, referencing, EventTimingEnum.kBefore, StandInObjects.Context, out full, out code);
			return code == HandlingCodeEnum.kEventHandled ? full : Path.Combine(Path.GetDirectoryName(referencing.FullFileName), relativeName);
		}

		/// <summary>Closes every document, or those that are neither shown in a view nor referenced by an assembly.</summary>
		public void CloseAll(bool UnreferencedOnly)
		{
			foreach (StandInDocument doc in this)
				if (!UnreferencedOnly || doc.Views.Count == 0 && !Items.OfType<StandInAssemblyDocument>().Any(a => a.References(doc)))
					doc.Close(true);
		}
	}

	/// <summary>A part, assembly or drawing document of the host.</summary>
	public abstract class StandInDocument : Document, DocumentEvents, AttributeManager
	{
		internal readonly StandInApplication App;
		private readonly StandInDocuments documents;
		private readonly string name;
		/// <summary>The attribute sets of this document's objects, which the attribute manager searches.</summary>
		internal readonly List<StandInAttributeSets> Attributed = new List<StandInAttributeSets>();

		protected StandInDocument(StandInApplication app, string fullFileName)
		{
			App = app;
			documents = (StandInDocuments)app.Documents;
			name = fullFileName;
			Open = true;
			Views = new StandInViews();
			AttributeSets = new StandInAttributeSets(this, this);
			DocumentInterests = new StandInDocumentInterests(this);
			PropertySets = new StandInPropertySets(this);
			UnitsOfMeasure = new StandInUnitsOfMeasure(null);
		}

		/// <summary>Reads a document's file; its kind is taken from the extension.</summary>
		internal static StandInDocument Read(StandInApplication app, string fullFileName)
		{
			string extension = Path.GetExtension(fullFileName).ToLowerInvariant();
			StandInDocument doc = extension == ".ipt" ? new StandInPartDocument(app, fullFileName)
				: extension == ".iam" ? new StandInAssemblyDocument(app, fullFileName)
				: extension == ".idw" || extension == ".dwg" ? (StandInDocument)new StandInDrawingDocument(app, fullFileName)
				: null;
			if (doc == null)
				throw new ArgumentException("Not a document file: " + fullFileName);
			if (!File.Exists(fullFileName))
				throw new FileNotFoundException("No such document file", fullFileName);
			XElement root = new FileInfo(fullFileName).Length > 0 ? XElement.Load(fullFileName) : new XElement("Document");
			doc.UnitsOfMeasure = new StandInUnitsOfMeasure((string)root.Attribute("LengthUnits"));
			doc.Read(root);
			return doc;
		}

		/// <summary>The definition of a part or an assembly, which holds what its file describes.</summary>
		internal StandInDefinition Definition;

		protected virtual void Read(XElement root)
		{
			if (Definition != null)
				Definition.Read(root);
		}

		public abstract DocumentTypeEnum DocumentType { get; }
		public string FullFileName { get { return name; } }
		public string FullDocumentName { get { return name; } }
		public string DisplayName { get { return Path.GetFileName(name); } }
		public bool Open { get; private set; }
		public Views Views { get; private set; }
		public AttributeSets AttributeSets { get; private set; }
		public DocumentInterests DocumentInterests { get; private set; }
		public PropertySets PropertySets { get; private set; }
		public UnitsOfMeasure UnitsOfMeasure { get; private set; }
		public SoftwareVersion SoftwareVersionSaved { get { return App.SoftwareVersion; } }
		public string SubType { get { return string.Empty; } }
		public AttributeManager AttributeManager { get { return this; } }
		public DocumentEvents DocumentEvents { get { return this; } }
		public ReferenceKeyManager ReferenceKeyManager { get { return null; } }
		/// <summary>The highlight sets of the document that are not deleted: what its views show highlighted.</summary>
		public readonly List<HighlightSet> HighlightSets = new List<HighlightSet>();

		public HighlightSet CreateHighlightSet() { return new StandInHighlightSet(HighlightSets); }

		public event DocumentEventsSink_OnChangeEventHandler OnChange;
		public event DocumentEventsSink_OnCloseEventHandler OnClose;

		/// <summary>Records how to take back a change, for the open transaction to abort.</summary>
		internal void Changed(Action undo) { ((StandInTransactionManager)App.TransactionManager).Changed(undo); }

		internal void RaiseChange(EventTimingEnum timing)
		{
			HandlingCodeEnum code;
			if (OnChange != null)
				OnChange(CommandTypesEnum.kEditCmdType, timing, StandInObjects.Context, out code);
		}

		/// <summary>Makes this the active document; the user interface changes to its environment.</summary>
		public void Activate()
		{
			if (App.ActiveDocument == this)
				return;
			documents.RaiseActivate(this, EventTimingEnum.kBefore);
			((StandInUserInterfaceManager)App.UserInterfaceManager).ChangeEnvironment(Environment, () => App.ActiveDocument = this);
			documents.RaiseActivate(this, EventTimingEnum.kAfter);
		}

		/// <summary>The internal name of the environment that the user interface shows for this kind of document.</summary>
		protected abstract string Environment { get; }

		/// <summary>Closes the document; another visible one, if any, becomes active.</summary>
		public void Close(bool SkipSave)
		{
			HandlingCodeEnum code;
			documents.RaiseClose(this, EventTimingEnum.kBefore);
			if (OnClose != null)
				OnClose(EventTimingEnum.kBefore, StandInObjects.Context, out code);
			documents.Items.Remove(this);
			Open = false;
			if (App.ActiveDocument == this)
			{
				StandInDocument next = documents.Items.Cast<StandInDocument>().LastOrDefault(d => d.Views.Count > 0);
				if (next != null)
					next.Activate();
				else
					((StandInUserInterfaceManager)App.UserInterfaceManager).ChangeEnvironment(StandInUserInterfaceManager.MainFrame, () => App.ActiveDocument = null);
			}
			if (OnClose != null)
				OnClose(EventTimingEnum.kAfter, StandInObjects.Context, out code);
			documents.RaiseClose(this, EventTimingEnum.kAfter);
		}

		/// <summary>The objects of this document that carry an attribute of that set and name, and value when one is given.</summary>
		public ObjectCollection FindObjects(string AttributeSetName, string AttributeName, string AttributeValue)
		{
			return new StandInObjects(Attributed.Where(sets => sets.get_NameIsUsed(AttributeSetName)
				&& (string.IsNullOrEmpty(AttributeName) || ((StandInAttributeSet)sets.get_Item(AttributeSetName)).Matches(AttributeName, AttributeValue)))
				.Select(sets => sets.Parent));
		}
	}

	public class StandInPartDocument : StandInDocument, PartDocument
	{
		public StandInPartDocument(StandInApplication app, string fullFileName) : base(app, fullFileName)
		{
			Definition = new StandInPartDefinition(this);
		}

		public override DocumentTypeEnum DocumentType { get { return DocumentTypeEnum.kPartDocumentObject; } }
		protected override string Environment { get { return "PMxPartEnvironment"; } }
		public PartComponentDefinition ComponentDefinition { get { return (PartComponentDefinition)Definition; } }
	}

	public class StandInAssemblyDocument : StandInDocument, AssemblyDocument
	{
		public StandInAssemblyDocument(StandInApplication app, string fullFileName) : base(app, fullFileName)
		{
			Definition = new StandInAssemblyDefinition(this);
		}

		public override DocumentTypeEnum DocumentType { get { return DocumentTypeEnum.kAssemblyDocumentObject; } }
		protected override string Environment { get { return "AMxAssemblyEnvironment"; } }
		public AssemblyComponentDefinition ComponentDefinition { get { return (AssemblyComponentDefinition)Definition; } }
		/// <summary>The host does not save documents.</summary>
		public int FileSaveCounter { get { return 0; } }

		internal bool References(Document doc)
		{
			return ComponentDefinition.Occurrences.Cast<ComponentOccurrence>().Any(o => ((ComponentDefinition)o.Definition).Document == doc);
		}
	}

	/// <summary>A drawing document: its sheets, read from its file (see Drawings.cs), and their views; annotations, parts lists and styles are not modelled.</summary>
	public class StandInDrawingDocument : StandInDocument, DrawingDocument
	{
		public StandInDrawingDocument(StandInApplication app, string fullFileName) : base(app, fullFileName)
		{
			Sheets = new StandInSheets();
		}

		public override DocumentTypeEnum DocumentType { get { return DocumentTypeEnum.kDrawingDocumentObject; } }
		protected override string Environment { get { return "DLxDrawingEnvironment"; } }
		public Sheet ActiveSheet { get { return Sheets.Count > 0 ? Sheets[1] : null; } }
		public DrawingBOMs DrawingBOMs { get { return null; } }
		public Sheets Sheets { get; private set; }

		protected override void Read(XElement root)
		{
			StandInSheet.Read(this, root);
		}
		public DrawingStylesManager StylesManager { get { return null; } }
	}
}
