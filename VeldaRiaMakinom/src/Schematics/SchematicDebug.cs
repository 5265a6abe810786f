using System.Collections.Generic;

namespace VeldaRia.Makinom.Schematics
{
	/// <summary>
	/// A basic debug storage class.
	/// </summary>
	public class SchematicDebug : IDebug
	{
		/// <summary>
		/// The linked schematic.
		/// </summary>
		protected Schematic schematic;

		/// <summary>
		/// The starter this debug is used for.
		/// </summary>
		protected ISchematicStarter starter;

		/// <summary>
		/// The handler called if debug data changes.
		/// </summary>
		private NotifyBool changedHandler;

		/// <summary>
		/// Event to notify if debug data has changed.
		/// </summary>
		public event NotifyBool Changed
		{
			// The event wraps a private delegate so subscribers can only add or remove themselves,
			// while the class alone raises it.
			add { changedHandler += value; }
			remove { changedHandler -= value; }
		}

		/// <summary>
		/// The node debug info.
		/// </summary>
		protected List<BaseNode.DebugInfo> nodeInfo = new List<BaseNode.DebugInfo>();

		/// <summary>
		/// The node value debug info.
		/// </summary>
		protected Dictionary<object, List<object>> values = new Dictionary<object, List<object>>();

		/// <summary>
		/// Creates a debug storage for a schematic.
		/// </summary>
		/// <param name="schematic">The schematic.</param>
		public SchematicDebug(Schematic schematic)
		{
			this.schematic = schematic;
			// The starter is cached once at construction, so a later change of the schematic's
			// starter is not reflected here.
			starter = this.schematic.Starter;
		}

		/// <summary>
		/// Gets the debugged schematic.
		/// </summary>
		public virtual Schematic Schematic { get { return schematic; } }

		/// <summary>
		/// Gets the debugged schematic's starter.
		/// </summary>
		public virtual ISchematicStarter Starter { get { return starter; } }

		/// <summary>
		/// Gets the debugged nodes.
		/// </summary>
		public virtual List<BaseNode.DebugInfo> Nodes { get { return nodeInfo; } }

		/// <summary>
		/// Gets the node value debug info.
		/// </summary>
		public virtual Dictionary<object, List<object>> Values { get { return values; } }

		/// <summary>
		/// Clear debugged data.
		/// </summary>
		public virtual void Clear()
		{
			nodeInfo.Clear();
			values.Clear();
			// false tells listeners the node list itself changed; the time and info setters below
			// pass true because only the last entry was updated.
			if (changedHandler != null) { changedHandler(false); }
		}

		/// <summary>
		/// Adds a debugged node.
		/// </summary>
		/// <param name="nodeIndex">The node's index.</param>
		public virtual void AddNode(int nodeIndex)
		{
			nodeInfo.Add(new BaseNode.DebugInfo(nodeIndex));
			if (changedHandler != null) { changedHandler(false); }
		}

		/// <summary>
		/// Sets the max time of the last added node.
		/// </summary>
		/// <param name="time">The new max time.</param>
		public virtual void SetMaxTime(float time)
		{
			// Time, info and value updates all target the last added node and are silently dropped
			// until AddNode has been called at least once.
			if (nodeInfo.Count > 0)
			{
				nodeInfo[nodeInfo.Count - 1].maxTime = time;
				// The remaining time starts out equal to the max time, e.g. SetMaxTime(2.5f) gives
				// maxTime 2.5 and time 2.5.
				nodeInfo[nodeInfo.Count - 1].time = time;
				if (changedHandler != null) { changedHandler(true); }
			}
		}

		/// <summary>
		/// Sets the remaining time of the last added node.
		/// </summary>
		/// <param name="time">The new remaining time.</param>
		public virtual void SetTime(float time)
		{
			if (nodeInfo.Count > 0)
			{
				nodeInfo[nodeInfo.Count - 1].time = time;
				if (changedHandler != null) { changedHandler(true); }
			}
		}

		/// <summary>
		/// Adds info to the last added node.
		/// </summary>
		/// <param name="info">The info text.</param>
		public virtual void AddInfo(string info)
		{
			if (nodeInfo.Count > 0)
			{
				// The info list is created lazily, so nodes that never receive info keep a null
				// list.
				if (nodeInfo[nodeInfo.Count - 1].info == null) { nodeInfo[nodeInfo.Count - 1].info = new List<string>(); }
				nodeInfo[nodeInfo.Count - 1].info.Add(info);
				if (changedHandler != null) { changedHandler(true); }
			}
		}

		/// <summary>
		/// Adds a value that is affected by a specific node.
		/// </summary>
		/// <param name="origin">The origin of the value, e.g. a variable or actor.</param>
		/// <param name="value">The value itself, e.g. a float, asset name, etc..</param>
		public virtual void AddValue(object origin, object value)
		{
			// Values are only recorded while at least one node exists, although they are keyed by
			// origin and not tied to a particular node.
			if (nodeInfo.Count > 0)
			{
				List<object> current;
				if (!values.TryGetValue(origin, out current))
				{
					current = new List<object>();
					values.Add(origin, current);
				}
				// Each value is stored once per origin; adding the same value again still raises
				// Changed.
				if (!current.Contains(value)) { current.Add(value); }
				if (changedHandler != null) { changedHandler(true); }
			}
		}
	}
}
