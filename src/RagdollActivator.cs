using UnityEngine;

public class RagdollActivator : MonoBehaviour
{
    public Transform sourceBody;

    /// <summary>
    /// Makes every child rigidbody non-kinematic so the ragdoll falls under physics.
    /// </summary>
    public void EnableRagdoll()
    {
        Rigidbody[] bodies = GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody body in bodies)
        {
            body.isKinematic = false;
        }
        // The source body gets one upward velocity change of 1 unit/s, however many bodies.
        if(sourceBody!=null && sourceBody.GetComponent<Rigidbody>() != null)
        {
            sourceBody.GetComponent<Rigidbody>().AddForce(Vector3.up, ForceMode.VelocityChange);
        }
    }
}

[System.Serializable]
public class clsurgentnodes
{
    public Transform[] vargamspine;
    public Transform[] vargamhead;
    public Transform[] vargamarmleft;
    public Transform[] vargamarmright;
    public Transform[] vargamlegleft;
    public Transform[] vargamlegright;
}
