using UnityEngine;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// A UI background (e.g. of a save game menu): opens and closes with its state changes and the
	/// schematics of its background settings, and destroys its root object once closed.
	/// </summary>
	[AddComponentMenu("Makinom/UI/UI Background")]
	public class UIBackgroundComponent : MonoBehaviour, IUIBackground
	{
		/// <summary>
		/// Define the behaviour that'll be used when opening/showing this background.
		/// </summary>
		[Header("Open/Close")]
		[Tooltip("Define the behaviour that'll be used when opening/showing this background.")]
		public UIStateChange openStateChange = new UIStateChange();

		/// <summary>
		/// Define the behaviour that'll be used when closing/removing this background.
		/// </summary>
		[Tooltip("Define the behaviour that'll be used when closing/removing this background.")]
		public UIStateChange closeStateChange = new UIStateChange();

		/// <summary>
		/// The background settings (UI layer, schematics).
		/// </summary>
		protected UIBackgroundSettings settings;

		/// <summary>
		/// The game object destroyed when the background closed, this game object if none is set.
		/// </summary>
		protected GameObject root;

		protected UIBoxState state = UIBoxState.Closed;

		/// <summary>
		/// True until the background opens or closes for the first time.
		/// </summary>
		protected bool neverOpened = true;

		/// <summary>
		/// True while a delayed open is waiting.
		/// </summary>
		protected bool waitOpen = false;

		protected BackgroundClosed closedHandler;

		protected BaseWaitForAnim animationWrapper;

		protected RectTransform rectTransform;

		protected CanvasGroup canvasGroup;

		protected CanvasRenderer[] canvasRenderer;

		protected Color color = Color.white;

		protected Color tintColor = Color.white;

		/// <summary>
		/// The position and scale before animation offsets and scale factors.
		/// </summary>
		protected Vector2 basePosition = Vector2.zero;

		protected Vector3 baseScale = Vector3.one;

		protected Vector3 animationOffset = Vector3.zero;

		protected Interpolation.Vector2Instance fadeAnimationOffset;

		protected UIShakeMover shakeAnimationOffset;

		protected Vector3 scaleFactor = Vector3.one;

		protected Interpolation.Vector3Instance fadeScaleFactor;

		/// <summary>
		/// Picks the animation wrapper (a child Animator wins over a legacy Animation) and stores
		/// the base position and scale.
		/// </summary>
		protected virtual void Awake()
		{
			rectTransform = GetComponent<RectTransform>();
			canvasGroup = GetComponent<CanvasGroup>();
			Animator animator = GetComponentInChildren<Animator>();
			if(animator != null)
			{
				animationWrapper = new WaitForAnimatorTrigger(animator);
			}
			else
			{
				UnityEngine.Animation animation = GetComponentInChildren<UnityEngine.Animation>();
				if(animation != null)
				{
					animationWrapper = new WaitForAnimation(animation);
				}
			}
			canvasRenderer = GetComponentsInChildren<CanvasRenderer>();
			if(rectTransform != null)
			{
				basePosition = rectTransform.anchoredPosition;
			}
			baseScale = transform.localScale;
		}

		#region IUIBackground
		public virtual void Init(UIBackgroundSettings settings)
		{
			this.settings = settings;
		}

		/// <summary>
		/// Sets the game object that is destroyed when the background closed.
		/// </summary>
		/// <param name="root">The root object, e.g. the instantiated prefab.</param>
		public virtual void SetRoot(GameObject root)
		{
			this.root = root;
		}

		public virtual UIBoxState State
		{
			get { return state; }
		}

		public virtual bool IsOpen
		{
			get { return UIBoxState.Open == state; }
		}

		public virtual void NotifyClosed(BackgroundClosed notify)
		{
			closedHandler += notify;
		}

		/// <summary>
		/// Opens the background: the before open schematic, the open state change, then the after
		/// open schematic (each waited for if its settings say so).
		/// </summary>
		public virtual void Open()
		{
			if(UIBoxState.Closed == state)
			{
				waitOpen = false;
				neverOpened = false;
				state = UIBoxState.Opening;
				gameObject.SetActive(true);
				if(!(settings != null && settings.schematics.BeforeOpen(this, DoOpen) && settings.schematics.WaitBeforeOpen))
				{
					DoOpen();
				}
			}
		}

		/// <summary>
		/// Opens the background after the delay in seconds (unscaled time); it is hidden until then.
		/// </summary>
		public virtual void Open(float delay)
		{
			if(delay > 0)
			{
				if(UIBoxState.Closed == state && !waitOpen)
				{
					waitOpen = true;
					gameObject.SetActive(false);
					Maki.StartCoroutine(DelayedOpen(delay));
				}
			}
			else
			{
				Open();
			}
		}

		/// <summary>
		/// Waits for the open delay; a canceled delay doesn't open.
		/// </summary>
		protected virtual System.Collections.IEnumerator DelayedOpen(float delay)
		{
			while(waitOpen && delay > 0)
			{
				yield return null;
				delay -= Time.unscaledDeltaTime;
			}
			if(waitOpen && this.IsAlive())
			{
				Open();
			}
		}

		/// <summary>
		/// Stops a delayed open.
		/// </summary>
		/// <returns>True if an open was waiting.</returns>
		public virtual bool CancelDelayedOpen()
		{
			if(waitOpen)
			{
				waitOpen = false;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Closes the background: the before close schematic, the close state change, then the
		/// after close schematic; then the closed notification and the root is destroyed. A
		/// background that never opened closes at once.
		/// </summary>
		public virtual void Close()
		{
			waitOpen = false;
			if(neverOpened)
			{
				neverOpened = false;
				Closed();
			}
			else if(UIBoxState.Opening == state || UIBoxState.Open == state)
			{
				state = UIBoxState.Closing;
				if(!(settings != null && settings.schematics.BeforeClose(this, DoClose) && settings.schematics.WaitBeforeClose))
				{
					DoClose();
				}
			}
		}
		#endregion

		#region Open/Close steps
		protected virtual void DoOpen()
		{
			if(UIBoxState.Opening == state)
			{
				openStateChange.Use(animationWrapper, OpenStateChanged, true);
			}
		}

		protected virtual void OpenStateChanged()
		{
			if(UIBoxState.Opening == state &&
				!(settings != null && settings.schematics.AfterOpen(this, Opened) && settings.schematics.WaitAfterOpen))
			{
				Opened();
			}
		}

		protected virtual void Opened()
		{
			if(UIBoxState.Opening == state)
			{
				state = UIBoxState.Open;
			}
		}

		protected virtual void DoClose()
		{
			if(UIBoxState.Closing == state)
			{
				closeStateChange.Use(animationWrapper, CloseStateChanged, true);
			}
		}

		protected virtual void CloseStateChanged()
		{
			if(UIBoxState.Closing == state &&
				!(settings != null && settings.schematics.AfterClose(this, Closed) && settings.schematics.WaitAfterClose))
			{
				Closed();
			}
		}

		protected virtual void Closed()
		{
			state = UIBoxState.Closed;
			BackgroundClosed handler = closedHandler;
			closedHandler = null;
			if(handler != null)
			{
				handler(this);
			}
			if(this.IsAlive())
			{
				UnityWrapper.Destroy(root != null ? root : gameObject);
			}
		}
		#endregion

		#region IColorFadeable
		public virtual Color Color
		{
			get { return color; }
			set
			{
				if(color != value)
				{
					color = value;
					UpdateColors();
				}
			}
		}

		public virtual Color TintColor
		{
			get { return tintColor; }
			set
			{
				if(tintColor != value)
				{
					tintColor = value;
					UpdateColors();
				}
			}
		}

		/// <summary>
		/// Color and tint multiply per channel; with a canvas group the alpha goes to the group.
		/// </summary>
		protected virtual void UpdateColors()
		{
			Color useColor = color * tintColor;
			if(canvasGroup != null)
			{
				canvasGroup.alpha = useColor.a;
				useColor.a = 1f;
			}
			if(canvasRenderer != null)
			{
				for(int i = 0; i < canvasRenderer.Length; i++)
				{
					if(canvasRenderer[i] != null)
					{
						canvasRenderer[i].SetColor(useColor);
					}
				}
			}
		}
		#endregion

		#region IUIAnimation
		public virtual Vector2 AnimationOffset
		{
			get { return animationOffset; }
			set
			{
				animationOffset = value;
				UpdatePosition();
			}
		}

		public virtual Vector3 ScaleFactor
		{
			get { return scaleFactor; }
			set
			{
				scaleFactor = value;
				UpdatePosition();
			}
		}

		public virtual void FadeAnimationOffset(Vector2 offset, Interpolation interpolation, float duration)
		{
			fadeAnimationOffset = interpolation.CreateVector2(animationOffset, offset, duration);
		}

		public virtual void ShakeAnimationOffset(UIShakeMover shake)
		{
			shakeAnimationOffset = shake;
		}

		public virtual void FadeScaleFactor(Vector3 scale, Interpolation interpolation, float duration)
		{
			fadeScaleFactor = interpolation.CreateVector3(scaleFactor, scale, duration);
		}

		/// <summary>
		/// Places the background at its base position plus the animation offset (y counts down,
		/// like screen offsets of UI boxes) and scales it by the scale factor.
		/// </summary>
		protected virtual void UpdatePosition()
		{
			if(rectTransform != null)
			{
				rectTransform.anchoredPosition = basePosition + new Vector2(animationOffset.x, -animationOffset.y);
			}
			transform.localScale = Vector3.Scale(baseScale, scaleFactor);
		}
		#endregion

		/// <summary>
		/// Runs the animation fades in unscaled time.
		/// </summary>
		protected virtual void Update()
		{
			float delta = Time.unscaledDeltaTime;
			bool changed = false;
			if(fadeAnimationOffset != null)
			{
				animationOffset = fadeAnimationOffset.Tick(delta);
				if(fadeAnimationOffset.Finished)
				{
					fadeAnimationOffset = null;
				}
				changed = true;
			}
			if(shakeAnimationOffset != null)
			{
				shakeAnimationOffset.Tick(delta, ref animationOffset);
				if(shakeAnimationOffset.Finished)
				{
					shakeAnimationOffset = null;
				}
				changed = true;
			}
			if(fadeScaleFactor != null)
			{
				scaleFactor = fadeScaleFactor.Tick(delta);
				if(fadeScaleFactor.Finished)
				{
					fadeScaleFactor = null;
				}
				changed = true;
			}
			if(changed)
			{
				UpdatePosition();
			}
		}
	}
}
