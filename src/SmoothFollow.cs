using UnityEngine;


public class SmoothFollow : MonoBehaviour
{
    public float right = 0;
    public Transform targetTransform;

    // The distance in the x-z plane to the target
    public float distance = 10.0f;

    // the height we want the camera to be above the target
    public float height = 5.0f;

    private float heightDamping = 3.0f;
    private float rotationDamping = 10.0f;

    private bool UseRayTest;
    public float mViewScale = 1.0f;
    public float targetScale = 1.0f;


    private Transform mainCameraTransform;


    private float viewDis = 0;
    private RaycastHit hitInfo;


    void Start()
    {
        if (targetTransform == null)
        {
            // If no object has this name, Find returns null and reading transform throws.
            targetTransform = GameObject.Find("CameraTargetObj").transform;
        }

        viewDis = Mathf.Sqrt(distance * distance + height * height);
    }

    /// <summary>
    /// Snaps straight to the resting spot with no damping, resetting the view scale to 1.
    /// </summary>
    public void ResetPos()
    {
        if (targetTransform == null)
        {
            return;
        }

        if (mainCameraTransform == null)
        {
            mainCameraTransform = transform;
        }

        targetScale = 1.0f;

        mViewScale = targetScale;

        // Calculate the current rotation angles
        float wantedRotationAngle = targetTransform.eulerAngles.y;
        // Height comes from a point distance behind the target along its forward, so target pitch
        // moves it; flat forward, y 0, height 5, scale 1 gives 5.
        float wantedHeight = (targetTransform.position - (targetTransform.forward * distance)).y + height * mViewScale;

        float currentRotationAngle = mainCameraTransform.eulerAngles.y;
        float currentHeight = mainCameraTransform.position.y;

        currentRotationAngle = wantedRotationAngle;
        currentHeight = wantedHeight;

        // Convert the angle into a rotation
        Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

        // Set the position of the camera on the x-z plane to:
        // distance meters behind the target
        mainCameraTransform.position = targetTransform.position;
        // Right shifts the camera sideways along the target's right axis, scaled with distance by
        // mViewScale.
        mainCameraTransform.position -= (currentRotation * Vector3.forward * distance + targetTransform.right * right) * mViewScale;

        // Set the height of the camera
        Vector3 v3Pos = mainCameraTransform.position;
        // Only y is replaced, so the height from the offset above is discarded.
        v3Pos.y = currentHeight;
        mainCameraTransform.position = v3Pos;

        // Always look at the target
        mainCameraTransform.LookAt(targetTransform);
    }

    /// <summary>
    /// Runs from LateUpdate so the target has already moved this frame.
    /// </summary>
    public void UpdateFollow()
    {
        // Early out if we don't have a target
        if (targetTransform == null)
        {
            return;
        }

        if (mainCameraTransform == null)
        {
            mainCameraTransform = transform;
        }

        targetScale = 1.0f;

        // Apply a little scaling
        mViewScale = Mathf.Lerp(mViewScale, targetScale, 0.5f);

        // Calculate the current rotation angles
        float wantedRotationAngle = targetTransform.eulerAngles.y;
        float wantedHeight = (targetTransform.position - (targetTransform.forward * distance)).y + height * mViewScale;

        float currentRotationAngle = mainCameraTransform.eulerAngles.y;
        float currentHeight = mainCameraTransform.position.y;

        // Damp the rotation around the y-axis and the height
            currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
            // Lerp clamps t at 1, so at 60 fps height closes 5% of the gap per frame, and a frame
            // over a third of a second snaps it.
            currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

        // Convert the angle into a rotation
        Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

        // Set the position of the camera on the x-z plane to:
        // distance meters behind the target
        mainCameraTransform.position = targetTransform.position;
        mainCameraTransform.position -= (currentRotation * Vector3.forward * distance + targetTransform.right * right) * mViewScale;


        // Set the height of the camera
        Vector3 v3Pos = mainCameraTransform.position;
        v3Pos.y = currentHeight;
        mainCameraTransform.position = v3Pos;


        // Always look at the target
        mainCameraTransform.LookAt(targetTransform);
    }

    void LateUpdate()
    {
        UpdateFollow();    
    }
}
