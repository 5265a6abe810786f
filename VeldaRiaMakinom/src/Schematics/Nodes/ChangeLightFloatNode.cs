/*
 * Sets, fades or stops one chosen float property, such as intensity or range, on each Light
 * component found on the selected game objects. Execute gathers the lights in scope and hands them
 * to a Runtime, which handles one light per Continue call and spaces the lights by the time
 * between. For each light, the fade type picks the path: Set writes the value read once in the
 * constructor, Fade registers a fade with Maki.Fade that starts from the light's current value,
 * and Stop removes the fade registered under the same light and property name. When waitBetween is
 * on, the last light can also make the schematic wait for the fade time before going on.
 */
namespace VeldaRia.Makinom.Schematics.Nodes
{
	#region EditorHelp
    
	[EditorHelp ("Change Light Float", "Changes or fades a float value of a light, e.g. intensity or spot angle.", "")]

	#endregion
	#region EditorInformation

	[NodeInfo ("Game Object/Light")]

	#endregion
	public class ChangeLightFloatNode : BaseSchematicNode
	{
        #region EditorHelp

	    /// <summary>
	    /// Fade settings are edited inside the same conditional group as the fade type, so they are
	    /// used by the Fade, Flash and Blink paths; Set reads the separate value field instead.
	    /// </summary>
	    [EditorAutoInit]
	    [EditorEndCondition]

	    #endregion
		
        public FadeFloatSettings<SchematicObjectSelection> fadeSettings;

		#region EditorHelp
		
		[EditorHelp ("Float Type", "Select the float value of light that will be changed:\n- Bounce Intensity: The multiplier that defines the strength of the bounce lighting.\n- Cookie Size: The size of the directional light's cookie.\n- Intensity: The intensity of a light is multiplied with the light color.\n- Range: The range of the light.\n- Shadow Bias: Shadow mapping constant bias.\n- Shadow Custom Resolution: The custom resolution of the shadow map.\n- Shadow Near Plane: Near plane value to use for shadow frustums.\n- Shadow Normal Bias: \tShadow mapping normal-based bias.\n- Shadow Strength: Strength of light's shadows.\n- Spot Angle: The angle of the light's spotlight cone in degrees.", "")]

		#endregion
		
		public LightFloatType type = LightFloatType.Intensity;
		
        #region EditorHelp
        
        [EditorHelp ("Fade", "Select if and how the float value will be faded over time:\n- None: The value is set directly.\n- Stop: The value stops fading.\n- Fade: The value is faded to the value.\n- Flash: The value is flashed, i.e. half of the time it'll fade to the value, half ot the time it will fade back.\n- Blink: The value starts blinking.", "")]
        [EditorSeparator]

        #endregion
        
        public FadeType fadeType = FadeType.None;
		
        #region EditorHelp
        
        /// <summary>
        /// Only checked once every light has been handled, and only when waitBetween is on; without
        /// waitBetween, Execute has already gone on to the next node.
        /// </summary>
        [EditorHelp ("Wait", "Wait until fading has finished before the next node is executed.", "")]
        [EditorCondition ("fadeType", FadeType.Fade)]
        [EditorCondition ("fadeType", FadeType.Flash)]
        [EditorCondition ("fadeType", FadeType.Blink)]

        #endregion
        
        public bool wait = false;
        
        #region EditorHelp
        
        /// <summary>
        /// Used only when the fade type is None; fades take their target from fadeSettings.
        /// </summary>
        [EditorHelp ("Value", "The value that will be used.", "")]
        [EditorCondition ("fadeType", FadeType.None)]
        [EditorEndCondition]

        #endregion
        
        public FloatValue <SchematicObjectSelection> value = new FloatValue <SchematicObjectSelection> ();

        #region EditorHelp

        [EditorSeparator]
        [EditorTitleLabel ("Light Game Object")]

        #endregion
        
        public SchematicObjectSelection usedObject = new SchematicObjectSelection ();
        
        #region EditorHelp
        
