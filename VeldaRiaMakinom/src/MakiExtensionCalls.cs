/*
 * Holds static, initially empty lists of callback delegates, grouped by a prefix naming the area
 * they belong to, which outside code can append to so that extra behaviour runs at those points.
 * The delegate types declared here fix the signature each list accepts. Of these lists, only
 * Game_Clear is read in the code shown: Maki.Clear walks it by index and calls every entry in list
 * order. Registration order is therefore call order, and a callback added twice runs twice.
 */
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom.UI;
using VeldaRia.Makinom;
using VeldaRia.Makinom.Components;

namespace VeldaRia.Makinom
{
    /// <summary>
    /// The lists are public static fields with no locking or wrapping, so any code can add to,
    /// remove from or reassign them, and assigning a new list drops every callback registered on
    /// the old one.
    /// </summary>
    public static class MakiExtensionCalls
    {
        public delegate bool PlayerSpawnAtSpawnPoint(int spawnID, Vector3 offset);
        public delegate bool PlayerSpawnAtPosition(Vector3 position, bool setRotation, Vector3 rotation, bool setScale, Vector3 scale);
        public delegate void PlayerFindInteractionControllers();

        public delegate IContent GetTooltipExtension();
        public delegate GameObject ToGameObjectExtension(object value);
        public delegate ICustomTextCodes ToTextCodesExtension(object value);
        /// <summary>
        /// The result list is passed without ref, so callbacks add their markers to the caller's
        /// own list instance rather than handing back a new one.
        /// </summary>
        public delegate void GameHandlerGetNavigationMarkersExtension(DataCall call, Vector3 checkPosition, string markerType, string sceneName, List<NavigationMarker> list, bool recalculate);
        public delegate IContent GetContentExtension(GameObject gameObject, ComponentScopeSingle scope);
        public delegate VariableHandler ToVariableHandlerExtension(object value);
        public delegate ICustomTextCodes GetTextCodesExtension(GameObject gameObject, ComponentScopeSingle scope);
        public delegate IPortrait GetPortraitExtension(PortraitTypeAsset portraitType, object value);
        public delegate GameObject GetGameObjectExtension(object value);
        /// <summary>
        /// The list is passed by ref, so a callback may replace the caller's list instance outright
        /// as well as adding objects to it.
        /// </summary>
        public delegate void GetGameObjectsExtension(object value, ref List<GameObject> gameObjects);
        public delegate VariableHandler GetVariableHandlerExtension(object value, ComponentScope scope);
        /// <summary>
        /// Also passed by ref: a callback can swap in a different list of handlers, and the caller
        /// sees that new instance after the call returns.
        /// </summary>
        public delegate void GetVariableHandlersExtension(object value, ref List<VariableHandler> handlers, ComponentScope scope);
        public delegate IMovementComponent GetMovementComponentExtension(object value);
        public delegate SceneObjectComponent GetSceneObjectComponentExtension(object instance);
        public delegate IContent ToContentExtension(object value);
        public delegate void TextReplaceSpecials(UIText contentText, VariableHandler handler);

        /// <summary>
        /// Maki.Clear runs these after the game handler, UI notifications, flying texts and, when
        /// requested, control have been cleared, so each callback sees that state already reset;
        /// entries take no arguments.
        /// </summary>
        public static List<Notify> Game_Clear = new List<Notify>();

        public static List<ToGameObjectExtension> ComponentHelper_ToGameObject = new List<ToGameObjectExtension>();
        public static List<ToVariableHandlerExtension> ComponentHelper_ToVariableHandler = new List<ToVariableHandlerExtension>();
        public static List<GetTextCodesExtension> ComponentHelper_GetTextCodes = new List<GetTextCodesExtension>();
        public static List<GetSceneObjectComponentExtension> ComponentHelper_GetSceneObjectComponent = new List<GetSceneObjectComponentExtension>();
        public static List<GetContentExtension> ComponentHelper_GetContent = new List<GetContentExtension>();
        public static List<ToContentExtension> ComponentHelper_ToContent = new List<ToContentExtension>();
        public static List<ToTextCodesExtension> ComponentHelper_ToTextCodes = new List<ToTextCodesExtension>();
        public static List<GetPortraitExtension> ComponentHelper_GetPortrait = new List<GetPortraitExtension>();
        public static List<GetMovementComponentExtension> ComponentHelper_GetMovementComponent = new List<GetMovementComponentExtension>();

        public static List<NotifyBool> ControlHandler_Tick = new List<NotifyBool>();
        public static List<Notify> ControlHandler_Clear = new List<Notify>();
        public static List<Notify> ControlHandler_RestoreControl = new List<Notify>();
        public static List<NotifyCheck> ControlHandler_IsPlayerControlBlocked = new List<NotifyCheck>();
        public static List<NotifyCheck> ControlHandler_IsCameraControlBlocked = new List<NotifyCheck>();

        public static List<GameHandlerGetNavigationMarkersExtension> GameHandler_GetNavigationMarkers = new List<GameHandlerGetNavigationMarkersExtension>();
        public static List<NotifyBool> GameHandler_NewGame = new List<NotifyBool>();

        public static List<GetVariableHandlerExtension> SelectedDataHelper_GetVariableHandler = new List<GetVariableHandlerExtension>();
        public static List<GetVariableHandlersExtension> SelectedDataHelper_GetVariableHandlers = new List<GetVariableHandlersExtension>();
        public static List<GetGameObjectExtension> SelectedDataHelper_GetGameObject = new List<GetGameObjectExtension>();
        public static List<GetGameObjectsExtension> SelectedDataHelper_GetGameObjects = new List<GetGameObjectsExtension>();

        public static List<TextReplaceSpecials> TextHelper_ReplaceTextSpecials = new List<TextReplaceSpecials>();

        public static List<GetTooltipExtension> UI_GetTooltip = new List<GetTooltipExtension>();

        /// <summary>
        /// Spawn callbacks return a bool, unlike the void notification lists, so whoever invokes
        /// them can act on each handler's result.
        /// </summary>
        public static List<PlayerSpawnAtSpawnPoint> Player_SpawnAtSpawnPoint = new List<PlayerSpawnAtSpawnPoint>();
        public static List<PlayerSpawnAtPosition> Player_SpawnAtPosition = new List<PlayerSpawnAtPosition>();
        public static List<GetObject> Player_FormulaObject = new List<GetObject>();
        public static List<PlayerFindInteractionControllers> Player_FindInteractionControllers = new List<PlayerFindInteractionControllers>();
    }
}
