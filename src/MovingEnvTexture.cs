/*
 * Scrolls the renderer's main texture diagonally by Time.time times each speed, through a
 * per-renderer material instance.
 */
using UnityEngine;

public class MovingEnvTexture : MonoBehaviour
{
    public Renderer rend;

    public float scrollSpeedx = 0.5f;
    public float scrollSpeedY = 0.5f;
    void Start()
    {
        rend = GetComponent<Renderer>();
    }

    void Update()
    {
        float offsetx = Time.time * scrollSpeedx;
        float offsetY = Time.time * scrollSpeedY;
        rend.material.SetTextureOffset("_MainTex", new Vector2(offsetx, offsetY));
    }
}
