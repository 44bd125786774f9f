/*
 * Keeps a static name-to-GameObject registry so objects can be looked up by name. Each object
 * registers itself in Awake and unregisters in OnDestroy; Get falls back to GameObject.Find for
 * names not registered.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
//Add to cache at Awake

public class Cached : MonoBehaviour
{
    public static Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();
    private void Awake() {
        // If already there, remove and re-add
        if (cache.ContainsKey(this.gameObject.name)) {
            // A later object with the same name replaces the earlier entry.
            cache.Remove(this.gameObject.name);
        }
        cache.Add(this.gameObject.name, this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnDestroy() {
        // Removes only if the entry still points here, so destroying a replaced duplicate keeps
        // the newer entry.
        if (cache.ContainsKey(this.gameObject.name) && cache[this.gameObject.name] == this.gameObject) {
            cache.Remove(this.gameObject.name);
        }
    }

    public static void Clear() {
        cache.Clear();
    }

    public static GameObject Get(string name) {
        GameObject obj = null;
        if (cache.ContainsKey(name)) {
            obj = cache[name];
        }
        else {
            // Objects found this way are not added to the cache.
            obj = GameObject.Find(name);
            if (obj == null) {
                Debug.LogWarning("Cached cache does not contain key " + name);
            }
        }
        return obj;
    }

    public static Transform GetTransform(string name) {
        var obj = Get(name);
        Transform transform = null;
        if (obj != null) {
            transform = obj.transform;
        }
        return transform;
    }
}
