/*
 * Asset pairing string ids with audio clips in a serializable list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TelreVex.MagicBakery{
	[CreateAssetMenu]
	public class AudioSavePath : ScriptableObject {

		[System.Serializable]
		public struct AudioItem{
			public string  id;
			public AudioClip audioClip;
		}
		public List<AudioItem> audio;
	}
}
