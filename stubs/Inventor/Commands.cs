// Stand-in for the CAD host (see Host.cs): its transactions, its command manager with the
// interactions that take the user's picks, and its user interface: environments and the button
// definitions that add-ins create.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Inventor
{
	public enum EventTimingEnum
	{
		kBefore = 2,
		kAfter = 3
	}

	public enum HandlingCodeEnum
	{
		kEventNotHandled = 0,
		kEventHandled = 1
	}

	public enum CommandTypesEnum
	{
		kEditCmdType = 1
	}

	public interface Transaction
	{
		TransactionsEnumerator ChildTransactions { get; }
		int Id { get; }
		void Abort();
		void End();
	}

	public interface TransactionsEnumerator : IEnumerable
	{
		int Count { get; }
		Transaction this[int Index] { get; }
	}

	public interface TransactionManager
	{
		TransactionEvents TransactionEvents { get; }
		Transaction StartGlobalTransaction(_Document Document, string DisplayName);
		Transaction StartTransaction(_Document Document, string DisplayName);
	}

	public delegate void TransactionEventsSink_OnCommitEventHandler(Transaction TransactionObject, NameValueMap Context, EventTimingEnum BeforeOrAfter, out HandlingCodeEnum HandlingCode);
	public delegate void TransactionEventsSink_OnAbortEventHandler(Transaction TransactionObject, NameValueMap Context, EventTimingEnum BeforeOrAfter);

	/// <summary>The host raises OnCommit, OnAbort and, for its Undo command, OnUndo; the others are never raised.</summary>
	public interface TransactionEvents
	{
		event TransactionEventsSink_OnAbortEventHandler OnAbort;
		event TransactionEventsSink_OnCommitEventHandler OnCommit;
		event TransactionEventsSink_OnAbortEventHandler OnDelete;
		event TransactionEventsSink_OnCommitEventHandler OnRedo;
		event TransactionEventsSink_OnCommitEventHandler OnUndo;
	}

	/// <summary>
	/// Transactions nest: one started while another is open is its child, and only the innermost
	/// open one may end or abort. An abort takes back, last first, every change made within it.
	/// </summary>
	public class StandInTransactionManager : TransactionManager, TransactionEvents
	{
		private readonly StandInApplication app;
		private readonly Stack<StandInTransaction> open = new Stack<StandInTransaction>();
		private int lastId;

		internal StandInTransactionManager(StandInApplication app) { this.app = app; }

		/// <summary>The transactions committed at the top level, the last one last.</summary>
		public readonly List<Transaction> Committed = new List<Transaction>();

		public TransactionEvents TransactionEvents { get { return this; } }
		public event TransactionEventsSink_OnAbortEventHandler OnAbort;
		public event TransactionEventsSink_OnCommitEventHandler OnCommit;
		public event TransactionEventsSink_OnAbortEventHandler OnDelete { add { } remove { } }
		public event TransactionEventsSink_OnCommitEventHandler OnRedo { add { } remove { } }
		public event TransactionEventsSink_OnCommitEventHandler OnUndo;

		public Transaction StartTransaction(_Document Document, string DisplayName)
		{
			var transaction = new StandInTransaction(this, ++lastId, (StandInDocument)Document, DisplayName);
			if (open.Count > 0)
				open.Peek().Children.Add(transaction);
			open.Push(transaction);
			return transaction;
		}

		public Transaction StartGlobalTransaction(_Document Document, string DisplayName) { return StartTransaction(Document, DisplayName); }

		internal void Changed(Action undo)
		{
			if (open.Count > 0)
				open.Peek().Undo.Add(undo);
		}

		internal void Finish(StandInTransaction transaction, bool commit)
		{
			if (open.Count == 0 || open.Peek() != transaction)
				throw new InvalidOperationException("Transaction " + transaction.DisplayName + " is not the open one.");
			HandlingCodeEnum code;
			NameValueMap context = StandInObjects.Context;
			foreach (EventTimingEnum timing in new[] { EventTimingEnum.kBefore, EventTimingEnum.kAfter })
			{
				if (timing == EventTimingEnum.kAfter)
				{
					open.Pop();
					if (commit && open.Count > 0)
						open.Peek().Undo.AddRange(transaction.Undo);
					else if (commit)
						Committed.Add(transaction);
					else
						transaction.Undo.AsEnumerable().Reverse().ToList().ForEach(undo => undo());
				}
				if (commit && OnCommit != null)
					OnCommit(transaction, context, timing, out code);
				else if (!commit && OnAbort != null)
					OnAbort(transaction, context, timing);
				if (commit && transaction.Document != null)
					transaction.Document.RaiseChange(timing);
			}
		}

		/// <summary>
		/// The host's Undo command: takes back the last committed transaction, between OnUndo before
		/// and after. There is no Redo.
		/// </summary>
		public void UndoTransaction()
		{
			HandlingCodeEnum code;
			if (Committed.Count == 0)
				return;
			StandInTransaction transaction = (StandInTransaction)Committed[Committed.Count - 1];
			Committed.RemoveAt(Committed.Count - 1);
			if (OnUndo != null)
				OnUndo(transaction, StandInObjects.Context, EventTimingEnum.kBefore, out code);
			transaction.Undo.AsEnumerable().Reverse().ToList().ForEach(undo => undo());
			if (OnUndo != null)
				OnUndo(transaction, StandInObjects.Context, EventTimingEnum.kAfter, out code);
		}
	}

	public class StandInTransaction : Transaction
	{
		private readonly StandInTransactionManager manager;
		internal readonly List<Action> Undo = new List<Action>();
		internal readonly StandInDocument Document;
		internal readonly StandInList<Transaction> Children = new StandInList<Transaction>();

		internal StandInTransaction(StandInTransactionManager manager, int id, StandInDocument document, string displayName)
		{
			this.manager = manager;
			Id = id;
			Document = document;
			DisplayName = displayName;
		}

		public int Id { get; private set; }
		public string DisplayName { get; private set; }
		public TransactionsEnumerator ChildTransactions { get { return new StandInTransactions(Children.Items); } }
		public void End() { manager.Finish(this, true); }
		public void Abort() { manager.Finish(this, false); }
	}

	public class StandInTransactions : StandInList<Transaction>, TransactionsEnumerator
	{
		internal StandInTransactions(IEnumerable<Transaction> items) { Items.AddRange(items); }
	}

	public enum SelectionDeviceEnum
	{
		kGraphicsWindowSelection = 1
	}

	public interface CommandManager
	{
		InteractionEvents CreateInteractionEvents();
	}

	public delegate void InteractionEventsSink_OnTerminateEventHandler();

	public interface InteractionEvents
	{
		SelectEvents SelectEvents { get; }
		string StatusBarText { get; set; }
		event InteractionEventsSink_OnTerminateEventHandler OnTerminate;
		void Start();
		void Stop();
	}

	public delegate void SelectEventsSink_OnSelectEventHandler(ObjectsEnumerator JustSelectedEntities, SelectionDeviceEnum SelectionDevice, Point ModelPosition, Point2d ViewPosition, View View);
	public delegate void SelectEventsSink_OnPreSelectEventHandler(ref object PreSelectEntity, out bool DoHighlight, ref ObjectCollection MorePreSelectEntities, SelectionDeviceEnum SelectionDevice, Point ModelPosition, Point2d ViewPosition, View View);

	public interface SelectEvents
	{
		bool Enabled { get; set; }
		event SelectEventsSink_OnPreSelectEventHandler OnPreSelect;
		event SelectEventsSink_OnSelectEventHandler OnSelect;
		void AddToSelectedEntities(object Entity);
		void ResetSelections();
	}

	/// <summary>At most one interaction runs; starting another terminates it.</summary>
	public class StandInCommandManager : CommandManager
	{
		internal StandInInteractionEvents Running;

		public InteractionEvents CreateInteractionEvents() { return new StandInInteractionEvents(this); }
	}

	public class StandInInteractionEvents : InteractionEvents
	{
		private readonly StandInCommandManager manager;
		internal readonly StandInSelectEvents Select = new StandInSelectEvents();

		internal StandInInteractionEvents(StandInCommandManager manager) { this.manager = manager; }

		public SelectEvents SelectEvents { get { return Select; } }
		public string StatusBarText { get; set; }
		public event InteractionEventsSink_OnTerminateEventHandler OnTerminate;

		public void Start()
		{
			if (manager.Running != null)
				manager.Running.Stop();
			manager.Running = this;
		}

		public void Stop()
		{
			if (manager.Running != this)
				return;
			manager.Running = null;
			if (OnTerminate != null)
				OnTerminate();
		}
	}

	/// <summary>
	/// A pick is offered to the pre-select handlers first; unless they decline to highlight it, it
	/// joins the selection and the select handlers get it.
	/// </summary>
	public class StandInSelectEvents : SelectEvents
	{
		/// <summary>The entities selected so far.</summary>
		public readonly List<object> Selected = new List<object>();

		public bool Enabled { get; set; }
		public event SelectEventsSink_OnPreSelectEventHandler OnPreSelect;
		public event SelectEventsSink_OnSelectEventHandler OnSelect;
		public void AddToSelectedEntities(object Entity) { Selected.Add(Entity); }
		public void ResetSelections() { Selected.Clear(); }

		internal void Pick(object entity)
		{
			bool highlight = true;
			ObjectCollection more = null;
			if (!Enabled)
				return;
			if (OnPreSelect != null)
				OnPreSelect(ref entity, out highlight, ref more, SelectionDeviceEnum.kGraphicsWindowSelection, null, null, null);
			if (!highlight)
				return;
			Selected.Add(entity);
			if (OnSelect != null)
				OnSelect(new StandInObjects(new[] { entity }), SelectionDeviceEnum.kGraphicsWindowSelection, null, null, null);
		}
	}

	public enum EnvironmentStateEnum
	{
		kActivateEnvironment = 1,
		kDeactivateEnvironment = 2,
		kChangeToEnvironment = 3,
		kChangeFromEnvironment = 4
	}

	public interface Environment
	{
		string InternalName { get; }
	}

	public delegate void UserInterfaceEventsSink_OnEnvironmentChangeEventHandler(Environment Environment, EnvironmentStateEnum EnvironmentState, EventTimingEnum BeforeOrAfter, NameValueMap Context, out HandlingCodeEnum HandlingCode);
	public delegate void UserInterfaceEventsSink_OnResetEventHandler(ObjectsEnumerator Items, NameValueMap Context);

	/// <summary>The host raises OnEnvironmentChange; it has no reset command, so the others are never raised.</summary>
	public interface UserInterfaceEvents
	{
		event UserInterfaceEventsSink_OnEnvironmentChangeEventHandler OnEnvironmentChange;
		event UserInterfaceEventsSink_OnResetEventHandler OnResetCommandBars;
		event UserInterfaceEventsSink_OnResetEventHandler OnResetEnvironments;
	}

	public interface UserInterfaceManager
	{
		Environment ActiveEnvironment { get; }
		ButtonDefinitions ButtonDefinitions { get; }
		UserInterfaceEvents UserInterfaceEvents { get; }
	}

	/// <summary>
	/// The user interface shows one environment at a time: the frame's when no document is active,
	/// else that of the active document's kind. It holds the buttons that add-ins define.
	/// </summary>
	public class StandInUserInterfaceManager : UserInterfaceManager, UserInterfaceEvents
	{
		internal const string MainFrame = "FWxMainFrameEnvironment";

		public StandInUserInterfaceManager()
		{
			ActiveEnvironment = new StandInEnvironment(MainFrame);
			ButtonDefinitions = new StandInButtonDefinitions();
		}

		public Environment ActiveEnvironment { get; private set; }
		public ButtonDefinitions ButtonDefinitions { get; private set; }
		public UserInterfaceEvents UserInterfaceEvents { get { return this; } }
		public event UserInterfaceEventsSink_OnEnvironmentChangeEventHandler OnEnvironmentChange;
		public event UserInterfaceEventsSink_OnResetEventHandler OnResetCommandBars { add { } remove { } }
		public event UserInterfaceEventsSink_OnResetEventHandler OnResetEnvironments { add { } remove { } }

		/// <summary>
		/// Changes to the named environment around the given change: the handlers hear of leaving
		/// the old one and of changing to the new one, before and after.
		/// </summary>
		internal void ChangeEnvironment(string internalName, Action change)
		{
			Environment from = ActiveEnvironment, to = from.InternalName == internalName ? from : new StandInEnvironment(internalName);
			Raise(from, to, EventTimingEnum.kBefore);
			change();
			ActiveEnvironment = to;
			Raise(from, to, EventTimingEnum.kAfter);
		}

		private void Raise(Environment from, Environment to, EventTimingEnum timing)
		{
			HandlingCodeEnum code;
			if (OnEnvironmentChange == null || from == to)
				return;
			OnEnvironmentChange(from, EnvironmentStateEnum.kChangeFromEnvironment, timing, StandInObjects.Context, out code);
			OnEnvironmentChange(to, EnvironmentStateEnum.kChangeToEnvironment, timing, StandInObjects.Context, out code);
		}
	}

	public class StandInEnvironment : Environment
	{
		public StandInEnvironment(string internalName) { InternalName = internalName; }

		public string InternalName { get; private set; }
	}

	public delegate void ButtonDefinitionSink_OnExecuteEventHandler(NameValueMap Context);

	public interface ButtonDefinitions : IEnumerable
	{
		int Count { get; }
		ButtonDefinition this[object Index] { get; }
		ButtonDefinition Add(string DisplayName, string InternalName);
	}

	public interface ButtonDefinition
	{
		string DisplayName { get; }
		bool Enabled { get; set; }
		string InternalName { get; }
		bool Pressed { get; set; }
		event ButtonDefinitionSink_OnExecuteEventHandler OnExecute;
		void Delete();
		void Execute();
	}

	/// <summary>The buttons, each under its own internal name.</summary>
	public class StandInButtonDefinitions : StandInList<ButtonDefinition>, ButtonDefinitions
	{
		public ButtonDefinition this[object Index]
		{
			get
			{
				ButtonDefinition button = Index is string ? Items.FirstOrDefault(b => b.InternalName == (string)Index) : this[(int)Index];
				if (button == null)
					throw new ArgumentException("No button " + Index);
				return button;
			}
		}

		public ButtonDefinition Add(string DisplayName, string InternalName)
		{
			if (Items.Any(b => b.InternalName == InternalName))
				throw new ArgumentException("A button is defined already as " + InternalName);
			return Add(new StandInButtonDefinition(this, DisplayName, InternalName));
		}
	}

	/// <summary>A button: pressing it (<see cref="Execute"/>) raises OnExecute, and a disabled one cannot be pressed.</summary>
	public class StandInButtonDefinition : ButtonDefinition
	{
		private readonly StandInButtonDefinitions owner;

		internal StandInButtonDefinition(StandInButtonDefinitions owner, string displayName, string internalName)
		{
			this.owner = owner;
			DisplayName = displayName;
			InternalName = internalName;
			Enabled = true;
		}

		public string DisplayName { get; private set; }
		public string InternalName { get; private set; }
		public bool Enabled { get; set; }
		public bool Pressed { get; set; }
		public event ButtonDefinitionSink_OnExecuteEventHandler OnExecute;
		public void Delete() { owner.Items.Remove(this); }

		public void Execute()
		{
			if (!Enabled)
				throw new InvalidOperationException("The button " + InternalName + " is disabled.");
			if (OnExecute != null)
				OnExecute(StandInObjects.Context);
		}
	}
}
