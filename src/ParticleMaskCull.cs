/*
 * Copies a RectTransform's world-space bounds into the material's _MinX/_MinY/_MaxX/_MaxY
 * properties, once at Start and every frame while update is set.
 */
using UnityEngine;

public class ParticleMaskCull : MonoBehaviour
{

    public RectTransform mask;

    private Material mat;

    public bool update;

    void Awake()
    {
        // Because sharedMaterial is changed, every renderer sharing this material gets the same
        // bounds.
        mat = transform.GetComponent<Renderer>().sharedMaterial;
    }

    void Start()
    {
        SetMaskArea();
    }

    void Update()
    {
        if (update)
        {
            SetMaskArea();
        }
    }

    void SetMaskArea()
    {
        if (mask != null && mat != null)
        {
            Vector3[] corners = new Vector3[4];
            // Corners run clockwise from bottom-left, so index 0 is the minimum and index 2 the
            // maximum.
            mask.GetWorldCorners(corners);
            mat.SetFloat("_MinX", corners[0].x);
            mat.SetFloat("_MinY", corners[0].y);
            mat.SetFloat("_MaxX", corners[2].x);
            mat.SetFloat("_MaxY", corners[2].y);
        }
    }

}
