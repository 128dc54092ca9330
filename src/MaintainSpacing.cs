/*
 * In edit mode only, keeps a large cube's scale a fixed margin larger than a small cube's, and
 * sizes this object's BoxCollider from the small cube.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MaintainSpacing : MonoBehaviour
{
    public GameObject smallCube;
    public GameObject largeCube;
    public float diff1 = 0.05f;
    public float diff2 = 0.2f;

    private void Update()
    {
        if (smallCube != null && largeCube != null)
        {
            if (!Application.isPlaying)
            {
                Vector3 smallCubeScale = smallCube.transform.localScale;

                // Each multiplier times the small scale gives that scale plus diff1, so the large
                // cube is diff1 larger per axis; a small cube of (2, 1, 1) gives a large cube of
                // (2.05, 1.05, 1.05).
                float multiplierX1 = (smallCubeScale.x + diff1) / smallCubeScale.x;
                float multiplierY1 = (smallCubeScale.y + diff1) / smallCubeScale.y;
                float multiplierZ1 = (smallCubeScale.z + diff1) / smallCubeScale.z;

                // The X multiplier is 1, so the collider's width matches the small cube while its
                // height and depth grow by diff2; a small cube of (2, 1, 1) gives a size of (2,
                // 1.2, 1.2).
                float multiplierX2 = smallCubeScale.x / smallCubeScale.x;
                float multiplierY2 = (smallCubeScale.y + diff2) / smallCubeScale.y;
                float multiplierZ2 = (smallCubeScale.z + diff2) / smallCubeScale.z;

                largeCube.transform.localScale = new Vector3(
                    smallCubeScale.x * multiplierX1,
                    smallCubeScale.y * multiplierY1,
                    smallCubeScale.z * multiplierZ1
                );

                BoxCollider parentCollider = GetComponent<BoxCollider>();
                if (parentCollider != null)
                {
                    Vector3 newSize = new Vector3(
                        smallCubeScale.x * multiplierX2,
                        smallCubeScale.y * multiplierY2,
                        smallCubeScale.z * multiplierZ2
                    );
                    parentCollider.size = newSize;
                }
                else
                {
                    Debug.LogWarning("BoxCollider component not found on the parent object.");
                }
            }
        }
    }
}
