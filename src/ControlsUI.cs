/*
 * Base for a machine's on-screen controls: each GUI pass draws accelerate and brake, and Start
 * finds the free-look camera for subclasses.
 */
using UnityEngine;
using UnityStandardAssets.Cameras;

public class ControlsUI : MonoBehaviour
{
    public TouchScreenVal AccelerateButton;
    public TouchScreenVal BrakeButton;
    public float TiltSensitivity = 1;
    protected FreeLookCam _freeCam;

    private void Start()
    {
        _freeCam = FindObjectOfType<FreeLookCam>();
    }

    public virtual void OnGUI()
    {
        AccelerateButton.Draw();
        BrakeButton.Draw();
    }
}
