/*
 * Reads an exposed float parameter from an audio mixer and writes it into the float variables
 * chosen by the variable settings. The read value is combined with each variable through
 * floatOperator. Execute resolves the mixer and the parameter name on every run. It takes the
 * 'next' branch only when the mixer exists and AudioMixer.GetFloat finds the parameter; in every
 * other case it takes 'nextFail'. The variable handler list is handed back to Maki.Pooling once
 * all handlers have been changed.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Audio;

namespace VeldaRia.Makinom.Schematics.Nodes
{
    /// <summary>
    /// Audio Mixer Store Float node
    /// </summary>
    [EditorHelp("Audio Mixer Store Float", "Stores the value of an exposed float parameter of an audio mixer into a float variable.\nIf the parameter exists, 'Success' will be executed, otherwise 'Failed'.")]
    [NodeInfo("Audio/Audio Mixer")]
    public class AudioMixerStoreFloatNode : BaseSchematicCheckNode
    {
        #region Variables
        // Variable settings
        [EditorTitleLabel("Variable Settings")]
        public VariableSet<SchematicObjectSelection> variable = new VariableSet<SchematicObjectSelection>();

        /// <summary>
        /// Initialized with a SetFloatOperator. ChangeFloat uses it to combine the read mixer value
        /// with each target variable's current value.
        /// </summary>
        [EditorSeparator]
        public FloatOperator floatOperator = new FloatOperator(new SetFloatOperator());

        // Audio mixer settings
        [EditorHelp("Audio Mixer", "Select the audio mixer that will be used.")]
        [EditorSeparator]
        [EditorTitleLabel("Audio Mixer Settings")]
        public SchematicAudioMixerSelection audioMixer = new SchematicAudioMixerSelection();

        /// <summary>
        /// Resolved on every Execute and passed to AudioMixer.GetFloat, which only finds parameters
        /// that are exposed on the mixer.
        /// </summary>
        [EditorHelp("Parameter Name", "Define the name of the parameter.")]
        [EditorSeparator]
        public StringValue<SchematicObjectSelection> name = new StringValue<SchematicObjectSelection>();

        #endregion


        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AudioMixerStoreFloatNode" />.
        /// </summary>
        public AudioMixerStoreFloatNode()
        { }

        #endregion


        #region Public Methods

        /// <summary>
        /// Sets the data object.
        /// </summary>
        public override void SetData(DataObject data)
        {
            // The base class applies the stored data first, so the operator upgrade below runs on
            // already populated fields.
            base.SetData(data);

            // Passes the same data object and the key "floatOperator" to the operator's own
            // OldDataUpgrade.
            floatOperator.OldDataUpgrade(data, "floatOperator");
        }

        #endregion


        #region Inherited Public Methods

        /// <summary>
        /// Executes the node.
        /// </summary>
        public override void Execute(Schematic schematic)
        {
            // Stays false unless both the mixer lookup and GetFloat succeed, and it alone decides
            // the branch at the end.
            bool succeed = false;

            // A null mixer skips every read and write, so the node goes down the failed branch.
            AudioMixer mixer = audioMixer.GetAudioMixer(schematic);
            if (mixer != null)
            {
                float value;
                // GetFloat returns false when no exposed parameter has this name; then value is
                // never written anywhere.
                if (mixer.GetFloat(name.GetValue(schematic), out value) == true)
                {
                    // Success is marked before the handlers are resolved, so zero handlers still
                    // counts as success with nothing written.
                    succeed = true;

                    // The key is resolved once and the same name is used for every handler, e.g.
                    // key "vol" is changed on both of two handlers.
                    string key = variable.key.GetValue(schematic);
                    List<VariableHandler> handler = variable.GetHandlers(schematic);
                    // Each handler gets the same value through the same operator; handlers are not
                    // combined with each other.
                    for (int i = 0; i < handler.Count; i++)
                        variable.ChangeFloat(schematic, handler[i], key, value, floatOperator);

                    // The list is handed to the pool only after the loop, and the node must not
                    // touch it afterwards.
                    Maki.Pooling.VariableHandlerLists.Add(handler);
                }
            }

            // 'next' after a successful read, 'nextFail' for a missing mixer or an unknown
            // parameter.
            if (succeed == true)
                schematic.NodeFinished(next);
            else
                schematic.NodeFinished(nextFail);
        }

        /// <summary>
        /// Gets custom node details.
        /// </summary>
        public override string GetNodeDetails()
        {
            // Produces text such as "<variable> = <name>(<mixer>)" from each setting's own
            // ToString.
            return variable.ToString() + " = " + name.ToString() + "(" + audioMixer.ToString() + ")";
        }

        /// <summary>
        /// Gets the editor color.
        /// </summary>
        public override Color EditorColor
        {
            // Shares the animation node colour used by the other audio nodes.
            get { return Maki.EditorSettings.animationNodeColor; }
        }

        #endregion
    }
}
