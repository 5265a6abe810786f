/*
 * Transitions an audio mixer to one snapshot or to a weighted mix of snapshots found by name.
 * Execute evaluates the transition time first, collects the snapshots the mixer knows along with
 * their weights, and picks a single or a weighted transition by how many were found. It then
 * either waits the transition time before continuing at next or continues at once.
 */
using System.Collections.Generic;
using UnityEngine.Audio;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Transition To Snapshots", "Transitions an audio mixer to a weighted mixture of snapshots.\n" +
                                           "The weight weill be ignored if only one snapshot is found/used.")]
    [NodeInfo("Audio/Audio Mixer")]
    public class TransitionToSnapshotNode : BaseSchematicNode
    {
        [EditorHelp("Audio Mixer", "Select the audio mixer that will be used.")] public SchematicAudioMixerSelection audioMixer = new SchematicAudioMixerSelection();
        /// <summary>
        /// Only takes effect when the evaluated time is above 0.
        /// </summary>
        [EditorHelp("Wait", "Wait for the transition to finish.")] public bool wait = false;
        [EditorHelp("Time to Reach (s)", "The relative time in seconds after which the snapshots should be reached from any current state.")]
        [EditorSeparator]public FloatValue<SchematicObjectSelection> time = new FloatValue<SchematicObjectSelection>(1f);
        [EditorArray("Add Snapshot", "Adds a snapshot to the transition.\nThe weight weill be ignored if only one snapshot is found/used.", "", "Remove", "Removes this snapshot.", "", noRemoveCount = 1, foldout = true, foldoutText = new string[] {"Snapshot", "Define the snapshot's name and weight.\nThe weight weill be ignored if only one snapshot is found/used.", "" })]
        public AudioMixerSnapshotTransition[] snapshot = new AudioMixerSnapshotTransition[] { new AudioMixerSnapshotTransition() {} };
        
        public override void Execute(Schematic schematic)
        {
            // Evaluated before the mixer lookup, so the wait below uses this value even when no
            // mixer or snapshot is found.
            float usedTime = time.GetValue(schematic);
            AudioMixer mixer = audioMixer.GetAudioMixer(schematic);
            if (mixer != null)
            {
                // The two lists grow together and stay index-aligned, so weights[i] always belongs
                // to snapshots[i].
                var snapshots = new List<AudioMixerSnapshot>();
                var weights = new List<float>();
                for (int i = 0; i < snapshot.Length; i++)
                {
                    AudioMixerSnapshot snap = mixer.FindSnapshot(snapshot[i].name.GetValue(schematic));
                    // Names the mixer cannot find are dropped along with their weights. For
                    // example, with three entries and the second one missing, the lists hold the
                    // first and third snapshots and weights.
                    if (snap != null)
                    {
                        snapshots.Add(snap);
                        weights.Add(snapshot[i].weight.GetValue(schematic));
                    }
                }

                // With exactly one snapshot, its weight is not used and a plain TransitionTo runs.
                if (snapshots.Count == 1)
                {
                    snapshots[0].TransitionTo(usedTime);
                }
                else if (snapshots.Count > 0)
                {
                    mixer.TransitionToSnapshots(snapshots.ToArray(), weights.ToArray(), usedTime);
                }
            }
            // Waits even if the mixer or the snapshots were not found, since only wait and the
            // time are checked; a time of 0 or less continues at once.
            if (wait && usedTime > 0)
            {
                schematic.StartTime(usedTime, next);
            }
            else
            {
                schematic.NodeFinished(next);
            }
        }

        public override string GetNodeDetails()
        {
            return audioMixer.ToString();
        }
        public override UnityEngine.Color EditorColor => Maki.EditorSettings.animationNodeColor;
    }
}
