using UnityEngine;

/// <summary>
/// Delivery channels PlayerHUD selects from.
/// </summary>
public enum vectors {flyers, tweet, lobbyist};

public class Twix : MonoBehaviour {

    private Animator anim;

	// Use this for initialization
	void Start () {
        anim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
        // Only the explode state on layer 0 leads to destroying this object.
        if( anim.GetCurrentAnimatorStateInfo(0).IsName("explode") ) {
            if( 1.0f <= anim.GetCurrentAnimatorStateInfo(0).normalizedTime ) {
                Destroy(gameObject);
            }
        }
	}
}
