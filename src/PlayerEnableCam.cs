/// <summary>
/// Turns the player's view on or off by following the child path Graphics/MainCamera/Camera. Each
/// method toggles that camera, its GunCamera child and the AudioListener on this object, and the
/// two differ only in the value they set.
/// </summary>
public class PlayerEnableCam : UnityEngine.MonoBehaviour
{
    public void SetCameraOff ()
    {
        //graphics
        UnityEngine.Transform trGraphics = this.transform.Find("Graphics");
        // Each missing link ends the method and steps already taken stay done: without GunCamera
        // the main camera is switched but the AudioListener is not.
        if (trGraphics == null)
            return;

        //main camera
        UnityEngine.Transform trCamera = trGraphics.Find("MainCamera");
        if (trCamera == null)
            return;

        UnityEngine.Transform trCam = trCamera.Find("Camera");
        if (trCam == null)
            return;

        UnityEngine.Camera kCamera = trCam.camera;
        kCamera.enabled = false;

        UnityEngine.Transform transformWpnCam = kCamera.transform.Find("GunCamera");
        if (transformWpnCam == null)
            return;

        transformWpnCam.camera.enabled = false;
        this.transform.GetComponent<UnityEngine.AudioListener>().enabled = false;
    }

    public void SetCameraOn ()
    {
        //graphics
        UnityEngine.Transform trGraphics = this.transform.Find("Graphics");
        if (trGraphics == null)
            return;

        //main camera
        UnityEngine.Transform trCamera = trGraphics.Find("MainCamera");
        if (trCamera == null)
            return;

        UnityEngine.Transform trCam = trCamera.Find("Camera");
        if (trCam == null)
            return;

        UnityEngine.Camera kCamera = trCam.camera;
        kCamera.enabled = true;

        UnityEngine.Transform transformWpnCam = kCamera.transform.Find("GunCamera");
        if (transformWpnCam == null)
            return;

        transformWpnCam.camera.enabled = true;
        this.transform.GetComponent<UnityEngine.AudioListener>().enabled = true;
    }

    protected void Start ()
    {
    }

    protected void Update ()
    {
    }

}
