/*
 * Shows one HUD per user and keeps hudList matched index by index to userList. Users come from the
 * configured source, through event handlers for the player, global selected data or the selected
 * object, or through a timed object search. They can also come from ChangeUsers, which switches to
 * a custom list and drops the source events until a Clear. Every change to userList ends in
 * UpdateUsers, which reuses, reorders, creates or retires HUDs and places each one in the screen
 * layout or at its user's game object. Each visible Tick also removes users that are gone or
 * inactive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.UI
{
    public class InformationHUDInstance : HUDInstance
    {
        protected InformationHUDSetting typeSettings;
        /// <summary>
        /// Null when the HUDs are shown at objects. Many branches test it to choose between layout
        /// ordering and object placement.
        /// </summary>
        protected UIBaseLayout layout;
        protected List<object> userList = new List<object>();
        /// <summary>
        /// True once ChangeUsers has set users by hand. While true it blocks Register and the
        /// object search, until a Clear resets it.
        /// </summary>
        protected bool customUsers = false;
        /// <summary>
        /// Seconds left until the next object search. Starting at 0 makes the first visible Tick
        /// search at once.
        /// </summary>
        protected float searchTimeout = 0;

        protected List<IHUD> hudList = new List<IHUD>();

        public InformationHUDInstance(HUDSetting settings, InformationHUDSetting typeSettings)
        {
            this.settings = settings;
            this.typeSettings = typeSettings;

            if (!this.typeSettings.atObject)
            {
                layout = this.typeSettings.layout.GetScreen();
            }

            isCalled = true;

            // A source of None never fills userList, so with displayWithoutUser one HUD with a
            // null user is made up front.
            if (HUDUser.None == this.typeSettings.user && this.typeSettings.displayWithoutUser)
            {
                var hud = CreateHUD(null);
                if (hud != null)
                {
                    hudList.Add(hud);
                }
            }

            Register();
        }

        public override IUIBase GetCursorOver()
        {
            for (int a = 0; a < hudList.Count; a++)
            {
                if (hudList[a].IsCursorOver)
                {
                    return hudList[a];
                }
            }

            return null;
        }

        protected virtual IHUD CreateHUD(object user)
        {
            var hud = typeSettings.CreateHUD(settings) as IHUD;
            if (hud != null)
            {
                hud.Control = this;
                hud.Layout = layout;
                // A user is passed to GetInputID; a null user calls it without arguments.
                hud.Init(user, user != null ? settings.inputID.GetInputID(user, user) : settings.inputID.GetInputID());
                if (isOpen)
                {
                    hud.Open();
                }
            }

            return hud;
        }

        /// <summary>
        /// Does nothing while users are custom or events are already hooked. Each hooked handler is
        /// also run once right away, so userList is filled without waiting for the first event.
        /// None and FindObjects hook nothing here.
        /// </summary>
        public override void Register()
        {
            if (!customUsers && !isRegistered)
            {
                isRegistered = true;
                if (HUDUser.Player == typeSettings.user)
                {
                    Maki.Game.Player.Changed += PlayerChanged;
                    PlayerChanged();
                }
                else if (HUDUser.SelectedData == typeSettings.user)
                {
                    Maki.Game.SelectedData.DataChanged += GlobalSelectedDataChanged;
                    GlobalSelectedDataChanged();
                }
                else if (HUDUser.SelectedObject == typeSettings.user)
                {
                    Maki.Game.Interactions.SelectedChanged += SelectedObjectChanged;
                    SelectedObjectChanged();
                }
            }
        }

        public override void Unregister()
        {
            if (isRegistered)
            {
                isRegistered = false;
                if (HUDUser.Player == typeSettings.user)
                {
                    Maki.Game.Player.Changed -= PlayerChanged;
                }
                else if (HUDUser.SelectedData == typeSettings.user)
                {
                    Maki.Game.SelectedData.DataChanged -= GlobalSelectedDataChanged;
                }
                else if (HUDUser.SelectedObject == typeSettings.user)
                {
                    Maki.Game.Interactions.SelectedChanged -= SelectedObjectChanged;
                }
            }
        }

        public virtual void PlayerChanged()
        {
            userList.Clear();
            if (Maki.Game.Player.GameObject != null)
            {
                userList.Add(Maki.Game.Player.GameObject);
            }

            UpdateUsers();
        }

        public virtual void GlobalSelectedDataChanged()
        {
            userList.Clear();
            // Null entries from the selected data are skipped, so this source never puts null into
            // userList.
            var gameObjects = Maki.Game.SelectedData.GetGameObjects(typeSettings.dataKey);
            for (int a = 0; a < gameObjects.Count; a++)
            {
                if (gameObjects[a] != null)
                {
                    userList.Add(gameObjects[a]);
                }
            }

            UpdateUsers();
        }

        public virtual void SelectedObjectChanged()
        {
            userList.Clear();
            if (Maki.Game.Interactions.Selected != null)
            {
                userList.Add(Maki.Game.Interactions.Selected.gameObject);
            }

            UpdateUsers();
        }

        public override bool IsUser(object check)
        {
            return userList.Contains(check);
        }

        /// <summary>
        /// Clear returns to the configured source: Register refills userList through its handler,
        /// then UpdateUsers syncs the HUDs, and for a None source with displayWithoutUser the
        /// user-less HUD is added again. The other change types switch to a custom list and ignore
        /// a null user.
        /// </summary>
        public override void ChangeUsers(object user, ListChangeType changeType)
        {
            if (ListChangeType.Clear == changeType)
            {
                userList.Clear();
                customUsers = false;
                Register();
                UpdateUsers();

                if (HUDUser.None == this.typeSettings.user && this.typeSettings.displayWithoutUser)
                {
                    var hud = CreateHUD(null);
                    if (hud != null)
                    {
                        hudList.Add(hud);
                    }
                }
            }
            else if (user != null)
            {
                Unregister();
                customUsers = true;

                if (ListChangeType.Set == changeType)
                {
                    userList.Clear();
                    userList.Add(user);
                }
                else if (ListChangeType.Add == changeType)
                {
                    // Add keeps userList free of duplicates, so [A, B] with Add B stays [A, B].
                    if (!userList.Contains(user))
                    {
                        userList.Add(user);
                    }
                }
                else if (ListChangeType.Remove == changeType)
                {
                    if (userList.Contains(user))
                    {
                        userList.Remove(user);
                    }
                }

                UpdateUsers();
            }
        }

        /// <summary>
        /// List form of ChangeUsers. Unlike the single form, it also runs for an empty list, so Set
        /// with an empty list clears userList and retires all HUDs.
        /// </summary>
        public override void ChangeUsers(List<object> list, ListChangeType changeType)
        {
            if (ListChangeType.Clear == changeType)
            {
                userList.Clear();
                customUsers = false;
                Register();
                UpdateUsers();

                if (HUDUser.None == this.typeSettings.user && this.typeSettings.displayWithoutUser)
                {
                    var hud = CreateHUD(null);
                    if (hud != null)
                    {
                        hudList.Add(hud);
                    }
                }
            }
            else
            {
                Unregister();
                customUsers = true;

                // Set copies the list as given, nulls and duplicates included, while Add and
                // Remove below skip null entries.
                if (ListChangeType.Set == changeType)
                {
                    userList.Clear();
                    userList.AddRange(list);
                }
                else if (ListChangeType.Add == changeType)
                {
                    for (int a = 0; a < list.Count; a++)
                    {
                        if (list[a] != null && !userList.Contains(list[a]))
                        {
                            userList.Add(list[a]);
                        }
                    }
                }
                else if (ListChangeType.Remove == changeType)
                {
                    for (int a = 0; a < list.Count; a++)
                    {
                        if (list[a] != null && userList.Contains(list[a]))
                        {
                            userList.Remove(list[a]);
                        }
                    }
                }

                UpdateUsers();
            }
        }

        /// <summary>
        /// Syncs hudList to userList. With no users, every HUD is marked for removal after closing,
        /// closed if the instance is open, and dropped. Otherwise position a gets the HUD already
        /// showing userList[a], searched only from a onward because earlier slots are already
        /// matched. A found HUD moves to a, a missing one is created there, and HUDs left past the
        /// last user are retired from the end. For example, hudList [A, B, C] with users [C, A]: C
        /// moves to 0 giving [C, A, B], A stays at 1, and B is retired, leaving [C, A].
        /// </summary>
        protected virtual void UpdateUsers()
        {
            if (userList.Count == 0)
            {
                for (int a = 0; a < hudList.Count; a++)
                {
                    hudList[a].SetRemoveAfterClose();
                    if (isOpen)
                    {
                        hudList[a].Close();
                    }
                }

                hudList.Clear();
            }
            else
            {
                for (int a = 0; a < userList.Count; a++)
                {
                    IHUD hud = null;
                    for (int b = a; b < hudList.Count; b++)
                    {
                        if (hudList[b].User == userList[a])
                        {
                            hud = hudList[b];
                            // A kept HUD may be closed while the instance is open, so it is
                            // reopened with the current layout.
                            if (isOpen && !hud.IsOpen)
                            {
                                hud.Layout = layout;
                                hud.Open();
                            }

                            if (a != b)
                            {
                                hudList.RemoveAt(b);
                                hudList.Insert(a, hud);
                                if (layout != null)
                                {
                                    layout.Reorder(hud, a);
                                }
                            }

                            break;
                        }
                    }

                    if (hud == null)
                    {
                        hud = CreateHUD(userList[a]);
                        if (hud != null)
                        {
                            hudList.Insert(a, hud);
                            if (layout != null)
                            {
                                layout.Reorder(hud, a);
                            }
                        }
                    }

                    if (hud != null)
                    {
                        hud.User = userList[a];

                        // Only without a layout is the HUD placed by object. It goes at the
                        // configured child of the user's game object with the offset, or gets no
                        // target and a zero offset when not showing at objects.
                        if (layout == null)
                        {
                            if (typeSettings.atObject)
                            {
                                var userGameObject = ComponentHelper.ToGameObject(userList[a]);

                                hud.ScreenOffset = typeSettings.offset;
                                hud.AtGameObject = typeSettings.childObject.GetChild(userGameObject);
                            }
                            else
                            {
                                hud.ScreenOffset = Vector2.zero;
                                hud.AtGameObject = null;
                            }
                        }
                    }
                }

                if (userList.Count < hudList.Count)
                {
                    // Walks backwards so RemoveAt does not shift HUDs still to be visited. For
                    // example, 5 HUDs and 3 users remove indices 4, then 3.
                    for (int a = hudList.Count - 1; a > userList.Count - 1; a--)
                    {
                        hudList[a].SetRemoveAfterClose();
                        if (isOpen)
                        {
                            hudList[a].Close();
                        }
                        hudList.RemoveAt(a);
                    }
                }

                if (layout != null)
                {
                    layout.ContentChanged();
                }
            }
        }

        /// <summary>
        /// Drops users that are no longer alive or whose game object is inactive in the hierarchy;
        /// users without a game object stay while alive. The a-- after each removal rechecks the
        /// index the next user shifted into. UpdateUsers runs only if something was removed.
        /// </summary>
        protected virtual void CheckUserUpdate()
        {
            bool updated = false;
            for (int a = 0; a < userList.Count; a++)
            {
                if (!ComponentHelper.IsAlive(userList[a]))
                {
                    userList.RemoveAt(a--);
                    updated = true;
                }
                else
                {
                    var userGameObject = ComponentHelper.ToGameObject(userList[a]);
                    if (userGameObject != null && !userGameObject.activeInHierarchy)
                    {
                        userList.RemoveAt(a--);
                        updated = true;
                    }
                }
            }

            if (updated)
            {
                UpdateUsers();
            }
        }

        /// <summary>
        /// Unlike the single-HUD drivers, this does not require a HUD, so the instance can be open
        /// with none. HUDs made later then open at once inside CreateHUD.
        /// </summary>
        protected override bool IsVisible()
        {
            return typeSettings.gameState.Check() && typeSettings.variableCondition.CheckVariables(call);
        }

        /// <summary>
        /// Applies only to object-placed HUDs with cursorOver set. A HUD is hidden unless its
        /// target and the cursor's transform share the same root, and it is also hidden when either
        /// one is missing.
        /// </summary>
        protected override void CheckCursorOver()
        {
            if (typeSettings.atObject && typeSettings.cursorOver)
            {
                for (int a = 0; a < hudList.Count; a++)
                {
                    hudList[a].IsHidden = hudList[a].AtGameObject == null ||
                                          Maki.UI.CursorTransform == null ||
                                          hudList[a].AtGameObject.transform.root != Maki.UI.CursorTransform.root;
                }
            }
        }

        /// <summary>
        /// The search timer counts down only while visible. When it runs out, userList is rebuilt
        /// from a search around the player's position, or around the world origin without a player,
        /// and the timer restarts. Between searches, and for every other source, only gone or
        /// inactive users are pruned. With a timeout of 0.5 and 0.02 s frames, a search happens
        /// about every 25 visible Ticks.
        /// </summary>
        protected override void TickVisible()
        {
            if (!customUsers && HUDUser.FindObjects == typeSettings.user)
            {
                searchTimeout -= Time.deltaTime;
                if (searchTimeout <= 0)
                {
                    userList.Clear();
                    var objects = typeSettings.findObject.Find(Maki.Game.Player.GameObject != null ? Maki.Game.Player.GameObject.transform.position : Vector3.zero, call);
                    for (int a = 0; a < objects.Count; a++)
                    {
                        if (objects[a] != null)
                        {
                            userList.Add(objects[a]);
                        }
                    }

                    UpdateUsers();

                    searchTimeout = typeSettings.searchTimeout;
                }
                else
                {
                    CheckUserUpdate();
                }
            }
            else
            {
                CheckUserUpdate();
            }
        }

        protected override void Open()
        {
            for (int a = 0; a < hudList.Count; a++)
            {
                hudList[a].Layout = layout;
                hudList[a].Open();
            }
        }

        protected override void Close()
        {
            for (int a = 0; a < hudList.Count; a++)
            {
                hudList[a].Close();
            }
        }

        public override IUIBase GetHUD()
        {
            return hudList.Count > 0 ? hudList[0] : null;
        }

        /// <summary>
        /// A copy, so callers changing the returned list do not alter hudList.
        /// </summary>
        public override List<IUIBase> GetHUDs()
        {
            var huds = new List<IUIBase>();
            huds.AddRange(hudList);
            return huds;
        }
    }
}
