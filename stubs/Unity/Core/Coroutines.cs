// Part of the stand-in for the Unity engine: a plain replacement that lets the project build and run outside Unity.
using System;
using System.Collections;

namespace UnityEngine
{
	/// <summary>Base of the things a coroutine can yield.</summary>
	public partial class YieldInstruction
	{
	}

	/// <summary>A running coroutine; yield it to wait until it ends.</summary>
	public sealed partial class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;

		internal IEnumerator routine;

		internal bool done;

		internal EngineLoop.WaitKind waitKind;

		internal int readyFrame;

		internal float resumeTime;

		internal Coroutine waitingOn;

		internal AsyncOperation waitingOperation;

		internal Coroutine()
		{
		}
	}

	/// <summary>Waits the given seconds of game time (scaled by Time.timeScale).</summary>
	public sealed partial class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			this.m_Seconds = seconds;
		}
	}

	/// <summary>Waits until the end of the frame, after LateUpdate.</summary>
	public sealed partial class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>Waits until after the next FixedUpdate.</summary>
	public sealed partial class WaitForFixedUpdate : YieldInstruction
	{
	}

	/// <summary>The progress of a scene load or unload; it completes at the start of a following frame.</summary>
	public partial class AsyncOperation : YieldInstruction
	{
		private bool m_AllowSceneActivation = true;

		public bool isDone { get; internal set; }

		public float progress { get; internal set; }

		public int priority { get; set; }

		/// <summary>While false, a scene load stops at progress 0.9 and does not finish.</summary>
		public bool allowSceneActivation
		{
			get { return this.m_AllowSceneActivation; }
			set { this.m_AllowSceneActivation = value; }
		}

		public event Action<AsyncOperation> completed
		{
			add
			{
				if(this.isDone)
				{
					value(this);
				}
				else
				{
					this.m_Completed += value;
				}
			}
			remove { this.m_Completed -= value; }
		}

		private Action<AsyncOperation> m_Completed;

		internal void Complete()
		{
			this.progress = 1f;
			this.isDone = true;
			Action<AsyncOperation> handler = this.m_Completed;
			this.m_Completed = null;
			if(handler != null)
			{
				handler(this);
			}
		}
	}
}
