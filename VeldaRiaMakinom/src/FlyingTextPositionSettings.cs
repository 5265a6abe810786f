using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// Makinom FlyingTextPositionSettings class.
	/// </summary>
	public class FlyingTextPositionSettings : BaseData
	{
		/// <summary>
		/// The position index info used when the single positions are used in order.
		/// </summary>
		protected FlyingTextPositionIndex positionIndex;

		/// <summary>
		/// Determines whether the text will be mounted to its game object, i.e. will follow the game object if it moves.
		/// The transform to follow can be a child
		/// </summary>
		[EditorHelp("Mount Text", "The text will be mounted to the game object they are displayed at (i.e. they'll follow the game object if it moves).", "")]
		public bool mountText=false;

		/// <summary>
		/// The child settings of the game object position the text will be created at.
		/// </summary>
		[EditorHelp("Use Child", "The position of a child object of the game object is used when displaying the text.", "")]
		public ChildObjectSettings childObject=new ChildObjectSettings();

		/// <summary>
		/// The local space (with offset) the text will be created at.
		/// </summary>
		public LocalSpace localSpace=new LocalSpace(false);

		/// <summary>
		/// Determines whether the positions will be used in the order they're added. If false, a position is selected randomly.
		/// </summary>
		[EditorHelp("Use In Order", "Use the added positions in the order they're added.\nIf disabled, a randomly selected position will be used.", "")]
		[EditorSeparator]
		public bool usePositionOrder=false;

		/// <summary>
		/// Determines whether the position will be reset after a certain time (if usePositionOrder is enabled).
		/// </summary>
		[EditorHelp("Reset Order", "Optionally reset the position order after a defined amount of time.", "")]
		[EditorCondition("usePositionOrder", true)]
		public bool resetOrder=false;

		/// <summary>
		/// The time after which to reset the position order.
		/// </summary>
		[EditorHelp("Reset After (s)", "The time in seconds after which the position will reset to using the 1st position.", "")]
		[EditorIndent][EditorCondition("resetOrder", true)][EditorEndCondition(2)]
		[EditorLimit(0,false)]
		public float resetOrderTime=0.5f;

		/// <summary>
		/// The positions.
		/// </summary>
		[EditorArray("Add Position", "Adds a new position.", "", "Remove", "Removes this position.", "", isMove=true, isCopy=true, noRemoveCount=1, foldout=true, foldoutText=new string[] { "Position", "Define the base and random offset of this position.", ""})]
		public FlyingTextPosition[] position=new FlyingTextPosition[] {new FlyingTextPosition()};

		/// <summary>
		/// Sets the data.
		/// </summary>
		/// <param name="data">Data.</param>
		public override void SetData(DataObject data)
		{
			// The base data is loaded first so the older "posChild" entry can then be upgraded
			// into the child object settings.
			base.SetData(data);
			childObject.Upgrade(data, "posChild");
		}

		/// <summary>
		/// Gets or sets the position index settings, used when the single positions are used in order.
		/// </summary>
		public virtual FlyingTextPositionIndex Index
		{
			get
			{
				// The index is only created lazily when in-order use is enabled; with random
				// selection this stays null and GetPosition never reads it.
				if (usePositionOrder && positionIndex==null)
				{
					positionIndex=new FlyingTextPositionIndex();
				}
				return positionIndex;
			}
			set
			{
				positionIndex=value;
			}
		}

		/// <summary>
		/// Gets a position offset.
		/// </summary>
		public virtual Vector3 GetPosition(FlyingTextPositionIndex usedIndex)
		{
			int count=position.Length;
			if (count>0)
			{
				if (usePositionOrder)
				{
					// Wraps back to the first position once every position was used, or when the
					// reset time has passed since the last use.
					if (usedIndex.index>=count || (resetOrder && usedIndex.lastTime<Time.realtimeSinceStartup))
					{
						usedIndex.index=0;
					}
					// Each use pushes the reset deadline forward, e.g. with 0.5 s a text shown
					// every 0.3 s keeps advancing the order and never resets.
					usedIndex.lastTime=Time.realtimeSinceStartup+resetOrderTime;
					// Post-increment returns the current position and moves the index on for the
					// next text.
					return position[usedIndex.index++].Position;
				}
				else
				{
					// Picks a random position; UnityWrapper.Range is called with count as the
					// upper bound, so it must exclude it to stay inside the array.
					return position[UnityWrapper.Range(0,count)].Position;
				}
			}
			// An empty position array gives no offset rather than failing.
			return Vector3.zero;
		}

		/// <summary>
		/// Creates objects representing a flying text, using a new FlyingText instance.
		/// </summary>
		/// <returns>The new flying text.</returns>
		/// <param name="gameObject">Game object.</param>
		public virtual FlyingText CreateObjects(GameObject gameObject, FlyingTextObjectCreationSettings objectCreation)
		{
			FlyingText instance=new FlyingText();

			// The object is created before the position is computed so it can be placed right
			// away; a null result means the text has no own game object.
			GameObject created=objectCreation.Create(instance);
			Transform transform=childObject.GetChild(gameObject.transform);
			Vector3 pos=GetPosition(Index);
			if (created!=null)
			{
				created.transform.position=localSpace.GetOffsetPosition(transform, pos);
				if (mountText)
				{
					// Parenting happens after setting the world position, so the text keeps its
					// placement and then follows the transform.
					created.transform.SetParent(transform);
				}
				instance.SetCreatedObject(created);
			}
			else
			{
				if (mountText)
				{
					// Without a created object, following is handled by the flying text itself
					// using the offset and local space.
					instance.SetFollowTransform(transform, pos, localSpace);
				}
				else
				{
					instance.WorldPosition=localSpace.GetOffsetPosition(transform, pos);
				}
			}
			return instance;
		}
	}
}
