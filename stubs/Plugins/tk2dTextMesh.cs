// Stand-in for the 2D Toolkit text mesh: a component that holds a text, its colours and its scale.
// Nothing is drawn; `show` in examples/Play prints the text.
using UnityEngine;

// A text on an object. A plain component (not a script), so GetComponent adds a blank one.
public class tk2dTextMesh : Component
{
    public string text = "";
    public Color color = Color.white;
    public Color color2 = Color.white;
    public Vector3 scale = Vector3.one;

    // Rebuilds the mesh in the plug-in; here there is nothing to rebuild.
    public void Commit()
    {
    }
}
