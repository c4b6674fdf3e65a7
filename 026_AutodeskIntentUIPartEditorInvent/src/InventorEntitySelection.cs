/*
 * Wraps Inventor's interactive selection so a Part Editor field can ask the user to pick a model
 * entity. The constructor stores the application and the interaction events object, and
 * SetupSelectionEvents then enables selection, clears earlier picks and sets the status bar text.
 * While selection is active, the pre-select handler highlights only entities whose info carries a
 * name. The select handler raises EntitySelected for a named pick or EntitySelectedError
 * otherwise. Subscribers choose through CleanupHandlers whether selection ends or is reset for
 * another pick, and Dispose runs the same cleanup call.
 */
using System;
using System.Runtime.InteropServices;
 
using Inventor;
using Autodesk.Intent.UI.PartEditor.InventorControls.Properties;
using Autodesk.Intent.InventorUtils;
using Autodesk.Intent.Utils;
 
namespace Autodesk.Intent.UI.PartEditor.InventorControls
{
    /// <summary>
    /// Carries one picked entity to EntitySelected subscribers; CleanupHandlers is writable so a
    /// subscriber can tell the raiser whether to end selection once it returns.
    /// </summary>
    public class EntitySelectedEventArgs : EventArgs
    {
        public EntitySelectedEventArgs(string entityName, Part part, string inferredType, bool isIntentWorkFeature)
        {
            EntityName = entityName;
            InferredType = inferredType;
            IsIntentWorkFeature = isIntentWorkFeature;
            Part = part;
            // Defaults to ending selection, so a handler must set it to false explicitly to keep
            // the user picking.
            CleanupHandlers = true;
        }

        public string EntityName { get; set; }
        
        public string InferredType { get; set; }

        public bool IsIntentWorkFeature { get; set; }

        public Part Part { get; set; }
        
        public bool CleanupHandlers { get; set; }
    }
 
    public class EntitySelectedErrorEventArgs : EventArgs
    {
        public string ErrorMessage { get; set; }
        
        public EntitySelectedErrorEventArgs(string errorMsg)
        {
            ErrorMessage = errorMsg;
        }
    }
    
	public sealed partial class InventorEntitySelection : IDisposable
	{
		private Inventor.Application _InventorApp = null;
		private Inventor.InteractionEvents _interactionEvents = null;
		private Inventor.SelectEvents _selectEvents = null;

        /// <summary>
        /// Takes the host application that the add-in was started in.
        /// </summary>
        public InventorEntitySelection(object invInteractionEvents)
		{
            //we need to get access to the inventor object to hook up inventor events
            _InventorApp = ThisApplication.Application;

            //inventor events are different then the base inventor object
            _interactionEvents = invInteractionEvents as InteractionEvents;
        }
        
        /// <summary>
        /// Can be called again after a pick: the select events object is set up only when the field
        /// is null, while enabling and resetting run on every call so each session starts with
        /// nothing selected.
        /// </summary>
        public void SetupSelectionEvents()
		{
            //hook up inventor events to select events
            if (_selectEvents == null)
            {
                SetupSelectEvents();
            }

            _selectEvents.Enabled = true;
            _selectEvents.ResetSelections();
            _interactionEvents.StatusBarText = Resources.InventorEntitySelectionStatusBar;
		}

        public void SelectObject(object selectEntity)
        {
            _selectEvents.AddToSelectedEntities(selectEntity);
        }

        #region OnPreSelect and OnSelect
        private void _selectEvents_OnSelect(ObjectsEnumerator JustSelectedEntities, SelectionDeviceEnum SelectionDevice, global::Inventor.Point ModelPosition, Point2d ViewPosition, View View)
        {
            if (JustSelectedEntities.Count > 0)
            {
                //assume it a single select
                object selectedEntity = JustSelectedEntities[1];

                //if we selected a workfeature, lets get information off them.
                InventorObjectUtil.SelectedEntity entityInfo = InventorObjectUtil.GetEntityInfo(selectedEntity, false);

                if (entityInfo != null && !string.IsNullOrEmpty(entityInfo.EntityName))   
                {
                    var selectArgs = new EntitySelectedEventArgs(entityInfo.EntityName, entityInfo.Part, entityInfo.InferrenceType, entityInfo.IsIntentWorkFeature);
                    EventUtil.RaiseEvent(EntitySelected, this, selectArgs);
                    
                    // Read after RaiseEvent so a subscriber's change to CleanupHandlers takes
                    // effect; false keeps selection running but clears the current pick.
                    if (selectArgs.CleanupHandlers)
                    {
                        CleanupSelectionEvents();
                    }
                    else
                    {
                        _selectEvents.ResetSelections();
                    }
                }
                else
                {
                    // An entity with no name cannot be returned, so the user is told and the pick
                    // is cleared, leaving selection active for a retry.
                    EventUtil.RaiseEvent(EntitySelectedError, this, new EntitySelectedErrorEventArgs(Resources.UnnamedEntitySelected));
                    _selectEvents.ResetSelections();
                }
            }
        }

        /// <summary>
        /// Applies the same name test as the select handler, so only entities that would be
        /// accepted get highlighted under the cursor.
        /// </summary>
        private void _selectEvents_OnPreSelect(ref object PreSelectEntity, out bool DoHighlight, ref ObjectCollection MorePreSelectEntities, SelectionDeviceEnum SelectionDevice, global::Inventor.Point ModelPosition, Point2d ViewPosition, View View)
        {
            InventorObjectUtil.SelectedEntity entityInfo = InventorObjectUtil.GetEntityInfo(PreSelectEntity, false);

            if (entityInfo != null && !string.IsNullOrEmpty(entityInfo.EntityName))
            {
                DoHighlight = true;
            }
            else
            {
                DoHighlight = false;
            }
        } 
        #endregion

        #region public event handling  
        public event EventHandler<EntitySelectedEventArgs> EntitySelected;
        public event EventHandler<EntitySelectedErrorEventArgs> EntitySelectedError; 
        #endregion

        public void Dispose()
        {
            CleanupSelectionEvents();
        }
    }
}
