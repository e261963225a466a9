using UnityEngine;

public class RagdollActivator : MonoBehaviour
{
    public Transform varsource;

    /// <summary>
    /// Makes every child rigidbody non-kinematic so the ragdoll falls under physics.
    /// </summary>
    public void EnableRagdoll()
    {
        Rigidbody[] ragdollbodies = GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody ragdollBodies in ragdollbodies)
        {
            ragdollBodies.isKinematic = false;
        }
        // The varsource body gets one upward velocity change of 1 unit/s, however many bodies.
        if(varsource!=null && varsource.GetComponent<Rigidbody>() != null)
        {
            varsource.GetComponent<Rigidbody>().AddForce(Vector3.up, ForceMode.VelocityChange);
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
