using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// The project's input keys, updated each frame and each fixed update.
	/// </summary>
	public class InputKeysSettings : BaseData
	{
		/// <summary>
		/// The project's input key assets, taken from the loaded project on first use.
		/// </summary>
		protected List<InputKeyAsset> inputKeys;

		public InputKeysSettings()
		{
		}

		protected List<InputKeyAsset> InputKeys
		{
			get
			{
				if(inputKeys == null)
				{
					inputKeys = Maki.Data != null ? Maki.Data.GetAssets<InputKeyAsset>() : new List<InputKeyAsset>();
				}
				return inputKeys;
			}
		}

		/// <summary>
		/// The number of input keys.
		/// </summary>
		public int Count
		{
			get { return InputKeys.Count; }
		}

		/// <summary>
		/// The input key at the index, or null if the index is out of range.
		/// </summary>
		public InputKey Get(int index)
		{
			if(index >= 0 && index < InputKeys.Count && InputKeys[index] != null)
			{
				return InputKeys[index].Settings;
			}
			return null;
		}

		/// <summary>
		/// Drops the input of all input keys and unblocks them.
		/// </summary>
		public void Clear()
		{
			for(int i = 0; i < Count; i++)
			{
				InputKey key = Get(i);
				if(key != null)
				{
					key.Clear();
				}
			}
		}

		/// <summary>
		/// Prepares the input keys for the running game, starting without any held input.
		/// </summary>
		public void Init()
		{
			for(int i = 0; i < Count; i++)
			{
				InputKey key = Get(i);
				if(key != null)
				{
					key.Reset();
				}
			}
		}

		/// <summary>
		/// Releases the input of all input keys; with resetUnityInput Unity's input axes are reset
		/// as well ('Input.ResetInputAxes').
		/// </summary>
		public void ResetInputAxes(bool resetUnityInput)
		{
			for(int i = 0; i < Count; i++)
			{
				InputKey key = Get(i);
				if(key != null)
				{
					key.Reset();
				}
			}
			if(resetUnityInput)
			{
				Input.ResetInputAxes();
			}
		}

		/// <summary>
		/// Updates the input keys each frame.
		/// </summary>
		public void Tick()
		{
			for(int i = 0; i < Count; i++)
			{
				InputKey key = Get(i);
				if(key != null)
				{
					key.Tick();
				}
			}
		}

		/// <summary>
		/// Called before the fixed update machines.
		/// </summary>
		public void FixedTick()
		{
			for(int i = 0; i < Count; i++)
			{
				InputKey key = Get(i);
				if(key != null)
				{
					key.FixedTick();
				}
			}
		}

		/// <summary>
		/// Called after the fixed update.
		/// </summary>
		public void LateFixedTick()
		{
			for(int i = 0; i < Count; i++)
			{
				InputKey key = Get(i);
				if(key != null)
				{
					key.LateFixedTick();
				}
			}
		}
	}
}
