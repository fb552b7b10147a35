/*
 * Builds an 80-by-80 quad tinted through its vertex colors and draws it with an alpha-blended
 * vertex-color shader on the Transition sorting layer.
 */
using UnityEngine;

public class ColoredPlane : MonoBehaviour {

	public Color32 color = new Color32(150, 155, 155, 100);
	const float SIZE = 40;
	Mesh mesh;
	Color[] colors;
	
	MeshRenderer Renderer {get;set;}
	MeshFilter Filter {get;set;}

	void Start() {
		Renderer = GetComponent<MeshRenderer>();
		Filter = GetComponent<MeshFilter>();
		mesh = new Mesh();
		mesh.vertices = new Vector3[] {new Vector3(-SIZE,  SIZE,  1), 
			new Vector3(SIZE,  SIZE,  1), 
			new Vector3(SIZE, -SIZE,  1), 
			new Vector3(-SIZE, -SIZE,  1)};
		mesh.colors = new Color[] {color, color, color, color};
		// Triangles 0-1-3 and 1-2-3 cover the quad, split along the top-right to bottom-left
		// diagonal.
		mesh.triangles = new int[] {0, 1, 3, 1, 2, 3};
		Filter.mesh = mesh;
		// Alpha blending lets the default alpha of 100 out of 255 show what lies behind.
		Renderer.material = new Material ("Shader \"Vertex Color Only\"{Subshader{Blend SrcAlpha OneMinusSrcAlpha BindChannels{Bind \"vertex\", vertex Bind \"color\", color}Pass{}}}");
		Renderer.sortingLayerName = "Transition";
		colors = new Color[4];

	}

}
