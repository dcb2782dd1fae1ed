/*
 * Holds a mesh, vertices, colour and radius set in the Inspector; Start and Update are empty.
 */
using UnityEngine;



public class MyMeshInfo : MonoBehaviour
{
	public Mesh mesh;
	public Vector3[] Vertices;
	public Color color;
	[Range(0.001f,1)]
	public float radius = 0.1f;
	void Start ()
	{

	}

	void Update ()
	{
	}
}
