// Stand-in for the CAD host (see Host.cs): the attribute sets that objects carry, the property
// sets and the document interests of documents. Every change can be taken back by the open
// transaction's abort.
using System;
using System.Collections;
using System.Linq;

namespace Inventor
{
	public enum ValueTypeEnum
	{
		kIntegerType = 1,
		kStringType = 3
	}

	public interface Attribute
	{
		string Name { get; }
		object Value { get; set; }
		ValueTypeEnum ValueType { get; }
	}

	public interface AttributeSet : IEnumerable
	{
		int Count { get; }
		string Name { get; }
		Attribute Add(string AttributeName, ValueTypeEnum ValueType, object Value);
		Attribute get_Item(object Index);
		bool get_NameIsUsed(string AttributeName);
	}

	public interface AttributeSets : IEnumerable
	{
		int Count { get; }
		AttributeSet Add(string AttributeSetName, bool CopyWithOwner);
		AttributeSet AddTransient(string AttributeSetName, bool CopyWithOwner);
		AttributeSet get_Item(object Index);
		bool get_NameIsUsed(string AttributeSetName);
	}

	public interface AttributeManager
	{
		ObjectCollection FindObjects(string AttributeSetName = "", string AttributeName = "", string AttributeValue = "");
	}

	/// <summary>A name-keyed collection of the host: an index is a name or a 1-based number.</summary>
	public class StandInNamed<T> : StandInList<T>
	{
		internal readonly StandInDocument Doc;
		private readonly Func<T, string> name;

		internal StandInNamed(StandInDocument doc, Func<T, string> name)
		{
			Doc = doc;
			this.name = name;
		}

		public T get_Item(object Index)
		{
			if (!(Index is string))
				return this[Convert.ToInt32(Index)];
			T item = Items.FirstOrDefault(i => name(i) == (string)Index);
			if (item == null)
				throw new ArgumentException("No item named " + Index);
			return item;
		}

		public bool get_NameIsUsed(string Name) { return Items.Any(i => name(i) == Name); }

		/// <summary>Adds an item under a new name; an abort takes it away again.</summary>
		internal T AddNew(string Name, T item)
		{
			if (get_NameIsUsed(Name))
				throw new ArgumentException("The name is used already: " + Name);
			Add(item);
			Doc.Changed(() => Items.Remove(item));
			return item;
		}
	}

	public class StandInAttributeSets : StandInNamed<AttributeSet>, AttributeSets
	{
		public StandInAttributeSets(StandInDocument doc, object parent) : base(doc, s => s.Name)
		{
			Parent = parent;
			doc.Attributed.Add(this);
		}

		public object Parent { get; private set; }
		public AttributeSet Add(string AttributeSetName, bool CopyWithOwner) { return AddNew(AttributeSetName, new StandInAttributeSet(Doc, AttributeSetName)); }
		/// <summary>The host keeps nothing on disk, so transient sets are like the others.</summary>
		public AttributeSet AddTransient(string AttributeSetName, bool CopyWithOwner) { return Add(AttributeSetName, CopyWithOwner); }
	}

	public class StandInAttributeSet : StandInNamed<Attribute>, AttributeSet
	{
		public StandInAttributeSet(StandInDocument doc, string name) : base(doc, a => a.Name) { Name = name; }

		public string Name { get; private set; }
		public Attribute Add(string AttributeName, ValueTypeEnum ValueType, object Value) { return AddNew(AttributeName, new StandInAttribute(Doc, AttributeName, ValueType, Value)); }

		/// <summary>Whether the set has the attribute, with that value when a value is given.</summary>
		internal bool Matches(string attribute, string value)
		{
			return get_NameIsUsed(attribute) && (string.IsNullOrEmpty(value) || Equals(get_Item(attribute).Value as string, value));
		}
	}

	/// <summary>A value that an abort of the open transaction sets back.</summary>
	public class StandInValue
	{
		private readonly StandInDocument doc;
		private object value;

		internal StandInValue(StandInDocument doc, object value)
		{
			this.doc = doc;
			this.value = value;
		}

		public object Value
		{
			get { return value; }
			set
			{
				object old = this.value;
				this.value = value;
				doc.Changed(() => this.value = old);
			}
		}
	}

	public class StandInAttribute : StandInValue, Attribute
	{
		internal StandInAttribute(StandInDocument doc, string name, ValueTypeEnum type, object value) : base(doc, value)
		{
			Name = name;
			ValueType = type;
		}

		public string Name { get; private set; }
		public ValueTypeEnum ValueType { get; private set; }
	}

