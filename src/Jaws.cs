using UnityEngine;

public class Jaws : MonoBehaviour
{

    private SkinnedMeshRenderer skinnedMeshRenderer;
    private Animator myAnim;

    [SerializeField] private CameraFollow cameraScript;
    [SerializeField] private float screenShakeDuration;
    // Start is called before the first frame update
    void Start()
    {
        myAnim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void CloseJaws()
    {
        myAnim.SetTrigger("CloseTeeth");
        Shake();
    }

    /// <summary>
    /// Resets rather than adds to the shake, so repeated calls do not stack.
    /// </summary>
    public void Shake()
    {
        cameraScript.shakeDuration = screenShakeDuration;
    }
}
