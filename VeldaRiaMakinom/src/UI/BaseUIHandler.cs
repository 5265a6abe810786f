/*
 * Runs the UI at runtime. Init collects the configured UI layers, chooses the default, flying-text
 * and screen-fader layers, creates the tooltip, drag and fader helpers and, in play mode only, the
 * layouts and the HUDs one frame later. Tick, called per frame, raycasts from the game camera for
 * content under the cursor, ticks flying texts, HUDs and every layer's images, boxes and tooltips
 * with unscaled time, and turns a mouse or touch release into out-of-box clicks. The focused box
 * is kept at the end of its layer's UIBoxList, and cursor, visibility and refocus searches run
 * from the last layer and last box backwards, so list order decides which box wins. Pause and
 * block flags are counters, so nested callers must each clear what they set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.Makinom.UI
{
	public class BaseUIHandler
	{
		protected BaseUISystem baseUISystem;
		
		protected BaseScreenFader screenFader;
		protected UIBackgroundSettings.Instances saveMenuBackgrounds;
		
		protected TooltipHandler tooltipHandler;
		protected DragHandler dragHandler;
		
		protected IUIBox focusedBox;
		protected IUIBase cursorOverUI;
		/// <summary>
		/// -1 until the first press; Tick stores realtimeSinceStartup on press and passes the
		/// seconds elapsed since then to CheckBoxClick on release.
		/// </summary>
		protected float lastClickTime = -1;
		protected bool focusBlocked = false;
		protected bool isCursorOver = false;
		protected bool forceCursorOver = false;
		
		protected Transform cursorTransform;
		protected IContent cursorContent;
		protected IContent uiCursorContent;
		
		protected UILayerSetting defaultLayer;
		protected UILayerSetting flyingTextLayer;
		protected List<UILayerSetting> uiLayer;
		
		protected List<FlyingText> flyingTexts;
		protected Dictionary<string, NotificationHandler> notification;
		
		/// <summary>
		/// Counters behind the NotificationsPaused, NotificationsBlocked, BlockFlyingTexts and
		/// HideAutocloseDialogues flags: setting true adds one, setting false subtracts one but not
		/// below zero, and the flag reads true while the count is above zero, so two true sets need
		/// two false sets to clear.
		/// </summary>
		protected int notificationsPaused = 0;
		protected int notificationsBlocked = 0;
		protected int blockFlyingTexts = 0;
		private int hideAutocloseDialogues = 0;
		
		protected List<HUDInstance> hudList;
		
		public event UpdateTick ScreenSizeChanged
		{
			add { screneSizeChangedHandler += value; }
			remove { screneSizeChangedHandler -= value; }
		}
		protected UpdateTick screneSizeChangedHandler;
		public virtual void FireScreenSizeChanged()
		{
			if(screneSizeChangedHandler != null)
			{
				screneSizeChangedHandler();
			}
		}
		
		public event Notify CursorOverChanged
		{
			add { cursorOverChangedHandler += value; }
			remove { cursorOverChangedHandler -= value; }
		}
		protected Notify cursorOverChangedHandler;
		
		public event NotifyUI UIClosed
		{
			add { uiClosedHandler += value; }
			remove { uiClosedHandler -= value; }
		}
		protected NotifyUI uiClosedHandler;
		public virtual void FireUIClosed(IUIBase ui)
		{
			if(uiClosedHandler != null)
			{
				uiClosedHandler(ui);
			}
		}
		
		/// <summary>
		/// In play mode the ratio of the screen size to Maki.UISystem.defaultScreen, e.g. a
		/// 1920x1080 screen with a 960x540 default gives (2, 2, 1); (1, 1, 1) outside play mode.
		/// </summary>
		protected Vector3 realScale = Vector3.one;
		
		protected UIMatrix defaultScreenMatrix = new UIMatrix();
		
		/// <summary>
		/// Screen size seen by the last UpdateUIMatrices; CheckUpdateUIMatrices compares against it
		/// so the matrices are rebuilt only after a size change.
		/// </summary>
		protected int lastScreenWidth = 0;
		protected int lastScreenHeight = 0;
		
		
		public BaseUIHandler()
		{
		}
		
		/// <summary>
		/// Order matters: baseUISystem must be set before the fader is created, and InitPlaying
		/// runs last because it calls screenFader.InitPlay on the fader initialised just above.
		/// </summary>
		public virtual void Init()
		{
			this.baseUISystem = Maki.UISystem.settings;
			
			InitTooltipHandler();
			InitDragHandler();
			
			InitDefaultScreenMatrix();
			
			uiLayer = new List<UILayerSetting>();
			
			UILayerSetting fader = null;
			// If several layers carry the same flag, the later one wins, since the loop overwrites
			// without checking.
			for(int i=0; i<Maki.UILayers.Count; i++)
			{
				UILayerSetting l = Maki.UILayers.Get(i);
				l.Init();
				
				if(l.isFlyingText)
				{
					flyingTextLayer = l;
				}
				
				if(l.isScreenFader)
				{
					fader = l;
				}
				
				uiLayer.Add(l);
			}
			
			// Layers without a flag fall back to the first layer; with no layers, defaultLayer and
			// flyingTextLayer stay null and the fader is initialised with a null layer.
			if(uiLayer.Count > 0)
			{
				defaultLayer = uiLayer[0];
				if(flyingTextLayer == null)
				{
					flyingTextLayer = uiLayer[0];
				}
				if(fader == null)
				{
					fader = uiLayer[0];
				}
			}
			
			
			focusedBox = null;
			focusBlocked = false;
			
			flyingTexts = new List<FlyingText>();
			
			hudList = new List<HUDInstance>();
			
			notification = new Dictionary<string, NotificationHandler>();
			
			// An existing fader is kept across repeated Init calls and only reinitialised.
			if(screenFader == null)
			{
				screenFader = baseUISystem.CreateScreenFader();
			}
			screenFader.Init(fader, Maki.UISystem.defaultScreen);
			
			
			InitPlaying();
		}
		protected virtual void InitTooltipHandler()
		{
			tooltipHandler = new TooltipHandler();
		}
		
		protected virtual void InitDragHandler()
		{
			dragHandler = new DragHandler();
		}
		
		/// <summary>
		/// Outside play mode nothing here runs, so no layouts, backgrounds or HUDs are created.
		/// </summary>
		protected virtual void InitPlaying()
		{
			if(Application.isPlaying)
			{
				Maki.UILayouts.CreateLayouts();
				screenFader.InitPlay();
				if(saveMenuBackgrounds == null)
				{
					saveMenuBackgrounds = new UIBackgroundSettings.Instances(Maki.SaveGameSettings.generalBackground);
				}
				
				Maki.StartCoroutine(CreateHUDs());
			}
		}
		
		public virtual void Register()
		{
		}
		
		/// <summary>
		/// Unregisters every HUD instance collected by GetHUD and resets its IsCalled before
		/// emptying the list; before Init the list is null and nothing happens.
		/// </summary>
		public virtual void ClearInstance()
		{
			if(hudList != null)
			{
				for(int i=0; i<hudList.Count; i++)
				{
					if(hudList[i] != null)
					{
						hudList[i].Unregister();
						hudList[i].IsCalled = false;
					}
				}
				
				hudList.Clear();
			}
		}
		
		
		public virtual BaseUISystem BaseSystem
		{
			get
			{
				return baseUISystem;
			}
		}
		
		public virtual TooltipHandler Tooltip
		{
			get
			{
				return tooltipHandler;
			}
		}
		
		public virtual DragHandler Drag
		{
			get
			{
				return dragHandler;
			}
		}
		
		public virtual BaseScreenFader ScreenFader
		{
			get
			{
				return screenFader;
			}
		}
		public virtual UIBackgroundSettings.Instances SaveMenuBackgrounds
		{
			get
			{
				return saveMenuBackgrounds;
			}
		}
		
		public virtual UILayerSetting DefaultLayer
		{
			get
			{
				return defaultLayer;
			}
		}
		
		public virtual UILayerSetting FlyingTextLayer
		{
			get
			{
				return flyingTextLayer;
			}
		}
		
		
		public virtual void CameraUpdated()
		{
		}
		
		
		public virtual UIMatrix DefaultScreenMatrix
		{
			get
			{
				return defaultScreenMatrix;
			}
		}
		
		public virtual Vector3 RealScale
		{
			get
			{
				return realScale;
			}
		}
		
		
		public virtual void InitDefaultScreenMatrix()
		{
			defaultScreenMatrix.Init(Vector4.zero, UIScaleMode.StretchToFill, TextAnchor.MiddleCenter);
			UpdateUIMatrices();
		}
		
		public virtual void CheckUpdateUIMatrices()
		{
			if(lastScreenWidth != Screen.width || lastScreenHeight != Screen.height)
			{
				UpdateUIMatrices();
			}
		}
		
		/// <summary>
		/// The size is stored first so the next CheckUpdateUIMatrices sees it; listeners of
		/// ScreenSizeChanged are fired last, after realScale and the matrix are updated.
		/// </summary>
		public virtual void UpdateUIMatrices()
		{
			lastScreenWidth = Screen.width;
			lastScreenHeight = Screen.height;
			
			if(Application.isPlaying)
			{
				realScale = new Vector3((float)Screen.width/Maki.UISystem.defaultScreen.x,
						(float)Screen.height/Maki.UISystem.defaultScreen.y,
						1);
			}
			else
			{
				realScale = Vector3.one;
			}
			
			defaultScreenMatrix.CreateMatrix();
			FireScreenSizeChanged();
		}
		
		
		public virtual bool FocusBlocked
		{
			get
			{
				return focusBlocked;
			}
			set
			{
				focusBlocked = value;
			}
		}
		
		/// <summary>
		/// Ignored entirely while focusBlocked. Null clears focus and tells the old box it lost it;
		/// a new box is taken only if it differs from the current one and is controlable and
		/// focusable, otherwise the old focus stays. The old box loses focus before the new one
		/// gains it, and the new one is moved to the end of its layer's list so backward searches
		/// find it first.
		/// </summary>
		public virtual IUIBox Focus
		{
			get
			{
				return focusedBox;
			}
			set
			{
				if(!focusBlocked)
				{
					IUIBox loseFocus = focusedBox;
					if(value == null)
					{
						focusedBox = null;
						if(loseFocus != null)
						{
							loseFocus.FocusLost();
						}
					}
					else if(focusedBox != value && value.IsControlable && value.IsFocusable)
					{
						focusedBox = value;
						
						if(loseFocus != null)
						{
							loseFocus.FocusLost();
						}
						
						value.FocusGained();
						
						if(focusedBox.UILayer != null)
						{
							focusedBox.UILayer.UIBoxList.Remove(focusedBox);
							focusedBox.UILayer.UIBoxList.Add(focusedBox);
						}
					}
				}
			}
		}
		
		
		/// <summary>
		/// Builds a box without control and marks it not controlable, so it never takes focus in
		/// AddBox, and sets it to close after the given time; the offset is applied only when a
		/// target object is given, and with open false the caller opens it later. Returns null if
		/// creation fails.
		/// </summary>
		public virtual IUIBox CreateInfoBox(UIContent title, UIContent text, UIBoxAsset uiBox, float time, GameObject atGameObject, Vector2 posOffset, bool open)
		{
			IUIBox box = UIBoxSetting.Create(uiBox);
			
			if(box != null)
			{
				box.Control = null;
				box.SetContent(title, text);
				if(atGameObject != null)
				{
					box.ScreenOffset = posOffset;
					box.AtGameObject = atGameObject;
				}
				
				box.CloseAfter(time);
				box.IsControlable = false;
				if(open)
				{
					box.Open();
				}
			}
			
			return box;
		}
		
		/// <summary>
		/// Same steps as the other overload, but the box comes from the selection's Create.
		/// </summary>
		public virtual IUIBox CreateInfoBox(UIContent title, UIContent text, UIBoxSelection uiBox, float time, GameObject atGameObject, Vector2 posOffset, bool open)
		{
			IUIBox box = uiBox.Create();
			
			if(box != null)
			{
				box.Control = null;
				box.SetContent(title, text);
				if(atGameObject != null)
				{
					box.ScreenOffset = posOffset;
					box.AtGameObject = atGameObject;
				}
				
				box.CloseAfter(time);
				box.IsControlable = false;
				if(open)
				{
					box.Open();
				}
			}
			
			return box;
		}
		
		/// <summary>
		/// Dropped without effect while notifications are blocked; each key gets its own handler,
		/// created on first use.
		/// </summary>
		public virtual void AddNotification(string key, IUIBox box, NotificationQueueType queueType, int maxDisplayCount)
		{
			if(!NotificationsBlocked)
			{
				NotificationHandler notification;
				if(!this.notification.TryGetValue(key, out notification))
				{
					notification = new NotificationHandler();
					this.notification.Add(key, notification);
				}
				
				notification.AddNotification(box, queueType, maxDisplayCount);
			}
		}
		
		/// <summary>
		/// After every set, each handler re-checks its paused state, even when the count did not
		/// change, e.g. setting false at zero.
		/// </summary>
		public virtual bool NotificationsPaused
		{
			get
			{
				return notificationsPaused > 0;
			}
			set
			{
				if(value)
				{
					notificationsPaused++;
				}
				else
				{
					notificationsPaused--;
					if(notificationsPaused < 0)
					{
						notificationsPaused = 0;
					}
				}
				
				foreach(KeyValuePair<string, NotificationHandler> pair in notification)
				{
					pair.Value.UpdatePausedState();
				}
			}
		}
		
		public virtual bool NotificationsBlocked
		{
			get
			{
				return notificationsBlocked > 0;
			}
			set
			{
				if(value)
				{
					notificationsBlocked++;
				}
				else
				{
					notificationsBlocked--;
					if(notificationsBlocked < 0)
					{
						notificationsBlocked = 0;
					}
				}
			}
		}
		
		/// <summary>
		/// Creates the key's handler if missing, so a pause set before any notification arrives
		/// still applies.
		/// </summary>
		public virtual void PauseNotifications(string key, bool pause)
		{
			NotificationHandler notification;
			if(!this.notification.TryGetValue(key, out notification))
			{
				notification = new NotificationHandler();
				this.notification.Add(key, notification);
			}
			
			notification.Paused = pause;
		}
		
		/// <summary>
		/// Unknown keys are ignored; the handler stays registered, unlike ClearNotifications, which
		/// empties the dictionary too.
		/// </summary>
		public virtual void CloseNotifications(string key)
		{
			NotificationHandler notification;
			if(this.notification.TryGetValue(key, out notification))
			{
				notification.Clear();
			}
		}
		
		public virtual void ClearNotifications()
		{
			foreach(KeyValuePair<string, NotificationHandler> pair in notification)
			{
				pair.Value.Clear();
			}
			notification.Clear();
		}
		
		
		public virtual bool BlockFlyingTexts
		{
			get
			{
				return blockFlyingTexts > 0;
			}
			set
			{
				if(value)
				{
					blockFlyingTexts++;
				}
				else
				{
					blockFlyingTexts--;
					if(blockFlyingTexts < 0)
					{
						blockFlyingTexts = 0;
					}
				}
			}
		}
		
		
		public virtual bool HideAutocloseDialogues
		{
			get
			{
				return hideAutocloseDialogues > 0;
			}
			set
			{
				if(value)
				{
					hideAutocloseDialogues++;
				}
				else
				{
					hideAutocloseDialogues--;
					if(hideAutocloseDialogues < 0)
					{
						hideAutocloseDialogues = 0;
					}
				}
			}
		}
		
		
		/// <summary>
		/// While the cursor is over UI, or the ray hits nothing within the HUD distance and mask,
		/// the scene cursor target is cleared; with no camera the previous target is kept. A hit
		/// under a NoTooltipComponent keeps its transform but gives no content.
		/// </summary>
		public virtual void Tick()
		{
			dragHandler.Tick();
			
			tooltipHandler.Tick();
			if(Maki.Game.Camera != null)
			{
				Ray ray = Maki.Game.Camera.ScreenPointToRay(Input.mousePosition);
				
				RaycastOutput output;
				if( !IsCursorOver && RaycastHelper.Raycast(Maki.GameSettings.raycastType, ray.origin, ray.direction, out output, Maki.HUDs.hudDistance, Maki.HUDs.hudMask) )
				{
					cursorTransform = output.transform;
					if(cursorTransform != null && cursorTransform.GetComponentInParent<VeldaRia.Makinom.Components.NoTooltipComponent>() == null)
					{
						cursorContent = ComponentHelper.GetContent(cursorTransform.gameObject, ComponentScopeSingle.InObject);
					}
					else
					{
						cursorContent = null;
					}
				}
				else
				{
					cursorTransform = null;
					cursorContent = null;
				}
				
			}
			
			for(int i=0; i<flyingTexts.Count; i++)
			{
				flyingTexts[i].Tick();
			}
			
			Maki.HUDs.CheckToggleKeys();
			for(int i=0; i<hudList.Count; i++)
			{
				hudList[i].Tick();
			}
			
			
			Tick(Time.unscaledDeltaTime);
			
			// Touch counts only with exactly one touch. A press records the time; a release passes
			// the hold duration, e.g. a press at 10.2 s and release at 10.5 s gives 0.3.
			if(Input.GetMouseButtonDown(0) ||
				(Input.touchCount == 1 &&
				Input.GetTouch(0).phase == TouchPhase.Began))
			{
				lastClickTime = Time.realtimeSinceStartup;
			}
			else if(Input.GetMouseButtonUp(0) ||
				(Input.touchCount == 1 &&
				(int)TouchPhase.Ended == (int)Input.GetTouch(0).phase))
			{
				CheckBoxClick(Time.realtimeSinceStartup-lastClickTime);
			}
			
			screenFader.Tick();
		}
		
		/// <summary>
		/// All layers' images, boxes and HUDs tick before tooltipHandler.Find, and tooltips tick
		/// only after it, so Find sees this frame's state.
		/// </summary>
		protected virtual void Tick(float t)
		{
			for(int l=0; l<uiLayer.Count; l++)
			{
				foreach(KeyValuePair<int, BaseImageFader> pair in uiLayer[l].ImageList)
				{
					pair.Value.Tick(t);
				}
				
				for(int i=0; i<uiLayer[l].UIBoxList.Count; i++)
				{
					uiLayer[l].UIBoxList[i].Tick(t);
				}
				
				for(int i=0; i<uiLayer[l].HUDList.Count; i++)
				{
					uiLayer[l].HUDList[i].Tick(t);
				}
			}
			
			tooltipHandler.Find();
			for(int l=0; l<uiLayer.Count; l++)
			{
				for(int i=0; i<uiLayer[l].TooltipList.Count; i++)
				{
					uiLayer[l].TooltipList[i].Tick(t);
				}
			}
		}
		
		public virtual void RequestRefresh()
		{
			for(int l=0; l<uiLayer.Count; l++)
			{
				for(int i=0; i<uiLayer[l].UIBoxList.Count; i++)
				{
					uiLayer[l].UIBoxList[i].RequestContentRefresh();
				}
				
				for(int i=0; i<uiLayer[l].HUDList.Count; i++)
				{
					uiLayer[l].HUDList[i].RequestContentRefresh();
				}
			}
		}
		
		/// <summary>
		/// Boxes without a layer are not tracked. A box that focuses on open is appended and
		/// focused; any other box goes just before the focused box when that box is in the same
		/// layer, so the focused one stays last, e.g. [A, F] with F focused becomes [A, B, F].
		/// </summary>
		public virtual void AddBox(IUIBox box)
		{
			if(box.UILayer != null)
			{
				if(box.IsControlable && !focusBlocked && box.FocusOnOpen)
				{
					box.UILayer.UIBoxList.Add(box);
					Focus = box;
				}
				else
				{
					if(focusedBox != null && box.UILayer.UIBoxList.Contains(focusedBox))
					{
						box.UILayer.UIBoxList.Insert(box.UILayer.UIBoxList.IndexOf(focusedBox), box);
						focusedBox.Refocus();
					}
					else
					{
						box.UILayer.UIBoxList.Add(box);
					}
				}
			}
		}
		
		/// <summary>
		/// Removing the focused box lifts a focus block and gives focus to the first controlable,
		/// focusable box found from the last layer and last box backwards. focusedBox is nulled
		/// first, so the Focus setter does not call FocusLost on the removed box. UIClosed is
		/// raised even for a box without a layer.
		/// </summary>
		public virtual void RemoveBox(IUIBox box)
		{
			if(box.UILayer != null)
			{
				box.UILayer.UIBoxList.Remove(box);
			}
			
			if(Focus == box)
			{
				if(focusBlocked)
				{
					focusBlocked = false;
				}
				
				focusedBox = null;
				
				for(int l=uiLayer.Count-1; l>=0; l--)
				{
					for(int i=uiLayer[l].UIBoxList.Count-1; i>=0; i--)
					{
						if(uiLayer[l].UIBoxList[i].IsControlable && uiLayer[l].UIBoxList[i].IsFocusable)
						{
							Focus = uiLayer[l].UIBoxList[i];
							break;
						}
					}
					if(focusedBox != null)
					{
						break;
					}
				}
			}
			
			FireUIClosed(box);
		}
		
		/// <summary>
		/// True if the focused box, or else any box on any layer, is both shown and controlable.
		/// </summary>
		public virtual bool IsControledBoxVisible()
		{
			if(focusedBox != null && !focusedBox.IsHidden && focusedBox.IsControlable)
			{
				return true;
			}
			else
			{
				for(int l=uiLayer.Count-1; l>=0; l--)
				{
					for(int i=uiLayer[l].UIBoxList.Count-1; i>=0; i--)
					{
						if(!uiLayer[l].UIBoxList[i].IsHidden && uiLayer[l].UIBoxList[i].IsControlable)
						{
							return true;
						}
					}
				}
				return false;
			}
		}
		
		
		/// <summary>
		/// Listeners are notified only when the value actually changes.
		/// </summary>
		public virtual bool IsCursorOver
		{
			get
			{
				return isCursorOver;
			}
			set
			{
				if(isCursorOver != value)
				{
					isCursorOver = value;
					if(cursorOverChangedHandler != null)
					{
						cursorOverChangedHandler();
					}
				}
			}
		}
		
		public virtual IUIBase CursorOverBox
		{
			get
			{
				return cursorOverUI;
			}
		}
		
		/// <summary>
		/// Turning it on sets IsCursorOver at once; turning it off leaves IsCursorOver as it is
		/// until the next UpdateCursorOver.
		/// </summary>
		public virtual bool ForceCursorOver
		{
			get
			{
				return forceCursorOver;
			}
			set
			{
				if(forceCursorOver != value)
				{
					forceCursorOver = value;
					
					if(forceCursorOver)
					{
						IsCursorOver = true;
					}
				}
			}
		}

		/// <summary>
		/// Hover focus needs the option enabled, no focus block, a box under the cursor that is not
		/// focused, focusable and has settings not blocking hover focus, and a current focus that
		/// is missing or not open.
		/// </summary>
		public virtual void UpdateCursorOver()
		{
			cursorOverUI = GetCursorOver();

			if(cursorOverUI != null && Maki.UIBoxes.focusCursorOver && !FocusBlocked && cursorOverUI is IUIBox)
			{
				IUIBox box = (IUIBox) cursorOverUI;
				if(!box.IsFocused && box.IsFocusable && box.BoxSettings != null && !box.BoxSettings.blockFocusCursorOver && (focusedBox == null || focusedBox.State != UIBoxState.Open))
				{
					box.RequestFocus();
				}
			}
			
			if(forceCursorOver)
			{
				IsCursorOver = true;
			}
			else
			{
				IsCursorOver = (cursorOverUI != null);
			}
		}

		/// <summary>
		/// Boxes are checked first, last layer and last box first; only then the called HUDs, in
		/// the order they were collected.
		/// </summary>
		public virtual IUIBase GetCursorOver()
		{
			for(int l=uiLayer.Count-1; l>=0; l--)
			{
				for(int i=uiLayer[l].UIBoxList.Count-1; i>=0; i--)
				{
					if(!uiLayer[l].UIBoxList[i].IsHidden && uiLayer[l].UIBoxList[i].IsCursorOver)
					{
						return uiLayer[l].UIBoxList[i];
					}
				}
			}
			
			for(int i=0; i<hudList.Count; i++)
			{
				if(hudList[i].IsCalled)
				{
					IUIBase overUI = hudList[i].GetCursorOver();
					if(overUI != null)
					{
						return overUI;
					}
				}
			}
			
			return null;
		}

		/// <summary>
		/// Every shown box not under the cursor, on every layer, is told it was clicked outside.
		/// </summary>
		public virtual void CheckBoxClick(float releasedAfter)
		{
			for(int l=uiLayer.Count-1; l>=0; l--)
			{
				for(int i=uiLayer[l].UIBoxList.Count-1; i>=0; i--)
				{
					if(!uiLayer[l].UIBoxList[i].IsHidden && !uiLayer[l].UIBoxList[i].IsCursorOver)
					{
						uiLayer[l].UIBoxList[i].OutOfBoxClicked();
					}
				}
			}
		}
		
		
		public virtual void ClearCursor()
		{
			cursorTransform = null;
			cursorContent = null;
		}
		
		public virtual Transform CursorTransform
		{
			get
			{
				return cursorTransform;
			}
		}
		
		public virtual IContent CursorContent
		{
			get
			{
				return cursorContent;
			}
		}
		public virtual IContent UICursorContent
		{
			get
			{
				return uiCursorContent;
			}
			set
			{
				uiCursorContent = value;
			}
		}
		
		public virtual void RecreateHUDs()
		{
			if(Application.isPlaying)
			{
				Maki.StartCoroutine(CreateHUDs());
			}
		}
		
		/// <summary>
		/// Waits one frame before creating the HUDs.
		/// </summary>
		protected virtual IEnumerator CreateHUDs()
		{
			yield return null;
			
			Maki.HUDs.Create();
		}
		
		/// <summary>
		/// A HUD without an instance yet is added to hudList, so Tick, GetCursorOver and
		/// ClearInstance reach it; null asset or settings give null.
		/// </summary>
		public virtual HUDInstance GetHUD(HUDAsset asset)
		{
			if(asset != null && asset.Settings != null)
			{
				if(asset.Settings.HasInstance)
				{
					return asset.Settings.Instance;
				}
				else
				{
					hudList.Add(asset.Settings.Instance);
					return asset.Settings.Instance;
				}
			}
			else
			{
				return null;
			}
		}
		
		/// <summary>
		/// A HUD already in its layer's list, or one without a layer, is not added.
		/// </summary>
		public virtual void AddHUD(IHUD hud)
		{
			if(hud.UILayer != null && !hud.UILayer.HUDList.Contains(hud))
			{
				hud.UILayer.HUDList.Add(hud);
			}
		}
		
		public virtual void RemoveHUD(IHUD hud)
		{
			if(hud.UILayer != null)
			{
				hud.UILayer.HUDList.Remove(hud);
			}
			
			FireUIClosed(hud);
		}

		public virtual void AddFlyingText(FlyingText flyingText)
		{
			flyingTexts.Add(flyingText);
		}

		public virtual void RemoveFlyingText(FlyingText flyingText)
		{
			flyingTexts.Remove(flyingText);
		}
		
		/// <summary>
		/// Loops over a copy, so removals from flyingTexts through RemoveFlyingText during Close do
		/// not disturb the loop.
		/// </summary>
		public virtual void CloseAllFlyingTexts()
		{
			List<FlyingText> flyingTexts = new List<FlyingText>(this.flyingTexts);
			for(int i=0; i<flyingTexts.Count; i++)
			{
				flyingTexts[i].Close();
			}
		}
		
		
		/// <summary>
		/// Replacing an id clears the previous fader first; a null layer is ignored.
		/// </summary>
		public virtual void AddImage(UILayerSetting layer, int id, BaseImageFader fader)
		{
			if(layer != null)
			{
				BaseImageFader foundFader;
				if(layer.ImageList.TryGetValue(id, out foundFader))
				{
					foundFader.Clear();
					layer.ImageList[id] = fader;
				}
				else
				{
					layer.ImageList.Add(id, fader);
				}
			}
		}
		
		public virtual BaseImageFader GetImage(UILayerSetting layer, int id)
		{
			if(layer != null)
			{
				BaseImageFader foundFader;
				if(layer.ImageList.TryGetValue(id, out foundFader))
				{
					return foundFader;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Clears the fader before removing it; an unknown id or null layer is ignored.
		/// </summary>
		public virtual void RemoveImage(UILayerSetting layer, int id)
		{
			if(layer != null)
			{
				BaseImageFader fader;
				if(layer.ImageList.TryGetValue(id, out fader))
				{
					fader.Clear();
					layer.ImageList.Remove(id);
				}
			}
		}
	}
}
