/*
 * Hands physics control to a rigged hierarchy: metgodriven makes each Rigidbody under this object
 * non-kinematic, then nudges the varsource body upward. clsurgentnodes is a serializable holder
 * for six Transform arrays.
 */
using UnityEngine;

public class clskinetify : MonoBehaviour
{
    public Transform varsource;

    public void metgodriven()
    {
        // With Unity's default arguments this includes this object's own Rigidbody and skips
        // inactive children.
        Rigidbody[] bodies = GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody body in bodies)
        {
            body.isKinematic = false;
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