        [EditorHelp ("Scope", "Select the scope of components that will be used:\n- Single: A single component attached to the game object.\n- In Children: A single component attached to the game object or any child object.\n- In Parent: A single component attached to the game object or any parent object.\n- From Root: A single component attached to the game object's root or any child object (from the root).\n- All: All components attached to the game object.\n- All In Children: All components attached to the game object and child objects.\n- All In Parent: All components attached to the game object and parent objects.\n- All From Root: All components attached to the game object's root and child objects (from the root).", "")]

        #endregion
        
		public ComponentScope scope = ComponentScope.Single;
		
        #region EditorHelp
        
        [EditorHelp ("Time Between (s)", "The time in seconds between changing two lights.\nOnly used if greater than 0 and more than one object will be used.", "")]
        [EditorSeparator]

        #endregion
        
        public FloatValue <SchematicObjectSelection> timeBetweenValue = new FloatValue <SchematicObjectSelection> ();
        
        #region EditorHelp
        
        [EditorHelp ("Wait Between", "Wait for all lighs to be changed before executing the next node.\nIf disabled, the next node will execute immediately while this node continues.", "")]

        #endregion
        
        public bool waitBetween = true;

		public override void Execute (Schematic schematic)
		{
			var list = usedObject.GetAllComponents <UnityEngine.Light> (schematic, scope);
			
			if (list.Count > 0)
			{
				// The first light is handled during this call, so with a zero delay every light is
				// changed before Execute returns.
				new Runtime (this, schematic, list).Continue ();
				
				// With waitBetween off, the next node runs at once while the runtime keeps going
				// through the remaining lights, and any fade wait is skipped.
				if (!waitBetween)
				{
					schematic.NodeFinished (next);
				}
			}
			else
			{
				// No lights in scope: the node finishes at once, without setting, fading or
				// waiting.
				schematic.NodeFinished (next);
			}
		}

		public override string GetNodeDetails ()
		{
			// Shows only the property being changed, not the value or the fade type.
			return usedObject.ToString () + ": " + type.ToString ();
		}
		
		public override UnityEngine.Color EditorColor
		{
			get
			{
				return Maki.EditorSettings.gameObjectNodeColor;
			}
		}

		public class Runtime : SchematicRuntimeNode <ChangeLightFloatNode>
		{
			private System.Collections.Generic.List <UnityEngine.Light> list;
			private int index = 0;
			private float timeBetween = 0;
			/// <summary>
			/// Evaluated once for the whole run, so every light gets the same directly set value,
			/// even if its source changes between delayed steps.
			/// </summary>
			private float value = 0;

			public Runtime (ChangeLightFloatNode settings, Schematic schematic, System.Collections.Generic.List <UnityEngine.Light> list) : base (settings, schematic)
			{
				this.list = list;
				
				timeBetween = this.settings.timeBetweenValue.GetValue (schematic);
				value = this.settings.value.GetValue (schematic);
			}

			public override void Continue ()
			{
				// A null entry is skipped but still uses up its place and its delay slot.
				if (list [index] != null)
				{
					if (settings.fadeType == FadeType.None)
					{
						Set (list [index]);
					}
					else if (VeldaRia.Makinom.FadeType.Stop == settings.fadeType)
					{
						Stop (list [index]);
					}
					else
					{
						Fade (list [index]);
					}
				}
				
				// The index is advanced before the bounds check, so the next Continue works on the
				// following light and the final call ends the loop.
				index++;
				
				if (index < list.Count)
				{
					if (timeBetween > 0)
					{
						schematic.StartContinue (timeBetween, this);
					}
					else
					{
						Continue ();
					}
				}
				else
				{
					if (settings.waitBetween)
					{
						// Example: with Fade, wait on and a fade time of 2, the schematic waits 2
						// seconds after the last light is started before going to next; with None
						// or Stop, it goes on at once.
						if (settings.wait && (FadeType.Fade == settings.fadeType || FadeType.Flash == settings.fadeType || FadeType.Blink == settings.fadeType))
						{
							// The wait is counted from the last light, so with a time between, the
							// earlier lights' fades may already have ended when it runs out.
							schematic.StartTime (settings.fadeSettings.time.GetValue (schematic), settings.next);
						}
						else
						{
							schematic.NodeFinished (settings.next);
						}
					}
				}
			}

