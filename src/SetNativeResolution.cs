/*
 * On Awake, switches to full screen at the display's current resolution.
 */
using UnityEngine;

public class SetNativeResolution : MonoBehaviour
{
    void Awake()
    {
        Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
        
    }
}
