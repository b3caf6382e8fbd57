/*
 * Stand-in for the CCText text-box component: it holds its text, width and colour, and the host
 * shows the text.
 */
using UnityEngine;

public class CCText : MonoBehaviour
{
	public string Text = string.Empty;
	public float Width = 1f;
	public Color Color = Color.white;
}
