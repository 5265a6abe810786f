using System;
using UnityEngine;
using UnityEngine.Audio;

namespace VeldaRia.Makinom.Schematics
{
	/// <summary>
	/// Contains a game object array of actors
	/// </summary>
	[System.Serializable]
	public class MachineActor
	{
		public GameObject[] actor;
	}

	/// <summary>
	/// Contains a prefab array resource
	/// </summary>
	[System.Serializable]
	public class MachinePrefabResource
	{
		public GameObject[] prefabs;
		public bool useOwn = false;
	}

	/// <summary>
	/// Contains an audio clip array resource
	/// </summary>
	[System.Serializable]
	public class MachineAudioClipResource
	{
		public AudioClip[] clips;
		public bool useOwn = false;
	}

	/// <summary>
	/// Contains an audio mixer array resource
	/// </summary>
	[System.Serializable]
	public class MachineAudioMixerResource
	{
		public AudioMixer[] mixers;
		public bool useOwn = false;
	}

	/// <summary>
	/// Contains an audio mixer group array resource
	/// </summary>
	[System.Serializable]
	public class MachineAudioMixerGroupResource
	{
		public AudioMixerGroup[] mixerGroups;
		public bool useOwn = false;
	}

	/// <summary>
	/// Contains a sprite array resource
	/// </summary>
	[System.Serializable]
	public class MachineSpriteResource
	{
		public Sprite[] sprites;
		public bool useOwn = false;
	}

	/// <summary>
	/// Contains a texture array resource
	/// </summary>
	[System.Serializable]
	public class MachineTextureResource
	{
		public Texture[] textures;
		public bool useOwn = false;
	}

	/// <summary>
	/// Contains a material array resource
	/// </summary>
	[System.Serializable]
	public class MachineMaterialResource
	{
		public Material[] materials;
		public bool useOwn = false;
	}

	/// <summary>
	/// Contains a material physic material array resource
	/// </summary>
	[System.Serializable]
	public class MachinePhysicMaterialResource
	{
		public PhysicMaterial[] materials;
		public bool useOwn = false;
	}

	/// <summary>
	/// Contains a 2D physic material array resource
	/// </summary>
	[System.Serializable]
	public class MachinePhysicsMaterial2DResource
	{
		public PhysicsMaterial2D[] materials;
		public bool useOwn = false;
	}

	/// <summary>
	/// Contains different resources used in Makinom.
	/// </summary>
	[System.Serializable]
	public class MachineResourcesSetting
	{
		/// <summary>
		/// Each array holds one entry per matching resource slot of the schematic. They start empty
		/// and CheckSchematic sets their length.
		/// </summary>
		public MachinePrefabResource[] prefab = new MachinePrefabResource[0];
		public MachineAudioClipResource[] audioClip = new MachineAudioClipResource[0];
		public MachineAudioMixerResource[] audioMixer = new MachineAudioMixerResource[0];
		public MachineAudioMixerGroupResource[] audioMixerGroup = new MachineAudioMixerGroupResource[0];
		public MachineSpriteResource[] sprite = new MachineSpriteResource[0];
		public MachineTextureResource[] texture = new MachineTextureResource[0];
		public MachineMaterialResource[] material = new MachineMaterialResource[0];
		public MachinePhysicMaterialResource[] physicMaterial = new MachinePhysicMaterialResource[0];
		public MachinePhysicsMaterial2DResource[] physicsMaterial2D = new MachinePhysicsMaterial2DResource[0];

		#region Check Schematic

