/*
 * Handles objects entering an out-of-bounds trigger, but only once a LevelController exists and
 * the game is not over. Ball number 8 and the cue ball are put back at (0, 3, 0) with zero
 * velocity. Every other bunny is passed to LevelController.OutOfBounds one second later.
 */
using UnityEngine;
using System.Collections;

public class BunnyRecycler : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}

    void OnTriggerEnter(Collider other) {
        OutOfBoundsReached(other);
    }

    void OutOfBoundsReached(Collider other) {
        if(LevelController.instance == null) {
            return;
        }
        if(LevelController.instance.gameOver) {
            return;
        }

        int layer = other.gameObject.layer;
        if(layer == Layers.BUNNY) {
            // Throw away other balls
            Bunny bunny = other.GetComponent<Bunny>();
            if(bunny != null) {
                if(bunny.ballNumber == 8) {
                    other.transform.position = new Vector3(0f, 3f, 0f);
                    other.transform.rotation = Quaternion.identity;
                    other.GetComponent<Rigidbody>().velocity = Vector3.zero;
                }
                else if(bunny.delayedRecycle == false) {
                    // The flag is set before the coroutine starts, so further trigger entries
                    // during the delay don't queue a second recycle; the coroutine clears it
                    // afterwards.
                    bunny.delayedRecycle = true;
                    StartCoroutine(DelayedRecycleCoroutine(1f, bunny));
                }
            }
        }
        else if(layer == Layers.CUEBALL) {
            // Put cue ball back on the pool table.
            other.transform.position = new Vector3(0f, 3f, 0f);
            other.transform.rotation = Quaternion.identity;
            other.GetComponent<Rigidbody>().velocity = Vector3.zero;
            // Unlike ball 8, the cue ball's return is also reported to LevelController.
            LevelController.instance.CueBallHoleReached();
        }
    }

    IEnumerator DelayedRecycleCoroutine(float delay, Bunny bunny) {
        yield return new WaitForSeconds(delay);
        bunny.delayedRecycle = false;
        LevelController.instance.OutOfBounds(bunny);
    }
}
