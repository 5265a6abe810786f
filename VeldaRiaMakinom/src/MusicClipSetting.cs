/*
 * Holds one music clip's data as editor fields: its name, its audio clip and its loop range.
 * MusicSource.Play and MusicSource.Tick read this data when the clip plays.
 */
using UnityEngine;

namespace VeldaRia.Makinom
{
	/// <summary>
	/// A music clip: the audio clip and how it loops.
	/// </summary>
	public class MusicClipSetting : BaseIndexData
	{
		[EditorHelp("Name", "The name of this music clip.", "")]
		[EditorFoldout("Music Clip Settings", "Set the name, audio clip and loop of this music clip.", "")]
		[EditorWidth(true)]
		public string name = "";

		[EditorHelp("Audio Clip", "Select the audio clip that will be played.", "")]
		public AssetSource<AudioClip> clip = new AssetSource<AudioClip>();

		[EditorHelp("Loop", "The music clip loops.", "")]
		[EditorSeparator]
		public bool loop = true;

		[EditorHelp("Loop Start (s)", "The time in seconds the loop starts at, after the first play through.", "")]
		[EditorLimit(0.0f, false)]
		[EditorCondition("loop", true)]
		public float loopStart = 0;

		/// <summary>
		/// MusicSource.Tick uses the clip's length when this is 0, and loops only when the end lies
		/// above loopStart. For example, start 10 and end 0 on a 60 s clip jumps back to 10 s on
		/// reaching 60 s.
		/// </summary>
		[EditorHelp("Loop End (s)", "The time in seconds the loop ends at and jumps back to the loop start.\nSet to 0 to use the end of the audio clip.", "")]
		[EditorLimit(0.0f, false)]
		[EditorEndCondition]
		[EditorEndFoldout]
		public float loopEnd = 0;

		public MusicClipSetting()
		{
		}

		public override string EditorName
		{
			get { return name; }
			set { name = value; }
		}
	}
}
