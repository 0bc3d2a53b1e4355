/*
 * Scrolls the renderer's main texture downward at scrollSpeed per second of game time while the
 * renderer is enabled.
 */
using UnityEngine;

public class MovingTexture : MonoBehaviour {

    public float scrollSpeed = 0.5f;

    private Renderer rend;

    void Start()
    {
        rend = GetComponent<Renderer>();
    }

    void Update()
    {
        if(rend.enabled)
        {
            float offset = Time.time * scrollSpeed;
            rend.material.SetTextureOffset("_MainTex", new Vector2(0, -offset));
        }
    }
}
