/*
 * At play start, stacks numberOfBalls copies of ballPrefab above this object as its children and
 * adds a trigger capsule around the stack, then spins the whole assembly about Z at rotationSpeed
 * degrees per second, starting from rotationOffset; a gizmo line shows the stack height in the
 * editor.
 */
using UnityEngine;

public class SpinnerControls : MonoBehaviour
{
    public int numberOfBalls = 5;
    public float rotationSpeed = 30f;
    public GameObject ballPrefab;
    public float rotationOffset;

    void Start()
    {
        if (Application.isPlaying)
        {
            SpawnBallTower();
            CreateCapsuleCollider();

            transform.Rotate(Vector3.forward, rotationOffset);
        }
    }

    void Update()
    {
        if (Application.isPlaying)
        {
            transform.Rotate(Vector3.forward, rotationSpeed * Time.deltaTime);
        }
    }

    void OnDrawGizmos()
    {
        VisualizeMaxHeight();
    }

    void OnDrawGizmosSelected()
    {
        VisualizeMaxHeight();
    }

    void VisualizeMaxHeight()
    {
        // Example: 5 balls give 1.25 + 3 = 4.25, the centre of the top ball.
        float columnHeight = 1.25f + 0.75f * (numberOfBalls - 1);
        Vector3 maxHeight = transform.position + transform.TransformDirection(Vector3.up * columnHeight);

        Gizmos.color = Color.red;
        Gizmos.DrawLine(transform.position, maxHeight);
    }

    void SpawnBallTower()
    {
        float nextBallPosition = transform.position.y + 1.25f;

        for (int i = 0; i < numberOfBalls; i++)
        {
            Vector3 spawnPosition = new Vector3(transform.position.x, nextBallPosition, transform.position.z);

            GameObject newBall = Instantiate(ballPrefab, spawnPosition, Quaternion.identity);

            newBall.transform.parent = transform;

            nextBallPosition += 0.75f;
        }
    }

    void CreateCapsuleCollider()
    {
        // Adds 0.25 above the top ball's centre, matching the radius; 5 balls give a height of 4.5
        // centred at 2.25, spanning 0 to 4.5 along local Y.
        float columnHeight = 1.5f + 0.75f * (numberOfBalls - 1);

        CapsuleCollider collider = gameObject.AddComponent<CapsuleCollider>();

        collider.radius = 0.25f;
        collider.height = columnHeight;
        collider.center = new Vector3(0f, columnHeight * 0.5f, 0f);
        collider.isTrigger = true;
    }
}
