// Stand-in for 2D Toolkit's tk2dSprite: a sprite whose tint can be set; nothing is drawn here.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	public Color color = Color.white;
}
