using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VeldaRia.Makinom
{
    /// <summary>
    /// Handler for global game control. Like camera lock or player lock.
    /// </summary>
    public class ControlHandler
    {
        /// <summary>
        /// Notify if block player control changed.
        /// </summary>
        public virtual event ControlBlockChanged BlockPlayerChanged
        {
            add { blockPlayerChangedHandler += value; }
            remove { blockPlayerChangedHandler -= value; }
        }
        /// <summary>
        /// Current blocking of mouse touches.
        /// </summary>
        protected MouseTouchControl blockingMouseTouch;
        /// <summary>
        /// Current handle of <see cref="BlockPlayerChanged"/>.
        /// </summary>
        protected ControlBlockChanged blockPlayerChangedHandler;
        /// <summary>
        /// Notifys when player control actually blocked.
        /// </summary>
        public event Notify BlockPlayerControlCalled
        {
            add { blockPlayerControlHandler += value; }
            remove { blockPlayerControlHandler -= value; }
        }
        /// <summary>
        /// Current handle of <see cref="BlockPlayerControlCalled"/>.
        /// </summary>
        private Notify blockPlayerControlHandler;
        /// <summary>
        /// Notifys when player control actually unblocked.
        /// </summary>
        public event Notify UnblockPlayerControlCalled
        {
            add { unblockPlayerControlHandler += value; }
            remove { unblockPlayerControlHandler -= value; }
        }
        /// <summary>
        /// Current handle of <see cref="UnblockPlayerControlCalled"/>.
        /// </summary>
        private Notify unblockPlayerControlHandler;
        /// <summary>
        /// Check <see cref="Blocked"/> for player changes and notify if there is one.
        /// </summary>
        public virtual void FirePlayerControlBlocked(bool oldState)
        {
            bool newState = Blocked;
            if (oldState != newState)
            {
                if (newState)
                {
                    if (blockPlayerControlHandler != null) blockPlayerControlHandler();
                }
                else if (unblockPlayerControlHandler != null) unblockPlayerControlHandler();
            }
        }
        /// <summary>
        /// Notify if block camera control changed.
        /// </summary>
        public virtual event ControlBlockChanged BlockCameraChanged
        {
            add { blockCameraChangedHandler += value; }
            remove { blockCameraChangedHandler -= value; }
        }
        /// <summary>
        /// Current handle of <see cref="BlockCameraChanged"/>.
        /// </summary>
        protected ControlBlockChanged blockCameraChangedHandler;
        /// <summary>
        /// Notifys when camera control actually blocked.
        /// </summary>
        public event Notify BlockCameraControlCalled
        {
            add { blockCameraControlHandler += value; }
            remove { blockCameraControlHandler -= value; }
        }
        /// <summary>
        /// Current handle of <see cref="BlockCameraControlCalled"/>.
        /// </summary>
        private Notify blockCameraControlHandler;
        /// <summary>
        /// Notifys when camera control actually unblocked.
        /// </summary>
        public event Notify UnblockCameraControlCalled
        {
            add { unblockCameraControlHandler += value; }
            remove { unblockCameraControlHandler -= value; }
        }
        /// <summary>
        /// Current handle of <see cref="UnblockCameraControlCalled"/>.
        /// </summary>
        private Notify unblockCameraControlHandler;
        /// <summary>
        /// Check <see cref="CameraBlocked"/> for camera changes and notify if there is one.
        /// </summary>
        public virtual void FireCameraControlBlocked(bool oldState)
        {
            bool newState = CameraBlocked;
            if (oldState != newState)
            {
                if (newState)
                {
                    if (blockCameraControlHandler != null) blockCameraControlHandler();
                }
                else if (unblockCameraControlHandler != null) unblockCameraControlHandler();
            }
        }
        /// <summary>
        /// Notify when scene changing infos are available.
        /// </summary>
        public virtual event Components.SceneChangeInfoNotify SceneChangeInfo
        {
            add { sceneChangeInfoHandler += value; }
            remove { sceneChangeInfoHandler -= value; }
        }
        /// <summary>
        /// Current handle of <see cref="SceneChangeInfo"/>.
        /// </summary>
        protected Components.SceneChangeInfoNotify sceneChangeInfoHandler;
        /// <summary>
        /// Notifys when starting scene change.
        /// </summary>
        public event Notify StartSceneChangeCalled
        {
            add { startSceneChangeHandler += value; }
            remove { startSceneChangeHandler -= value; }
        }
        /// <summary>
        /// Current handle of <see cref="StartSceneChangeCalled"/>.
        /// </summary>
        private Notify startSceneChangeHandler;
        /// <summary>
        /// Notifys when ending scene change.
        /// </summary>
        public event Notify EndSceneChangeCalled
        {
            add { endSceneChangeHandler += value; }
            remove { endSceneChangeHandler -= value; }
        }
        /// <summary>
        /// Current handle of <see cref="EndSceneChangeCalled"/>.
        /// </summary>
        private Notify endSceneChangeHandler;
        /// <summary>
        /// Fire "<see cref="StartSceneChangeCalled"/>". Call if scene change starts.
        /// </summary>
        public virtual void FireStartSceneChange()
        {
            if (startSceneChangeHandler != null) startSceneChangeHandler();
        }
        /// <summary>
        /// Fire "<see cref="EndSceneChangeCalled"/>". Call if scene change ends.
        /// </summary>
        public virtual void FireEndSceneChange()
        {
            if (endSceneChangeHandler != null) endSceneChangeHandler();
        }
        /// <summary>
        /// Fire "<see cref="SceneChangeInfo"/>" to notify all handler that the scene changing informations are available.
        /// </summary>
        /// <param name="inOldScene">Are the informations from the base scene (changing scene) or from the next scene?</param>
        /// <param name="beforeFade">Infos coming from before fade is visible or from after?</param>
        /// <param name="loadType">Type of change.</param>
        /// <param name="customType">Name of changing state.</param>
        public virtual void FireSceneChangeInfo(bool inOldScene, bool beforeFade, GlobalMachineSceneChangeType loadType, string customType)
        {
            if (sceneChangeInfoHandler != null) sceneChangeInfoHandler(inOldScene, beforeFade, loadType, customType);
        }
        /// <summary>
        /// Notifys when starting blocking machine.
        /// </summary>
        public event Notify StartBlockingMachineCalled
        {
            add { startBlockingMachineHandler += value; }
            remove { startBlockingMachineHandler -= value; }
        }
        /// <summary>
        /// Current handle of <see cref="StartBlockingMachineCalled"/>.
        /// </summary>
        private Notify startBlockingMachineHandler;
        /// <summary>
        /// Notifys when ending blocking machine.
        /// </summary>
        public event Notify EndBlockingMachineCalled
        {
            add { endBlockingMachineHandler += value; }
            remove { endBlockingMachineHandler -= value; }
        }
        /// <summary>
        /// Current handle of <see cref="EndBlockingMachineCalled"/>.
        /// </summary>
        private Notify endBlockingMachineHandler;
        /// <summary>
        /// Notifys when <see cref="HoldAccept"/> or <see cref="ResetHoldAccept"/> changes <see cref="HoldAcceptTime"/>.
        /// </summary>
        public event Notify HoldAcceptTimeChanged
        {
            add { holdAcceptTimeChangeHandler += value; }
            remove { holdAcceptTimeChangeHandler -= value; }
        }
        /// <summary>
        /// Current handle of <see cref="HoldAcceptTimeChanged"/>.
        /// </summary>
        private Notify holdAcceptTimeChangeHandler;
        /// <summary>
        /// Call for update of <see cref="HoldAcceptTimeChanged"/>.
        /// </summary>
        public virtual void FireHoldAcceptTimeChanged()
        {
            if (holdAcceptTimeChangeHandler != null) holdAcceptTimeChangeHandler();
        }
        /// <summary>
        /// The input ID.
        /// </summary>
        protected int inputID = 0;
        /// <summary>
        /// True if the user paused the game by Makinom Game setting button, otherwise in pause by another reason the value stays false.
        /// </summary>
        protected bool pausedByKey = false;
        /// <summary>
        /// Player controls to enable or disable.
        /// </summary>
        protected List<Behaviour> playerControls = new List<Behaviour>();
        /// <summary>
        /// Camera controls to enable or disable.
        /// </summary>
        protected List<Behaviour> cameraControls = new List<Behaviour>();
        /// <summary>
        /// Current running camera events.
        /// </summary>
        protected List<Components.CameraEvent> cameraEvents = new List<Components.CameraEvent>();
        /// <summary>
        /// Current player control blocks.
        /// </summary>
        protected int blockPlayer = 0;
        /// <summary>
        /// Current camera control blocks.
        /// </summary>
        protected int blockCamera = 0;
        /// <summary>
        /// Current blocking machines.
        /// </summary>
        protected int blockingMachines = 0;
        /// <summary>
        /// Current blocking of saving.
        /// </summary>
        protected int saveBlock = 0;
        /// <summary>
        /// Current played scene changes.
        /// </summary>
        protected int changingScene = 0;
        /// <summary>
        /// Current accepted time.
        /// </summary>
        protected float acceptTimestamp = Single.NegativeInfinity;
        /// <summary>
        /// Current time of holding accept.
        /// </summary>
        protected float holdAcceptTime = -1;
        /// <summary>
        /// Max time of holding time.
        /// </summary>
        protected float holdAcceptTimeMax = -1;
        /// <summary>
        /// Holding accept time only allowed by clicking.
        /// </summary>
        protected bool isClickHoldAccept = false;
        /// <summary>
        /// Current touch control.
        /// </summary>
        protected TouchControl touchControl = new TouchControl();
        /// <summary>
        /// Current mouse position.
        /// </summary>
        protected Vector2 mousePosition = Vector2.zero;
        /// <summary>
        /// Current mouse position difference.
        /// </summary>
        protected Vector2 mouseDelta = Vector2.zero;
        /// <summary>
        /// Set to true when the mouse moved.
        /// </summary>
        protected bool mouseMoved = false;
        /// <summary>
        /// Clear this handler.
        /// </summary>
        public virtual void Clear()
        {
            // Nothing is reset outside play mode, so editor-time calls leave state and registered
            // controls untouched.
            if (Application.isPlaying)
            {
                acceptTimestamp = Single.NegativeInfinity;

                holdAcceptTime = -1;
                holdAcceptTimeMax = -1;
                isClickHoldAccept = false;
                // Listeners are told the hold time is back at -1, which means no hold is in
                // progress.
                FireHoldAcceptTimeChanged();

                playerControls.Clear();
                cameraControls.Clear();
                cameraEvents.Clear();

                // The control lists are emptied first, so RestoreControl only resets counters and
                // events and enables no behaviours here.
                RestoreControl();

                if (Maki.Game != null && Maki.Game.Interactions != null) Maki.Game.Interactions.ClearInteractionControllers(true);
                for (int i = 0; i < MakiExtensionCalls.ControlHandler_Clear.Count; i++) MakiExtensionCalls.ControlHandler_Clear[i]();
            }
        }
        public virtual int InputID
        {
            get { return inputID; }
            set { inputID = value; }
        }
        /// <summary>
        /// True if the user paused the game by Makinom Game setting button, otherwise in pause by another reason the value stays false.
        /// </summary>
        public virtual bool PausedByKey
        {
            get { return pausedByKey; }
            set { pausedByKey = value; }
        }
        /// <summary>
        /// Gets if a scene change is currently in progress.
        /// </summary>
        public virtual bool ChangingScene
        {
            get { return changingScene > 0; }
        }
        /// <summary>
        /// Adds to or removes from the current scene changes and notifies when scene changing starts or ends.
        /// </summary>
        public virtual void SetChangingScene(int add)
        {
            int old = changingScene;
            changingScene += add;
            // The counter is clamped at zero, so extra removals cannot make later additions
            // unbalanced. Start fires only on a 0 to positive transition and end only on a
            // positive to 0 transition.
            if (changingScene < 0) changingScene = 0;

            if (old != changingScene)
            {
                if (changingScene == 0)
                {
                    FireEndSceneChange();
                }
                else if (old == 0) FireStartSceneChange();
            }
        }
        /// <summary>
        /// Gets the registered player controls.
        /// </summary>
        public virtual List<Behaviour> PlayerControls
        {
            get { return playerControls; }
        }
        /// <summary>
        /// Add a player control to this handler.
        /// </summary>
        public virtual void AddPlayerControl(Behaviour b)
        {
            if (playerControls.Contains(b) == false) playerControls.Add(b);
            // A control registered while blocked starts disabled. Registering an already present
            // control still resyncs its enabled state.
            b.enabled = !Blocked;
        }
        /// <summary>
        /// Remove a player control from this handler.
        /// </summary>
        public virtual void RemovePlayerControl(Behaviour b)
        {
            if (playerControls.Contains(b)) playerControls.Remove(b);
        }
        /// <summary>
        /// Enable or disable registered <see cref="PlayerControls"/>.
        /// </summary>
        public virtual void EnablePlayerControls(bool enable)
        {
            // no control
            if (enable && Blocked) enable = false;
            // handle eacht
            for (int i = 0; i < playerControls.Count; i++)
            {
                // remove null
                if (playerControls[i] == null)
                {
                    // Removing while iterating forward, so the index is stepped back to revisit
                    // the slot the next entry just moved into. Destroyed behaviours compare equal
                    // to null in Unity and are purged here.
                    playerControls.RemoveAt(i--);
                    continue;
                }
                // stop characters
                if (!enable)
                {
                    // A disabled controller script stops calling Move, so a zero move is issued
                    // first to halt the character at its current position.
                    CharacterController cc = playerControls[i].gameObject.GetComponent<CharacterController>();
                    if (cc != null) cc.Move(Vector3.zero);
                }
                // change enable
                playerControls[i].enabled = enable;
            }
        }
        /// <summary>
        /// Gets the registered camera controls.
        /// </summary>
        public virtual List<Behaviour> CameraControls
        {
            get { return cameraControls; }
        }
        /// <summary>
        /// Add a camera control to this handler.
        /// </summary>
        public virtual void AddCameraControl(Behaviour b)
        {
            if (cameraControls.Contains(b) == false) cameraControls.Add(b);
            b.enabled = !CameraBlocked;
        }
        /// <summary>
        /// Remove a camera control from this handler.
        /// </summary>
        public virtual void RemoveCameraControl(Behaviour b)
        {
            if (cameraControls.Contains(b)) cameraControls.Remove(b);
        }
        /// <summary>
        /// Enable or disable registered <see cref="CameraControls"/>.
        /// </summary>
        public virtual void EnableCameraControls(bool enable)
        {
            // no control
            if (enable && CameraBlocked) enable = false;
            // handle eacht
            for (int i = 0; i < cameraControls.Count; i++)
            {
                // remove null
                if (cameraControls[i] == null)
                {
                    // Same backward step as for player controls: the list shrinks under the loop,
                    // and without i-- the entry after a destroyed one would be skipped.
                    cameraControls.RemoveAt(i--);
                    continue;
                }
                // stop characters
                if (!enable)
                {
                    // A camera control sitting on a character is halted with a zero move before
                    // being disabled, mirroring the player control path.
                    CharacterController cc = cameraControls[i].gameObject.GetComponent<CharacterController>();
                    if (cc != null) cc.Move(Vector3.zero);
                }
                // change enable
                cameraControls[i].enabled = enable;
            }
        }
        /// <summary>
        /// Add a camera event to this handler. A camera event is an object that can set the position and rotation of the camera instead of the game.
        /// </summary>
        public virtual void AddCameraEvent(Components.CameraEvent cameraEvent)
        {
            if (cameraEvent != null)
            {
                // remove old
                if (cameraEvents.Count > 0 && cameraEvents[cameraEvents.Count - 1] != null)
                {
                    cameraEvents[cameraEvents.Count - 1].EndEvent();
                }
                // add new
                cameraEvents.Add(cameraEvent);
                // start handle
                cameraEvent.StartEvent();
            }
        }
        /// <summary>
        /// Remove a camera event from this handler.
        /// </summary>
        public virtual void RemoveCameraEvent(Components.CameraEvent cameraEvent)
        {
            if (cameraEvent != null)
            {
                // stop
                cameraEvent.EndEvent();
                // remove
                cameraEvents.Remove(cameraEvent);
                // start next
                if (cameraEvents.Count > 0 && cameraEvents[cameraEvents.Count - 1] != null)
                {
                    cameraEvents[cameraEvents.Count - 1].StartEvent();
                }
            }
        }
        /// <summary>
        /// Removes all camera events from this handler and optionally stops the active <see cref="Components.CameraEvent"/>.
        /// </summary>
        /// <param name="endEvents">Also stop controlling event objects by calling function <see cref="Components.CameraEvent.EndEvent"/>.</param>
        public virtual void ClearCameraEvents(bool endEvents)
        {
            // clear
            if (cameraEvents.Count > 0)
            {
                if (endEvents)
                {
                    // Only the topmost non-null event is ended, since it is the only one that was
                    // started; lower entries were already ended when covered.
                    for (int i = cameraEvents.Count - 1; i >= 0; i--)
                    {
                        if (cameraEvents[i] != null)
                        {
                            cameraEvents[i].EndEvent();
                            break;
                        }
                    }
                }
                cameraEvents.Clear();
            }
        }
        /// <summary>
        /// Remove all blocking controls and enables it.
        /// </summary>
        public virtual void RestoreControl()
        {
            // stop players
            if (Blocked && unblockPlayerControlHandler != null) unblockPlayerControlHandler();
            // stop cameras
            if (CameraBlocked && unblockCameraControlHandler != null) unblockCameraControlHandler();
            // remember
            int oldBlockPlayer = blockPlayer;
            int oldBlockCamera = blockCamera;
            // clear vars
            blockPlayer = 0;
            blockCamera = 0;
            saveBlock = 0;
            changingScene = 0;
            // ResetMachineBlock is used instead of zeroing the counter so the end-of-blocking
            // notification still fires.
            ResetMachineBlock();
            // enable
            EnablePlayerControls(true);
            EnableCameraControls(true);
            // notify
            if (Application.isPlaying)
            {
                // The change is reported as the negative of the old count, e.g. 3 active blocks
                // reported as -3. These change events are sent only in play mode, but the unblock
                // notifications above are not.
                if (blockPlayerChangedHandler != null) blockPlayerChangedHandler(-oldBlockPlayer);
                if (blockCameraChangedHandler != null) blockCameraChangedHandler(-oldBlockCamera);
            }

            for (int i = 0; i < MakiExtensionCalls.ControlHandler_RestoreControl.Count; i++) MakiExtensionCalls.ControlHandler_RestoreControl[i]();
        }
        /// <summary>
        /// Gets if the player can interact with machines. <b>True</b> if player control is not <see cref="Blocked"/> and no machine is blocking.
        /// </summary>
        public virtual bool CanInteract
        {
            get { return !Blocked && blockingMachines == 0; }
        }
        /// <summary>
        /// Gets if the player controls are currently blocked. <b>True</b> if player control blocks are set or an extension call returns true.
        /// </summary>
        public virtual bool Blocked
        {
            get
            {
                if (blockPlayer > 0) return true;
                // Any extension returning true blocks control even when the counter is zero, so
                // RestoreControl cannot always unblock.
                for (int i = 0; i < MakiExtensionCalls.ControlHandler_IsPlayerControlBlocked.Count; i++) if (MakiExtensionCalls.ControlHandler_IsPlayerControlBlocked[i]()) return true;
                return false;
            }
        }
        /// <summary>
        /// Gets if the camera controls are currently blocked.
        /// </summary>
        public virtual bool CameraBlocked
        {
            get
            {
                if (blockCamera > 0) return true;
                for (int i = 0; i < MakiExtensionCalls.ControlHandler_IsCameraControlBlocked.Count; i++) if (MakiExtensionCalls.ControlHandler_IsCameraControlBlocked[i]()) return true;
                return false;
            }
        }
        /// <summary>
        /// Set blocking control for <see cref="Blocked"/> and <see cref="CameraBlocked"/>.
        /// </summary>
        public virtual void SetBlockControl(int add, bool notify)
        {
            SetBlockPlayer(add, notify);
            SetBlockCamera(add, notify);
        }
        /// <summary>
        /// Set blocking control for <see cref="Blocked"/>.
        /// </summary>
        public virtual void SetBlockPlayer(int add, bool notify)
        {
            // remember
            bool oldBlocked = Blocked;
            int oldBlock = blockPlayer;
            // change
            blockPlayer += add;
            // Clamped at zero, so an unmatched unblock is absorbed. The reported change is the
            // clamped delta, e.g. count 1 with add -3 reports -1.
            if (blockPlayer < 0) blockPlayer = 0;
            // enable control
            EnablePlayerControls(!Blocked);
            // notify
            if (oldBlocked != Blocked)
            {
                if (Blocked)
                {
                    if (blockPlayerControlHandler != null) blockPlayerControlHandler();
                }
                else if (unblockPlayerControlHandler != null) unblockPlayerControlHandler();

                if (notify && blockPlayerChangedHandler != null) blockPlayerChangedHandler(blockPlayer - oldBlock);
            }
        }
        /// <summary>
        /// Set blocking control for <see cref="CameraBlocked"/>.
        /// </summary>
        public virtual void SetBlockCamera(int add, bool notify)
        {
            // remember
            bool oldBlocked = CameraBlocked;
            int oldBlock = blockCamera;
            // change
            blockCamera += add;
            // Clamped like the player counter; events fire only when CameraBlocked actually flips.
            if (blockCamera < 0) blockCamera = 0;
            // enable control
            EnableCameraControls(!CameraBlocked);
            // notify
            if (oldBlocked != CameraBlocked)
            {
                if (CameraBlocked)
                {
                    if (blockCameraControlHandler != null) blockCameraControlHandler();
                }
                else if (unblockCameraControlHandler != null) unblockCameraControlHandler();

                if (notify && blockCameraChangedHandler != null) blockCameraChangedHandler(blockCamera - oldBlock);
            }
        }
        /// <summary>
        /// Gets if saving is currently blocked.
        /// </summary>
        public virtual bool InSave
        {
            get { return saveBlock > 0; }
        }
        /// <summary>
        /// Set blocking control for <see cref="InSave"/>.
        /// </summary>
        public virtual void SetSaveBlock(int add)
        {
            saveBlock += add;
            // Clamped at zero so unmatched releases cannot leave saving blocked after a later
            // block.
            if (saveBlock < 0) saveBlock = 0;
        }
        /// <summary>
        /// Removes all machine blocks and notifies if machines were blocking.
        /// </summary>
        public virtual void ResetMachineBlock()
        {
            // notify end
            if (blockingMachines > 0 && endBlockingMachineHandler != null) endBlockingMachineHandler();
            blockingMachines = 0;
        }
        /// <summary>
        /// Gets if machines are currently blocking interaction.
        /// </summary>
        public virtual bool IsMachineBlocked
        {
            get { return blockingMachines > 0; }
        }
        /// <summary>
        /// Set or remove a blocking of <see cref="CanInteract"/> by a machine.
        /// </summary>
        /// <param name="add">Add for blocking, remove for unblocking.</param>
        public virtual void SetMachineBlock(int add)
        {
            // change block machines
            bool oldBlocking = blockingMachines > 0;
            blockingMachines += add;
            // Negative totals are clamped to zero; start and end fire only on transitions across
            // zero.
            if (blockingMachines < 0) blockingMachines = 0;
            // notify
            if (oldBlocking != (blockingMachines > 0))
            {
                if (blockingMachines > 0)
                {
                    // start
                    if (startBlockingMachineHandler != null) startBlockingMachineHandler();
                }
                else
                {
                    // end
                    if (endBlockingMachineHandler != null) endBlockingMachineHandler();
                }
            }
        }
        /// <summary>
        /// <em>True</em> if accepting is allowed. <em>False</em> if accepted too fast again. Useful for dialogs.
        /// </summary>
        public virtual bool CheckAcceptAllowed()
        {
            if (Maki.UIBoxes.useAcceptTimeout)
            {
                // The first call passes because the timestamp starts at negative infinity. A pass
                // pushes the next allowed time forward by acceptTimeout, e.g. timeout 0.3 at time
                // 10 rejects until after 10.3. Real time is used, so pausing or timeScale has no
                // effect.
                if (acceptTimestamp < Time.realtimeSinceStartup)
                {
                    acceptTimestamp = Time.realtimeSinceStartup + Maki.UIBoxes.acceptTimeout;
                    return true;
                }
                else return false;
            }
            else return true;
        }
        /// <summary>
        /// Adds the delta time to the hold accept time.<br />
        /// Returns true when the hold time reaches the max time.
        /// </summary>
        public virtual bool HoldAccept(float maxTime, float delta, bool isClick)
        {
            holdAcceptTimeMax = maxTime;
            // A negative time means no hold is active. Switching between click and key holding
            // restarts the count from zero.
            if (holdAcceptTime < 0 || isClickHoldAccept != isClick)
            {
                holdAcceptTime = 0;
                isClickHoldAccept = isClick;
            }
            holdAcceptTime += delta;
            if (holdAcceptTime >= maxTime)
            {
                // The time is clamped to the max so progress never goes past full.
                holdAcceptTime = maxTime;
                FireHoldAcceptTimeChanged();
                return true;
            }
            else
            {
                FireHoldAcceptTimeChanged();
                return false;
            }
        }
        /// <summary>
        /// The button is released. The time should be reseted for next time.
        /// </summary>
        public virtual void ResetHoldAccept(bool isClick)
        {
            // Only the same input kind can reset a hold, so releasing a key does not cancel a
            // click hold and the reverse also holds.
            if (isClickHoldAccept == isClick)
            {
                holdAcceptTime = -1;
                holdAcceptTimeMax = -1;
                isClickHoldAccept = false;
                FireHoldAcceptTimeChanged();
            }
        }
        /// <summary>
        /// Gets the current time for holding accept.
        /// </summary>
        public virtual float HoldAcceptTime
        {
            get { return holdAcceptTime; }
        }
        /// <summary>
        /// Gets the max time for holding accept.
        /// </summary>
        public virtual float HoldAcceptTimeMax
        {
            get { return holdAcceptTimeMax; }
        }
        /// <summary>
        /// Current touch helper.
        /// </summary>
        public virtual TouchControl Touch
        {
            get { return touchControl; }
        }
        /// <summary>
        /// Updates the current mouse position in gui mode.
        /// </summary>
        public virtual void UpdateMousePosition()
        {
            Vector2 oldPosition = mousePosition;
            mousePosition = (Vector2)VectorHelper.ScreenToGUI(Input.mousePosition);
            mouseDelta = mousePosition - oldPosition;

            touchControl.Tick();
            // Approximately is used so tiny float noise from the GUI conversion does not count as
            // movement.
            mouseMoved = !Mathf.Approximately(0, mouseDelta.magnitude);

            Maki.UI.UpdateCursorOver();
        }
        /// <summary>
        /// Gets the current mouse position.
        /// </summary>
        public virtual Vector2 MousePosition
        {
            get { return mousePosition; }
        }
        /// <summary>
        /// Gets the current mouse position difference.
        /// </summary>
        public virtual Vector2 MouseDelta
        {
            get { return mouseDelta; }
        }
        /// <summary>
        /// Returns true if the mouse changed the position, otherwise false.
        /// </summary>
        public virtual bool MouseMoved
        {
            get { return mouseMoved; }
        }

        /// <summary>
        /// Sets or gets the blocking mouse touch control.
        /// </summary>
        public virtual MouseTouchControl BlockingMouseTouch
        {
            get { return blockingMouseTouch; }
            set
            {
                blockingMouseTouch = value;
            }
        }
        /// <summary>
        /// Returns true if this control is allowed by current control (blocker) otherwise false.
        /// </summary>
        public virtual bool IsMouseTouchAllowed(MouseTouchControl control)
        {
            // References are compared as objects to skip any overloaded Unity equality. With no
            // blocker, every control is allowed.
            return blockingMouseTouch == null || (object)blockingMouseTouch == (object)control;
        }
        /// <summary>
        /// Handles the pause key and player interaction.
        /// </summary>
        public virtual void Tick()
        {
            // player interaction
            bool interactionCharged = false;
            if (Maki.Game.Running)
            {
                // pause
                if (Maki.GameControls.pauseKeySettings.GetButtonSilent(InputID) && (pausedByKey || Maki.GameControls.pauseKeyCondition.Check(new DataCall())))
                {
                    // This is set before toggling: true when pausing, false when unpausing.
                    pausedByKey = !Maki.Game.Paused;
                    Maki.GameControls.pauseKeySettings.PlayClip();
                    Maki.Game.PauseGame(!Maki.Game.Paused, Maki.GameControls.pauseTime, Maki.GameControls.freezePause);
                    // Inputs are reset so the same key press is not read again by other handlers
                    // in this frame.
                    Maki.InputKeys.ResetInputAxes(true);
                }
                else
                {
                    // interaction
                    if (!Maki.Game.Paused && !Blocked)
                    {
                        if (Maki.Game.Player.GameObject != null)
                        {
                            Maki.Game.Interactions.Interact(ref interactionCharged);
                            // select
                            if (!interactionCharged) Maki.GameControls.objectSelection.CheckKeys();
                        }
                    }
                }
            }
            // Extensions run every tick, including while paused or not running, and receive the
            // charged flag.
            for (int i = 0; i < MakiExtensionCalls.ControlHandler_Tick.Count; i++) MakiExtensionCalls.ControlHandler_Tick[i](interactionCharged);
        }
    }
}
