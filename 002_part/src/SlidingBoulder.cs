/*
 * Plays the FMOD one-shot event named in each inspector field at the boulder's position when the
 * matching method is invoked.
 */
using UnityEngine;

public class SlidingBoulder : MonoBehaviour {
    public string slideUp;
    public string slideDown;
    public string hitGround;

	void SlideUp()
    {
        Utils.PlayOneShotSound(slideUp, transform.position);
    }

    void SlideDown()
    {
        Utils.PlayOneShotSound(slideDown, transform.position);
    }

    void HitGround()
    {
        Utils.PlayOneShotSound(hitGround, transform.position);
    }
}
