/*
 * Maps a SoundTypeAsset to an AudioClip chosen by the implementer.
 */
using UnityEngine;

namespace VeldaRia.Makinom.Components
{
	public interface ISoundAssignment
	{
		AudioClip GetClip( SoundTypeAsset type );
	}
}
