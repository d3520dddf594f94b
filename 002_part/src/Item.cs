/*
 * Base for pickups. On any trigger entry it disables its collider, spawns the glow effect at its
 * position, runs the subclass's Collect and destroys itself.
 */
using UnityEngine;

public abstract class Item : MonoBehaviour {

    public AnimationCurve collectEffectCurve;
    public TemporaryEffect glow;

    public abstract void Collect();

    public void OnTriggerEnter(Collider col) {
        Debug.Log("Caught "+gameObject.name);
        GetComponent<Collider>().enabled=false;

        Instantiate(glow, this.transform.position, Quaternion.identity);

        Collect();
        Destroy(gameObject);

    }

}
