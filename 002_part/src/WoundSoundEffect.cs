using UnityEngine;

/// <summary>
/// Play unique sounds when certain enemies take damage and die
/// </summary>
public class WoundSoundEffect : MonoBehaviour {
    public string deathSound;
    public string hurtSound;

    /// <summary>
    /// Receives the Die message sent to the enemy, playing the FMOD event at its position.
    /// </summary>
    void Die()
    {
        Utils.PlayOneShotSound(deathSound, transform.position);
    }

    void Hurt()
    {
        // Same for Hurt; an empty path field means no valid event.
        Utils.PlayOneShotSound(hurtSound, transform.position);
    }
}
