/*
 * On start, spawns one ball of the configured number at this object's position, turned to a random
 * yaw. Ball 8 gets an infinite collision threshold, so it never spawns children.
 */
using UnityEngine;

public class BunnyStart : MonoBehaviour {
    public int ballNumber;

	void Start () {
        Bunny setBall = LevelController.instance.NewBunny(ballNumber, transform.position, Quaternion.Euler(0f, 360f * Random.value, 0f));
        if(setBall == null) {
            Debug.Log("No bunnies available");
        }
        else {
            setBall.gameObject.SetActive(true);
        }
        if(ballNumber == 8 && setBall != null) {
            setBall.babyCollisionThreshold = Mathf.Infinity;
        }
    }
}