		/// <summary>
		/// Checks the resources to make sure they match the required resources from a schematic.
		/// </summary>
		/// <param name="settings">The schematic with the required resources</param>
		public void CheckSchematic(SchematicSettings settings)
		{
			// Prefab
			if (prefab.Length != settings.prefab.Length)
			{
				// This step runs only when the counts differ, so an array of the right length is
				// left untouched, including any null entries. The old array is kept so its entries
				// can be carried over by index.
				MachinePrefabResource[] pre = prefab;
				prefab = new MachinePrefabResource[settings.prefab.Length];

				// Growing keeps every old entry and appends new ones, so 2 to 4 keeps entries 0
				// and 1 and adds 2 and 3. Shrinking drops the tail, so 3 to 2 keeps 0 and 1 and
				// drops 2.
				for (int i = 0; i < prefab.Length; i++)
				{
					// Copy setting
					if (i < pre.Length)
					{
						// Entries move across by reference, so their settings survive the resize.
						prefab[i] = pre[i];
					}
					else
					{
						// Slots added by a resize always get a new instance and are never left
						// null.
						prefab[i] = new MachinePrefabResource();
					}
				}
			}

			// Audio Clip
			if (audioClip.Length != settings.audioClip.Length)
			{
				// Same resize rule as the prefabs: keep entries by index, drop the tail and fill
				// added slots with new entries.
				MachineAudioClipResource[] pre = audioClip;
				audioClip = new MachineAudioClipResource[settings.audioClip.Length];

				for (int i = 0; i < audioClip.Length; i++)
				{
					// Copy setting
					if (i < pre.Length)
					{
						audioClip[i] = pre[i];
					}
					else
					{
						audioClip[i] = new MachineAudioClipResource();
					}
				}
			}

			// Audio Mixer
			if (audioMixer.Length != settings.audioMixer.Length)
			{
				// Same resize rule as the prefabs.
				MachineAudioMixerResource[] pre = audioMixer;
				audioMixer = new MachineAudioMixerResource[settings.audioMixer.Length];

				for (int i = 0; i < audioMixer.Length; i++)
				{
					// Copy setting
					if (i < pre.Length)
					{
						audioMixer[i] = pre[i];
					}
					else
					{
						audioMixer[i] = new MachineAudioMixerResource();
					}
				}
			}

			// Audio Mixer Group
			if (audioMixerGroup.Length != settings.audioMixerGroup.Length)
			{
				// Same resize rule as the prefabs.
				MachineAudioMixerGroupResource[] pre = audioMixerGroup;
				audioMixerGroup = new MachineAudioMixerGroupResource[settings.audioMixerGroup.Length];

				for (int i = 0; i < audioMixerGroup.Length; i++)
				{
					// Copy setting
					if (i < pre.Length)
					{
						audioMixerGroup[i] = pre[i];
					}
					else
					{
						audioMixerGroup[i] = new MachineAudioMixerGroupResource();
					}
				}
			}

			// Sprite
			if (sprite.Length != settings.sprite.Length)
			{
				// Same resize rule as the prefabs.
				MachineSpriteResource[] pre = sprite;
				sprite = new MachineSpriteResource[settings.sprite.Length];

				for (int i = 0; i < sprite.Length; i++)
				{
					// Copy setting
					if (i < pre.Length)
					{
						sprite[i] = pre[i];
					}
					else
					{
						sprite[i] = new MachineSpriteResource();
					}
				}
			}

			// Texture
			if (texture.Length != settings.texture.Length)
			{
				// Same resize rule as the prefabs.
				MachineTextureResource[] pre = texture;
				texture = new MachineTextureResource[settings.texture.Length];

				for (int i = 0; i < texture.Length; i++)
				{
					// Copy setting
					if (i < pre.Length)
					{
						texture[i] = pre[i];
					}
					else
					{
						texture[i] = new MachineTextureResource();
					}
				}
			}

			// Material
			if (material.Length != settings.material.Length)
			{
				// Same resize rule as the prefabs.
				MachineMaterialResource[] pre = material;
				material = new MachineMaterialResource[settings.material.Length];

				for (int i = 0; i < material.Length; i++)
				{
					// Copy setting
					if (i < pre.Length)
					{
						material[i] = pre[i];
					}
					else
					{
						material[i] = new MachineMaterialResource();
					}
				}
			}

			// Physic Material
			if (physicMaterial.Length != settings.physicMaterial.Length)
			{
				// Same resize rule as the prefabs.
				MachinePhysicMaterialResource[] pre = physicMaterial;
				physicMaterial = new MachinePhysicMaterialResource[settings.physicMaterial.Length];

				for (int i = 0; i < physicMaterial.Length; i++)
				{
					// Copy setting
					if (i < pre.Length)
					{
						physicMaterial[i] = pre[i];
					}
					else
					{
						physicMaterial[i] = new MachinePhysicMaterialResource();
					}
				}
			}

			// Physics Material 2D
			if (physicsMaterial2D.Length != settings.physicsMaterial2D.Length)
			{
				// Same resize rule as the prefabs.
				MachinePhysicsMaterial2DResource[] pre = physicsMaterial2D;
				physicsMaterial2D = new MachinePhysicsMaterial2DResource[settings.physicsMaterial2D.Length];

				for (int i = 0; i < physicsMaterial2D.Length; i++)
				{
					// Copy setting
					if (i < pre.Length)
					{
						physicsMaterial2D[i] = pre[i];
					}
					else
					{
						physicsMaterial2D[i] = new MachinePhysicsMaterial2DResource();
					}
				}
			}
		}

		#endregion
	}
}
