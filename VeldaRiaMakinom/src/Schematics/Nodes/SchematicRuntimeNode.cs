namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// The running part of a node that keeps working after its Execute call, e.g. one step per
	/// object with a time between, or waiting for input.
	/// It is continued by the schematic (<see cref="Schematic.StartContinue"/>), ticked while the
	/// schematic waits for it (<see cref="Schematic.WaitForNode"/>) and stopped when the schematic stops.
	/// </summary>
	/// <typeparam name="TNode">The node class holding the settings.</typeparam>
	public abstract class SchematicRuntimeNode<TNode> : ISchematicRuntimeNode where TNode : BaseSchematicNode
	{
		/// <summary>
		/// The node's settings.
		/// </summary>
		protected TNode settings;

		/// <summary>
		/// The schematic running the node.
		/// </summary>
		protected Schematic schematic;

		/// <summary>
		/// Creates the running part of a node and makes it the schematic's current runtime node,
		/// so that stopping the schematic stops it.
		/// </summary>
		/// <param name="settings">The node's settings.</param>
		/// <param name="schematic">The schematic running the node.</param>
		public SchematicRuntimeNode(TNode settings, Schematic schematic)
		{
			this.settings = settings;
			this.schematic = schematic;
			if(this.schematic != null)
			{
				this.schematic.SetCurrentRuntimeNode(this);
			}
		}

		/// <summary>
		/// The node's settings.
		/// </summary>
		public virtual BaseSchematicNode BaseSettings
		{
			get { return settings; }
		}

		/// <summary>
		/// Continues the node, e.g. after a time between two steps.
		/// </summary>
		public virtual void Continue()
		{

		}

		/// <summary>
		/// Ticks the node while the schematic waits for it.
		/// </summary>
		/// <param name="delta">The schematic's delta time.</param>
		/// <param name="nextNode">The next node, can be changed to continue with another node.</param>
		/// <returns>True if the node is done and the schematic continues with nextNode.</returns>
		public virtual bool Tick(float delta, ref int nextNode)
		{
			return false;
		}

		/// <summary>
		/// Called when the wait time ran out before the node was done.
		/// </summary>
		/// <param name="nextNode">The next node, the fail connection passed to the wait; can be changed.</param>
		public virtual void Failed(ref int nextNode)
		{

		}

		/// <summary>
		/// Stops the node when the schematic is stopped.
		/// </summary>
		public virtual void Stop()
		{

		}
	}
}
