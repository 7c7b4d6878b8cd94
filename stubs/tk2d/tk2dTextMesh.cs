// Stand-in for 2D Toolkit's tk2dTextMesh: a text label; Commit() would rebuild the mesh from text, nothing is drawn here.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";

	// Makes the set text the shown one. With no mesh to rebuild, text already is what is shown.
	public void Commit()
	{
	}
}
