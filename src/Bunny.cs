/*
 * Spawns an extra ball when this ball strikes an allowed layer hard enough. OnCollisionEnter asks
 * LevelController for a new Bunny at the same position and rotation, copies this ball's velocity
 * and spin into it, and gives it the same cooldown so neither ball spawns again for half a second.
 * Recycle hands the ball back to LevelController.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class Bunny : MonoBehaviour {
    public static int bunnyCount = 0;

    public int ballNumber;


    /// <summary>
    /// Time.time before which collisions spawn nothing; OnCollisionEnter sets it and copies it into
    /// each child.
    /// </summary>
    public float noBabiesUntilTime = 0f;

    public float babyCollisionThreshold = 10;

    public LayerMask canHaveBabiesWithLayerMask;

    public MeshRenderer meshRenderer;

    public Rigidbody rb;

    public bool delayedRecycle;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnCollisionEnter(Collision collision) {
        if(Time.time < noBabiesUntilTime) {
            return;
        }
        if(bunnyCount >= 1024) {
            return;
        }
        int colLayer = collision.gameObject.layer;
        bool canHaveBabies = Layers.CheckLayerMask(colLayer, canHaveBabiesWithLayerMask);
        if(!canHaveBabies) {
            return;
        }
        float collisionImpulse = collision.relativeVelocity.magnitude;
        // Relative speed is compared with the threshold: with the default of 10, a hit at 12
        // spawns a ball and a hit at 8 does not.
        if(collisionImpulse > babyCollisionThreshold) {
            noBabiesUntilTime = Time.time + 0.5f;
            Bunny ball = LevelController.instance.NewBunny(ballNumber, transform.position, transform.rotation);
            if(ball) {
                ball.rb.velocity = rb.velocity;
                ball.rb.angularVelocity = rb.angularVelocity;
                ball.gameObject.SetActive(true); 
                ball.noBabiesUntilTime = noBabiesUntilTime;
            } 
            else {
                // Too many child balls, wait more before triggering another.
                noBabiesUntilTime += 0.5f;
            }
        }
    }

    public void Recycle() {
        LevelController.instance.RecycleBunny(this);
    }
}
