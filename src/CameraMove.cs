/*
 * Keeps the camera at the offset it had from cameraPosition at start and eases it toward that
 * point each frame, with one rate for height and another for X and Z.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour
{
    public Transform cameraPosition;

    public float xzFollowSpeed = 10f;
    public float yFollowSpeed = 10f;
    private Vector3 initialOffset;

    void Start()
    {
        initialOffset = transform.position - cameraPosition.position;
    }

    void Update()
    {
        Vector3 desiredPosition = new Vector3(
            cameraPosition.position.x + initialOffset.x,
            cameraPosition.position.y + initialOffset.y,
            cameraPosition.position.z + initialOffset.z
        );

        // speed × deltaTime is the share of the remaining gap closed this frame; 10 at 60 fps
        // gives about 0.17, and Mathf.Lerp clamps values above 1.
        float newX = Mathf.Lerp(transform.position.x, desiredPosition.x, xzFollowSpeed * Time.deltaTime);
        float newY = Mathf.Lerp(transform.position.y, desiredPosition.y, yFollowSpeed * Time.deltaTime);
        float newZ = Mathf.Lerp(transform.position.z, desiredPosition.z, xzFollowSpeed * Time.deltaTime);

        transform.position = new Vector3(newX, newY, newZ);
    }
}
