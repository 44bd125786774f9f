/*
 * Named layer indices, plus a helper testing whether a layer is in a mask.
 */
using UnityEngine;

public class Layers 
{
    public const int UI = 5;
    public const int DEFAULT = 0;
    public const int BUNNY = 8;
    public const int CUEBALL = 9;
    public const int HOLE = 10;
    public const int WALLS = 11;
    

    public static bool CheckLayerMask(int layer, LayerMask layerMask) {
        // Layer 9, for example, checks bit value 512 of the mask.
        return (layerMask.value & (1 << layer)) != 0;
    }
}
