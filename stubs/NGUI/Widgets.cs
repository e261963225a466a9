// Stand-in for the NGUI widget plug-in: the widgets keep the values they are given; nothing is
// rendered.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}
