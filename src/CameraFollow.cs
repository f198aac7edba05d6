/*
 * Keeps the camera at a fixed offset from the followed transform and shakes it while shakeDuration
 * is positive; Jaws starts a shake by setting shakeDuration.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    [SerializeField] private Transform followTarget;
    [SerializeField] public Vector3 cameraOffset;
    
    public float shakeDuration;
    public float shakeAmount;
    public float decreaseFactor = 1.0f;

    
    // Start is called before the first frame update
    void Start() { }

    // Update is called once per frame
    void Update()
    {
        transform.position = followTarget.position + cameraOffset;
    }

    private void LateUpdate()
    {
        if (shakeDuration > 0)
        {
            // LateUpdate runs after Update, so this shaken position replaces the plain one;
            // duration 0.5 with decreaseFactor 1 shakes for about half a second.
            transform.position = followTarget.position + cameraOffset + Random.insideUnitSphere * shakeAmount;
            shakeDuration -= Time.deltaTime * decreaseFactor;
        }
        else
        {
            // Resetting to zero stops a negative remainder from building up.
            shakeDuration = 0f;
            transform.position = followTarget.position + cameraOffset;
        }
    }
}
