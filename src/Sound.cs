using System;
using UnityEngine;

/// <summary>
/// One sound, set in the inspector and played through AudioManager.
/// </summary>
[Serializable]
public class Sound {
	public AudioClip clip;
}
