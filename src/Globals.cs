/*
 * Static flag shared across scripts telling whether dialogue is active; Reset clears it.
 */
using UnityEngine;

public class Globals
{
    public static bool inDialogue = false;

    public static void Reset() {
        inDialogue = false;
    }
}
