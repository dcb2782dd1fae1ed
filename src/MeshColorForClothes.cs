/*
 * Writes each vertex's red channel as 0.5 minus its local y, so y=0.2 gives 0.3; the other
 * channels stay zero.
 */
using UnityEngine;

public class MeshColorForClothes : MonoBehaviour {
	// Use this for initialization
	void Start () {
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		if (mesh){
			Vector3[] vertices = mesh.vertices;
			Color[] colors = new Color[vertices.Length];
			for (var i=0;i<vertices.Length;i++){
				colors[i].r = vertices[i].y* -1 +0.5f;
			}
			mesh.colors = colors;
		}
	}
}
