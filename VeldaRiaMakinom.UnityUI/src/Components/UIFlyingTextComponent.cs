using UnityEngine;
using UnityEngine.UI;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.Components
{
	/// <summary>
	/// Default flying text handling.
	/// </summary>
	[AddComponentMenu("Makinom/UI/UI Flying Text")]
	public class UIFlyingTextComponent : SerializedBehaviour<UIFlyingTextComponent.Settings>, IUIFlyingText, IColorFadeable, IUIAnimation {
		/// <summary>
		/// Settings for flying text.
		/// </summary>
		public new class Settings : BaseData {
			/// <summary>
			/// Component that handles the main content.
			/// </summary>
			[EditorFoldout("Content", "Select the 'UI Content' components that handle the main content.", "")]
			[EditorEndFoldout]
			public UIContentSetting mainContent = new UIContentSetting();
		}

		/// <summary>
		/// Define the behaviour that'll be used when opening/showing this flying text.
		/// </summary>
		[Header("Open/Close")]
		[Tooltip("Define the behaviour that'll be used when opening/showing this flying text.")]
		public UIStateChange openStateChange = new UIStateChange();
		/// <summary>
		/// Define the behaviour that'll be used when closing/removing this flying text.
		/// </summary>
		[Tooltip("Define the behaviour that'll be used when closing/removing this flying text.")]
		public UIStateChange closeStateChange = new UIStateChange();

		/// <summary>
		/// Waiting instance of a flying object animation.
		/// </summary>
		protected BaseWaitForAnim animationWrapper;
		/// <summary>
		/// Rect transform of the flying text.
		/// </summary>
		protected RectTransform rectTransform;
		/// <summary>
		/// Used flying text.
		/// </summary>
		protected VeldaRia.Makinom.FlyingText flyingText;
		/// <summary>
		/// Canvas for the flying text.
		/// </summary>
		protected Canvas canvas;
		/// <summary>
		/// Canvas group for the flying text.
		/// </summary>
		protected CanvasGroup canvasGroup;
		/// <summary>
		/// Rect transform of the canvas.
		/// </summary>
		protected RectTransform canvasRectTransform;
		/// <summary>
		/// All canvas renderers for the flying text.
		/// </summary>
		protected CanvasRenderer[] canvasRenderer;
		/// <summary>
		/// Last projected screen position.
		/// </summary>
		protected Vector3 lastScreenPosition = Vector3.zero;
		/// <summary>
		/// Whether or not the flying text is hidden.
		/// </summary>
		protected bool isHidden = false;
		/// <summary>
		/// Current color of the flying text.
		/// </summary>
		protected Color color = Color.white;
		/// <summary>
		/// Current tint color of the flying text.
		/// </summary>
		protected Color tintColor = Color.white;
		/// <summary>
		/// Current animation offset.
		/// </summary>
		public Vector3 animationOffset = Vector3.zero;
		/// <summary>
		/// Instance for fading the animation offset.
		/// </summary>
		protected Interpolation.Vector2Instance fadeAnimationOffset;
		/// <summary>
		/// Instance for shaking the animation offset.
		/// </summary>
		protected UIShakeMover shakeAnimationOffset;
		/// <summary>
		/// Current scale factor.
		/// </summary>
		public Vector3 scaleFactor = Vector3.one;
		/// <summary>
		/// Instance for fading the scale factor.
		/// </summary>
		protected Interpolation.Vector3Instance fadeScaleFactor;

		/// <summary>
		/// Caches the rect transform and picks one animation wrapper: a child Animator wins over a
		/// legacy Animation, and with neither the wrapper stays null and open/close state changes
		/// get no animation to wait on.
		/// </summary>
		protected virtual void Awake() {
			rectTransform = GetComponent<RectTransform>();
			Animator animator = GetComponentInChildren<Animator>();
			if(animator != null) {
				animationWrapper = new WaitForAnimatorTrigger(animator);
			}
			else {
				UnityEngine.Animation animation = GetComponentInChildren<UnityEngine.Animation>();
				if(animation != null) {
					animationWrapper = new WaitForAnimation(animation);
				}
			}
			// Renderers are collected once here, so children created later are not tinted by
			// UpdateColors until this array is refreshed.
			canvasRenderer = GetComponentsInChildren<CanvasRenderer>();
		}

		#region Interface

		/// <summary>
		/// Initialize this flying text instance.
		/// </summary>
		/// <param name="flyingText">The used flying text.</param>
		/// <param name="canvas">The canvas where the flying text will appear.</param>
		public virtual void Init(VeldaRia.Makinom.FlyingText flyingText, Canvas canvas) {
			// Canvas must not be null, since its rect transform is read right away.
			this.flyingText = flyingText;
			this.canvas = canvas;
			canvasGroup = GetComponent<CanvasGroup>();
			canvasRectTransform = canvas.GetComponent<RectTransform>();
			// Forces one world-to-screen projection so lastScreenPosition is valid even when the
			// flying text does not follow its world position.
			UpdatePosition(0f,true); // set position for 'UpdateColors'
		}
		/// <summary>
		/// Open the flying text.
		/// </summary>
		public virtual void Open() {
			// No callback on open; only closing needs to run Closed once the state change ends.
			openStateChange.Use(animationWrapper, null, true);
		}
		/// <summary>
		/// Close the flying text.
		/// </summary>
		public virtual void Close() {
			closeStateChange.Use(animationWrapper, Closed, true);
		}
		/// <summary>
		/// Called when the flying text has been closed.
		/// </summary>
		public virtual void Closed() {
			// The close callback can run after the object was already destroyed elsewhere, so it
			// is checked before destroying again.
			if(this.IsAlive()) {
				UnityWrapper.Destroy(gameObject);
			}
		}
		/// <summary>
		/// Whether or not the flying text is hidden.
		/// Hidden flying texts don't appear on screen.
		/// </summary>
		public virtual bool IsHidden {
			get { return isHidden; }
			set {
				if(isHidden != value) {
					isHidden = value;
					// Deactivating stops Update, so the position goes stale while hidden and is
					// refreshed as soon as it is shown again.
					gameObject.SetActive(isHidden == false);
					if(isHidden == false) {
						UpdatePosition(0f,false);
					}
				}
			}
		}
		/// <summary>
		/// Set the content for this flying text.
		/// </summary>
		/// <param name="content">The content to set.</param>
		public virtual void SetContent(UIContent content) {
			if(settings.mainContent != null) {
				settings.mainContent.SetContent(content, null, null);
			}
		}

		#endregion

		#region Interface (IColorFadeable)

		public virtual Color Color {
			get { return color; }
			set {
				// Colors are only pushed to the renderers when the value really changes.
				if(color != value) {
					color = value;
					UpdateColors();
				}
			}
		}
		public virtual Color TintColor {
			get { return tintColor; }
			set {
				if(tintColor != value) {
					tintColor = value;
					UpdateColors();
				}
			}
		}

		#endregion

		#region Interface (IUIAnimation)

		public virtual Vector2 AnimationOffset {
			get { return animationOffset; }
			set {
				animationOffset = value;
				// Flips y so a positive offset moves the text down, e.g. an offset of (0, 10) is
				// stored as (0, -10).
				animationOffset.y = -animationOffset.y; // top to bottom
				UpdatePosition(0f,false);
			}
		}
		public virtual Vector3 ScaleFactor {
			get { return scaleFactor; }
			set {
				scaleFactor = value;
				UpdatePosition(0f,false);
			}
		}
		public virtual void FadeAnimationOffset(Vector2 offset, Interpolation interpolation, float duration) {
			// Starts from the current offset, so a fade begun mid-animation continues smoothly; it
			// replaces any running offset fade.
			fadeAnimationOffset = interpolation.CreateVector2(animationOffset, offset, duration);
		}
		public virtual void ShakeAnimationOffset(UIShakeMover shake) {
			shakeAnimationOffset = shake;
		}
		public virtual void FadeScaleFactor(Vector3 factor, Interpolation interpolation, float duration) {
			// Starts from the current scale factor and replaces any running scale fade.
			fadeScaleFactor = interpolation.CreateVector3(scaleFactor, factor, duration);
		}

		#endregion

		/// <summary>
		/// Update colors.
		/// Colors have been changed OR a child object was created.
		/// </summary>
		protected virtual void UpdateColors() {
			if(canvasRenderer != null) {
				// Color and tint multiply per channel, e.g. alpha 0.5 times tint alpha 0.8 gives
				// 0.4.
				Color useColor = color * tintColor;
				if(canvasGroup != null) {
					// With a canvas group the alpha goes to the group and the renderers get full
					// alpha, so nested graphics are not faded twice.
					canvasGroup.alpha = useColor.a;
					useColor.a = 1f;
				}
				for(int childIndex = 0; childIndex < canvasRenderer.Length; ++childIndex) {
					canvasRenderer[childIndex].SetColor(useColor);
				}
			}
			else if(canvasGroup != null) {
				// Only reached when no renderers were collected; then the combined alpha is the
				// only part that can still be shown.
				canvasGroup.alpha = color.a * tintColor.a;
			}
		}

		protected virtual void Update() {
			// Unscaled time keeps the text animating while the game is paused or slowed.
			UpdatePosition(Time.unscaledDeltaTime,false);
		}

		/// <summary>
		/// Update the position with the latest information.
		/// </summary>
		/// <param name="delta">Delta time.</param>
		/// <param name="forcePosition">Force newly calculating the world to position screen transform.</param>
		protected virtual void UpdatePosition(float delta, bool forcePosition) {
			// Without a canvas or a game camera nothing is animated or placed; pending fades
			// resume once both exist.
			if(canvas != null && Maki.Game.Camera != null) {

				#region Animate Data

				// animate animation offset
				if(fadeAnimationOffset != null) {
					// The offset shake below runs after the fade, so it adds to the faded offset
					// of the same frame.
					animationOffset = fadeAnimationOffset.Tick(delta);
					if(fadeAnimationOffset.Finished) {
						fadeAnimationOffset = null;
					}
				}
				if(shakeAnimationOffset != null) {
					shakeAnimationOffset.Tick(delta, ref animationOffset);
					if(shakeAnimationOffset.Finished) {
						shakeAnimationOffset = null;
					}
				}

				// animate scale factor
				if(fadeScaleFactor != null) {
					scaleFactor = fadeScaleFactor.Tick(delta);
					if(fadeScaleFactor.Finished) {
						fadeScaleFactor = null;
					}
				}

				#endregion

				if(RenderMode.WorldSpace != canvas.renderMode) {
					// The world position is only projected again when following it or when forced;
					// otherwise the last screen position is reused, so the text stays put on
					// screen.
					if(flyingText != null && (flyingText.FollowWorldPosition || forcePosition)) {
						lastScreenPosition = RectTransformUtility.WorldToScreenPoint(Maki.Game.Camera, flyingText.WorldPosition);
					}
					// The animation offset is added in screen pixels before converting into the
					// canvas rectangle's local space.
					RectTransformUtility.ScreenPointToLocalPointInRectangle(canvasRectTransform, lastScreenPosition + animationOffset, canvas.worldCamera, out Vector2 position);
					transform.position = canvas.transform.TransformPoint(position);
					if(flyingText != null && flyingText.CreatedObject != null) {
						transform.rotation = flyingText.CreatedObject.transform.rotation;
						// Copies the created object's rotation and multiplies its scale per axis
						// by the scale factor.
						transform.localScale = Vector3.Scale(flyingText.CreatedObject.transform.localScale, scaleFactor);
					}
					else {
						transform.localScale = scaleFactor;
					}
				}
				else {
					// offset is in world space
					transform.position = canvas.transform.TransformPoint(animationOffset);
					transform.localScale = scaleFactor;
				}
			}
		}
	}
}
