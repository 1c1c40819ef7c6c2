/*
 * Keeps sound and music clips together with the AudioSource taken from this object in Start.
 */
using UnityEngine;

public class SoundEffectsHolder : MonoBehaviour {

	public AudioClip pick_move;
	public AudioClip hero_hurt;
	public AudioClip foe_hurt;
	public AudioClip win;
	public AudioClip lose;
	public AudioClip music_battle;
	public AudioClip music_main;

	public AudioSource source;
	
	void Start () {


		source = GetComponent<AudioSource>();
	}
}
