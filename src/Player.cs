/*
 * Per-player data that Unity can serialise: a human flag, a name, the assigned suite, an
 * instructions flag and a stroke count.
 */
using UnityEngine;

[System.Serializable]
public class Player {
    public bool isHuman = true;
    public string playerName = "Player";

    public int suite;
    public bool firstSuiteInstructions;
    public int strokes;
}