			/// <summary>
			/// Each branch passes the light's current value as the start, plus a setter closure
			/// that writes the faded value back to the same property. Timing comes from
			/// schematic.GetDeltaTime and schematic.InPause, so the fade follows the schematic's
			/// time and pause state.
			/// </summary>
			private void Fade (UnityEngine.Light light)
			{
				if (settings.type == LightFloatType.BounceIntensity)
				{
					// The FieldSource pairs the light with the property name; Stop builds its
					// removal key from the same pair.
					Maki.Fade.AddFloat (new VeldaRia.Makinom.Reflection.FieldSource (light, "bounceIntensity"), settings.fadeSettings.Create (settings.fadeType, light.bounceIntensity, (float value) => {light.bounceIntensity = value;}, schematic.GetDeltaTime, schematic.InPause, schematic));
				}
				else if (LightFloatType.CookieSize == settings.type)
				{
					Maki.Fade.AddFloat (new VeldaRia.Makinom.Reflection.FieldSource (light, "cookieSize"), settings.fadeSettings.Create (settings.fadeType, light.cookieSize, (float value) => {light.cookieSize = value;}, schematic.GetDeltaTime, schematic.InPause, schematic));
				}
				else if (LightFloatType.Intensity == settings.type)
				{
					Maki.Fade.AddFloat (new VeldaRia.Makinom.Reflection.FieldSource (light, "intensity"), settings.fadeSettings.Create (settings.fadeType, light.intensity, (float value) => {light.intensity = value;}, schematic.GetDeltaTime, schematic.InPause, schematic));
				}
				else if (LightFloatType.Range == settings.type)
				{
					Maki.Fade.AddFloat (new VeldaRia.Makinom.Reflection.FieldSource (light, "range"), settings.fadeSettings.Create (settings.fadeType, light.range, (float value) => {light.range = value;}, schematic.GetDeltaTime, schematic.InPause, schematic));
				}
				else if (LightFloatType.ShadowBias == settings.type)
				{
					Maki.Fade.AddFloat (new VeldaRia.Makinom.Reflection.FieldSource (light, "shadowBias"), settings.fadeSettings.Create (settings.fadeType, light.shadowBias, (float value) => {light.shadowBias = value;}, schematic.GetDeltaTime, schematic.InPause, schematic));
				}
				else if (LightFloatType.ShadowCustomResolution == settings.type)
				{
					// The light stores this property as an int, so each faded value is truncated
					// toward zero, for example 1023.9 becomes 1023.
					Maki.Fade.AddFloat (new VeldaRia.Makinom.Reflection.FieldSource (light, "shadowCustomResolution"), settings.fadeSettings.Create (settings.fadeType, light.shadowCustomResolution, (float value) => {light.shadowCustomResolution = (int)value;}, schematic.GetDeltaTime, schematic.InPause, schematic));
				}
				else if (LightFloatType.ShadowNearPlane == settings.type)
				{
					Maki.Fade.AddFloat (new VeldaRia.Makinom.Reflection.FieldSource (light, "shadowNearPlane"), settings.fadeSettings.Create (settings.fadeType, light.shadowNearPlane, (float value) => {light.shadowNearPlane = value;}, schematic.GetDeltaTime, schematic.InPause, schematic));
				}
				else if (LightFloatType.ShadowNormalBias == settings.type)
				{
					Maki.Fade.AddFloat (new VeldaRia.Makinom.Reflection.FieldSource (light, "shadowNormalBias"), settings.fadeSettings.Create (settings.fadeType, light.shadowNormalBias, (float value) => {light.shadowNormalBias = value;}, schematic.GetDeltaTime, schematic.InPause, schematic));
				}
				else if (LightFloatType.ShadowStrength == settings.type)
				{
					Maki.Fade.AddFloat (new VeldaRia.Makinom.Reflection.FieldSource (light, "shadowStrength"), settings.fadeSettings.Create (settings.fadeType, light.shadowStrength, (float value) => {light.shadowStrength = value;}, schematic.GetDeltaTime, schematic.InPause, schematic));
				}
				else if (LightFloatType.SpotAngle == settings.type)
				{
					Maki.Fade.AddFloat (new VeldaRia.Makinom.Reflection.FieldSource (light, "spotAngle"), settings.fadeSettings.Create (settings.fadeType, light.spotAngle, (float value) => {light.spotAngle = value;}, schematic.GetDeltaTime, schematic.InPause, schematic));
				}
			}

