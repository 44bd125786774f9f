/*
 * Hides mesh renderers that lie outside the camera's footprint on the ground. Renderers join and
 * leave a static list through AddOccludee and RemoveOccludee. Every checkInterval seconds, Update
 * projects the four viewport corner rays onto the y = 0 plane and takes their x/z bounding box. It
 * stretches that box vertically and scales it by cameraBoundsScale, then enables only the
 * renderers whose bounds intersect it.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CamOccluder : MonoBehaviour {
    /// <summary>
    /// Only the first enabled instance claims this slot; a later one leaves it alone until the
    /// holder is disabled.
    /// </summary>
    public static CamOccluder instance;

    public static List<MeshRenderer> meshRenderers = new List<MeshRenderer>();

    private Camera cam;
    private float nextCheckTime;
    public float checkInterval = 0.5f;
    public Vector3 cameraBoundsScale = Vector3.one;

    void OnEnable() {
        if (instance == null) {
            instance = this;
        }
    }

    void OnDisable() {
        if (instance == this) {
            instance = null;
        }
    }

    void Start() {
        cam = GetComponent<Camera>();
    }

    void Update() {
        if (Time.time > nextCheckTime) {
            nextCheckTime = Time.time + checkInterval;

            // Compute the constant y bounding box of the camera view in world space
            Ray[] rays = new Ray[] {
                cam.ViewportPointToRay(new Vector3(0, 0, 0)),
                cam.ViewportPointToRay(new Vector3(1, 0, 0)),
                cam.ViewportPointToRay(new Vector3(0, 1, 0)),
                cam.ViewportPointToRay(new Vector3(1, 1, 0)),
            };

            Vector3[] intersections = new Vector3[4];
            // Project the viewport corner rays onto the y=0 plane in world space
            for (int i = 0; i < 4; i++) {
                // Stepping origin.y / direction.y along the ray lands on y = 0. With origin y 10
                // and direction y -0.5 the factor is -20, so the point is origin plus 20
                // directions, at y 10 - 10 = 0.
                intersections[i] = rays[i].origin - rays[i].direction * (rays[i].origin.y / rays[i].direction.y);
            }

            Vector3 bbMin = intersections[0];
            Vector3 bbMax = intersections[0];

            for (int i = 1, ilen = intersections.Length; i < ilen; i++) {
                bbMin = Vector3.Min(bbMin, intersections[i]);
                bbMax = Vector3.Max(bbMax, intersections[i]);
            }

            // Opening the box vertically means only x and z decide visibility, whatever a
            // renderer's height.
            bbMin.y = -1000f;
            bbMax.y = 1000f;

            Bounds bounds = new Bounds();
            bounds.SetMinMax(bbMin, bbMax);
            // Scales the footprint about its centre, so a scale above one keeps renderers just
            // outside the view shown.
            bounds.extents = Vector3.Scale(bounds.extents, cameraBoundsScale);

            for (int i = 0; i < meshRenderers.Count; i++) {
                MeshRenderer mr = meshRenderers[i];
                if (mr != null) {
                    mr.enabled = (mr.bounds.Intersects(bounds));
                }
            }

        }
    }

    public static void AddOccludee(MeshRenderer mr) {
        meshRenderers.Add(mr);
    }

    public static void RemoveOccludee(MeshRenderer mr) {
        int i = meshRenderers.IndexOf(mr);
        if (i < 0) {
            return;
        }
        // The last element fills the gap, so RemoveAt works at the tail without shifting the rest;
        // list order is not kept.
        if (i != meshRenderers.Count - 1) {
            meshRenderers[i] = meshRenderers[meshRenderers.Count - 1];
        }
        meshRenderers.RemoveAt(i);
    }
}
