/*
 * Sets the child's local scale to the two factors, with Z at 1, every frame in both edit mode and
 * play mode; OnValidate clamps negative factors to 0.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScaleInner : MonoBehaviour
{
    public float scaleXFactor = 2f;
    public float scaleYFactor = 1.5f;

    public Transform childObject;

    void Update()
    {
        if (childObject != null)
        {
            Vector3 newScale = new Vector3(scaleXFactor, scaleYFactor, 1);
            childObject.localScale = newScale;
        }
    }

    void OnValidate()
    {
        scaleXFactor = Mathf.Max(0, scaleXFactor);
        scaleYFactor = Mathf.Max(0, scaleYFactor);
    }
}
