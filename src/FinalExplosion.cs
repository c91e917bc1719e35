/*
 * Plays the explosion clip through the sound manager's exclusive playback call, and separately
 * loads the lose level.
 */
using UnityEngine;

public class FinalExplosion : MonoBehaviour
{
	public AudioClip explosionSound;
	
	void PlayExplosionSound()
	{
		//USE FOR EXPLOSION SOUND
		SoundManager.Instance.BlockAllChannelsAndPlayOnlyMe(explosionSound, 4f);
	}	
	
	void LoadLooseScreen()
	{
		LevelManager.Instance.LoadLevel("03b_Lose");
	}
}
