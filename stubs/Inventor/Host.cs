// Stand-in for the CAD host that the add-in family (023, 024, 018, 026, 006, 028, 029) runs in.
// The host is a whole CAD program and is not rebuilt: this is its API namespace, written from the
// callers, with a plain in-memory host behind the parts that the jobs run through. This file holds
// the application, its add-ins and the small value objects it hands out.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Inventor
{
	public interface InventorServer
	{
		ApplicationAddIns ApplicationAddIns { get; }
		AssemblyOptions AssemblyOptions { get; }
		ChangeManager ChangeManager { get; }
		DesignProjectManager DesignProjectManager { get; }
		DisplayOptions DisplayOptions { get; }
		Documents Documents { get; }
		DrawingOptions DrawingOptions { get; }
		FileLocations FileLocations { get; }
		FileManager FileManager { get; }
		FileOptions FileOptions { get; }
		GeneralOptions GeneralOptions { get; }
		iFeatureOptions iFeatureOptions { get; }
		string InstallPath { get; }
		int Locale { get; }
		ObjectsEnumeratorByVariant Preferences { get; }
		SoftwareVersion SoftwareVersion { get; }
		TransactionManager TransactionManager { get; }
		TransientBRep TransientBRep { get; }
		TransientGeometry TransientGeometry { get; }
		TransientObjects TransientObjects { get; }
		UnitsOfMeasure UnitsOfMeasure { get; }
	}

	public interface Application : InventorServer
	{
		ColorScheme ActiveColorScheme { get; }
		Document ActiveDocument { get; }
		object ActiveEditObject { get; }
		View ActiveView { get; }
		ApplicationEvents ApplicationEvents { get; }
		CommandManager CommandManager { get; }
		void CreateFileDialog(out FileDialog FileDialog);
		FileAccessEvents FileAccessEvents { get; }
		int MainFrameHWND { get; }
		bool MRUEnabled { get; set; }
		bool SilentOperation { get; set; }
		string StatusBarText { get; set; }
		UserInterfaceManager UserInterfaceManager { get; }
	}

	public interface ApplicationAddInServer
	{
		void Activate(ApplicationAddInSite AddInSiteObject, bool FirstTime);
		void Deactivate();
	}

	public interface ApplicationAddInSite
	{
		Application Application { get; }
	}

	/// <summary>The exported type of an add-in that the starter add-in (006) looks for.</summary>
	public interface IRxTranslatorAddInServer2 { }

	public interface SoftwareVersion
	{
		int Major { get; }
		int Minor { get; }
		int ServicePack { get; }
		ProductEditionEnum ProductEdition { get; }
	}

	public interface FileLocations
	{
		string DesignDataPath { get; }
		string Workspace { get; }
	}

	/// <summary>
	/// The in-memory host. The program that plays the host creates it, hands it to its add-ins
	/// (<see cref="LoadAddIn"/>), opens documents through <see cref="Documents"/>, presses buttons
	/// through the user-interface manager, picks entities (<see cref="Pick"/>), and ends with
	/// <see cref="Quit"/>. Its subsystems that no job reaches (most options, the change manager,
	/// B-rep) are not modelled and read as null.
	/// </summary>
	public class StandInApplication : Application, ApplicationAddInSite, SoftwareVersion, FileLocations, DisplayOptions, DrawingOptions
	{
		private readonly List<ApplicationAddInServer> addIns = new List<ApplicationAddInServer>();

		public StandInApplication()
		{
			Documents = new StandInDocuments(this);
			TransactionManager = new StandInTransactionManager(this);
			UnitsOfMeasure = new StandInUnitsOfMeasure(null);
			CommandManager = new StandInCommandManager();
			UserInterfaceManager = new StandInUserInterfaceManager();
			Workspace = DesignDataPath = Directory.GetCurrentDirectory();
		}

		/// <summary>Activates an add-in as the host does at its start; <see cref="Quit"/> deactivates it.</summary>
		public void LoadAddIn(ApplicationAddInServer addIn)
		{
			addIns.Add(addIn);
			addIn.Activate(this, true);
		}

		/// <summary>Closes every document and deactivates the add-ins, the last loaded first.</summary>
		public void Quit()
		{
			Documents.CloseAll(false);
			for (int i = addIns.Count - 1; i >= 0; i--)
				addIns[i].Deactivate();
			addIns.Clear();
		}

		/// <summary>
		/// A user's pick of an entity in the graphics window: it goes to the running interaction's
		/// select events, and is ignored when none runs or its selection is disabled.
		/// </summary>
		public void Pick(object entity)
		{
			StandInInteractionEvents running = ((StandInCommandManager)CommandManager).Running;
			if (running != null)
				running.Select.Pick(entity);
		}

		Application ApplicationAddInSite.Application { get { return this; } }

		// The host's identity: version 1.0 of a standard edition.
		public int Major { get { return 1; } }
		public int Minor { get { return 0; } }
		public int ServicePack { get { return 0; } }
		public ProductEditionEnum ProductEdition { get { return ProductEditionEnum.kInventorProductEdition; } }

		public string Workspace { get; set; }
		public string DesignDataPath { get; set; }
		public bool Show3DIndicator { get; set; }
		public DefaultDrawingFileTypeEnum DefaultDrawingFileType { get; set; }
		public bool EnableBackgroundUpdates { get; set; }
		public bool MemorySavingMode { get; set; }

		public Documents Documents { get; private set; }
		public TransactionManager TransactionManager { get; private set; }
		public UnitsOfMeasure UnitsOfMeasure { get; private set; }
		public CommandManager CommandManager { get; private set; }
		public UserInterfaceManager UserInterfaceManager { get; private set; }
		public ApplicationEvents ApplicationEvents { get { return (StandInDocuments)Documents; } }
		public FileAccessEvents FileAccessEvents { get { return (StandInDocuments)Documents; } }
		public Document ActiveDocument { get; internal set; }
		public View ActiveView { get { return ActiveDocument == null || ActiveDocument.Views.Count == 0 ? null : ActiveDocument.Views[1]; } }
		public SoftwareVersion SoftwareVersion { get { return this; } }
		public FileLocations FileLocations { get { return this; } }
		public DisplayOptions DisplayOptions { get { return this; } }
		public DrawingOptions DrawingOptions { get { return this; } }
		public TransientGeometry TransientGeometry { get { return StandInGeometry.Instance; } }
		public TransientObjects TransientObjects { get { return StandInGeometry.Instance; } }
		public string InstallPath { get { return AppDomain.CurrentDomain.BaseDirectory; } }
		public int Locale { get { return 1033; } }
		public bool MRUEnabled { get; set; }
		public bool SilentOperation { get; set; }
		public string StatusBarText { get; set; }
		/// <summary>The host has no main window.</summary>
		public int MainFrameHWND { get { return 0; } }
		public object ActiveEditObject { get { return ActiveDocument; } }

		public void CreateFileDialog(out FileDialog FileDialog) { FileDialog = null; }
		public ColorScheme ActiveColorScheme { get; } = new StandInColorScheme();
		public ApplicationAddIns ApplicationAddIns { get { return null; } }
		public AssemblyOptions AssemblyOptions { get { return null; } }
		public ChangeManager ChangeManager { get { return null; } }
		public DesignProjectManager DesignProjectManager { get { return null; } }
		public FileManager FileManager { get { return null; } }
		public FileOptions FileOptions { get { return null; } }
		public GeneralOptions GeneralOptions { get { return null; } }
		public iFeatureOptions iFeatureOptions { get { return null; } }
		public ObjectsEnumeratorByVariant Preferences { get { return null; } }
		public TransientBRep TransientBRep { get { return null; } }
	}

	/// <summary>The host's colour scheme: its highlight colours of models and of drawings.</summary>
	public class StandInColorScheme : ColorScheme
	{
		public Color HighlightColor { get; } = new StandInColor(255, 255, 0);
		public Color HighlightColor2D { get; } = new StandInColor(255, 0, 0);
	}

	public class StandInColor : Color
	{
		public StandInColor(byte red, byte green, byte blue) { Red = red; Green = green; Blue = blue; }

		public byte Red { get; private set; }
		public byte Green { get; private set; }
		public byte Blue { get; private set; }
	}

	internal static class StandInNames
	{
		/// <summary>The stem with the first number from 1 that no name taken has, as the host names new objects.</summary>
		internal static string Free(string stem, IEnumerable<string> taken)
		{
			int number = 1;
			while (taken.Contains(stem + number))
				number++;
			return stem + number;
		}
	}

	/// <summary>The host's collections: 1-based, enumerated over a copy so that items may be deleted meanwhile.</summary>
	public class StandInList<T> : IEnumerable
	{
		internal readonly List<T> Items = new List<T>();

		public int Count { get { return Items.Count; } }
		public T this[int Index] { get { return Items[Index - 1]; } }
		public IEnumerator GetEnumerator() { return Items.ToArray().GetEnumerator(); }
		internal T Add(T item) { Items.Add(item); return item; }

		/// <summary>Adds a new item of the document, which an abort or Undo takes away again with its attribute sets.</summary>
		internal T AddUndoable(StandInDocument doc, T item, AttributeSets sets)
		{
			Items.Add(item);
			doc.Changed(() =>
			{
				Items.Remove(item);
				doc.Attributed.Remove((StandInAttributeSets)sets);
			});
			return item;
		}

		/// <summary>Takes an item of the document away, with its attribute sets; an abort or Undo puts it back in its place.</summary>
		internal void RemoveUndoable(StandInDocument doc, T item, AttributeSets sets)
		{
			int index = Items.IndexOf(item);
			Items.Remove(item);
			doc.Attributed.Remove((StandInAttributeSets)sets);
			doc.Changed(() =>
			{
				Items.Insert(index, item);
				doc.Attributed.Add((StandInAttributeSets)sets);
			});
		}
	}

	public interface ObjectsEnumerator : IEnumerable
	{
		int Count { get; }
		object this[int Index] { get; }
	}

	public interface ObjectCollection : IEnumerable
	{
		int Count { get; }
		object this[int Index] { get; }
		void Add(object Item);
	}

	public interface NameValueMap
	{
		void Add(string Name, object Value);
	}

	public class StandInObjects : StandInList<object>, ObjectsEnumerator, ObjectCollection, NameValueMap
	{
		public StandInObjects(IEnumerable items) { foreach (object item in items) Items.Add(item); }

		/// <summary>A new, empty context for an event.</summary>
		internal static NameValueMap Context { get { return new StandInObjects(new object[0]); } }

		public void Add(string Name, object Value) { Items.Add(new KeyValuePair<string, object>(Name, Value)); }
		public void Add(object Item) { Items.Add(Item); }
	}

	public interface TransientObjects
	{
		NameValueMap CreateNameValueMap();
		ObjectCollection CreateObjectCollection(object Vector);
	}

	public interface TransientGeometry
	{
		Box CreateBox();
		Point CreatePoint(double XCoord, double YCoord, double ZCoord);
		Point2d CreatePoint2d(double XCoord, double YCoord);
		UnitVector CreateUnitVector(double XCoord, double YCoord, double ZCoord);
	}

	public interface Point
	{
		double X { get; }
		double Y { get; }
		double Z { get; }
	}

	public interface Vector : Point { }

	public interface UnitVector : Vector { }

	public interface Point2d
	{
		double X { get; }
		double Y { get; }
		double DistanceTo(Point2d Point);
	}

	/// <summary>The host's points and vectors, and its factories of transient objects.</summary>
	public class StandInGeometry : UnitVector, Point2d, TransientGeometry, TransientObjects
	{
		internal static readonly StandInGeometry Instance = new StandInGeometry(0, 0, 0);

		public StandInGeometry(double x, double y, double z) { X = x; Y = y; Z = z; }

		public double X { get; private set; }
		public double Y { get; private set; }
		public double Z { get; private set; }
		public double DistanceTo(Point2d Point) { return Math.Sqrt((X - Point.X) * (X - Point.X) + (Y - Point.Y) * (Y - Point.Y)); }

		public Point CreatePoint(double XCoord, double YCoord, double ZCoord) { return new StandInGeometry(XCoord, YCoord, ZCoord); }
		public Point2d CreatePoint2d(double XCoord, double YCoord) { return new StandInGeometry(XCoord, YCoord, 0); }
		public UnitVector CreateUnitVector(double XCoord, double YCoord, double ZCoord) { return new StandInGeometry(XCoord, YCoord, ZCoord); }
		public Box CreateBox() { return null; }
		public NameValueMap CreateNameValueMap() { return StandInObjects.Context; }
		public ObjectCollection CreateObjectCollection(object Vector) { return new StandInObjects((Vector as IEnumerable) ?? new object[0]); }
	}
}
