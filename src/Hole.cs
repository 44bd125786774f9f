/*
 * Reports balls in a pocket trigger to LevelController, both on entry and on every physics step
 * they stay, while the game is not over. Bunnies go to HoleReached. The cue ball is put back at
 * (0, 3, 0), stopped, and reported through CueBallHoleReached.
 */
using UnityEngine;

public class Hole : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}

    void OnTriggerEnter(Collider other) {
        HoleReached(other);
    }

    /// <summary>
    /// Because the stay callback also reports, one ball may reach HoleReached many times.
    /// </summary>
    void OnTriggerStay(Collider other) {
        HoleReached(other);
    }

    void HoleReached(Collider other) {
        if (LevelController.instance == null) {
            return;
        }
        if (LevelController.instance.gameOver) {
            return;
        }

        int layer = other.gameObject.layer;
        if (layer == Layers.BUNNY) {
            Bunny bunny = other.GetComponent<Bunny>();
            if (bunny != null) {
                LevelController.instance.HoleReached(bunny);
            }
        }
        else if (layer == Layers.CUEBALL) {
            // Put cue ball back on the pool table.
            other.transform.position = new Vector3(0f, 3f, 0f);
            other.transform.rotation = Quaternion.identity;
            other.GetComponent<Rigidbody>().velocity = Vector3.zero;
            LevelController.instance.CueBallHoleReached();
        }
    }
}
