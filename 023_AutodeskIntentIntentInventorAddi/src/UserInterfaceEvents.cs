/*
 * Relays Inventor user-interface events to the add-in UI and keeps the Intent browser and ribbon
 * in step with workspace switches. Environment changes arrive as before/after pairs. The before
 * half records the outgoing workspace in previousEnvName, so the after half can tell whether the
 * user came from an Intent workspace. Reset events are passed to AddinUI unchanged.
 */
using System.Windows.Forms;

namespace Autodesk.Intent.IntentInventor.Addin
{
	/// <summary>
	/// Handles the user interface events
	/// </summary>
	internal class UserInterfaceEvents : InventorEventsBase
	{
		// Workspace that was active when the latest before-event arrived.
		private string previousEnvName = "";
		
		internal UserInterfaceEvents()
		{
			Attach();
		}
		
		void OnResetEnvironments(Inventor.ObjectsEnumerator Environments, Inventor.NameValueMap Context)
		{
			AddinUI.OnResetEnvironments(Environments, Context);
		}
		
		void OnResetCommandBars(Inventor.ObjectsEnumerator CommandBars, Inventor.NameValueMap Context)
		{
			AddinUI.OnResetCommandBars(CommandBars, Context);
		}
		
		void OnEnvironmentChange(Inventor.Environment env, Inventor.EnvironmentStateEnum envState, 
								 Inventor.EventTimingEnum BeforeOrAfter, Inventor.NameValueMap Context, 
								 out Inventor.HandlingCodeEnum HandlingCode)
		{
			// The event is never marked handled, so Inventor carries on with its own processing.
			// While EventsHandling is suspended, the method does nothing else.
			HandlingCode = Inventor.HandlingCodeEnum.kEventNotHandled;
			if (Intent.InventorUtils.EventsHandling.Suspended)
				return;
			
			string activeEnvName = ThisApplication.UserInterfaceManager.ActiveEnvironment.InternalName;
			
			bool ebefore = BeforeOrAfter == Inventor.EventTimingEnum.kBefore;
			bool eafter = BeforeOrAfter == Inventor.EventTimingEnum.kAfter;
			
			bool actevent = envState == Inventor.EnvironmentStateEnum.kActivateEnvironment;
			bool chevent = actevent || envState == Inventor.EnvironmentStateEnum.kChangeToEnvironment;
			bool dchevent = envState == Inventor.EnvironmentStateEnum.kDeactivateEnvironment || 
							envState == Inventor.EnvironmentStateEnum.kChangeFromEnvironment;
			
			bool envInventorIntentModeling = env.InternalName == "Archon:Env";			
			bool envIntent = AddinUI.IsIntentEnvironment(env.InternalName);
			
			// after event
			if (eafter && actevent)
			{
				if (envInventorIntentModeling)
				   IntentBrowserTrack.ShowIntentBrowser = false;
			}
			
			// before event
			if (ebefore)
			{
				// This is stored on every before event, whatever the state. When an Intent
				// workspace is being left, IntentBrowserTrack.ReadState runs before the switch
				// happens.
				previousEnvName = activeEnvName;
				if (dchevent && AddinUI.IsIntentEnvironment(activeEnvName))
					IntentBrowserTrack.ReadState();
			}
			
			// after event
			if (eafter)
			{
				if (chevent)
				{
					Utils.DelayedInvoker.Invoke(new MethodInvoker(AddinUI.EnableDisableButtons));
					if (envIntent)
					{
						// The browser is activated only on entry from a non-Intent workspace, so
						// moving between two Intent workspaces leaves it alone. The return skips
						// the ribbon update that other workspaces get.
						if (!IsIntentBusy && !AddinUI.IsIntentEnvironment(previousEnvName))
							TheAddin.IntentBrowserActivate(true);
						Utils.DelayedInvoker.Invoke(new MethodInvoker(AddinUI.UpdateParallelEnvironments));
						return;
					}
					else
						AddinUI.UpdateRibbon();
				}
			}
		}
	}
}
