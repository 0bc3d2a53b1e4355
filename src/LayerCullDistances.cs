/*
 * Sets per-layer culling distances on the camera once in Awake, giving each entry's distance to
 * every layer whose bit is set in its mask.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class LayerCullDistances : MonoBehaviour
{
    private Camera cam;

    public List<LayerDistance> layerDistances = new List<LayerDistance>();

    void Awake()
    {
        cam = GetComponent<Camera>();

        int minNumberOfLayers = cam.layerCullDistances.Length;
        float[] distances = cam.layerCullDistances;

        // Entries are applied in list order, so a later entry wins on shared layers; e.g. mask 768
        // (layers 8 and 9) with distance 500 sets both to 500.
        foreach (var layerDist in layerDistances)
        {
            for (int i = 0; i < minNumberOfLayers; ++i)
            {
                if (layerDist.mask == (layerDist.mask | (1 << i)))
                {
                    distances[i] = layerDist.distance;
                }
            }
        }
        cam.layerCullDistances = distances;

    }

    [Serializable]
    public class LayerDistance
    {

        [HideInInspector]
        public string name = "name";

        public LayerMask mask = 0;
        public int distance = 500;
    }
}
