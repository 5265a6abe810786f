/*
 * Collects interaction components, picks which one runs when the player presses the interact key,
 * and tracks the selected object and the objects under the mouse. Interactions can come from three
 * sources: controllers found under registered objects, the components on the currently selected
 * object, and the components under the mouse cursor. The controller list is rebuilt lazily:
 * registering or removing an object empties it, and the next lookup that calls
 * CheckInteractionControllerUpdate refills and sorts it. The Settings mode decides which source is
 * tried first, or whether only one is used, in Interact, Available and GetFirstAvailable. Tick
 * must run to keep the cursor list current before UseCursorInteractions can find anything.
 */
using VeldaRia.Makinom.Components;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom {
    public class InteractionHandler {
        /// <summary>
        /// Cached by the Settings getter on first access and then kept for the life of the handler.
        /// </summary>
        protected InteractionSetting settings;

        /// <summary>
        /// Transform hit by the last cursor raycast, so Tick only rebuilds cursorInteractions when
        /// the hit object changes.
        /// </summary>
        protected Transform lastHit;

        /// <summary>
        /// Backing field for Selected. Assign through the property so the cursor,
        /// selectedInteractions and the SelectedChanged event stay in step.
        /// </summary>
        protected SelectableObject selected;
        /// <summary>
        /// One cursor object is created the first time anything is selected. On deselection it is
        /// hidden and kept for reuse, not destroyed.
        /// </summary>
        protected GameObject cursorInstance;
        /// <summary>
        /// The events use explicit add/remove accessors over protected delegate fields, so this
        /// class and subclasses can null-check and invoke the delegates directly.
        /// </summary>
        protected Notify selectedChangedHandler;
        public event Notify SelectedChanged {
            add {
                selectedChangedHandler += value;
            }
            remove {
                selectedChangedHandler -= value;
            }
        }

        protected NotifyInteraction interactionAddedHandler;
        public event NotifyInteraction InteractionAdded {
            add {
                interactionAddedHandler += value;
            }
            remove {
                interactionAddedHandler -= value;
            }
        }

        protected NotifyInteraction interactionRemovedHandler;
        public event NotifyInteraction InteractionRemoved {
            add {
                interactionRemovedHandler += value;
            }
            remove {
                interactionRemovedHandler -= value;
            }
        }

        /// <summary>
        /// Controllers in priority order. An empty list means it needs rebuilding, not that no
        /// controllers exist.
        /// </summary>
        protected List<InteractionController> interactionController = new List<InteractionController>();
        /// <summary>
        /// Scratch buffer reused for GetComponentsInChildren results. It is emptied after each use.
        /// </summary>
        protected List<InteractionController> searchICList = new List<InteractionController>();
        /// <summary>
        /// Objects whose child controllers are collected. Interact also treats each of them as a
        /// player whose input is checked.
        /// </summary>
        protected List<GameObject> registeredICObjects = new List<GameObject>();

        /// <summary>
        /// Interactions that have a MachineType, grouped by that type. Each list holds an
        /// interaction at most once.
        /// </summary>
        protected Dictionary<MachineTypeAsset, List<IInteractionBehaviour>> interactions = new Dictionary<MachineTypeAsset, List<IInteractionBehaviour>>();
        /// <summary>
        /// Interactions whose MachineType is null. Get(null, ...) returns these.
        /// </summary>
        protected List<IInteractionBehaviour> typelessInteractions = new List<IInteractionBehaviour>();

        /// <summary>
        /// Interactions on the object currently under the mouse, filled by Tick.
        /// </summary>
        protected List<IInteractionBehaviour> cursorInteractions = new List<IInteractionBehaviour>();

        /// <summary>
        /// Candidates for the selection methods. Destroyed entries are pruned whenever these lists
        /// are walked.
        /// </summary>
        protected List<SelectableObject> selectableObjects = new List<SelectableObject>();
        /// <summary>
        /// Interaction components of the selected object, rebuilt on every selection change and
        /// emptied on deselection.
        /// </summary>
        protected List<IInteractionBehaviour> selectedInteractions = new List<IInteractionBehaviour>();




        public InteractionHandler() {
        }


        public virtual void Clear() {
            // Removes entries that are null or whose gameObject was destroyed. Registered
            // controller objects and the controller list are left untouched.
            foreach (KeyValuePair<MachineTypeAsset, List<IInteractionBehaviour>> pair in interactions) {
                for (int i = 0; i < pair.Value.Count; i++) {
                    if (pair.Value[i] == null || pair.Value[i].gameObject == null) {
                        // The i-- keeps the index on the element that moved into slot i after
                        // RemoveAt, so no entry is skipped.
                        pair.Value.RemoveAt(i--);
                    }
                }
            }
            for (int i = 0; i < typelessInteractions.Count; i++) {
                if (typelessInteractions[i] == null || typelessInteractions[i].gameObject == null) {
                    typelessInteractions.RemoveAt(i--);
                }
            }
            // Goes through the Selected setter, so the cursor is hidden and SelectedChanged fires
            // if something was selected.
            Selected = null;
            for (int i = 0; i < selectableObjects.Count; i++) {
                if (selectableObjects[i] == null || selectableObjects[i].gameObject == null) {
                    selectableObjects.RemoveAt(i--);
                }
            }
            // With lastHit reset, the next successful raycast in Tick always rebuilds
            // cursorInteractions, even if it hits the same object again.
            lastHit = null;
            cursorInteractions.Clear();
        }


        /// <summary>
        /// Interaction data
        /// </summary>
        public virtual InteractionSetting Settings {
            get {
                // Reads Maki.GameControls.interaction once. Later changes to that reference are
                // not seen here.
                if (settings == null) {
                    settings = Maki.GameControls.interaction;
                }
                return settings;
            }
        }

        
        /// <summary>
        /// Current InteractionController System objects
        /// </summary>
        public virtual List<InteractionController> InteractionControllers {
            get {
                return interactionController;
            }
        }

        /// <summary>
        /// Clears list of InteractionController System objects
        /// </summary>
        /// <param name="clearRegisteredObjects"></param>
        public virtual void ClearInteractionControllers(bool clearRegisteredObjects) {
            // With false, only the controller list is emptied. The registered objects stay, so the
            // next update rebuilds from them.
            if (clearRegisteredObjects) {
                registeredICObjects.Clear();
            }
            interactionController.Clear();
        }

        /// <summary>
        /// Checks if InteractionController System objects need to be updated and updates them.
        /// </summary>
        public virtual void CheckInteractionControllerUpdate() {
            // Runs only when the list is empty. If the rebuild finds no controllers, the list
            // stays empty and every later call searches again.
            if (interactionController.Count == 0) {
                // Called before the registered objects are scanned.
                Maki.Game.Player.FindInteractionControllers();
                for (int i = 0; i < registeredICObjects.Count; i++) {
                    if (registeredICObjects[i] != null) {
                        DoAddInteractionControllersFrom(registeredICObjects[i]);
                    }
                    else {
                        // A destroyed registered object is dropped here, and i-- keeps the loop on
                        // the next one.
                        registeredICObjects.RemoveAt(i--);
                    }
                }
                // Sorting once after the rebuild means every loop over interactionController tries
                // controllers in this priority order.
                interactionController.Sort(new InteractionControllerPrioritySorter());
            }
        }

        /// <summary>
        /// Searches for InteractionController System and registers them.
        /// </summary>
        /// <param name="gameObject"></param>
        public virtual void AddInteractionControllersFrom(GameObject gameObject) {
            // A duplicate or null object is ignored. For a new one, emptying the controller list
            // makes the next update include its controllers.
            if (gameObject != null && !registeredICObjects.Contains(gameObject)) {
                registeredICObjects.Add(gameObject);
                ClearInteractionControllers(false);
            }
        }

        /// <summary>
        /// Searches for InteractionController System and adds them.
        /// </summary>
        /// <param name="gameObject"></param>
        protected virtual void DoAddInteractionControllersFrom(GameObject gameObject) {
            // The true argument includes inactive children, so controllers under inactive objects
            // are collected too.
            gameObject.GetComponentsInChildren<InteractionController>(true, searchICList);
            if (searchICList.Count > 0) {
                for (int i = 0; i < searchICList.Count; i++) {
                    // Only controllers whose object is active in the hierarchy are switched on.
                    // Inactive ones are added but their enabled state is not changed.
                    if (searchICList[i].gameObject.activeInHierarchy) {
                        searchICList[i].enabled = true;
                    }
                    // Tells each controller which registered object it was found under.
                    searchICList[i].RegisteredFor(gameObject);
                    interactionController.Add(searchICList[i]);
                }
                searchICList.Clear();
            }
        }

        /// <summary>
        /// Unregisters and disables InteractionController
        /// </summary>
        /// <param name="gameObject"></param>
        public virtual void RemoveInteractionControllersFrom(GameObject gameObject) {
            if (gameObject != null && registeredICObjects.Contains(gameObject)) {
                registeredICObjects.Remove(gameObject);
                // Every controller found under the removed object is disabled before the list is
                // rebuilt without it.
                gameObject.GetComponentsInChildren<InteractionController>(true, searchICList);
                if (searchICList.Count > 0) {
                    for (int i = 0; i < searchICList.Count; i++) {
                        searchICList[i].enabled = false;
                    }
                    searchICList.Clear();
                }
                ClearInteractionControllers(false);
            }
        }



        /// <summary>
        /// Interact checks and interacts the InteractionController System
        /// </summary>
        /// <param name="interacted"></param>
        public virtual void Interact(ref bool interacted) {
            // Makes sure the controller list is filled before any input is checked.
            CheckInteractionControllerUpdate();
            // Each registered object is checked as a player. The first one that interacts stops
            // the loop.
            for (int i = 0; i < registeredICObjects.Count; i++) {
                CheckInteractionInput(registeredICObjects[i], ref interacted);
                if (interacted) {
                    break;
                }
            }
        }

        /// <summary>
        /// Checks the interaction input of the player and interacts
        /// </summary>
        /// <param name="player"></param>
        /// <param name="interacted"></param>
        public virtual void CheckInteractionInput(GameObject player, ref bool interacted) {
            if (player != null) {
                // Starts with the global input ID and replaces it with the player's own ID if an
                // IInputID component is found on the player or its children.
                int inputID = Maki.Control.InputID;
                IInputID playerInputID = player.GetComponentInChildren<IInputID>();
                if (playerInputID != null) {
                    inputID = playerInputID.InputID;
                }
                // Reads the key and the startCursorInteraction flag from
                // Maki.GameControls.interaction directly, not from the cached Settings.
                if (InputKey.GetButton(Maki.GameControls.interaction.interactKey.StoredAsset, inputID)) {
                    interacted = Interact(player);
                    if (!interacted && Maki.GameControls.interaction.startCursorInteraction) {
                        // Cursor interactions are only a fallback, used when the normal
                        // interaction did not succeed.
                        interacted = UseCursorInteractions(player);
                    }
                }
            }
        }

        /// <summary>
        /// Interacts the InteractionController System or SelectableObject
        /// </summary>
        /// <param name="player"></param>
        /// <returns></returns>
        public virtual bool Interact(GameObject player) {
            // Mode table: controller only, selection only, controller then selection, or selection
            // then controller. The || short-circuits, so the second source runs only if the first
            // returns false. Any other mode returns false.
            if (Settings.IsInteractionController) {
                return InteractIC(player);
            }
            else if (Settings.IsSelectedObject) {
                return InteractSO(player);
            }
            else if (Settings.IsBothController) {
                return InteractIC(player) || InteractSO(player);
            }
            else if (Settings.IsBothSelected) {
                return InteractSO(player) || InteractIC(player);
            }
            return false;
        }

        /// <summary>
        /// Interacts the InteractionController System
        /// </summary>
        /// <param name="player"></param>
        /// <returns></returns>
        protected virtual bool InteractIC(GameObject player) {
            if (player != null) {
                CheckInteractionControllerUpdate();
                for (int i = 0; i < interactionController.Count; i++) {
                    // Only enabled controllers under the player's own hierarchy count. IsChildOf
                    // is also true for the player's transform itself.
                    if (interactionController[i] != null && interactionController[i].enabled && interactionController[i].transform.IsChildOf(player.transform)) {
                        // Interaction found, stop
                        if (interactionController[i].Interact()) {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Interacts the SelectableObject
        /// </summary>
        /// <param name="player"></param>
        /// <returns></returns>
        protected virtual bool InteractSO(GameObject player) {
            // Needs a selected object and Maki.Control.CanInteract. Without either, nothing is
            // tried.
            if (player != null && Selected != null && Maki.Control.CanInteract) {
                for (int i = 0; i < selectedInteractions.Count; i++) {
                    // A destroyed component is pruned in place, and i-- keeps the loop on the next
                    // entry.
                    if (selectedInteractions[i] == null) {
                        selectedInteractions.RemoveAt(i--);
                    }
                    else if (selectedInteractions[i].enabled && (!Settings.selectedObject.soLimitRange || Settings.selectedObject.soRange.InRange(player, selectedInteractions[i].gameObject))) {
                        // Interaction found, stop
                        if (selectedInteractions[i].Interact(player)) {
                            return true;
                        }
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Checks if an interaction is available at the moment
        /// </summary>
        /// <param name="machineType"></param>
        /// <returns></returns>
        public virtual bool Available(MachineTypeAsset machineType) {
            // Same mode table as Interact, with the same short-circuit order, but asks about
            // availability without interacting.
            if (Settings.IsInteractionController) {
                return AvailableInteractionController(machineType);
            }
            else if (Settings.IsSelectedObject) {
                return AvailableSelectedObject(machineType);
            }
            else if (Settings.IsBothController) {
                return AvailableInteractionController(machineType) || AvailableSelectedObject(machineType);
            }
            else if (Settings.IsBothSelected) {
                return AvailableSelectedObject(machineType) || AvailableInteractionController(machineType);
            }
            return false;
        }

        /// <summary>
        /// Checks if an interaction is available at the moment through the InteractionController System
        /// </summary>
        /// <param name="machineType"></param>
        /// <returns></returns>
        protected virtual bool AvailableInteractionController(MachineTypeAsset machineType) {
            // Unlike InteractIC, this does not check which player a controller belongs to. Any
            // enabled controller can report availability.
            CheckInteractionControllerUpdate();
            for (int i = 0; i < interactionController.Count; i++) {
                if (interactionController[i] != null && interactionController[i].enabled) {
                    if (interactionController[i].InteractionAvailable(machineType)) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Checks if an interaction is available at the moment through the SelectableObject
        /// </summary>
        /// <param name="machineType"></param>
        /// <returns></returns>
        protected virtual bool AvailableSelectedObject(MachineTypeAsset machineType) {
            // Passes null as the range when soLimitRange is off, which makes InteractionAvailable
            // skip its range test. This method returns false when there is no player object.
            return Maki.Game.Player.GameObject != null && InteractionAvailable(machineType, Maki.Game.Player.GameObject, selectedInteractions, Settings.selectedObject.soLimitRange ? Settings.selectedObject.soRange : null);
        }

        /// <summary>
        /// Gets first available interaction, depending on the interaction settings
        /// </summary>
        /// <param name="machineType"></param>
        /// <returns></returns>
        public virtual IInteractionBehaviour GetFirstAvailable(MachineTypeAsset machineType) {
            // Follows the mode table. In the two combined modes, the second source is asked only
            // when the first returns null.
            if (Settings.IsInteractionController) {
                return GetFirstAvailableInteractionController(machineType);
            }
            else if (Settings.IsSelectedObject) {
                return GetFirstAvailableSelectedObject(machineType);
            }
            else if (Settings.IsBothController) {
                IInteractionBehaviour firstAvailable = GetFirstAvailableInteractionController(machineType);
                if (firstAvailable != null) {
                    return firstAvailable;
                }
                return GetFirstAvailableSelectedObject(machineType);
            }
            else if (Settings.IsBothSelected) {
                IInteractionBehaviour firstAvailable = GetFirstAvailableSelectedObject(machineType);
                if (firstAvailable != null) {
                    return firstAvailable;
                }
                return GetFirstAvailableInteractionController(machineType);
            }
            return null;

        }

        /// <summary>
        /// Gets first available interaction through the InteractionController System
        /// </summary>
        /// <param name="machineType"></param>
        /// <returns></returns>
        protected virtual IInteractionBehaviour GetFirstAvailableInteractionController(MachineTypeAsset machineType) {
            // Returns the first non-null result in controller priority order.
            CheckInteractionControllerUpdate();
            for (int i = 0; i < interactionController.Count; i++) {
                if (interactionController[i] != null && interactionController[i].enabled) {
                    IInteractionBehaviour firstAvailable = interactionController[i].GetFirstAvailable(machineType);
                    if (firstAvailable != null) {
                        return firstAvailable;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gets first available interaction through the SelectableObject
        /// </summary>
        /// <param name="machineType"></param>
        /// <returns></returns>
        protected virtual IInteractionBehaviour GetFirstAvailableSelectedObject(MachineTypeAsset machineType) {
            if (Maki.Game.Player.GameObject != null) {
                // Uses the player object as the user and applies the selection range only when
                // soLimitRange is set. This call can prune destroyed entries from
                // selectedInteractions.
                return GetFirstAvailable(machineType, Maki.Game.Player.GameObject, selectedInteractions, Settings.selectedObject.soLimitRange ? Settings.selectedObject.soRange : null);
            }
            return null;
        }



        /// <summary>
        /// Adds a new interaction
        /// </summary>
        /// <param name="interaction"></param>
        public virtual void Add(IInteractionBehaviour interaction) {
            // Interactions whose IsInteract is false are never stored.
            if (interaction != null && interaction.IsInteract) {
                bool added = false;
                // Interactions with a MachineType are stored in a list for that type, created on
                // first use. Those with no type go in the typeless list.
                if (interaction.MachineType != null) {
                    List<IInteractionBehaviour> interact;
                    if (!interactions.TryGetValue(interaction.MachineType, out interact)) {
                        interact = new List<IInteractionBehaviour>();
                        interactions.Add(interaction.MachineType, interact);
                    }
                    if (!interact.Contains(interaction)) {
                        added = true;
                        interact.Add(interaction);
                    }
                }
                else if (!typelessInteractions.Contains(interaction)) {
                    added = true;
                    typelessInteractions.Add(interaction);
                }
                // InteractionAdded fires only when the interaction was actually new, not for a
                // repeated Add.
                if (added && interactionAddedHandler != null) {
                    interactionAddedHandler.Invoke(interaction);
                }
            }
        }

        /// <summary>
        /// Removes an interaction
        /// </summary>
        /// <param name="interaction"></param>
        public virtual void Remove(IInteractionBehaviour interaction) {
            if (interaction != null) {
                bool removed = false;
                // The lookup uses the interaction's current MachineType, so it is found only under
                // the key that matches that value.
                if (interaction.MachineType != null) {
                    List<IInteractionBehaviour> interact;
                    if (interactions.TryGetValue(interaction.MachineType, out interact)) {
                        if (interact.Contains(interaction)) {
                            removed = true;
                            interact.Remove(interaction);
                        }
                    }
                }
                else if (typelessInteractions.Contains(interaction)) {
                    removed = true;
                    typelessInteractions.Remove(interaction);
                }
                // Every controller is asked to remove the interaction, whether or not this
                // handler's own lists held it.
                for (int i = 0; i < interactionController.Count; i++) {
                    if (interactionController[i] != null) {
                        interactionController[i].Remove(interaction);
                    }
                }
                // InteractionRemoved fires only when this handler's own lists held the
                // interaction.
                if (removed && interactionRemovedHandler != null) {
                    interactionRemovedHandler.Invoke(interaction);
                }
            }
        }

        /// <summary>
        /// Returns a list of all registered interactions
        /// </summary>
        /// <returns></returns>
        public virtual List<IInteractionBehaviour> GetAll() {
            // Builds a new list on every call: the typed lists in dictionary order, then the
            // typeless ones.
            List<IInteractionBehaviour> list = new List<IInteractionBehaviour>();
            foreach (KeyValuePair<MachineTypeAsset, List<IInteractionBehaviour>> pair in interactions) {
                list.AddRange(pair.Value);
            }
            list.AddRange(typelessInteractions);
            return list;
        }

        /// <summary>
        /// Returns a list of interactions for a machine type
        /// </summary>
        /// <param name="machineType"></param>
        /// <param name="list"></param>
        public virtual void Get(MachineTypeAsset machineType, ref List<IInteractionBehaviour> list) {
            // Appends to the caller's list without clearing it first. A null machineType selects
            // the typeless interactions, not all of them.
            if (machineType != null) {
                List<IInteractionBehaviour> interact;
                if (interactions.TryGetValue(machineType, out interact)) {
                    list.AddRange(interact);
                }
            }
            else {
                list.AddRange(typelessInteractions);
            }
        }


        /// <summary>
        /// Checks if an interaction from a list is available at the moment
        /// </summary>
        /// <param name="machineType"></param>
        /// <param name="user"></param>
        /// <param name="list"></param>
        /// <param name="range"></param>
        /// <returns></returns>
        public static bool InteractionAvailable(MachineTypeAsset machineType, GameObject user, List<IInteractionBehaviour> list, IRange range) {
            // Prunes null entries from the list passed in, so the caller's list is changed.
            for (int i = 0; i < list.Count; i++) {
                if (list[i] == null) {
                    list.RemoveAt(i--);
                }
                else if (list[i].enabled && list[i].CanInteract(user)) {
                    // Passes only if the type matches (a null type accepts any), the range is null
                    // or in range, and line of sight is clear. For example, with machineType null
                    // and range null, the first enabled entry that accepts the user and is in
                    // sight returns true.
                    if ((machineType == null || machineType == list[i].MachineType) && (range == null || range.InRange(user, list[i].gameObject)) && Maki.GameControls.interaction.lineOfSight.Check(user, list[i].gameObject)) {
                        // Interaction found, stop
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Gets first available interaction from a list
        /// </summary>
        /// <param name="machineType"></param>
        /// <param name="user"></param>
        /// <param name="list"></param>
        /// <param name="range"></param>
        /// <returns></returns>
        public static IInteractionBehaviour GetFirstAvailable(MachineTypeAsset machineType, GameObject user, List<IInteractionBehaviour> list, IRange range) {
            // Uses the same tests in the same order as InteractionAvailable, but returns the
            // matching component instead of true. It also prunes nulls from the caller's list.
            for (int i = 0; i < list.Count; i++) {
                if (list[i] == null) {
                    list.RemoveAt(i--);
                }
                else if (list[i].enabled && list[i].CanInteract(user)) {
                    if ((machineType == null || machineType == list[i].MachineType) && (range == null || range.InRange(user, list[i].gameObject)) && Maki.GameControls.interaction.lineOfSight.Check(user, list[i].gameObject)) {
                        // Interaction found, stop
                        return list[i];
                    }
                }
            }
            return null;
        }




        /// <summary>
        /// Gets all interaction components of a gameobject
        /// </summary>
        /// <param name="gameObject"></param>
        /// <returns></returns>
        public static List<IInteractionBehaviour> GetFromObject(GameObject gameObject) {
            List<IInteractionBehaviour> list = new List<IInteractionBehaviour>();
            // Reads only components on this object, not on its children. Entries that are null,
            // not IsInteract, or already listed are skipped.
            IInteractionBehaviour[] all = gameObject.GetComponents<IInteractionBehaviour>();
            for (int a = 0; a < all.Length; a++) {
                if (all[a] != null && all[a].IsInteract && !list.Contains(all[a])) {
                    list.Add(all[a]);
                }
            }
            return list;
        }







        /// <summary>
        /// Adds a SelectableObject that can be selected
        /// </summary>
        /// <param name="selectable"></param>
        public virtual void AddSelection(SelectableObject selectable) {
            // Each selectable is kept at most once. Adding it again has no effect.
            if (!selectableObjects.Contains(selectable)) {
                selectableObjects.Add(selectable);
            }
        }

        /// <summary>
        /// Removes a SelectableObject that can be selected
        /// </summary>
        /// <param name="selectable"></param>
        public virtual void RemoveSelection(SelectableObject selectable) {
            if (selectableObjects.Contains(selectable)) {
                selectableObjects.Remove(selectable);
            }
        }

        /// <summary>
        /// Set the selected SelectableObject
        /// </summary>
        public virtual SelectableObject Selected {
            get {
                return selected;
            }
            set {
                // Assigning the current value does nothing, and no event fires.
                if (selected != value) {
                    selected = value;
                    if (selected == null) {
                        selectedInteractions.Clear();
                        // Cursor has been deselected and should be disabled
                        if (cursorInstance != null) {
                            // The cursor is detached from the old object before being hidden, so
                            // it is not left parented to it.
                            cursorInstance.transform.SetParent(null);
                            cursorInstance.SetActive(false);
                        }
                    }
                    else {
                        // Create cursor if needed
                        if (cursorInstance == null) {
                            // The cursor is created lazily through objectSelection.CreateCursor.
                            // If that returns null, selection still works without a cursor.
                            cursorInstance = Maki.GameControls.objectSelection.CreateCursor();
                        }
                        if (cursorInstance != null) {
                            Maki.GameControls.objectSelection.cursorMount.MountTo(selected.transform, cursorInstance.transform);
                            // Enable cursor if deactivated
                            if (!cursorInstance.activeInHierarchy) {
                                cursorInstance.SetActive(true);
                            }
                        }
                        // Assigns a new list from the selected object's own components in place of
                        // the previous one.
                        selectedInteractions = GetFromObject(selected.gameObject);
                    }
                    // SelectedChanged fires after the cursor and selectedInteractions have been
                    // updated, so handlers see the new state.
                    if (selectedChangedHandler != null) {
                        selectedChangedHandler.Invoke();
                    }
                }
            }
        }

        /// <summary>
        /// Gets the nearest SelectableObject from list
        /// </summary>
        /// <param name="user"></param>
        /// <param name="range"></param>
        /// <returns></returns>
        public virtual SelectableObject GetNearestSelectable(GameObject user, IRange range) {
            // Starts from the current selection, so it is returned when no candidate qualifies or
            // when user is null.
            SelectableObject next = selected;
            if (user != null) {
                float distance = float.PositiveInfinity;
                for (int i = 0; i < selectableObjects.Count; i++) {
                    if (selectableObjects[i] == null) {
                        selectableObjects.RemoveAt(i--);
                    }
                    else if (selectableObjects[i].gameObject.activeInHierarchy) {
                        float value = 0f;
                        // InRange writes the measured distance into value. A candidate must be in
                        // range, and must be visible when onlyVisible is set.
                        if (range.InRange(user, selectableObjects[i].gameObject, ref value)) {
                            // The strict < keeps the earliest of equal distances. For example,
                            // candidates at 3, 5 and 3 give the first one at 3.
                            if (value < distance && (!Maki.GameControls.objectSelection.onlyVisible || VisibilityCheck.IsVisible(selectableObjects[i]))) {
                                next = selectableObjects[i];
                                distance = value;
                            }
                        }
                    }
                }
            }
            return next;
        }

        /// <summary>
        /// Gets left SelectableObject from a list
        /// </summary>
        /// <param name="user"></param>
        /// <param name="current"></param>
        /// <param name="range"></param>
        /// <returns></returns>
        public virtual SelectableObject GetLeftSelectable(GameObject user, GameObject current, IRange range) {
            SelectableObject next = selected;
            if (current == null) {
                next = GetNearestSelectable(user, range);
            }
            else if (user != null) {
                // Positions are compared as x in the user's local space, so "left" is relative to
                // where the user faces.
                float distance = user.transform.InverseTransformPoint(current.transform.position).x;
                float left = float.NegativeInfinity;
                for (int i = 0; i < selectableObjects.Count; i++) {
                    if (selectableObjects[i] == null) {
                        selectableObjects.RemoveAt(i--);
                    }
                    else if (selectableObjects[i].gameObject.activeInHierarchy) {
                        if (range.InRange(user, selectableObjects[i].gameObject)) {
                            float otherDistance = user.transform.InverseTransformPoint(selectableObjects[i].transform.position).x;
                            // Keeps the candidate with the largest local x that is still below the
                            // current object's x. For example, with current at x=2 and candidates
                            // at -1, 1 and 3, this picks the one at 1. The current object is
                            // skipped because its x is not less than itself.
                            if (otherDistance < distance && otherDistance > left && (!Maki.GameControls.objectSelection.onlyVisible || VisibilityCheck.IsVisible(selectableObjects[i]))) {
                                next = selectableObjects[i];
                                left = otherDistance;
                            }
                        }
                    }
                }
            }
            return next;
        }

        /// <summary>
        /// Gets right SelectableObject from a list
        /// </summary>
        /// <param name="user"></param>
        /// <param name="current"></param>
        /// <param name="range"></param>
        /// <returns></returns>
        public virtual SelectableObject GetRightSelectable(GameObject user, GameObject current, IRange range) {
            SelectableObject next = selected;
            if (current == null) {
                next = GetNearestSelectable(user, range);
            }
            else if (user != null) {
                // This mirrors GetLeftSelectable. If current is null, it falls back to the nearest
                // selectable.
                float distance = user.transform.InverseTransformPoint(current.transform.position).x;
                float right = float.PositiveInfinity;
                for (int i = 0; i < selectableObjects.Count; i++) {
                    if (selectableObjects[i] == null) {
                        selectableObjects.RemoveAt(i--);
                    }
                    else if (selectableObjects[i].gameObject.activeInHierarchy) {
                        if (range.InRange(user, selectableObjects[i].gameObject)) {
                            float otherDistance = user.transform.InverseTransformPoint(selectableObjects[i].transform.position).x;
                            // Keeps the smallest local x above the current object's x. For
                            // example, with current at x=2 and candidates at -1, 1, 3 and 5, this
                            // picks the one at 3. If none qualifies, the existing selection is
                            // returned.
                            if (otherDistance > distance && otherDistance < right && (!Maki.GameControls.objectSelection.onlyVisible || VisibilityCheck.IsVisible(selectableObjects[i]))) {
                                next = selectableObjects[i];
                                right = otherDistance;
                            }
                        }
                    }
                }
            }
            return next;
        }


        /// <summary>
        /// Checks for cursor RayCast
        /// </summary>
        /// <param name="camera"></param>
        public virtual void Tick(Camera camera) {
            // No raycast is made while the pointer is over UI or without a camera, and any
            // previous hit is dropped.
            if (camera != null && !Maki.UI.IsCursorOver) {
                Ray ray = camera.ScreenPointToRay(Input.mousePosition);
                RaycastOutput output;
                if (RaycastHelper.Raycast(Maki.GameSettings.raycastType, ray.origin, ray.direction, out output, Settings.cusrorRaycastDistance, Settings.cusrorLayerMask)) {
                    // cursorInteractions is rebuilt only when a different transform is hit, so
                    // aiming at the same object keeps its list between frames.
                    if (output.transform != lastHit) {
                        lastHit = output.transform;
                        cursorInteractions.Clear();
                        // Collects the components through ComponentHelper.Get, using the cursorUse
                        // and cursorFromRoot settings.
                        ComponentHelper.Get<IInteractionBehaviour>(ref cursorInteractions, output.transform.gameObject, Settings.cursorUse, Settings.cursorFromRoot);
                    }
                }
                else if (lastHit != null) {
                    lastHit = null;
                    cursorInteractions.Clear();
                }
            }
            else if (lastHit != null) {
                lastHit = null;
                cursorInteractions.Clear();
            }
        }

        /// <summary>
        /// Current cursor IInteractionBehaviour
        /// </summary>
        public virtual List<IInteractionBehaviour> CursorInteractions {
            get {
                return cursorInteractions;
            }
        }

        /// <summary>
        /// Executes cursor interactions
        /// </summary>
        /// <param name="player"></param>
        /// <returns></returns>
        public virtual bool UseCursorInteractions(GameObject player) {
            bool found = false;
            for (int i = 0; i < cursorInteractions.Count; i++) {
                // Disabled and null entries are skipped. The first one whose Interact returns true
                // ends the loop.
                if (cursorInteractions[i] != null && cursorInteractions[i].enabled) {
                    if (cursorInteractions[i].Interact(player)) {
                        found = true;
                        break;
                    }
                }
            }
            // The UI cursor is cleared whether or not an interaction ran.
            Maki.UI.ClearCursor();
            return found;
        }
    }
}