	public interface Property
	{
		string DisplayName { get; }
		string Name { get; }
		int PropId { get; }
		object Value { get; set; }
	}

	public interface PropertySet : IEnumerable
	{
		int Count { get; }
		Property this[int Index] { get; }
		string InternalName { get; }
		string Name { get; }
		Property Add(object PropValue, string Name = "", int PropId = 0);
	}

	public interface PropertySets : IEnumerable
	{
		int Count { get; }
		PropertySet this[object Index] { get; }
		PropertySet Add(string Name, string InternalName = "");
	}

	/// <summary>A document's property sets, found by name or internal name; it starts with the three standard ones.</summary>
	public class StandInPropertySets : StandInNamed<PropertySet>, PropertySets
	{
		public StandInPropertySets(StandInDocument doc) : base(doc, s => s.Name)
		{
			Add("Summary Information", "{F29F85E0-4FF9-1068-AB91-08002B27B3D9}");
			Add("Document Summary Information", "{D5CDD502-2E9C-101B-9397-08002B2CF9AE}");
			Add("Design Tracking Properties", "{32853F0F-3444-11d1-9E93-0060B03C1CA6}").Add(System.IO.Path.GetFileNameWithoutExtension(doc.FullFileName), "Part Number", 5);
		}

		public PropertySet this[object Index]
		{
			get { return Items.FirstOrDefault(s => Equals(s.InternalName, Index)) ?? get_Item(Index); }
		}

		public PropertySet Add(string Name, string InternalName)
		{
			return AddNew(Name, new StandInPropertySet(Doc, Name, string.IsNullOrEmpty(InternalName) ? Guid.NewGuid().ToString("B").ToUpperInvariant() : InternalName));
		}
	}

	public class StandInPropertySet : StandInNamed<Property>, PropertySet
	{
		public StandInPropertySet(StandInDocument doc, string name, string internalName) : base(doc, p => p.Name)
		{
			Name = name;
			InternalName = internalName;
		}

		public string Name { get; private set; }
		public string InternalName { get; private set; }

		/// <summary>A property id of 0 takes the next free one.</summary>
		public Property Add(object PropValue, string Name, int PropId)
		{
			if (PropId == 0)
				PropId = Items.Select(p => p.PropId).DefaultIfEmpty(1).Max() + 1;
			return AddNew(Name, new StandInProperty(Doc, Name, PropId, PropValue));
		}
	}

	public class StandInProperty : StandInValue, Property
	{
		internal StandInProperty(StandInDocument doc, string name, int id, object value) : base(doc, value)
		{
			Name = name;
			PropId = id;
		}

		public string Name { get; private set; }
		public string DisplayName { get { return Name; } }
		public int PropId { get; private set; }
	}

	public enum DocumentInterestTypeEnum
	{
		kInterested = 1,
		kDLLDocumentInterest = 2
	}

	public interface DocumentInterest
	{
		string ClientData { get; set; }
		string ClientId { get; }
		string Name { get; }
		void Delete();
	}

	public interface DocumentInterests : IEnumerable
	{
		int Count { get; }
		DocumentInterest this[int Index] { get; }
		DocumentInterest Add(string ClientId, string Name, DocumentInterestTypeEnum InterestType, int DataVersion, string ClientData = "");
		bool HasInterest(string ClientId);
	}

	/// <summary>The add-ins that take an interest in a document, found by client id or name.</summary>
	public class StandInDocumentInterests : StandInNamed<DocumentInterest>, DocumentInterests
	{
		public StandInDocumentInterests(StandInDocument doc) : base(doc, i => i.ClientId) { }

		public DocumentInterest Add(string ClientId, string Name, DocumentInterestTypeEnum InterestType, int DataVersion, string ClientData)
		{
			Add(new StandInDocumentInterest(this, ClientId, Name, ClientData));
			return Items.Last();
		}

		public bool HasInterest(string ClientId)
		{
			return Items.Any(i => string.Equals(i.ClientId, ClientId, StringComparison.OrdinalIgnoreCase) || string.Equals(i.Name, ClientId, StringComparison.OrdinalIgnoreCase));
		}
	}

	public class StandInDocumentInterest : DocumentInterest
	{
		private readonly StandInDocumentInterests owner;

		internal StandInDocumentInterest(StandInDocumentInterests owner, string clientId, string name, string clientData)
		{
			this.owner = owner;
			ClientId = clientId;
			Name = name;
			ClientData = clientData;
		}

		public string ClientData { get; set; }
		public string ClientId { get; private set; }
		public string Name { get; private set; }
		public void Delete() { owner.Items.Remove(this); }
	}
}
