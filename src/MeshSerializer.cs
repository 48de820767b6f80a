using UnityEngine;

/// <summary>
/// Keeps a decal's mesh in this component's own fields, so a saved car keeps its decal.
/// </summary>
public class MeshSerializer : MonoBehaviour {
	[HideInInspector]
	public Vector3[] vertices;
	[HideInInspector]
	public Vector3[] normals;
	[HideInInspector]
	public Vector2[] uv;
	[HideInInspector]
	public int[] triangles;

	public void Serialize() {
		Mesh mesh = GetComponent<MeshFilter>().sharedMesh;
		if (mesh != null) {
			vertices = mesh.vertices;
			normals = mesh.normals;
			uv = mesh.uv;
			triangles = mesh.triangles;
		}
	}

	public void Deserializer() {
		if (vertices != null) {
			Mesh mesh = new Mesh();
			mesh.vertices = vertices;
			mesh.normals = normals;
			mesh.uv = uv;
			mesh.triangles = triangles;
			GetComponent<MeshFilter>().sharedMesh = mesh;
		}
	}
}
