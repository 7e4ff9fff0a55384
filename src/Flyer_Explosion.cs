/*
 * Carries a propaganda message for half a second by default. Any trigger collider tagged Entity
 * that it touches receives the message through its playerController. The object destroys itself
 * once its lifetime runs out.
 */
using UnityEngine;

public class Flyer_Explosion : MonoBehaviour
{
    public Propaganda propaganda;
    public float lifetime = 0.5f;

    void OnTriggerEnter2D(Collider2D other) {
        Debug.Log("Collision detected");

        GameObject collidedWith = other.gameObject;
        if (collidedWith.tag == "Entity") {
            playerController player = collidedWith.GetComponent<playerController>();
            player.encounterPropaganda(propaganda);
        }
    }


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update ()
    {
        lifetime -= Time.deltaTime;
        if (lifetime <= 0) {
            Destroy(gameObject);
        }

    }
}
