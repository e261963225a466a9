// Stand-in for the image effects of Unity's Standard Assets, which the player's camera may carry:
// nothing is drawn, so they only keep whether they are enabled.
using UnityEngine;

public class AntialiasingAsPostEffect : MonoBehaviour
{
}

public class Bloom : MonoBehaviour
{
}
