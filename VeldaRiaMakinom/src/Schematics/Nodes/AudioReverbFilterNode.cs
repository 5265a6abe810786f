/*
 * Changes any of fourteen reverb settings on the AudioReverbFilter of each selected game object
 * that has an AudioSource or AudioListener. Every setting is a bool flag paired with a FloatValue,
 * and only checked settings are written, so one node can adjust a single value and leave the rest
 * untouched. Execute filters the selected objects, obtains the filter through ComponentHelper.Get
 * and applies the checked settings in declaration order. It then hands the object list to the
 * pooling lists and continues at next.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    [EditorHelp("Audio Reverb Filter", "Changes settings of an audio reverb filter component on a game object.\n" +
                                       "If the component isn't added, a new component will be added (requires an audio source or audio listener attached to the game object).")]
    [NodeInfo("Audio/Audio Filter")]
    public class AudioReverbFilterNode : BaseSchematicNode
    {
        [EditorTitleLabel("Audio Object")] public SchematicObjectSelection usedObject = new SchematicObjectSelection();
        /// <summary>
        /// Gate for decayHFRatio; with it off the filter keeps its own ratio and the 0.5 default is
        /// unused.
        /// </summary>
        [EditorHelp("Set Decay HF Ratio", "Change the decay HF ratio of the audio reverb filter.")]
        [EditorSeparator]
        public bool setDecayHFRatio = false;
        [EditorHelp("Decay HF Ratio", "The high-frequency to low-frequency decay time ratio (0.1 to 2).\nDefault value: 0.5")]
        [EditorCondition("setDecayHFRatio", true)] [EditorEndCondition] public FloatValue<SchematicObjectSelection> decayHFRatio = new FloatValue<SchematicObjectSelection>(0.5f);
        
        /// <summary>
        /// Gate for decayTime; the default 1 second is written only when this is checked.
        /// </summary>
        [EditorHelp("Set Decay Time", "Change the decay time of the audio reverb filter.")]
        [EditorSeparator]
        public bool setDecayTime = false;
        [EditorHelp("Decay Time", "The reverberation decay time at low-frequencies in seconds (1 to 20).\nDefault value: 1")]
        [EditorCondition("setDecayTime", true)] [EditorEndCondition] public FloatValue<SchematicObjectSelection> decayTime = new FloatValue<SchematicObjectSelection>(1f);
        
        /// <summary>
        /// Gate for density, given in percent, so 100 is the top of its range.
        /// </summary>
        [EditorHelp("Set Density", "Change the density of the audio reverb filter.")]
        [EditorSeparator]
        public bool setDensity = false;
        [EditorHelp("Density", "The reverberation density (modal density) in percent (0 to 100).\nDefault value: 100")]
        [EditorCondition("setDensity", true)] [EditorEndCondition] public FloatValue<SchematicObjectSelection> density = new FloatValue<SchematicObjectSelection>(100f);
        
        /// <summary>
        /// Gate for diffusion, also in percent with a default of 100.
        /// </summary>
        [EditorHelp("Set Diffusion", "Change the diffusion of the audio reverb filter.")]
        [EditorSeparator]
        public bool setDiffusion = false;
        [EditorHelp("Diffusion", "The reverberation diffusion (echo density) in percent (0 to 100).\nDefault value: 100")]
        [EditorCondition("setDiffusion", true)] [EditorEndCondition] public FloatValue<SchematicObjectSelection> diffusion = new FloatValue<SchematicObjectSelection>(100f);
        
        /// <summary>
        /// Gate for dryLevel. Levels in this node are in millibels, where 100 mB is 1 dB, so the
        /// -10000 lower bound is -100 dB.
        /// </summary>
        [EditorHelp("Set Dry Level", "Change the dry level of the audio reverb filter.")]
        [EditorSeparator]
        public bool setDryLevel = false;
        [EditorHelp("Dry Level (mB)", "The mix level of dry signal in output in mB (-10000 to 0).\nDefault value: 0")]
        [EditorCondition("setDryLevel", true)] [EditorEndCondition] public FloatValue<SchematicObjectSelection> dryLevel = new FloatValue<SchematicObjectSelection>(0f);
        
        /// <summary>
        /// Gate for hfReference; the default of 5000 is in hertz, not millibels.
        /// </summary>
        [EditorHelp("Set HF Reference", "Change the HF reference of the audio reverb filter.")]
        [EditorSeparator]
        public bool setHfReference = false;
        [EditorHelp("HF Reference (hz)", "The reference high frequency in hertz (20 to 20000).\nDefault value: 5000")]
        [EditorCondition("setHfReference", true)] [EditorEndCondition] public FloatValue<SchematicObjectSelection> hfReference = new FloatValue<SchematicObjectSelection>(5000f);
        
        /// <summary>
        /// Gate for lfReference; the default of 250 is in hertz.
        /// </summary>
        [EditorHelp("Set LF Reference", "Change the LF reference of the audio reverb filter.")]
        [EditorSeparator]
        public bool setLfReference = false;
        [EditorHelp("LF Reference (hz)", "The reference low-frequency in hertz (20 to 1000).\nDefault value: 250")]
        [EditorCondition("setLfReference", true)] [EditorEndCondition] public FloatValue<SchematicObjectSelection> lfReference = new FloatValue<SchematicObjectSelection>(250f);
        
        /// <summary>
        /// Gate for reflectionsDelay, written as is to the filter property of the same name.
        /// </summary>
        [EditorHelp("Set Reflections Delay", "Change the reflections delay of the audio reverb filter.")]
        [EditorSeparator]
        public bool setReflectionsDelay = false;
        [EditorHelp("Reflections Delay (mB)", "The late reverberation level relative to room effect in mB (-10000 to 2000).\nDefault value: 0")]
        [EditorCondition("setReflectionsDelay", true)] [EditorEndCondition] public FloatValue<SchematicObjectSelection> reflectionsDelay = new FloatValue<SchematicObjectSelection>(0f);
        
        /// <summary>
        /// Gate for reflectionsLevel. Its default of -10000 mB is -100 dB, the lowest value in its
        /// stated range.
        /// </summary>
        [EditorHelp("Set Reflections Level", "Change the reflections level of the audio reverb filter.")]
        [EditorSeparator]
        public bool setReflectionsLevel = false;
        [EditorHelp("Reflections Level (mB)", "The early reflections level relative to room effect in mB (-10000 to 1000).\nDefault value: -10000")]
        [EditorCondition("setReflectionsLevel", true)] [EditorEndCondition] public FloatValue<SchematicObjectSelection> reflectionsLevel = new FloatValue<SchematicObjectSelection>(-10000f);
        
        /// <summary>
        /// Gate for reverbDelay; the default 0.04 is in seconds.
        /// </summary>
        [EditorHelp("Set Reverb Delay", "Change the reverb delay of the audio reverb filter.")]
        [EditorSeparator]
        public bool setReverbDelay = false;
        [EditorHelp("Reverb Delay (s)", "The late reverberation delay time relative to first reflection in seconds (0 to 1).\nDefault value: 0.04")]
        [EditorCondition("setReverbDelay", true)] [EditorEndCondition] public FloatValue<SchematicObjectSelection> reverbDelay = new FloatValue<SchematicObjectSelection>(0.04f);
        
        /// <summary>
        /// Gate for reverbLevel, in millibels; 2000 mB at the top of its range is +20 dB.
        /// </summary>
        [EditorHelp("Set Reverb Level", "Change the reverb level of the audio reverb filter.")]
        [EditorSeparator]
        public bool setReverbLevel = false;
        [EditorHelp("Reverb Level (mB)", "The late reverberation level relative to room effect in mB (-10000 to 2000).\nDefault value: 0")]
        [EditorCondition("setReverbLevel", true)] [EditorEndCondition] public FloatValue<SchematicObjectSelection> reverbLevel = new FloatValue<SchematicObjectSelection>(0f);
        
        /// <summary>
        /// Gate for room; the default 0 mB is 0 dB.
        /// </summary>
        [EditorHelp("Set Room", "Change the room effect level of the audio reverb filter.")]
        [EditorSeparator]
        public bool setRoom = false;
        [EditorHelp("Room (mB)", "The room effect level at low frequencies in mB (-10000 to 0).\nDefault value: 0")]
        [EditorCondition("setRoom", true)] [EditorEndCondition] public FloatValue<SchematicObjectSelection> room = new FloatValue<SchematicObjectSelection>(0f);
        
        /// <summary>
        /// Gate for roomHF, in millibels with a default of 0.
        /// </summary>
        [EditorHelp("Set Room HF", "Change the room HF effect level of the audio reverb filter.")]
        [EditorSeparator]
        public bool setRoomHF = false;
        [EditorHelp("Room HF (mB)", "The room effect high-frequency level in mB (-10000 to 0).\nDefault value: 0")]
        [EditorCondition("setRoomHF", true)] [EditorEndCondition] public FloatValue<SchematicObjectSelection> roomHF = new FloatValue<SchematicObjectSelection>(0f);
        
        /// <summary>
        /// Gate for roomLF; like room and roomHF, its range ends at 0 mB.
        /// </summary>
        [EditorHelp("Set Room LF", "Change the room LF effect level of the audio reverb filter.")]
        [EditorSeparator]
        public bool setRoomLF = false;
        [EditorHelp("Room LF (mB)", "The room effect low-frequency level in mB (-10000 to 0).\nDefault value: 0")]
        [EditorCondition("setRoomLF", true)] [EditorEndCondition] public FloatValue<SchematicObjectSelection> roomLF = new FloatValue<SchematicObjectSelection>(0f);
        
        public override void Execute(Schematic schematic)
        {
            List<GameObject> objects = usedObject.GetObjects(schematic);
            for (int i = 0; i < objects.Count; i++)
            {
                // Null entries are ruled out before GetComponent runs on them; objects with
                // neither audio component never reach ComponentHelper.Get.
                if (objects[i] != null &&
                    (objects[i].GetComponent<AudioSource>() != null || objects[i].GetComponent<AudioListener>() != null))
                {
                    var filter = ComponentHelper.Get<AudioReverbFilter>(objects[i]);
                    // A null filter skips the object; the node has no failure output.
                    if (filter != null)
                    {
                        // The fourteen checks are independent. For example, with only setRoom and
                        // setRoomHF checked at their defaults, each qualifying filter gets room 0
                        // and roomHF 0, and every other setting keeps its previous value.
                        if (setDecayHFRatio)
                        {
                            // Each checked FloatValue is evaluated once per qualifying object, so
                            // it can be called many times in one run.
                            filter.decayHFRatio = decayHFRatio.GetValue(schematic);
                        }
                        if (setDecayTime)
                        {
                            filter.decayTime = decayTime.GetValue(schematic);
                        }
                        if (setDensity)
                        {
                            filter.density = density.GetValue(schematic);
                        }
                        if (setDiffusion)
                        {
                            filter.diffusion = diffusion.GetValue(schematic);
                        }
                        if (setDryLevel)
                        {
                            // A value outside the help text's range is written unchanged; this
                            // node applies no clamp.
                            filter.dryLevel = dryLevel.GetValue(schematic);
                        }
                        if (setHfReference)
                        {
                            filter.hfReference = hfReference.GetValue(schematic);
                        }
                        if (setLfReference)
                        {
                            filter.lfReference = lfReference.GetValue(schematic);
                        }
                        if (setReflectionsDelay)
                        {
                            filter.reflectionsDelay = reflectionsDelay.GetValue(schematic);
                        }
                        if (setReflectionsLevel)
                        {
                            filter.reflectionsLevel = reflectionsLevel.GetValue(schematic);
                        }
                        if (setReverbDelay)
                        {
                            filter.reverbDelay = reverbDelay.GetValue(schematic);
                        }
                        if (setReverbLevel)
                        {
                            filter.reverbLevel = reverbLevel.GetValue(schematic);
                        }
                        if (setRoom)
                        {
                            filter.room = room.GetValue(schematic);
                        }
                        if (setRoomHF)
                        {
                            filter.roomHF = roomHF.GetValue(schematic);
                        }
                        if (setRoomLF)
                        {
                            filter.roomLF = roomLF.GetValue(schematic);
                        }
                    }
                }
            }
            // The list is handed over once the loop no longer reads it; code that needs objects
            // must go above this line.
            Maki.Pooling.GameObjectLists.Add(objects);
            // Continues on next even when no object qualified or every flag is off.
            schematic.NodeFinished(next);
        }

        public override string GetNodeDetails()
        {
            return usedObject.ToString();
        }
        public override Color EditorColor => Maki.EditorSettings.animationNodeColor;
    }
}
