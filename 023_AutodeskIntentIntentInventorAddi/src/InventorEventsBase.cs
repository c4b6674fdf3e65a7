using System;
using System.Collections.Generic;
using System.Reflection;

namespace Autodesk.Intent.IntentInventor.Addin
{
	/// <summary>
	/// Base of the add-in's handler sets for the host's event objects. The event object is the host
	/// property named as the subclass, on an object the subclass holds (DocumentEvents of the watched
	/// document) or on the application or one of its managers (TransactionEvents of the transaction
	/// manager). Attach hooks each private handler of the subclass to the event whose name, without
	/// "On", ends the handler's name (OnDocumentChange handles OnChange) and whose signature it has.
	/// </summary>
	internal abstract class InventorEventsBase : IDisposable
	{
		private readonly List<KeyValuePair<EventInfo, Delegate>> hooked = new List<KeyValuePair<EventInfo, Delegate>>();
		private object source;

		protected Inventor.Application ThisApplication
		{
			get { return InventorUtils.ThisApplication.Application; }
		}

		/// <summary>
		/// Whether an Intent command is running.
		/// </summary>
		protected bool IsIntentBusy
		{
			get { return HostServices.Commands.Command.TheActiveCommand != null; }
		}

		protected void Attach()
		{
			Detach();
			PropertyInfo property = null;
			foreach (object owner in Owners())
			{
				property = owner == null ? null : owner.GetType().GetProperty(GetType().Name);
				if (property != null)
				{
					source = property.GetValue(owner, null);
					break;
				}
			}
			if (source == null)
				return;
			foreach (EventInfo hostEvent in property.PropertyType.GetEvents())
				foreach (MethodInfo handler in GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Delegate hook = handler.Name.EndsWith(hostEvent.Name.Substring(2), StringComparison.Ordinal)
						? Delegate.CreateDelegate(hostEvent.EventHandlerType, this, handler, false) : null;
					if (hook != null)
					{
						hostEvent.AddEventHandler(source, hook);
						hooked.Add(new KeyValuePair<EventInfo, Delegate>(hostEvent, hook));
					}
				}
		}

		private IEnumerable<object> Owners()
		{
			foreach (FieldInfo field in GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				yield return field.GetValue(this);
			Inventor.Application app = ThisApplication;
			yield return app;
			yield return app.TransactionManager;
			yield return app.UserInterfaceManager;
			yield return app.CommandManager;
		}

		internal void Detach()
		{
			foreach (KeyValuePair<EventInfo, Delegate> hook in hooked)
				hook.Key.RemoveEventHandler(source, hook.Value);
			hooked.Clear();
			source = null;
		}

		public void Dispose()
		{
			Detach();
		}
	}
}
