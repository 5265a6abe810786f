/*
 * Defines schematic nodes that compute float values with Unity's Mathf helpers, write, remove and
 * check PlayerPrefs entries, and clear, count or compare selected data. The nodes that store a
 * float share one flow: resolve the variable key, compute the result from FloatValue settings read
 * from the running schematic, pass it to ChangeFloat for every handler the VariableSet selects
 * with the configured FloatOperator, hand the handler list to the pool, then call NodeFinished
 * with next. Check nodes derive from BaseSchematicCheckNode and continue on next when the test
 * passes or on nextFail when it doesn't. Every SetData here loads base data before upgrading the
 * float operator from older saved data.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	// Float Lerp
	[EditorHelp("Float Lerp", "Interpolates between two values and stores it into a float variable.", "")]
	[NodeInfo("Value/Float")]
	public class FloatLerpNode : BaseSchematicNode
	{
#pragma warning disable 3099

		/// <summary>
		/// When true, Mathf.LerpAngle takes the shorter way round the circle: from 350 to 10 at
		/// time 0.5 it gives 360, where plain Lerp gives 180. LerpAngle's result isn't wrapped back
		/// into the 0 to 360 range.
		/// </summary>
		[EditorHelp("Use Angle", "Use LerpAngle instead of Lerp.\nMakes sure the values interpolate correctly when they wrap around 360 degrees", "")]
		public bool useAngle = false;

		/// <summary>
		/// Picks which variable origins receive the result and the key it is stored under; the key
		/// is resolved once per Execute and used for every handler.
		/// </summary>
		[EditorSeparator()]
		[EditorTitleLabel("Variable Settings")]
		public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();

		/// <summary>
		/// Decides how the computed value is combined with what the variable already holds; it
		/// defaults to a SetFloatOperator.
		/// </summary>
		[EditorSeparator()]
		public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());

		[EditorHelp("From Value", "The start value.", "")]
		[EditorSeparator()]
		[EditorTitleLabel("From Value")]
		public FloatValue<SchematicObjectSelection> fromValue = new FloatValue<SchematicObjectSelection>();

		[EditorHelp("To Value", "The end value.", "")]
		[EditorSeparator()]
		[EditorTitleLabel("To Value")]
		public FloatValue<SchematicObjectSelection> toValue = new FloatValue<SchematicObjectSelection>();

		/// <summary>
		/// Unity's Lerp clamps this to 0..1, so from 0 to 10 with time 0.25 gives 2.5, and time 1.5
		/// still gives 10.
		/// </summary>
		[EditorHelp("Time", "The interpolation time, clamped between 0 and 1.", "")]
		[EditorSeparator()]
		[EditorTitleLabel("Time")]
		public FloatValue<SchematicObjectSelection> time = new FloatValue<SchematicObjectSelection>();

#pragma warning restore 3099

#pragma warning disable 0618

		/// <summary>
		/// Loads the saved node settings through the base class first, then lets the float operator
		/// read its older stored form under the "floatOperator" key, so the upgrade works on top of
		/// the fields that were just loaded.
		/// </summary>
		public override void SetData(DataObject data)
		{
			base.SetData(data);
			this.floatOperator.OldDataUpgrade(data, "floatOperator");
		}

		public override void Execute(Schematic schematic)
		{
			// Resolved before the loop so all handlers write to the same key, even when the key's
			// value depends on schematic state.
			string key = this.variable.key.GetValue(schematic);
			// The result is computed once, outside the loop, so every selected variable origin
			// gets the same number.
			float value = (useAngle) ?
				Mathf.LerpAngle(fromValue.GetValue(schematic), toValue.GetValue(schematic), time.GetValue(schematic)) :
				Mathf.Lerp(fromValue.GetValue(schematic), toValue.GetValue(schematic), time.GetValue(schematic));

			// One handler per selected variable origin; an empty list writes nothing and the node
			// still continues to next.
			List<VariableHandler> handlers = this.variable.GetHandlers(schematic);
			for (int i = 0; i < handlers.Count; i++)
			{
				this.variable.ChangeFloat(schematic, handlers[i], key, value, floatOperator);
			}
			// The list is handed to the shared handler-list pool once the loop is done, so it must
			// not be read after this line.
			Maki.Pooling.VariableHandlerLists.Add(handlers);

			// Called last so the next node runs only after every variable has been changed.
			schematic.NodeFinished(this.next);
		}

		/// <summary>
		/// Builds the one-line summary from each setting's ToString, in the order variable,
		/// operator, from, to, time.
		/// </summary>
		public override string GetNodeDetails()
		{
			return this.variable.ToString() + " " + this.floatOperator.ToString() + " " + this.fromValue.ToString() + ", " + this.toValue.ToString() + ", " + this.time.ToString();
		}

		/// <summary>
		/// Every node in this file uses the value node color except the selected data count and
		/// contains checks, which use the game object color.
		/// </summary>
		public override Color EditorColor
		{
			get { return Maki.EditorSettings.valueNodeColor; }
		}

#pragma warning restore 0618

	}




	// Float Move Towards
	[EditorHelp("Float Move Towards", "Moves a value current toward target and stores it into a float variable.", "")]
	[NodeInfo("Value/Float")]
	public class FloatMoveTowardsNode : BaseSchematicNode
	{
#pragma warning disable 3099

		/// <summary>
		/// With true, MoveTowardsAngle measures the gap the short way round 360 degrees, so moving
		/// from 350 toward 10 steps up through 360 rather than down through 180.
		/// </summary>
		[EditorHelp("Use Angle", "Use MoveTowardsAngle instead of MoveTowards.\nMakes sure the values interpolate correctly when they wrap around 360 degrees", "")]
		public bool useAngle = false;

		[EditorSeparator()]
		[EditorTitleLabel("Variable Settings")]
		public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();

		[EditorSeparator()]
		public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());

		[EditorHelp("Current Value", "The current value.", "")]
		[EditorSeparator()]
		[EditorTitleLabel("Current Value")]
		public FloatValue<SchematicObjectSelection> current = new FloatValue<SchematicObjectSelection>();

		[EditorHelp("Target Value", "The target value.", "")]
		[EditorSeparator()]
		[EditorTitleLabel("Target Value")]
		public FloatValue<SchematicObjectSelection> target = new FloatValue<SchematicObjectSelection>();

		/// <summary>
		/// Caps the step size: current 2, target 10 and delta 3 give 5, while current 9 gives 10,
		/// since MoveTowards never overshoots the target. A negative delta moves the value away
		/// from the target.
		/// </summary>
		[EditorHelp("Maximum Delta", "The maximum change possible.", "")]
		[EditorSeparator()]
		[EditorTitleLabel("Maximum Delta")]
		public FloatValue<SchematicObjectSelection> maxDelta = new FloatValue<SchematicObjectSelection>();

#pragma warning restore 3099

#pragma warning disable 0618

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			this.floatOperator.OldDataUpgrade(data, "floatOperator");
		}

		public override void Execute(Schematic schematic)
		{
			string key = this.variable.key.GetValue(schematic);
			// Computed once from the current, target and delta settings; the node doesn't read the
			// stored variable by itself, so for movement that builds up across runs, Current Value
			// has to read that same variable.
			float value = (useAngle) ?
				Mathf.MoveTowardsAngle(current.GetValue(schematic), target.GetValue(schematic), maxDelta.GetValue(schematic)) :
				Mathf.MoveTowards(current.GetValue(schematic), target.GetValue(schematic), maxDelta.GetValue(schematic));

			// Each handler receives the same value through the configured operator.
			List<VariableHandler> handlers = this.variable.GetHandlers(schematic);
			for (int i = 0; i < handlers.Count; i++)
			{
				this.variable.ChangeFloat(schematic, handlers[i], key, value, floatOperator);
			}
			// Pool hand-back; handlers isn't used after this.
			Maki.Pooling.VariableHandlerLists.Add(handlers);

			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			// The summary leaves out the Use Angle flag.
			return this.variable.ToString() + " " + this.floatOperator.ToString() + " " + this.current.ToString() + ", " + this.target.ToString() + ", " + this.maxDelta.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.valueNodeColor; }
		}

#pragma warning restore 0618

	}




	// Float Perlin Noise
	[EditorHelp("Float Perlin Noise", "Generates 2D perlin noise and stores it into a float variable.", "")]
	[NodeInfo("Value/Float")]
	public class FloatPerlinNoiseNode : BaseSchematicNode
	{
#pragma warning disable 3099

		/// <summary>
		/// Unlike the nodes before it, this one has no mode flag, so the variable settings come
		/// first.
		/// </summary>
		[EditorTitleLabel("Variable Settings")]
		public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();

		[EditorSeparator()]
		public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());

		[EditorHelp("X Value", "The used x value.", "")]
		[EditorSeparator()]
		[EditorTitleLabel("X Value")]
		public FloatValue<SchematicObjectSelection> valueX = new FloatValue<SchematicObjectSelection>();

		[EditorHelp("Y Value", "The used y value.", "")]
		[EditorSeparator()]
		[EditorTitleLabel("Y Value")]
		public FloatValue<SchematicObjectSelection> valueY = new FloatValue<SchematicObjectSelection>();




#pragma warning restore 3099

#pragma warning disable 0618

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			this.floatOperator.OldDataUpgrade(data, "floatOperator");
		}

		public override void Execute(Schematic schematic)
		{
			string key = this.variable.key.GetValue(schematic);
			// Mathf.PerlinNoise returns a value roughly between 0 and 1 and is deterministic: the
			// same x and y always give the same result, so the inputs must change between runs for
			// the stored value to vary.
			float value = Mathf.PerlinNoise(valueX.GetValue(schematic), valueY.GetValue(schematic));

			// Same write loop as the other float nodes, with one shared value for all handlers.
			List<VariableHandler> handlers = this.variable.GetHandlers(schematic);
			for (int i = 0; i < handlers.Count; i++)
			{
				this.variable.ChangeFloat(schematic, handlers[i], key, value, floatOperator);
			}
			// The handler list goes back to the pool after its last use.
			Maki.Pooling.VariableHandlerLists.Add(handlers);

			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			// Summary shows variable, operator and both coordinates.
			return this.variable.ToString() + " " + this.floatOperator.ToString() + " " + this.valueX.ToString() + ", " + this.valueY.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.valueNodeColor; }
		}

#pragma warning restore 0618
	}




	// Float Ping Pong
	[EditorHelp("Float Ping Pong", "PingPongs or loops (repeats) a value, so that it is never larger than length and never smaller than 0, and stores it into a float variable.", "")]
	[NodeInfo("Value/Float")]
	public class FloatPingPongNode : BaseSchematicNode
	{
#pragma warning disable 3099

		/// <summary>
		/// Selects the wrap mode: with value 2.5 and length 2, Repeat gives 0.5 because it jumps
		/// back to 0, and PingPong gives 1.5 because it runs back down from 2.
		/// </summary>
		[EditorHelp("Use Repeat", "Use Mathf.Repeat instead of Mathf.PingPong.", "")]
		public bool useRepeat = false;

		[EditorTitleLabel("Variable Settings")]
		public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();

		[EditorSeparator()]
		public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());

		[EditorHelp("Value", "The used value.", "")]
		[EditorSeparator()]
		[EditorTitleLabel("Value")]
		public FloatValue<SchematicObjectSelection> value = new FloatValue<SchematicObjectSelection>();

		/// <summary>
		/// Upper bound of the result range; both Mathf calls keep the result between 0 and this
		/// length.
		/// </summary>
		[EditorHelp("Length", "The used length.", "")]
		[EditorSeparator()]
		[EditorTitleLabel("Length")]
		public FloatValue<SchematicObjectSelection> length = new FloatValue<SchematicObjectSelection>();




#pragma warning restore 3099

#pragma warning disable 0618

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			this.floatOperator.OldDataUpgrade(data, "floatOperator");
		}

		public override void Execute(Schematic schematic)
		{
			string key = this.variable.key.GetValue(schematic);
			// The local named value is in scope for the whole method, so the field has to be read
			// explicitly through this.value here; an unqualified name would refer to the local
			// being declared.
			float value = (useRepeat) ?
				Mathf.Repeat(this.value.GetValue(schematic), this.length.GetValue(schematic)) :
				Mathf.PingPong(this.value.GetValue(schematic), this.length.GetValue(schematic));

			List<VariableHandler> handlers = this.variable.GetHandlers(schematic);
			for (int i = 0; i < handlers.Count; i++)
			{
				this.variable.ChangeFloat(schematic, handlers[i], key, value, floatOperator);
			}
			// Pool hand-back after the loop.
			Maki.Pooling.VariableHandlerLists.Add(handlers);

			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			// Summary omits the Use Repeat flag.
			return this.variable.ToString() + " " + this.floatOperator.ToString() + " " + this.value.ToString() + ", " + this.length.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.valueNodeColor; }
		}

#pragma warning restore 0618
	}




	// Float Smooth Damp
	[EditorHelp("Float Smooth Damp", "Gradually changes a float value towards a desired goal over time and stores it into a float variable.", "")]
	[NodeInfo("Value/Float")]
	public class FloatSmoothDampNode : BaseSchematicNode
	{
#pragma warning disable 3099

		/// <summary>
		/// With true, SmoothDampAngle approaches the target along the shorter way round 360
		/// degrees.
		/// </summary>
		[EditorHelp("Use Angle", "Use SmoothDampAngle instead of SmoothDamp.\nMakes sure the values interpolate correctly when they wrap around 360 degrees", "")]
		public bool useAngle = false;

		[EditorSeparator()]
		[EditorTitleLabel("Variable Settings")]
		public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();

		[EditorSeparator()]
		public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());

		/// <summary>
		/// Name of a float variable, in each selected variable origin, that carries the damping
		/// velocity from one run to the next; it is read before and written back after every
		/// calculation.
		/// </summary>
		[EditorHelp("Velocity Variable Key", "Define the key of the variable that stores the current velocity.\nThe value is modified by each calculation and stored in the same variable origin as the float value.", "")]
		[EditorSeparator()]
		[EditorTitleLabel("Current Velocity")]
		public StringValue<SchematicObjectSelection> velocityKey = new StringValue<SchematicObjectSelection>();

		[EditorHelp("Current Value", "The current value.", "")]
		[EditorSeparator()]
		[EditorTitleLabel("Current Value")]
		public FloatValue<SchematicObjectSelection> current = new FloatValue<SchematicObjectSelection>();

		[EditorHelp("Target Value", "The target value.", "")]
		[EditorSeparator()]
		[EditorTitleLabel("Target Value")]
		public FloatValue<SchematicObjectSelection> target = new FloatValue<SchematicObjectSelection>();

		[EditorHelp("Smooth Time", "The time used for smoothing.", "")]
		[EditorSeparator()]
		[EditorTitleLabel("Smooth Time")]
		public FloatValue<SchematicObjectSelection> smoothTime = new FloatValue<SchematicObjectSelection>();

		/// <summary>
		/// Defaults to an infinity value type, so the speed isn't capped unless another value is
		/// configured.
		/// </summary>
		[EditorHelp("Maximum Speed", "The maximum speed allowed.", "")]
		[EditorSeparator()]
		[EditorTitleLabel("Maximum Speed")]
		public FloatValue<SchematicObjectSelection> maxSpeed = new FloatValue<SchematicObjectSelection>(typeof(FloatValue_InfinityType<SchematicObjectSelection>));

		/// <summary>
		/// Defaults to the delta time value type; SmoothDamp advances by this time step, so running
		/// the node once per frame with the default moves the value by one frame's worth each time.
		/// </summary>
		[EditorHelp("Delta Time", "The delta time used for smoothing.", "")]
		[EditorSeparator()]
		[EditorTitleLabel("Delta Time")]
		public FloatValue<SchematicObjectSelection> deltaTime = new FloatValue<SchematicObjectSelection>(typeof(FloatValue_DeltaTimeType<SchematicObjectSelection>));

#pragma warning restore 3099

#pragma warning disable 0618

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			this.floatOperator.OldDataUpgrade(data, "floatOperator");
		}

		public override void Execute(Schematic schematic)
		{
			string key = this.variable.key.GetValue(schematic);

			// Resolved once; every handler uses this key with its own stored velocity.
			string velKey = velocityKey.GetValue(schematic);

			List<VariableHandler> handlers = this.variable.GetHandlers(schematic);
			// Unlike the other float nodes, the calculation runs inside the loop because each
			// handler has its own velocity, so two origins with different stored velocities get
			// different results from the same settings.
			for (int i = 0; i < handlers.Count; i++)
			{
				// Read fresh for each handler; SmoothDamp updates vel through the ref parameter.
				float vel = handlers[i].GetFloat(velKey);
				// Every FloatValue setting is evaluated again on each pass of the loop.
				float value = (useAngle) ?
					Mathf.SmoothDampAngle(current.GetValue(schematic), target.GetValue(schematic), ref vel, smoothTime.GetValue(schematic), maxSpeed.GetValue(schematic), deltaTime.GetValue(schematic)) :
					Mathf.SmoothDamp(current.GetValue(schematic), target.GetValue(schematic), ref vel, smoothTime.GetValue(schematic), maxSpeed.GetValue(schematic), deltaTime.GetValue(schematic));

				// The float value is written before the velocity, both on the same handler, so a
				// velocity key equal to the value key would end up holding the velocity.
				this.variable.ChangeFloat(schematic, handlers[i], key, value, floatOperator);
				// Stored with a plain Set rather than through floatOperator, so the velocity is
				// always replaced, never combined.
				handlers[i].Set(velKey, vel);
			}
			// Pool hand-back once all handlers are done.
			Maki.Pooling.VariableHandlerLists.Add(handlers);

			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			// The summary lists only variable, operator, current, target and smooth time, not
			// speed, delta time or velocity key.
			return this.variable.ToString() + " " + this.floatOperator.ToString() + " " + this.current.ToString() + ", " + this.target.ToString() + ", " + this.smoothTime.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.valueNodeColor; }
		}

#pragma warning restore 0618

	}




	// Float Smooth Step
	[EditorHelp("Float Smooth Step", "Interpolates between two values with smoothing at the limits and stores it into a float variable.", "")]
	[NodeInfo("Value/Float")]
	public class FloatSmoothStepNode : BaseSchematicNode
	{
#pragma warning disable 3099

		/// <summary>
		/// No mode flag; the variable settings come first.
		/// </summary>
		[EditorTitleLabel("Variable Settings")]
		public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();

		[EditorSeparator()]
		public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());

		[EditorHelp("From Value", "The start value.", "")]
		[EditorSeparator()]
		[EditorTitleLabel("From Value")]
		public FloatValue<SchematicObjectSelection> fromValue = new FloatValue<SchematicObjectSelection>();

		[EditorHelp("To Value", "The end value.", "")]
		[EditorSeparator()]
		[EditorTitleLabel("To Value")]
		public FloatValue<SchematicObjectSelection> toValue = new FloatValue<SchematicObjectSelection>();

		[EditorHelp("Time", "The interpolation time, clamped between 0 and 1.", "")]
		[EditorSeparator()]
		[EditorTitleLabel("Time")]
		public FloatValue<SchematicObjectSelection> time = new FloatValue<SchematicObjectSelection>();

#pragma warning restore 3099

#pragma warning disable 0618

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			this.floatOperator.OldDataUpgrade(data, "floatOperator");
		}

		public override void Execute(Schematic schematic)
		{
			string key = this.variable.key.GetValue(schematic);
			// SmoothStep clamps time to 0..1 and eases both ends: from 0 to 10 at time 0.5 gives
			// 5, but at 0.25 gives 1.5625 where Lerp would give 2.5.
			float value = Mathf.SmoothStep(fromValue.GetValue(schematic), toValue.GetValue(schematic), time.GetValue(schematic));

			// The single computed value is written to every handler.
			List<VariableHandler> handlers = this.variable.GetHandlers(schematic);
			for (int i = 0; i < handlers.Count; i++)
			{
				this.variable.ChangeFloat(schematic, handlers[i], key, value, floatOperator);
			}
			// Pool hand-back after the loop.
			Maki.Pooling.VariableHandlerLists.Add(handlers);

			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			return this.variable.ToString() + " " + this.floatOperator.ToString() + " " + this.fromValue.ToString() + ", " + this.toValue.ToString() + ", " + this.time.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.valueNodeColor; }
		}

#pragma warning restore 0618

	}




	// Float To Angle
	[EditorHelp("Float To Angle", "Changes a float value into an angle (i.e. between 0 and 360) and stores it into a float variable.\nE.g. -90 will become 270, 480 will become 120.", "")]
	[NodeInfo("Value/Float")]
	public class FloatToAngleNode : BaseSchematicNode
	{
#pragma warning disable 3099

		[EditorTitleLabel("Variable Settings")]
		public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();

		[EditorSeparator()]
		public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());

		[EditorHelp("Value", "The value that will be used.", "")]
		[EditorSeparator()]
		[EditorTitleLabel("Value")]
		public FloatValue<SchematicObjectSelection> value = new FloatValue<SchematicObjectSelection>();

#pragma warning restore 3099

#pragma warning disable 0618

		public override void SetData(DataObject data)
		{
			base.SetData(data);
			this.floatOperator.OldDataUpgrade(data, "floatOperator");
		}

		public override void Execute(Schematic schematic)
		{
			string key = this.variable.key.GetValue(schematic);
			// The raw value is read once and then changed in place through the ref parameter,
			// before any handler sees it.
			float value = this.value.GetValue(schematic);
			ValueHelper.ToAngle(ref value);

			// Every handler receives the already converted angle.
			List<VariableHandler> handlers = this.variable.GetHandlers(schematic);
			for (int i = 0; i < handlers.Count; i++)
			{
				this.variable.ChangeFloat(schematic, handlers[i], key, value, floatOperator);
			}
			// Pool hand-back after the loop.
			Maki.Pooling.VariableHandlerLists.Add(handlers);

			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			// Summary shows variable, operator and the source value.
			return this.variable.ToString() + " " + this.floatOperator.ToString() + " " + this.value.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.valueNodeColor; }
		}

#pragma warning restore 0618

	}




	// Float Is Power Of 2
	[EditorHelp("Float is Power of 2", "Checks if an int value is power of two.\nIf check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Value/Float", "Check/Value")]
	public class FloatIsPowerOf2Node : BaseSchematicCheckNode
	{
#pragma warning disable 3099

		/// <summary>
		/// A check node, so it has no variable or operator settings; only this value is tested.
		/// </summary>
		[EditorHelp("Check Value", "The value used for the check.\nThe value will be used as an integer, e.g. 4.1 will become 4.", "")]
		public FloatValue<SchematicObjectSelection> value = new FloatValue<SchematicObjectSelection>();

#pragma warning restore 3099

		public override void Execute(Schematic schematic)
		{
			// The cast truncates toward zero, so 4.9 becomes 4 and passes, while -3.9 becomes -3;
			// no rounding takes place.
			if (Mathf.IsPowerOfTwo((int)this.value.GetValue(schematic)))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				// Any value that fails the test continues on the fail branch.
				schematic.NodeFinished(this.nextFail);
			}
		}

		public override string GetNodeDetails()
		{
			return value.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.valueNodeColor; }
		}
	}




	// Set String PlayerPrefs
	[EditorHelp("Set String PlayerPrefs", "Sets a string value to a PlayerPrefs variable.", "")]
	[NodeInfo("Value/PlayerPrefs")]
	public class SetStringPlayerPrefsNode : BaseSchematicNode
	{
#pragma warning disable 3099

		[EditorHelp("PlayerPrefs Key", "Define the key of the PlayerPrefs variable.", "")]
		public StringValue<SchematicObjectSelection> key = new StringValue<SchematicObjectSelection>();

		[EditorHelp("String Value", "Define the value the PlayerPrefs variable will be set to.", "")]
		public StringValue<SchematicObjectSelection> value = new StringValue<SchematicObjectSelection>();

#pragma warning restore 3099

		public override void Execute(Schematic schematic)
		{
			// Key and value are both resolved from the schematic at run time; Unity keeps the
			// value in memory until PlayerPrefs.Save or application quit writes it out, and this
			// node doesn't call Save.
			PlayerPrefs.SetString(key.GetValue(schematic), value.GetValue(schematic));
			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			// Summary format is key, colon, value.
			return key.ToString() + ": " + value.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.valueNodeColor; }
		}
	}


	// Set Int PlayerPrefs
	[EditorHelp("Set Int PlayerPrefs", "Sets an integer value to a PlayerPrefs variable.", "")]
	[NodeInfo("Value/PlayerPrefs")]
	public class SetIntPlayerPrefsNode : BaseSchematicNode
	{
#pragma warning disable 3099

		[EditorHelp("PlayerPrefs Key", "Define the key of the PlayerPrefs variable.", "")]
		public StringValue<SchematicObjectSelection> key = new StringValue<SchematicObjectSelection>();

		/// <summary>
		/// Configured as a float and cast when the node runs.
		/// </summary>
		[EditorHelp("Integer Value", "The value that will be stored in the int PlayerPrefs variable.", "")]
		[EditorSeparator()]
		public FloatValue<SchematicObjectSelection> value = new FloatValue<SchematicObjectSelection>();

#pragma warning restore 3099

		public override void Execute(Schematic schematic)
		{
			// The float is truncated toward zero before storing, so 2.9 is stored as 2 and -2.9 as
			// -2.
			PlayerPrefs.SetInt(key.GetValue(schematic), (int)value.GetValue(schematic));
			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			return key.ToString() + ": " + value.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.valueNodeColor; }
		}
	}




	// Set Float PlayerPrefs
	[EditorHelp("Set Float PlayerPrefs", "Sets a float value to a PlayerPrefs variable.", "")]
	[NodeInfo("Value/PlayerPrefs")]
	public class SetFloatPlayerPrefsNode : BaseSchematicNode
	{
#pragma warning disable 3099

		[EditorHelp("PlayerPrefs Key", "Define the key of the PlayerPrefs variable.", "")]
		public StringValue<SchematicObjectSelection> key = new StringValue<SchematicObjectSelection>();

		[EditorHelp("Float Value", "The value that will be stored in the float PlayerPrefs variable.", "")]
		[EditorSeparator()]
		public FloatValue<SchematicObjectSelection> value = new FloatValue<SchematicObjectSelection>();

#pragma warning restore 3099

		public override void Execute(Schematic schematic)
		{
			// Stored as is, with no cast.
			PlayerPrefs.SetFloat(key.GetValue(schematic), value.GetValue(schematic));
			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			// Summary format is key, colon, value.
			return key.ToString() + ": " + value.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.valueNodeColor; }
		}
	}




	// Remove PlayerPrefs
	[EditorHelp("Remove PlayerPrefs", "Removes a PlayerPrefs variable.", "")]
	[NodeInfo("Value/PlayerPrefs")]
	public class RemovePlayerPrefsNode : BaseSchematicNode
	{
#pragma warning disable 3099

		[EditorHelp("Remove All", "All PlayerPrefs variables are removed.\nIf disabled, only a selected PlayerPrefs variable will be removed.", "")]
		public bool all = false;

		/// <summary>
		/// Shown only while Remove All is off; Execute ignores it when all is true.
		/// </summary>
		[EditorHelp("PlayerPrefs Key", "Define the key of the PlayerPrefs variable.", "")]
		[EditorCondition("all", false)]
		[EditorEndCondition()]
		[EditorAutoInit()]
		public StringValue<SchematicObjectSelection> key = new StringValue<SchematicObjectSelection>();

#pragma warning restore 3099

		public override void Execute(Schematic schematic)
		{
			if (all)
			{
				// DeleteAll clears every PlayerPrefs key of the application, not only keys set by
				// schematics.
				PlayerPrefs.DeleteAll();
			}
			else
			{
				// Removing a key that isn't present has no effect, and the node continues either
				// way.
				PlayerPrefs.DeleteKey(key.GetValue(schematic));
			}
			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			// Summary shows "All" in place of the key.
			return (all) ? "All" : key.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.valueNodeColor; }
		}
	}




	// Has PlayerPrefs
	[EditorHelp("Has PlayerPrefs", "Checks if a PlayerPrefs variable exists.\nIf the check is true, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Value/PlayerPrefs", "Check/Value")]
	public class HasPlayerPrefsNode : BaseSchematicCheckNode
	{
#pragma warning disable 3099

		[EditorHelp("PlayerPrefs Key", "Define the key of the PlayerPrefs variable.", "")]
		public StringValue<SchematicObjectSelection> key = new StringValue<SchematicObjectSelection>();

#pragma warning restore 3099

		public override void Execute(Schematic schematic)
		{
			// HasKey tests presence only, whatever type the value was stored with.
			if (PlayerPrefs.HasKey(key.GetValue(schematic)))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}

		public override string GetNodeDetails()
		{
			return key.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.valueNodeColor; }
		}
	}




	// Clear Selected Data
	[EditorHelp("Clear Selected Data", "Clears/removes selected data.\nEither removes all data of a defined data key, or removes all data.", "")]
	[NodeInfo("Value/Selected Data", "Value/Variable")]
	public class ClearSelectedDataNode : BaseSchematicNode
	{
#pragma warning disable 3099

		[EditorHelp("Clear All", "Clears/removes all data.\nIf disabled, only the selected data of a defined key is cleared/removed.", "")]
		public bool all = false;

		/// <summary>
		/// Used when Clear All is on: the chosen origin clears all its data.
		/// </summary>
		[EditorCondition("all", true)]
		public SelectedDataOrigin<SchematicObjectSelection> allSelectedData = new SelectedDataOrigin<SchematicObjectSelection>();
		/// <summary>
		/// Used otherwise: its own key setting decides which entry is cleared.
		/// </summary>
		[EditorElseCondition()]
		[EditorEndCondition()]
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();

#pragma warning restore 3099

		public override void Execute(Schematic schematic)
		{
			if (all)
			{
				this.allSelectedData.Clear(schematic);
			}
			else
			{
				// The key is resolved at run time and passed back into the same SelectedData that
				// owns it.
				this.selectedData.Clear(schematic, this.selectedData.key.GetValue(schematic));
			}
			schematic.NodeFinished(this.next);
		}

		public override string GetNodeDetails()
		{
			// Summary follows whichever setting Execute will use.
			return (all) ? allSelectedData.ToString() : selectedData.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.valueNodeColor; }
		}
	}




	// Selected Data Count
	[EditorHelp("Selected Data Count", "Checks how many data is stored in a selected data list.\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Value/Selected Data")]
	public class SelectedDataCountNode : BaseSchematicCheckNode
	{
		/// <summary>
		/// Source whose stored data count is tested.
		/// </summary>
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();

		[EditorHelp("Check Type", "Checks if the count is equal, not equal, less or greater than the defined value.\nRange inclusive checks if the count is between two defined values, including the values.\nRange exclusive checks if the count is between two defined values, excluding the values.\nApproximately checks if the count is similar to the defined value.","")]
		[EditorSeparator()]
		[EditorTitleLabel("Check Settings")]
		public ValueCheck<SchematicObjectSelection> check = new ValueCheck<SchematicObjectSelection>();


		public override void Execute(Schematic schematic)
		{
			// The count is handed to the ValueCheck, which does the comparison; the schematic is
			// passed along so the check's own values can be resolved.
			if (this.check.Check(this.selectedData.GetCount(schematic), schematic))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}

		public override string GetNodeDetails()
		{
			return this.selectedData.ToString() + " " + this.check.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}




	// Selected Data Contains
	[EditorHelp("Selected Data Contains", "Checks if data stored in a selected data list contains something stored in another selected data list.\nIf the check is valid, 'Success' will be executed, otherwise 'Failed'.", "")]
	[NodeInfo("Value/Selected Data")]
	public class SelectedDataContainsNode : BaseSchematicCheckNode
	{
#pragma warning disable 3099

		/// <summary>
		/// The list that is searched; containsData holds the entries looked for in it.
		/// </summary>
		[EditorFoldout("Check Selected Data", "Define the selected data that will be checked.")]
		[EditorEndFoldout()]
		public SelectedData<SchematicObjectSelection> selectedData = new SelectedData<SchematicObjectSelection>();

		[EditorFoldout("Contains Selected Data", "Define the selected data the 'Check Selected Data' has to contain.")]
		public SelectedData<SchematicObjectSelection> containsData = new SelectedData<SchematicObjectSelection>();

		/// <summary>
		/// One passes if any entry of containsData is found; All needs every non-null entry to be
		/// found.
		/// </summary>
		[EditorHelp("Needed", "Either all or only one of the data must be stored in the checked selected data.","")]
		[EditorSeparator()]
		[EditorEndFoldout()]
		public Needed needed = Needed.One;

#pragma warning restore 3099

		public override void Execute(Schematic schematic)
		{
			// Both lists are fetched fresh on every run and passed to Check.
			if (Check(this.selectedData.GetSelectedData(schematic), this.containsData.GetSelectedData(schematic)))
			{
				schematic.NodeFinished(this.next);
			}
			else
			{
				schematic.NodeFinished(this.nextFail);
			}
		}

		/// <summary>
		/// Walks containsData and looks each non-null entry up in checkData with List.Contains,
		/// which compares with Equals. Under Needed.One the first hit returns true; under
		/// Needed.All the first miss returns false and finishing the loop returns true. An empty
		/// list on either side gives false in both modes.
		/// </summary>
		private bool Check(List<object> checkData, List<object> containsData)
		{
			if (checkData.Count > 0 && containsData.Count > 0)
			{
				for (int i = 0; i < containsData.Count; i++)
				{
					// Null entries are skipped, so under Needed.All a containsData of only nulls
					// reaches the end and passes, while Needed.One finds nothing and fails.
					if (containsData[i] != null)
					{
						if (checkData.Contains(containsData[i]))
						{
							if (Needed.One == this.needed) return true;
						}
						else if (this.needed == Needed.All) return false;
					}
				}
				// Reached under One only when nothing matched, so One falls through to false.
				// Example: check [A, B] and contains [B, C] pass One at B but fail All at C.
				if (this.needed == Needed.All) return true;
			}
			return false;
		}

		public override string GetNodeDetails()
		{
			// Summary shows the searched list, a colon, then the list being looked for.
			return selectedData.ToString() + ": " + containsData.ToString();
		}

		public override Color EditorColor
		{
			get { return Maki.EditorSettings.gameObjectNodeColor; }
		}
	}
}