			/// <summary>
			/// Builds a key from the light and the property name that matches the one Fade used,
			/// and removes that float fade from Maki.Fade; the property keeps whatever value it had
			/// reached.
			/// </summary>
			private void Stop (UnityEngine.Light light)
			{
				if (settings.type == LightFloatType.BounceIntensity)
				{
					Maki.Fade.RemoveFloat (new VeldaRia.Makinom.Reflection.FieldSource (light, "bounceIntensity"));
				}
				else if (LightFloatType.CookieSize == settings.type)
				{
					Maki.Fade.RemoveFloat (new VeldaRia.Makinom.Reflection.FieldSource (light, "cookieSize"));
				}
				else if (LightFloatType.Intensity == settings.type)
				{
					Maki.Fade.RemoveFloat (new VeldaRia.Makinom.Reflection.FieldSource (light, "intensity"));
				}
				else if (LightFloatType.Range == settings.type)
				{
					Maki.Fade.RemoveFloat (new VeldaRia.Makinom.Reflection.FieldSource (light, "range"));
				}
				else if (LightFloatType.ShadowBias == settings.type)
				{
					Maki.Fade.RemoveFloat (new VeldaRia.Makinom.Reflection.FieldSource (light, "shadowBias"));
				}
				else if (LightFloatType.ShadowCustomResolution == settings.type)
				{
					Maki.Fade.RemoveFloat (new VeldaRia.Makinom.Reflection.FieldSource (light, "shadowCustomResolution"));
				}
				else if (LightFloatType.ShadowNearPlane == settings.type)
				{
					Maki.Fade.RemoveFloat (new VeldaRia.Makinom.Reflection.FieldSource (light, "shadowNearPlane"));
				}
				else if (LightFloatType.ShadowNormalBias == settings.type)
				{
					Maki.Fade.RemoveFloat (new VeldaRia.Makinom.Reflection.FieldSource (light, "shadowNormalBias"));
				}
				else if (LightFloatType.ShadowStrength == settings.type)
				{
					Maki.Fade.RemoveFloat (new VeldaRia.Makinom.Reflection.FieldSource (light, "shadowStrength"));
				}
				else if (LightFloatType.SpotAngle == settings.type)
				{
					Maki.Fade.RemoveFloat (new VeldaRia.Makinom.Reflection.FieldSource (light, "spotAngle"));
				}
			}

			/// <summary>
			/// Writes the value read in the constructor straight to the selected property, with no
			/// fade involved.
			/// </summary>
			private void Set (UnityEngine.Light light)
			{
				if (settings.type == LightFloatType.BounceIntensity)
				{
					light.bounceIntensity = value;
				}
				else if (LightFloatType.CookieSize == settings.type)
				{
					light.cookieSize = value;
				}
				else if (LightFloatType.Intensity == settings.type)
				{
					light.intensity = value;
				}
				else if (LightFloatType.Range == settings.type)
				{
					light.range = value;
				}
				else if (LightFloatType.ShadowBias == settings.type)
				{
					light.shadowBias = value;
				}
				else if (LightFloatType.ShadowCustomResolution == settings.type)
				{
					// The float is truncated for this int property, so 511.7 is stored as 511.
					light.shadowCustomResolution = (int)value;
				}
				else if (LightFloatType.ShadowNearPlane == settings.type)
				{
					light.shadowNearPlane = value;
				}
				else if (LightFloatType.ShadowNormalBias == settings.type)
				{
					light.shadowNormalBias = value;
				}
				else if (LightFloatType.ShadowStrength == settings.type)
				{
					light.shadowStrength = value;
				}
				else if (LightFloatType.SpotAngle == settings.type)
				{
					light.spotAngle = value;
				}
			}
		}
	}
}
