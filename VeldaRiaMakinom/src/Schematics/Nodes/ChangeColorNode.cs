/*
 * Sets or fades the color of renderers, UI color fadeables, lights or a reflected color field on
 * each selected game object, one object per step. Execute collects the objects and hands them to a
 * Runtime, which walks the list by index in Continue. After each object it either schedules the
 * next step after the time between or recurses at once. For every component found, a Use method
 * sets the color directly, stops a fade or starts one. Continue also plays audio for each object
 * that had a matching component. When the list is used up, it returns the list to the pool and, if
 * waitBetween is set, ends the node itself.
 */
using UnityEngine;
using System.Collections.Generic;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// A node that is able to fade a game object's color (or a float value).
	/// </summary>
	[EditorHelp("Change Color", "Changes or fades the color of renderers, lights or color fields/properties.\nFading can either fade to a color, flash to a color and back, start blinking to a color and back or stop all fading.", "")]
	[NodeInfo("Animation/Fade", "Game Object/Renderer", "Game Object/Game Object", "Game Object/Light")]
	public class ChangeColorNode : BaseSchematicNode
	{
		/// <summary>
		/// The color type to change.
		/// </summary>
        [EditorHelp("Color Type", "Select what will be changed:\n- Renderer: The color or property of 'Renderer' components.\n- Light: The color of 'Light' components.\n- Field: A color field or property of a component.", "")]
		public ColorChangeType type = ColorChangeType.Renderer;
		
		/// <summary>
		/// Change a custom property instead of the color.
		/// </summary>
		[EditorHelp("Set Property", "Define the name of the property that will be faded.\nIf disabled, the '_Color' property for fading the color is used.", "")]
		[EditorSeparator]
		[EditorCondition("type", ColorChangeType.Renderer)]
		public bool setProp = false;
		
		/// <summary>
		/// The property is a float value, not a color.
		/// </summary>
		[EditorHelp("Is Float", "The property that will be faded is a float value instead of a color.\nOnly the alpha value of the fade settings is used.", "")]
		[EditorEndCondition]
		public bool isFloat = false;
		
		/// <summary>
		/// Use the shared material?
		/// </summary>
		[EditorHelp("Shared Material", "The shared material is changed instead of the renderer's material.\nUsing shared materials will change this material in the project!\nAll objects using this material will be changed.", "")]
		[EditorEndCondition]
		public bool shared = false;
		
		/// <summary>
		/// The custom property name used for changing the color.
		/// </summary>
		[EditorHelp("Property Name", "The name of the property that will be faded.", "")]
		[EditorWidth(true)]
		[EditorCondition("setProp", true)]
		[EditorAutoInit]
		public StringValue<SchematicObjectSelection> prop;
		
		/// <summary>
		/// A color field to change.
		/// </summary>
		[EditorCondition("type", ColorChangeType.Field)]
		[EditorEndCondition]
		[EditorAutoInit]
		public Reflection.ColorField colorField;
		
		/// <summary>
		/// The fade type.
		/// </summary>
        [EditorHelp("Fade", "Select if and how the color/float value will be faded over time:\n- None: The color/value is set directly.\n- Stop: The color/value stops fading.\n- Fade: The color/value is faded to the value.\n- Flash: The color/value is flashed, i.e. half of the time it'll fade to the color/value, half ot the time it will fade back.\n- Blink: The color/value starts blinking.", "")]
		[EditorSeparator]
		public FadeType fadeType = FadeType.None;
		
		/// <summary>
		/// Wait for the fading to finish?
		/// </summary>
		[EditorHelp("Wait", "Wait until fading has finished before the next node is executed.", "")]
		[EditorCondition("fadeType", FadeType.Fade)]
		[EditorCondition("fadeType", FadeType.Flash)]
		[EditorCondition("fadeType", FadeType.Blink)]
		public bool wait = false;
		
		/// <summary>
		/// Settings for fading the color.
		/// </summary>
		[EditorAutoInit]
		[EditorEndCondition]
		public SchematicFadeColorSettings fadeSettings;
		
		/// <summary>
		/// The used color.
		/// </summary>
		[EditorHelp("Color", "The color that will be used.", "")]
		[EditorCondition("fadeType", FadeType.None)]
		[EditorEndCondition]
		public Color color = Color.white;
		
		/// <summary>
		/// Reset the color back to the set color when stopping?
		/// </summary>
		[EditorHelp("Reset Color", "Reset the color back to the starting color.", "")]
		[EditorCondition("fadeType", FadeType.Stop)]
		[EditorEndCondition]
		public bool resetColor = false;
		
		/// <summary>
		/// Used by the node to store/get the game object.
		/// </summary>
		[EditorSeparator]
		[EditorTitleLabel("Game Object")]
		public SchematicObjectSelection usedObject = new SchematicObjectSelection();
		
		/// <summary>
		/// The scope of the used components.
		/// </summary>
		[EditorHelp("Scope", "Select the scope of components that will be used:\n- Single: A single component attached to the game object.\n- In Children: A single component attached to the game object or any child object.\n- In Parent: A single component attached to the game object or any parent object.\n- From Root: A single component attached to the game object's root or any child object (from the root).\n- All: All components attached to the game object.\n- All In Children: All components attached to the game object and child objects.\n- All In Parent: All components attached to the game object and parent objects.\n- All From Root: All components attached to the game object's root and child objects (from the root).", "")]
		public ComponentScope scope = ComponentScope.Single;
		
		/// <summary>
		/// The time between each object handling.
		/// </summary>
		[EditorHelp("Time Between (s)", "The time in seconds between changing two game objects.\nOnly used if greater than 0 and more than one game objects will be used.", "")]
		[EditorSeparator]
		public FloatValue<SchematicObjectSelection> timeBetweenValue = new FloatValue<SchematicObjectSelection>();
		
		/// <summary>
		/// Wait for all objects to start fading before executing the next node?
		/// </summary>
		[EditorHelp("Wait Between", "Wait for all game objects to start changing before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]
		public bool waitBetween = true;
		
		/// <summary>
		/// Use audio?
		/// </summary>
		[EditorHelp("Play Audio", "Play an audio clip when changing a game object.\nThe clip will be played on the game object and only if it is used (i.e. has the used component).", "")]
		[EditorSeparator]
		[EditorTitleLabel("Audio Settings")]
		public bool useAudio = false;
		
		/// <summary>
		/// Use audio from a sound type asset?
		/// </summary>
		[EditorHelp("Use Sound Type", "The assigned audio clip of a selected sound type will be used.\nIf the object doesn't have a 'Sound Assignment' component, no audio clip will be played and the next node will be executed immediately.", "")]
		[EditorCondition("useAudio", true)]
		public bool useSoundType = false;
		
		/// <summary>
		/// Which sound type to use?
		/// </summary>
		[EditorHelp("Sound Type", "Select the sound type that will be played.", "")]
		[EditorCondition("useSoundType", true)]
		[EditorAutoInit]
		public AssetSelection<SoundTypeAsset> soundType;
		
		/// <summary>
		/// The audio clip to play.
		/// </summary>
		[EditorHelp("Audio Clip", "Select the audio clip that will be played.", "")]
		[EditorElseCondition]
		[EditorEndCondition]
		[EditorAutoInit]
		public SchematicAudioClipSelection audioClip;
		
		/// <summary>
		/// The audio settings.
		/// </summary>
		[EditorSeparator]
		[EditorEndCondition]
		[EditorAutoInit]
		public PlaySchematicAudioSettings audio;
		
		/// <summary>
		/// Execute the node.
		/// </summary>
		/// <param name="schematic">The used schematic.</param>
		public override void Execute(Schematic schematic)
		{
			// The list comes from a pool and must be handed back exactly once: by the Runtime when
			// it finishes, or here when there is nothing to process.
			List<GameObject> list = usedObject.GetObjects(schematic);
			if (list.Count > 0)
			{
				// Continue handles the first object synchronously. If there is no delay, or no
				// object matches, the whole list may be finished before this call returns.
				new Runtime(this, schematic, list).Continue();
				
				// Without waitBetween the schematic moves on at once, while the Runtime keeps
				// stepping through scheduled continues. The Runtime then never calls NodeFinished
				// itself.
				if (!waitBetween)
				{
					schematic.NodeFinished(next);
				}
			}
			else
			{
				Maki.Pooling.GameObjectLists.Add(list);
				schematic.NodeFinished(next);
			}
		}
		
		/// <summary>
		/// Holds the per-execution progress, so several executions of the same node settings don't
		/// share an index or list.
		/// </summary>
		public class Runtime : SchematicRuntimeNode<ChangeColorNode>
		{
			private List<GameObject> list;
			private int index = 0;
			private float timeBetween = 0;
			/// <summary>
			/// Only Renderer changes read this. Light and Field types keep the default and never
			/// use it.
			/// </summary>
			private string property = "_Color";
			
			public Runtime(ChangeColorNode settings, Schematic schematic, List<GameObject> list) : base (settings, schematic)
			{
				this.list = list;
				if (this.settings.type == ColorChangeType.Renderer)
				{
					// The property name is resolved once per execution, so every object in the
					// list uses the same name.
					property = this.settings.setProp ? this.settings.prop.GetValue(schematic) : "_Color";
				}
				
				// Evaluated once at start; later changes to the source value don't affect an
				// execution already running.
				timeBetween = this.settings.timeBetweenValue.GetValue(schematic);
			}
			
			public override void Continue()
			{
				// True once any component on the current object is handled. It gates both the
				// audio and the delay before the next object.
				bool used = false;
				
				if (list[index] != null)
				{
					if (settings.type == ColorChangeType.Renderer)
					{
						// In a single scope, one Renderer and one IColorFadeable are both looked
						// up. The object counts as used if either exists.
						if (ComponentHelper.IsSingleScope(settings.scope))
						{
							used = UseRenderer(ComponentHelper.GetSingle<Renderer>(list[index], settings.scope));
							if (UseColorFadeable(ComponentHelper.GetSingle<UI.IColorFadeable>(list[index], settings.scope)))
							{
								used = true;
							}
						}
						else
						{
							// Multi scopes handle every matching component. A null array is
							// skipped, leaving used false for that type.
							Renderer[] renderers = ComponentHelper.GetAll<Renderer>(list[index], settings.scope);
							if (renderers != null)
							{
								for (int i = 0; i < renderers.Length; i++)
								{
									if (UseRenderer(renderers[i]))
									{
										used = true;
									}
								}
							}
							
							UI.IColorFadeable[] colorFadeables = ComponentHelper.GetAll<UI.IColorFadeable>(list[index], settings.scope);
							if (colorFadeables != null)
							{
								for (int i = 0; i < colorFadeables.Length; i++)
								{
									if (UseColorFadeable(colorFadeables[i]))
									{
										used = true;
									}
								}
							}
						}
					}
					else if (ColorChangeType.Light == settings.type)
					{
						if (ComponentHelper.IsSingleScope(settings.scope))
						{
							used = UseLight(ComponentHelper.GetSingle<Light>(list[index], settings.scope));
						}
						else
						{
							Light[] lights = ComponentHelper.GetAll<Light>(list[index], settings.scope);
							if (lights != null)
							{
								for (int i = 0; i < lights.Length; i++)
								{
									if (UseLight(lights[i]))
									{
										used = true;
									}
								}
							}
						}
					}
					else if (ColorChangeType.Field == settings.type)
					{
						if (ComponentHelper.IsSingleScope(settings.scope))
						{
							// The component is looked up by the class name stored in the color
							// field settings, not by a generic type.
							used = UseField(ComponentHelper.GetSingle(list[index], settings.scope, settings.colorField.className));
						}
						else
						{
							Component[] components = ComponentHelper.GetAll(list[index], settings.scope, settings.colorField.className);
							if (components != null)
							{
								for (int i = 0; i < components.Length; i++)
								{
									if (UseField(components[i]))
									{
										used = true;
									}
								}
							}
						}
					}

					// Play audio only if used!
					if (used && settings.useAudio)
					{
						AudioClip audioClip = null;
						if (settings.useSoundType)
						{
							// The sound type selection is assigned straight to a SoundTypeAsset;
							// when it yields null, no clip is searched and no audio plays.
							SoundTypeAsset s = settings.soundType;
							if (s != null)
							{
								// Only components on the object itself are searched, not children.
								// The first assignment returning a non-null clip wins, and any
								// later ones are skipped.
								Components.ISoundAssignment[] soundAssignments = list[index].GetComponents<Components.ISoundAssignment>();
								// Try to use sound assignment:
								if (soundAssignments != null)
								{
									for (int i = 0; i < soundAssignments.Length; i++)
									{
										audioClip = soundAssignments[i].GetClip(s);
										if (audioClip != null)
										{
											break;
										}
									}
								}
							}
						}
						else
						{
							// Without a sound type, the clip comes from the schematic's clip
							// selection. A null result simply plays nothing.
							audioClip = settings.audioClip.GetAudioClip(schematic);
						}
						
						// Play audio:
						if (audioClip != null)
						{
							settings.audio.PlayAudio(list[index], audioClip, schematic);
						}
					}
				}
				
				index++;
				if (index < list.Count)
				{
					// Objects with no matching component don't cost a delay. For example, with
					// three objects where the middle one has no renderer and timeBetween is 1, the
					// middle and third are handled in the same step. Without a delay the remaining
					// objects run in one nested call chain.
					if(used && timeBetween > 0)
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
					// Clearing the field after returning the list keeps this Runtime from touching
					// a list the pool may hand out again.
					Maki.Pooling.GameObjectLists.Add(list);
					list = null;
					if (settings.waitBetween)
					{
						// Only the three timed fade types wait. None and Stop finish immediately
						// even if wait is enabled.
						if (settings.wait && (FadeType.Fade == settings.fadeType || FadeType.Flash == settings.fadeType || FadeType.Blink == settings.fadeType))
						{
							// The wait uses the fade time evaluated now, not the length of any
							// individual fade, and starts after the last object was processed.
							schematic.StartTime(settings.fadeSettings.time.GetValue(schematic), settings.next);
						}
						else
						{
							schematic.NodeFinished(settings.next);
						}
					}
				}
			}
			
			/// <summary>
			/// Returns true whenever the renderer exists, even if none of its materials has the
			/// property.
			/// </summary>
			private bool UseRenderer(Renderer renderer)
			{
				if (renderer != null)
				{
					if (settings.fadeType == FadeType.None)
					{
						// No need for material rendering if a sprite + color
						if (renderer is SpriteRenderer && (!settings.setProp || !settings.isFloat) && property == "_Color")
						{
							((SpriteRenderer)renderer).color = settings.color;
						}
						else
						{
							// sharedMaterials changes the material assets used by every renderer
							// sharing them. Unity's materials property gives this renderer its own
							// instances instead.
							Material[] materials;
							if (settings.shared)
							{
								materials = renderer.sharedMaterials;
							}
							else
							{
								materials = renderer.materials;
							}
							
							for (int i = 0; i < materials.Length; i++)
							{
								// Materials without the property are skipped quietly.
								if (materials[i].HasProperty(property))
								{
									if (settings.setProp && settings.isFloat)
									{
										// Float mode writes only the alpha. For example, a color
										// of (1, 0.5, 0, 0.25) sets the float property to 0.25.
										materials[i].SetFloat(property, settings.color.a);
									}
									else
									{
										materials[i].SetColor(property, settings.color);
									}
								}
							}
						}
					}
					else if (FadeType.Stop == settings.fadeType)
					{
						// Float mode is on only when both setProp and isFloat are set. isFloat
						// alone still fades a color.
						FadeColorSettings.StopFade(renderer, settings.shared, property, (settings.setProp && settings.isFloat), settings.resetColor);
					}
					else
					{
						settings.fadeSettings.StartFade(settings.fadeType, renderer, settings.shared, property, (settings.setProp && settings.isFloat), schematic);
					}
					
					return true;
				}
				
				return false;
			}
			
			/// <summary>
			/// Applies the same None, Stop or fade choice to UI elements exposing a Color, without
			/// any material or property handling.
			/// </summary>
			private bool UseColorFadeable(UI.IColorFadeable instance)
			{
				if (instance != null)
				{
					if (settings.fadeType == FadeType.None)
					{
						instance.Color = settings.color;
					}
					else if (FadeType.Stop == settings.fadeType)
					{
						FadeColorSettings.StopFade(instance, settings.resetColor);
					}
					else
					{
						settings.fadeSettings.StartFade(settings.fadeType, instance, schematic);
					}
					
					return true;
				}
				
				return false;
			}
			
			/// <summary>
			/// Light colors have no property name or shared mode; the light's color is set, stopped
			/// or faded directly.
			/// </summary>
			private bool UseLight(Light instance)
			{
				if (instance != null)
				{
					if (settings.fadeType == FadeType.None)
					{
						instance.color = settings.color;
					}
					else if (FadeType.Stop == settings.fadeType)
					{
						FadeColorSettings.StopFade(instance, settings.resetColor);
					}
					else
					{
						settings.fadeSettings.StartFade(settings.fadeType, instance, schematic);
					}
					
					return true;
				}
				
				return false;
			}
			
			/// <summary>
			/// Stopping a fade identifies the field by its name on the component, while starting
			/// one passes the whole color field settings.
			/// </summary>
			private bool UseField(Component instance)
			{
				if (instance != null)
				{
					if (settings.fadeType == FadeType.None)
					{
						settings.colorField.SetColor(instance, settings.color);
					}
					else if (FadeType.Stop == settings.fadeType)
					{
						FadeColorSettings.StopFade(instance, settings.colorField.fieldName, settings.resetColor);
					}
					else
					{
						settings.fadeSettings.StartFade(settings.fadeType, instance, settings.colorField, schematic);
					}
					
					return true;
				}
				
				return false;
			}
		}
		
		public override string GetNodeDetails()
		{
			// Produces text such as "Object: Fade Renderer" from the enum names.
			return usedObject.ToString() + ": " + fadeType.ToString() + " " + type.ToString();
		}

		public override Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.gameObjectNodeColor;
			}
		}
	}
}
