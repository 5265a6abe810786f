namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// The base of nodes that check something and continue with 'Success' (<see cref="BaseSchematicNode.next"/>)
	/// or 'Failed' (<see cref="nextFail"/>).
	/// </summary>
	public abstract class BaseSchematicCheckNode : BaseSchematicNode
	{
		/// <summary>
		/// The index of the node executed if the check fails, -1 if not connected.
		/// </summary>
		[EditorHide]
		public int nextFail = -1;

		/// <summary>
		/// Gets the name of a connection slot.
		/// </summary>
		/// <param name="index">The slot's index, 0 is 'Success', 1 is 'Failed'.</param>
		/// <returns>The slot name.</returns>
		public override string GetNextName(int index)
		{
			if(index == 0)
			{
				return "Success";
			}
			else if(index == 1)
			{
				return "Failed";
			}
			return "";
		}

		/// <summary>
		/// Get the number of possible connections to other nodes.
		/// </summary>
		/// <returns>The number of possible connections.</returns>
		public override int GetNextCount()
		{
			return 2;
		}

		/// <summary>
		/// Gets a connection to another node.
		/// </summary>
		/// <param name="index">Index of the next has to be less than NextCount.</param>
		/// <returns>Next node connection index, -1 for an unknown index.</returns>
		public override int GetNext(int index)
		{
			if(index == 0)
			{
				return next;
			}
			else if(index == 1)
			{
				return nextFail;
			}
			return -1;
		}

		/// <summary>
		/// Set a connection to another node, usually called by editor.
		/// </summary>
		/// <param name="index">Index of the next has to be less than NextCount.</param>
		/// <param name="next">The new next node connection.</param>
		public override void SetNext(int index, int next)
		{
			if(index == 0)
			{
				this.next = next;
			}
			else if(index == 1)
			{
				nextFail = next;
			}
		}
	}
}
