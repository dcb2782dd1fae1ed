/*
 * On destroy, passes the mesh to callWithMeshOnDestroy, which must be set, then drops the
 * reference.
 */
using UnityEngine;
using System;

public class TSCallbackOnDestroy : MonoBehaviour {
	public Mesh mesh;
	public Action<Mesh> callWithMeshOnDestroy;

	void OnDestroy() {
		callWithMeshOnDestroy(mesh);
		mesh = null;
	}
}
