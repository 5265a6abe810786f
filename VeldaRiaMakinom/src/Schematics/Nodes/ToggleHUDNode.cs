/*
 * Schematic nodes that drive the UI: they toggle or block HUDs, show, move or remove images kept
 * by ID on a UI layer, and change the color or offset of UI objects taken from selected data, or
 * shake them. Each Execute does its work and then returns control to the schematic. It calls
 * NodeFinished(next) to go on at once, or StartTime to go on after a delay. The three
 * selected-data nodes share one pattern: Execute gathers the targets and creates a Runtime that
 * holds the list and an index. Runtime.Continue handles one item per call, either recursing or
 * rescheduling itself through StartContinue. GetNodeDetails builds the summary text shown in the
 * editor.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

using VeldaRia.Makinom.Schematics;
using VeldaRia.Makinom.UI;

namespace VeldaRia.Makinom.Schematics.Nodes {
	/// <summary>
	/// Toggles a list of HUDs on or off - displays the HUDs or removes it from the display.
	/// </summary>
	[EditorHelp("Toggle HUD", "Toggles a list of defined HUDs on or off.\nIf a HUD is toggled off, it won't be displayed.\nA HUD can also be toggled using input keys, if set up in the HUD's settings.", ""), NodeInfo("UI/HUD")]
	public class ToggleHUDNode : BaseSchematicNode
	{
		/// <summary>
		/// Starts empty; with no entries Execute toggles nothing and only finishes the node.
		/// </summary>
		[EditorHelp("HUD", "Select the HUD that will be toggled on or off.", ""), EditorArray("Add HUD", "Adds a HUD that will be toggled.", "", "Remove", "Removes this HUD.", "",  removeCheckField="hud", foldout=true, foldoutText=new string[]{"Toggle HUD", "Define the HUD and toggle state that will be used.", ""})]
		public HUDToggle[] hudToggle = new HUDToggle[0];

		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">The schmatic calling this node.</param>
		override public void Execute(Schematic schematic)
		{
			// Entries are applied in array order, and each entry's Use applies its own toggle
			// setting. Use is called on every slot directly, so each slot must hold an instance.
			for(int i=0; i<hudToggle.Length; i++)
			{
				hudToggle[i].Use();
			}
			// Toggling is immediate, so the node never waits before passing control on.
			schematic.NodeFinished(next);
		}

		/// <summary>
		/// Creates a string describing this node.
		/// </summary>
		/// <returns>A string describing this node.</returns>
		override public string GetNodeDetails()
		{
			// Joins the entries' own strings with ", ", for example three entries give "A, B, C".
			// An empty array gives an empty string.
			StringBuilder builder = new StringBuilder();
			for(int i=0; i<hudToggle.Length; i++)
			{
				if(i > 0)
				{
					builder.Append(", ");
				}
				builder.Append(hudToggle[i].ToString());
			}
			return builder.ToString();
		}

		/// <summary>
		/// Gets the node's color for the node editor.
		/// </summary>
		/// <value>The node's color.</value>
		override public Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.uiNodeColor;
			}
		}
	}

	/// <summary>
	/// Blockes an unblocks a HUD - blocked HUDs won't be displayed.
	/// </summary>
	[EditorHelp("Block HUD", "Blocks or unblocks a HUD.\nA blocked HUD won't be displayed.", ""), NodeInfo("UI/HUD")]
	public class BlockHUDNode : BaseSchematicNode
	{
		/// <summary>
		/// Only read when all is false; with all set, the selection is ignored.
		/// </summary>
		[EditorHelp("HUD", "Select the HUD that will be blocked or unblocked.", ""), EditorCondition("all", false), EditorEndCondition, EditorAutoInit]
		public AssetSelection<HUDAsset> hud;
		[EditorHelp("Block/Unblock", "If enabled, the HUD will be blocked.\nIf disabled, the HUD will be unblocked.", "")]
		public bool block = false;
		[EditorHelp("All HUDs", "Block or unblock all HUDs.\nIf disabled, only a selected HUD will be blocked or unblocked.", "")]
		public bool all = true;
		
		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">The schmatic calling this node.</param>
		override public void Execute(Schematic schematic)
		{
			// The all branch walks Maki.HUDs by index and skips null slots. Every non-null HUD
			// receives the same Blocked value.
			if(all)
			{
				for(int i=0; i<Maki.HUDs.Count; i++)
				{
					HUDSetting setting = Maki.HUDs.Get(i);
					if(setting != null)
					{
						setting.Blocked = block;
					}
				}
			}
			else
			{
				// Converts the selection to its asset. When nothing is selected the result is
				// null, nothing is changed, and the node still finishes.
				HUDAsset asset = hud;
				if(asset != null)
				{
					asset.Settings.Blocked = block;
				}
			}
			schematic.NodeFinished(next);
		}
		
		/// <summary>
		/// Creates a string describing this node.
		/// </summary>
		/// <returns>A string describing this node.</returns>
		override public string GetNodeDetails()
		{
			// Example: block true and all false give "Block " followed by the selection's text;
			// block false and all true give "Unblock All HUDs".
			return (block ? "Block " : "Unblock ") + (all ? "All HUDs" : hud.ToString());
		}
		
		/// <summary>
		/// Gets the node's color for the node editor.
		/// </summary>
		/// <value>The node's color.</value>
		override public Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.uiNodeColor;
			}
		}
	}

	/// <summary>
	/// Shows an image on a UI layer.
	/// </summary>
	[EditorHelp("Show Image", "Shows an image on the screen.\nImages are displayed on a UI layer before the UI boxes of the layer.\nYou can access images later by referring to their ID - you can even access images created by other schematics.", ""), NodeInfo("UI/Image")]
	public class ShowImageNode : BaseSchematicNode, IUISystemChanged
	{
		[EditorHelp("UI Layer", "Select the UI layer this image will be displayed on.\nImages are displayed before UI boxes of a layer.", "")]
		public AssetSelection<UILayerAsset> layer = new AssetSelection<UILayerAsset>();
		[EditorHelp("Image ID", "Set the ID of this image.\nAn image is identified and accessed by it's ID - the ID is valid for the selected layer.\nIf you show an image using the ID of another image, the other image will be replaced by the new one.\nYou can access images created by another schematic through their ID.", ""), EditorLimit(0)]
		public int id = 0;
		[EditorHelp("Bounds", "Set the position (X, Y) and size (W, H) of the image.", ""), EditorSeparator]
		public Rect bounds = new Rect(0, 0, 100, 100);
		[EditorHelp("Color", "Set the start color of the image.\nThe color is used for fade effects - to fade in an image, set the start color's alpha value to 0.", "")]
		public Color color = Color.white;
		/// <summary>
		/// Created through the current UI system's settings factory, so the concrete type depends
		/// on the UI system active when the node is built.
		/// </summary>
		[EditorSeparator, EditorTitleLabel("Image Settings")]
		public BaseUISchematicImageFaderSettings settings = Maki.UISystem.settings.Create<BaseUISchematicImageFaderSettings>();
		
		/// <summary>
		/// Called when data is set by the serializer - allows custom data initialization.
		/// </summary>
		/// <param name="data">The serializer data.</param>
		override public void SetData(DataObject data)
		{
			// base.SetData must run first so the settings field already holds the loaded data
			// before its type is checked.
			base.SetData(data);
			CheckUIData();
		}
		
		/// <summary>
		/// Checks for UI settings.
		/// </summary>
		public virtual void CheckUIData()
		{
			// When the stored settings are not the type the current UI system expects, they are
			// rebuilt from their own data.
			if(!Maki.UISystem.settings.CheckType<BaseUISchematicImageFaderSettings>(settings))
			{
				UISystemChanged();
			}
		}
		
		/// <summary>
		/// Called when the UI system was changed - i.e. other settings are used (exchange settings here).
		/// </summary>
		public virtual void UISystemChanged()
		{
			// Reads the old settings' data, creates a new instance of the current UI system's type
			// and applies that data to it. This carries the configured values across a UI system
			// change.
			DataObject data = settings.GetData();
			settings = Maki.UISystem.settings.Create<BaseUISchematicImageFaderSettings>();
			settings.SetData(data);
		}
		
		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">The schmatic calling this node.</param>
		override public void Execute(Schematic schematic)
		{
			// With no layer selected, the image goes on Maki.UI's default layer rather than being
			// skipped.
			UILayerAsset asset = layer;
			// The image is created with the node's bounds and start color under the given ID on
			// that layer. The node then finishes without waiting for any fade.
			settings.CreateImageFader(schematic, asset != null ? asset.Settings : Maki.UI.DefaultLayer, id, bounds, color);
			schematic.NodeFinished(next);
		}

		/// <summary>
		/// Creates a string describing this node.
		/// </summary>
		/// <returns>A string describing this node.</returns>
		override public string GetNodeDetails()
		{
			return layer.ToString() + ": ID " + id.ToString() + ", " + bounds.ToString();
		}
		
		/// <summary>
		/// Gets the node's color for the node editor.
		/// </summary>
		/// <value>The node's color.</value>
		override public Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.uiNodeColor;
			}
		}
	}

	/// <summary>
	/// Changes the bounds of an image.
	/// </summary>
	[EditorHelp("Change Image Bounds", "Changes the position and size of an image.\nImages are displayed on a UI layer before the UI boxes of the layer.\nYou can access images later by referring to their ID - you can even access images created by other schematics.", ""), NodeInfo("UI/Image")]
	public class ChangeImageBoundsNode : BaseSchematicNode
	{
		/// <summary>
		/// Only passed to the fade calls; setting values directly ignores it.
		/// </summary>
		[EditorHelp("Interpolation", "The interpolation used for fading.", ""), EditorEndCondition, EditorAutoInit]
		public Interpolation interpolation;
		
		[EditorHelp("UI Layer", "Select the UI layer of the image.", "")]
		public AssetSelection<UILayerAsset> layer = new AssetSelection<UILayerAsset>();
		[EditorHelp("Image ID", "Set the ID of the image.\nAn image is identified and accessed by it's ID - the ID is valid for the selected layer.\nIf you show an image using the ID of another image, the other image will be replaced by the new one.\nYou can access images created by another schematic through their ID.", ""), EditorLimit(0)]
		public int id = 0;
		[EditorHelp("Bounds", "Set the new position (X, Y) and size (W, H) of the image.", ""), EditorSeparator]
		public Rect bounds = new Rect(0, 0, 100, 100);
		[EditorHelp("Change", "Select what will be changed:\n- Bounds: Position (X, Y) and size (W, H) will be changed.\n- Position: Only the position (X, Y) will be changed.\n- Sizie: Only the size (W, H) will be changed.", "")]
		public RectChangeType changeType = RectChangeType.Bounds;
		[EditorHelp("Fade Position", "Fade to the new position of the image.")]
		public bool fadePosition = false;
		[EditorHelp("Time (s)", "The time in seconds used to fade."), EditorCondition("fadePosition", true)]
		public FloatValue<SchematicObjectSelection> timeValue = new FloatValue<SchematicObjectSelection>(1);
		[EditorHelp("Wait", "Wait until fading has finished before the next node is executed.")]
		public bool wait = false;
		
		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">The schmatic calling this node.</param>
		override public void Execute(Schematic schematic)
		{
			// Time stays 0 when no layer is selected, so a waiting node then continues without
			// delay.
			float time = 0;
			UILayerAsset asset = layer;
			if(asset != null)
			{
				// Negative times are clamped, for example -2 becomes 0. Time is read whenever a
				// layer is set, whether or not fadePosition is on.
				time = Mathf.Max(0, timeValue.GetValue(schematic));
				// The image is looked up by layer settings and ID. If no image exists, nothing is
				// changed, but the wait or finish below still happens.
				BaseImageFader fader = Maki.UI.GetImage(asset.Settings, id);
				if(fader != null)
				{
					// changeType decides which parts of bounds are used. Bounds uses all four
					// values, Position uses only x and y, and Size uses only width and height.
					if(changeType == RectChangeType.Bounds)
					{
						if(fadePosition)
						{
							fader.FadeToBounds(bounds, interpolation, time);
						}
						else
						{
							fader.SetBounds(bounds);
						}
					}
					else if(changeType == RectChangeType.Position)
					{
						if(fadePosition)
						{
							fader.FadeToPosition(bounds.x, bounds.y, interpolation, time);
						}
						else
						{
							fader.SetPosition(bounds.x, bounds.y);
						}
					}
					else if(changeType == RectChangeType.Size)
					{
						if(fadePosition)
						{
							fader.FadeToSize(bounds.width, bounds.height, interpolation, time);
						}
						else
						{
							fader.SetSize(bounds.width, bounds.height);
						}
					}
				}
			}

			// With wait, the next node is scheduled after time seconds. Because time is read even
			// without fading, an enabled wait still delays by that amount.
			if(wait)
			{
				schematic.StartTime(time, next);
			}
			else
			{
				schematic.NodeFinished(next);
			}
		}

		/// <summary>
		/// Creates a string describing this node.
		/// </summary>
		/// <returns>A string describing this node.</returns>
		override public string GetNodeDetails()
		{
			// The fade time and wait note are only appended when fading. For example, a 1 second
			// fade with wait adds ", 1s (wait)".
			return layer.ToString() + ": ID " + id.ToString() + ", " + changeType.ToString() + " " + bounds.ToString() + (fadePosition ? ", " + timeValue.ToString() + (wait ? "s (wait)" : "s") : "");
		}

		/// <summary>
		/// Gets the node's color for the node editor.
		/// </summary>
		/// <value>The node's color.</value>
		override public Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.uiNodeColor;
			}
		}
	}

	/// <summary>
	/// Removes an image from the screen.
	/// </summary>
	[EditorHelp("Remove Image", "Removes an image from the screen.\nImages are displayed on a UI layer before the UI boxes of the layer.\nYou can access images later by referring to their ID - you can even access images created by other schematics.", ""), NodeInfo("UI/Image")]
	public class RemoveImageNode : BaseSchematicNode
	{
		[EditorHelp("UI Layer", "Select the UI layer the image will be removed from.", "")]
		public AssetSelection<UILayerAsset> layer = new AssetSelection<UILayerAsset>();
		[EditorHelp("Image ID", "Set the ID of the image.\nAn image is identified and accessed by it's ID - the ID is valid for the selected layer.\nIf you show an image using the ID of another image, the other image will be replaced by the new one.\nYou can access images created by another schematic through their ID.", ""), EditorLimit(0)]
		public int id = 0;
		
		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">The schmatic calling this node.</param>
		override public void Execute(Schematic schematic)
		{
			// Unlike ShowImageNode there is no default-layer fallback; with no layer selected
			// nothing is removed and the node simply finishes.
			UILayerAsset asset = layer;
			if(asset != null)
			{
				Maki.UI.RemoveImage(asset.Settings, id);
			}
			schematic.NodeFinished(next);
		}

		/// <summary>
		/// Creates a string describing this node.
		/// </summary>
		/// <returns>A string describing this node.</returns>
		override public string GetNodeDetails()
		{
			return layer.ToString() + ": ID " + id.ToString();
		}
		
		/// <summary>
		/// Gets the node's color for the node editor.
		/// </summary>
		/// <value>The node's color.</value>
		override public Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.uiNodeColor;
			}
		}
	}


	/// <summary>
	/// Changes the color of a UI.
	/// </summary>
	[EditorHelp("Change UI Color", "Changes or fades the color of a UI box, HUD, flying text or anything implementing the 'IColorFadeable' interface stored in selected data.\nFading can either fade to a color, flash to a color and back, start blinking to a color and back or stop all fading.", ""), NodeInfo("Animation/Fade", "UI")]
	public class ChangeUIColorNode : BaseSchematicNode
	{
		/// <summary>
		/// Each Execute creates its own Runtime, so the list, index and delay belong to that run
		/// alone and outlive Execute while delayed steps remain.
		/// </summary>
		public class Runtime : SchematicRuntimeNode<ChangeUIColorNode>
		{
			/// <summary>
			/// Targets from selected data; null entries are allowed and skipped.
			/// </summary>
			List<IColorFadeable> list;
			/// <summary>
			/// Position of the next target to process; it only moves forward.
			/// </summary>
			int index = 0;
			float timeBetween = 0;

			public Runtime(ChangeUIColorNode settings, Schematic schematic, List<IColorFadeable> list) : base(settings, schematic)
			{
				this.list = list;
				// Evaluated once, so every gap between targets in this run uses the same delay.
				timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
			}
			
			public override void Continue()
			{
				// Marks whether this step changed a UI; only then is the next step delayed.
				bool wasAssigned = false;
				if(list[index] != null)
				{
					// None sets the color at once, Stop ends a running fade and may reset the
					// color, and Fade, Flash and Blink start a fade through fadeSettings.
					if(settings.fadeType == FadeType.None)
					{
						list[index].Color = settings.color;
					}
					else if(FadeType.Stop == settings.fadeType)
					{
						FadeColorSettings.StopFade(list[index], settings.resetColor);
					}
					else
					{
						settings.fadeSettings.StartFade(settings.fadeType, list[index], schematic);
					}
					wasAssigned = true;
				}
				index ++;
				if(index < list.Count)
				{
					// Example: three targets and a delay of 0.5 change the first at once, the
					// second after 0.5 s and the third after 1 s. A null target passes straight to
					// the next without delay. Without a delay the recursion goes as deep as the
					// list is long.
					if(wasAssigned && timeBetween > 0)
					{
						schematic.StartContinue(timeBetween, this);
					}
					else
					{
						Continue();
					}
				}
				else
				{
					// After the last target the node is only finished here when waitBetween is
					// set; otherwise Execute has already finished it.
					if(settings.waitBetween)
					{
						// Waiting only applies to the fading types. The fade time counts from the
						// last target's start, so the total wait from Execute is the sum of the
						// gaps plus the fade time.
						if(settings.wait && (FadeType.Fade == settings.fadeType || FadeType.Flash == settings.fadeType || FadeType.Blink == settings.fadeType))
						{
							schematic.StartTime(settings.fadeSettings.time.GetValue(schematic), settings.next);
						}
						else
						{
							schematic.NodeFinished(settings.next);
						}
					}
				}
			}
		}

		/// <summary>
		/// Supplies the fade time and starts Fade, Flash and Blink fades on each target.
		/// </summary>
		[EditorAutoInit, EditorEndCondition]
		public SchematicFadeColorSettings fadeSettings;
		[EditorHelp("Fade", "Select if and how the float value will be faded over time:\n- None: The value is set directly.\n- Stop: The value stops fading.\n- Fade: The value is faded to the value.\n- Flash: The value is flashed, i.e. half of the time it'll fade to the value, half ot the time it will fade back.\n- Blink: The value starts blinking.", "")]
		public FadeType fadeType = FadeType.None;
		[EditorHelp("Wait", "Wait until fading has finished before the next node is executed."), EditorCondition("fadeType", FadeType.Fade), EditorCondition("fadeType", FadeType.Flash), EditorCondition("fadeType", FadeType.Blink)]
		public bool wait = false;
		[EditorHelp("Color", "The color that will be used."), EditorCondition("fadeType", FadeType.None), EditorEndCondition]
		public Color color = Color.white;
		[EditorHelp("Reset Color", "Reset the color back to the starting color."), EditorCondition("fadeType", FadeType.Stop), EditorEndCondition]
		public bool resetColor = false;

		[EditorSeparator, EditorTitleLabel("UI (Selected Data)")]
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>("ui", SelectedDataOriginType.Local);
		
		[EditorHelp("Time Between (s)", "The time in seconds between changing two UIs.\nOnly used if greater than 0 and more than one UI will be used."), EditorSeparator]
		public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
		[EditorHelp("Wait Between", "Wait for all UIs to start changing before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.")]
		public bool waitBetween = true;
		
		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">The schmatic calling this node.</param>
		override public void Execute(Schematic schematic)
		{
			// Collects every IColorFadeable found in the selected data for this schematic.
			List<IColorFadeable> list = selectedData.GetSelectedData<IColorFadeable>(schematic, SelectedDataHelper.Get<IColorFadeable>);
			// With an empty list no Runtime is created, so Continue never indexes an empty list,
			// and the node finishes at once.
			if(list.Count > 0)
			{
				new Runtime(this, schematic, list).Continue();
				// NodeFinished runs after the first Continue returns; with a delay set, the
				// remaining targets keep being changed by scheduled Continue calls while the next
				// node runs.
				if(!waitBetween)
				{
					schematic.NodeFinished(next);
				}
			}
			else
			{
				schematic.NodeFinished(next);
			}
		}

		/// <summary>
		/// Creates a string describing this node.
		/// </summary>
		/// <returns>A string describing this node.</returns>
		override public string GetNodeDetails()
		{
			// Time and wait are shown only for the fading types, since None and Stop use no time.
			return selectedData.ToString() + ": " + fadeType.ToString() + (fadeType == FadeType.None || FadeType.Stop == fadeType ? "" : " " + fadeSettings.time.ToString() + "s" + (wait ? " (wait)": ""));
		}
		
		/// <summary>
		/// Gets the node's color for the node editor.
		/// </summary>
		/// <value>The node's color.</value>
		override public Color EditorColor
		{
			get
			{
				// Uses the game object node color, unlike the HUD and image nodes above.
				return Maki.EditorSettings.gameObjectNodeColor;
			}
		}
	}

	/// <summary>
	/// Changes the offset of a UI.
	/// </summary>
	[EditorHelp("Change UI Offset", "Changes or fades the animation offset of a UI box, HUD, flying text or anything implementing the 'IUIAnimation' interface stored in selected data.\nUse this to e.g. move in a UI box from a side to it's original position.", ""), NodeInfo("Animation/Fade", "UI")]
	public class ChangeUIOffsetNode : BaseSchematicNode
	{
		public class Runtime : SchematicRuntimeNode<ChangeUIOffsetNode>
		{
			List<IUIAnimation> list;
			int index = 0;
			float timeBetween = 0;
			float fadeTime = 0;
			Vector2 offset = Vector2.zero;

			public Runtime(ChangeUIOffsetNode settings, Schematic schematic, List<IUIAnimation> list) : base(settings, schematic)
			{
				this.list = list;
				timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
				// Offset and fade time are evaluated once, so all targets move to the same offset
				// over the same time.
				offset = this.settings.offset.GetValue(schematic);
				// fadeTime stays 0 when fading is off, so the final StartTime then schedules the
				// next node with no delay.
				if(this.settings.fade)
				{
					fadeTime = this.settings.time.GetValue(this.schematic);
				}
			}
			
			public override void Continue()
			{
				bool wasAssigned = false;
				if(list[index] != null)
				{
					// Fading hands the offset, interpolation and time to the target, which
					// animates over that time; otherwise the offset is assigned directly.
					if(settings.fade)
					{
						list[index].FadeAnimationOffset(offset, settings.interpolation, fadeTime);
					}
					else
					{
						list[index].AnimationOffset = offset;
					}
					wasAssigned = true;
				}
				index ++;
				if(index < list.Count)
				{
					// A delay only follows a target that was changed; null targets are skipped
					// immediately.
					if(wasAssigned && timeBetween > 0)
					{
						schematic.StartContinue(timeBetween, this);
					}
					else
					{
						Continue();
					}
				}
				else
				{
					// With waitBetween the Runtime finishes the node; without it Execute already
					// has.
					if(settings.waitBetween)
					{
						if(settings.wait)
						{
							// The wait counts from the last target's start, so earlier targets may
							// finish their fade sooner.
							schematic.StartTime(fadeTime, settings.next);
						}
						else
						{
							schematic.NodeFinished(settings.next);
						}
					}
				}
			}
		}

		/// <summary>
		/// Only read when fade is enabled.
		/// </summary>
		[EditorHelp("Time (s)", "The time in seconds used to fade the value.", ""), EditorAutoInit]
		public FloatValue<SchematicObjectSelection> time;
		[EditorEndCondition, EditorAutoInit]
		public Interpolation interpolation;
		
		[EditorTitleLabel("Offset")]
		public Vector3Value<SchematicObjectSelection> offset = new Vector3Value<SchematicObjectSelection>();
		[EditorHelp("Fade", "The offset is changed over time to the new value.\nIf disabled, the offset is set to the new value immediately.", ""), EditorSeparator]
		public bool fade = false;
		[EditorHelp("Wait", "Wait until fading has finished before the next node is executed."), EditorCondition("fade", true)]
		public bool wait = false;

		[EditorSeparator, EditorTitleLabel("UI (Selected Data)")]
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>("ui", SelectedDataOriginType.Local);
		
		[EditorHelp("Time Between (s)", "The time in seconds between changing two UIs.\nOnly used if greater than 0 and more than one UI will be used."), EditorSeparator]
		public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
		[EditorHelp("Wait Between", "Wait for all UIs to start changing before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.")]
		public bool waitBetween = true;
		
		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">The schmatic calling this node.</param>
		override public void Execute(Schematic schematic)
		{
			List<IUIAnimation> list = selectedData.GetSelectedData<IUIAnimation>(schematic, SelectedDataHelper.Get<IUIAnimation>);
			if(list.Count > 0)
			{
				// The first target is handled inside Execute; later ones follow directly or
				// through scheduled calls.
				new Runtime(this, schematic, list).Continue();
				if(!waitBetween)
				{
					schematic.NodeFinished(next);
				}
			}
			else
			{
				schematic.NodeFinished(next);
			}
		}

		/// <summary>
		/// Creates a string describing this node.
		/// </summary>
		/// <returns>A string describing this node.</returns>
		override public string GetNodeDetails()
		{
			return selectedData.ToString() + ": " + offset.ToString() + (fade ? " " + time.ToString() + (wait ? "s (wait)": "s") : "");
		}
		
		/// <summary>
		/// Gets the node's color for the node editor.
		/// </summary>
		/// <value>The node's color.</value>
		override public Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.gameObjectNodeColor;
			}
		}
	}
	
	/// <summary>
	/// Shakes a UI.
	/// </summary>
	[EditorHelp("Shake UI Offset", "Shakes a UI box, HUD, flying text or anything implementing the 'IUIAnimation' interface stored in selected data.\nShaking uses the animation offset of the UI (same as 'Change UI Offset' node).", ""), NodeInfo("Animation/Fade", "UI")]
	public class ShakeUIOffsetNode : BaseSchematicNode
	{
		public class Runtime : SchematicRuntimeNode<ShakeUIOffsetNode>
		{
			List<IUIAnimation> list;
			int index = 0;
			float time = 0;
			float speed = 0;
			float timeBetween = 0;
			float xShake = 0;
			float yShake = 0;
			
			public Runtime(ShakeUIOffsetNode settings, Schematic schematic, List<IUIAnimation> list) : base(settings, schematic)
			{
				this.list = list;
				// Time and speed are clamped to at least 0. The intensities are not clamped, and a
				// disabled axis gets intensity 0 so it does not move.
				time = Mathf.Max(0, this.settings.timeValue.GetValue(schematic));
				speed = Mathf.Max(0, this.settings.speedValue.GetValue(schematic));
				// Evaluated once per run; it applies to every gap between targets.
				timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
				xShake = this.settings.xShake ? this.settings.xIntensityValue.GetValue(schematic) : 0;
				yShake = this.settings.yShake ? this.settings.yIntensityValue.GetValue(schematic) : 0;
			}
			
			public override void Continue()
			{
				if(list[index] != null)
				{
					// Each mover starts from the target's offset at that moment, so the shake is
					// centred on the offset the target already has.
					list[index].ShakeAnimationOffset(new UIShakeMover(list[index].AnimationOffset, time, xShake, yShake, speed));
				}
				index ++;
				if(index < list.Count)
				{
					// Unlike the color and offset nodes, the delay also follows null targets,
					// since no check of a changed target is made here.
					if(timeBetween > 0)
					{
						schematic.StartContinue(timeBetween, this);
					}
					else
					{
						Continue();
					}
				}
				else
				{
					// Clears the list after the last target so the Runtime no longer holds the
					// targets.
					list = null;
					if(settings.waitBetween)
					{
						if(settings.wait)
						{
							// The wait equals the clamped shake time, counted from the start of
							// the last target's shake.
							schematic.StartTime(time, settings.next);
						}
						else
						{
							schematic.NodeFinished(settings.next);
						}
					}
				}
			}
		}
		
		[EditorHelp("Time (s)", "The time in seconds the UI will shake."), EditorLimit(0)]
		public FloatValue<SchematicObjectSelection> timeValue = new FloatValue<SchematicObjectSelection>(0.5f);
		[EditorHelp("Wait", "Wait until the shaking is done before the next node is executed.")]
		public bool wait = false;
		[EditorHelp("Speed", "The speed at which the UI will shake."), EditorSeparator]
		public FloatValue<SchematicObjectSelection> speedValue = new FloatValue<SchematicObjectSelection>(75);
		
		[EditorHelp("Shake X-Axis", "Shake the UI along the X-axis."), EditorSeparator]
		public bool xShake = true;
		[EditorHelp("Intensity X", "How hard the UI will shake on the X-axis.\nDefines the distance it'll shake from it's original position."), EditorCondition("xShake", true), EditorEndCondition]
		public FloatValue<SchematicObjectSelection> xIntensityValue = new FloatValue<SchematicObjectSelection>(10);
		[EditorHelp("Shake Y-Axis", "Shake the UI along the Y-axis."), EditorSeparator]
		public bool yShake = false;
		[EditorHelp("Intensity Y", "How hard the UI will shake on the Y-axis.\nDefines the distance it'll shake from it's original position"), EditorCondition("yShake", true), EditorEndCondition]
		public FloatValue<SchematicObjectSelection> yIntensityValue = new FloatValue<SchematicObjectSelection>(10);
		
		[EditorSeparator, EditorTitleLabel("UI (Selected Data)")]
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>("ui", SelectedDataOriginType.Local);
		
		[EditorHelp("Time Between (s)", "The time in seconds between shaking two UIs.\nOnly used if greater than 0 and more than one UI will be used."), EditorSeparator]
		public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
		[EditorHelp("Wait Between", "Wait for all UIs to start shaking before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.")]
		public bool waitBetween = true;
		
		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">The schmatic calling this node.</param>
		override public void Execute(Schematic schematic)
		{
			// Collects every IUIAnimation in the selected data; an empty result finishes the node
			// below without shaking.
			List<IUIAnimation> list = selectedData.GetSelectedData<IUIAnimation>(schematic, SelectedDataHelper.Get<IUIAnimation>);
			if(list.Count > 0)
			{
				new Runtime(this, schematic, list).Continue();
				if(!waitBetween)
				{
					// Without waitBetween the next node starts while any delayed shakes are still
					// being started.
					schematic.NodeFinished(next);
				}
			}
			else
			{
				schematic.NodeFinished(next);
			}
		}

		/// <summary>
		/// Creates a string describing this node.
		/// </summary>
		/// <returns>A string describing this node.</returns>
		override public string GetNodeDetails()
		{
			// Always shows the shake time with "s" or "s (wait)" and the speed, for example "...:
			// 0.5s, speed 75".
			return selectedData.ToString() + ": " + timeValue.ToString() + (wait ? "s (wait)": "s") + ", speed " + speedValue.ToString();
		}
		
		/// <summary>
		/// Gets the node's color for the node editor.
		/// </summary>
		/// <value>The node's color.</value>
		override public Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.gameObjectNodeColor;
			}
		}
	}
}
