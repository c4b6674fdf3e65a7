using System;
using System.Collections.Generic;
using Autodesk.Intent.HostServices.Commands;
using Autodesk.Intent.IntentInventor.Addin.Commands;

namespace Autodesk.Intent.IntentInventor.Addin
{
	/// <summary>
	/// The add-in's ribbon: a button in the host for each of its commands. A press runs a new object
	/// of the command; the button's enabled state follows one object of the command that is kept.
	/// </summary>
	internal static class AddinUI
	{
		/// <summary>The environment of the add-in's own workspace.</summary>
		internal const string IntentEnvironment_InternalName = "Intent:Environment";

		/// <summary>The button of the adoption wizard.</summary>
		internal const string AdoptButton_InternalName = "Intent:Adopt";

		private static readonly List<Inventor.ButtonDefinition> s_buttons = new List<Inventor.ButtonDefinition>();
		private static readonly List<Command> s_commands = new List<Command>();

		/// <summary>
		/// Defines the buttons. The adoption wizard is not among the add-in's parts: its button is
		/// defined, disabled.
		/// </summary>
		internal static void CreateButtons()
		{
			Add("Intent:About", "About", () => new AboutCommand());
			Add("Intent:ProjectEditor", "Project Editor", () => new ProjectEditorCommand());
			Add("Intent:PlaceFromIntent", "Place from Intent", () => new Commands.PlaceFromIntentCommand(null));
			Add("Intent:PromoteToDesign", "Promote to Design", () => new Commands.PromoteToDesignCommand(IntentModelBrowser.SelectedPart));
			Add("Intent:Reference", "Reference", () => new ReferenceCommand());
			Inventor.ButtonDefinition progress = Add("Intent:RenderProgress", "Render Progress", () => new RenderProgressIndicatorCommand());
			progress.Pressed = TheAddin.IntentAPI.Options.IsRenderProgressEnabled;
			progress.OnExecute += delegate
			{
				TheAddin.IntentAPI.Options.IsRenderProgressEnabled = progress.Pressed = !progress.Pressed;
			};
			Add("Intent:SystemMessages", "System Messages", () => new SystemMessagesCommand());
			Add("Intent:GarbageCollect", "Garbage Collect", () => new GarbageCollectCommand());
			s_buttons.Add(Buttons.Add("Adopt", AdoptButton_InternalName));
			s_buttons[s_buttons.Count - 1].Enabled = false;
			EnableDisableButtons();
		}

		private static Inventor.ButtonDefinitions Buttons
		{
			get { return InventorUtils.ThisApplication.UserInterfaceManager.ButtonDefinitions; }
		}

		private static Inventor.ButtonDefinition Add(string internalName, string displayName, Func<Command> create)
		{
			Inventor.ButtonDefinition button = Buttons.Add(displayName, internalName);
			Command state = create();
			state.CommandEnabledChanged += delegate { button.Enabled = state.ButtonEnabled; };
			button.OnExecute += delegate { create().ExecuteCommand(); };
			s_buttons.Add(button);
			s_commands.Add(state);
			return button;
		}

		internal static void DeleteButtons()
		{
			foreach (Inventor.ButtonDefinition button in s_buttons)
				button.Delete();
			s_buttons.Clear();
			s_commands.Clear();
		}

		/// <summary>
		/// Enables each button as far as its command may run now.
		/// </summary>
		internal static void EnableDisableButtons()
		{
			foreach (Command command in s_commands)
				command.UpdateButtonState();
		}

		internal static bool IsIntentEnvironment(string internalName)
		{
			return internalName == IntentEnvironment_InternalName;
		}

		/// <summary>
		/// Brings the buttons up to date with the environment the host shows.
		/// </summary>
		internal static void UpdateRibbon()
		{
			EnableDisableButtons();
		}

		/// <summary>
		/// Brings the buttons up to date when the host shows the add-in's environment beside another.
		/// </summary>
		internal static void UpdateParallelEnvironments()
		{
			UpdateRibbon();
		}

		internal static void OnResetEnvironments(Inventor.ObjectsEnumerator Environments, Inventor.NameValueMap Context)
		{
			UpdateRibbon();
		}

		internal static void OnResetCommandBars(Inventor.ObjectsEnumerator CommandBars, Inventor.NameValueMap Context)
		{
			UpdateRibbon();
		}
	}
}
