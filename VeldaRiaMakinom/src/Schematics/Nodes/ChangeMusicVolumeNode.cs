/*
 * Changes the music volume of one channel or the master music volume by setting, fading, muting or
 * unmuting it. Fade is the only type that reads the fade time and interpolation. It is also the
 * only type that can delay the next node, by handing next to schematic.StartTime; all other types
 * finish at once.
 */
using System;
using UnityEngine;
using VeldaRia.Makinom;

namespace VeldaRia.Makinom.Schematics.Nodes
{
	/// <summary>
	/// Change volume node.
	/// </summary>
	[EditorHelp("Change Music Volume", "Changes the music volume - either sets or fades the volume.\nThis changes the overall music volume, not the volume of the playing clip.", "")]
	[NodeInfo("Audio/Audio", "Audio/Music")]
	public class ChangeMusicVolumeNode : BaseSchematicNode
	{
		[EditorHelp("Change Type", "Select how the volume will be changed:\n- Set: Sets directly to the new volume.\n- Fade: Fades from the current volume to the new volume.\n- Mute: Mutes the volume without changing it.\n- Unmute: Unmutes the volume.", "")]
		public VolumeChangeType type = VolumeChangeType.Set;
		[EditorHelp("New Volume", "The new volume that will be used.", "")]
		[EditorLabel("Use a value between 0 and 1.")]
		[EditorCondition("type", VolumeChangeType.Set)]
		[EditorCondition("type", VolumeChangeType.Fade)]
		[EditorEndCondition()]
		public FloatValue<SchematicObjectSelection> volume = new FloatValue<SchematicObjectSelection>();
		[EditorHelp("Use Channel", "Change the volume of a music channel.\nIf disabled, the master music volume (affecting all music channels) will be used.", "")]
		[EditorSeparator()]
		public bool useChannel = false;
		/// <summary>
		/// The editor keeps this at 0 or above, and it is only read when useChannel is on.
		/// </summary>
		[EditorHelp("Music Channel", "Define the music channel that will be changed.", "")]
		[EditorLimit(0, false)]
		[EditorCondition("useChannel", true)]
		[EditorEndCondition()]
		public int channel = 0;
		/// <summary>
		/// This condition covers interpolation, time and wait, so those fields are shown only for
		/// Fade, which is also the only type that reads them.
		/// </summary>
		[EditorSeparator()]
		[EditorTitleLabel("Fade Settings")]
		[EditorCondition("type", VolumeChangeType.Fade)]
		[EditorAutoInit()]
		public Interpolation interpolation;
		[EditorHelp("Fade Time (s)", "The time in seconds used to fade the volume.", "")]
		[EditorSeparator()]
		[EditorAutoInit()]
		public FloatValue<SchematicObjectSelection> time;
		[EditorHelp("Wait", "Wait until fading the volume is done before executing the next step.", "")]
		[EditorEndCondition()]
		public bool wait = false;

		/// <summary>
		/// Initializes a new instance of the <see cref="ChangeMusicVolumeNode"/> class.
		/// </summary>
		public ChangeMusicVolumeNode()
		{
		}
		
		public override void Execute(Schematic schematic)
		{
			if(VolumeChangeType.Fade == type)
			{
				// The fade time is evaluated once and used for both the fade and the wait, so with
				// wait on, a 2 s fade delays next by the same 2 s.
				float useTime = time.GetValue(schematic);

				if(useChannel)
				{
					Maki.Audio.GetMusicChannel(channel).FadeVolume(volume.GetValue(schematic), interpolation, useTime);
				}
				else
				{
					Maki.Audio.FadeMusicVolume(volume.GetValue(schematic), interpolation, useTime);
				}
				
				if(wait)
				{
					schematic.StartTime(useTime, next);
				}
				else
				{
					schematic.NodeFinished(next);
				}
			}
			else
			{
				// Set, Mute and Unmute apply their change at once and then finish; a type that
				// matches none of these branches changes nothing but still passes on to next.
				if(type == VolumeChangeType.Set)
				{
					if(useChannel)
					{
						Maki.Audio.GetMusicChannel(channel).Volume = volume.GetValue(schematic);
					}
					else
					{
						Maki.Audio.MusicVolume = volume.GetValue(schematic);
					}
				}
				else if(VolumeChangeType.Mute == type)
				{
					if(useChannel)
					{
						// Only the mute flag is changed here; no volume value is written.
						Maki.Audio.GetMusicChannel(channel).Mute = true;
					}
					else
					{
						Maki.Audio.MuteMusicVolume = true;
					}
				}
				else if(VolumeChangeType.Unmute == type)
				{
					if(useChannel)
					{
						Maki.Audio.GetMusicChannel(channel).Mute = false;
					}
					else
					{
						Maki.Audio.MuteMusicVolume = false;
					}
				}

				schematic.NodeFinished(next);
			}
		}

		/// <summary>
		/// The summary names either the channel or 'Master'. Fade adds the target volume, the time
		/// and the wait flag, Set adds the volume, and Mute or Unmute show only the type name.
		/// </summary>
		public override string GetNodeDetails()
		{
			if(VolumeChangeType.Fade == type)
			{
				return (useChannel ? "Channel "  + channel + ": Fade to " : "Master: Fade to ") + volume + ", " + time + "s" + (wait ? " (wait)" : "");
			}
			else if(type == VolumeChangeType.Set)
			{
				return (useChannel ? "Channel "  + channel + ": Set to " : "Master: Set to ") + volume;
			}
			else
			{
				return (useChannel ? "Channel "  + channel + ": " : "Master: ") + type;
			}
		}
		
		public override Color EditorColor { get { return Maki.EditorSettings.animationNodeColor; } }
	}
}
