/*
 * Shakes the camera by a random local offset of radius shake. The amount decays toward zero each
 * frame and snaps to zero once it falls below shakeThreshold. AddScreenShake adds to the current
 * shake, while SetMinScreenShake only raises it.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class ScreenShake : MonoBehaviour {

    public float shake = 0f;
    public float shakeDecayLerpRate = 10f;
    public float shakeThreshold = 0.01f;

    void Start () {
    	
    }
    
    void Update () {
        if(shake >= shakeThreshold) {
            Vector3 shakeOffset = Random.insideUnitSphere * shake;
            transform.localPosition = shakeOffset;
            shake = Mathf.Lerp(shake, 0f, shakeDecayLerpRate * Time.deltaTime);
        }
        else {
            shake = 0f;
            transform.localPosition = Vector3.zero;
        }
    }

    public void AddScreenShake(float amount) {
        shake += amount;
    }

    public void SetMinScreenShake(float amount) {
        shake = Mathf.Max(shake, amount);
    }
}
