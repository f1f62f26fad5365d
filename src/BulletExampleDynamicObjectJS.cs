/*
 * Puts decal marks on this object where rays hit it. Start clones decalsPrefab, finds its
 * DS_Decals, parents the clone to this object and creates the DecalsMesh and cutter that every
 * later call reuses, so Start must have run before AddDecalProjector. Each AddDecalProjector call
 * builds one projector at the hit, adds this object's mesh for it to be cast on, cuts and offsets
 * the result and hands the whole DecalsMesh to DS_Decals.
 */
using UnityEngine;
using System;

[Serializable]
public class BulletExampleDynamicObjectJS : MonoBehaviour {

	public GameObject decalsPrefab;

	private DS_Decals m_Decals;
	private Edelweiss.DecalSystem.DecalsMesh m_DecalsMesh;
	private Edelweiss.DecalSystem.DecalsMeshCutter m_DecalsMeshCutter;

	public float decalProjectorOffset = 0.5f;
	public Vector3 decalScale = new Vector3(0.2f, 2.0f, 0.2f);
	public float cullingAngle = 90.0f;
	public float meshOffset = 0.001f;

	public virtual void Start() {
		GameObject instance = (GameObject)Instantiate(decalsPrefab);
		m_Decals = instance.GetComponentInChildren<DS_Decals>();
		if (m_Decals == null) {
			Debug.LogError("The \'decalsPrefab\' does not contain a \'DS_Decals\' instance!");
			return;
		}

		// As a child of this object, its marks move with it.
		instance.transform.parent = transform;
		m_DecalsMesh = new Edelweiss.DecalSystem.DecalsMesh(m_Decals);
		m_DecalsMeshCutter = new Edelweiss.DecalSystem.DecalsMeshCutter();
	}

	public virtual void AddDecalProjector(Ray ray, RaycastHit hit) {
		// A MeshCollider's mesh takes precedence over the MeshFilter's.
		MeshCollider collider = GetComponent<MeshCollider>();
		MeshFilter filter = GetComponent<MeshFilter>();
		Mesh mesh = collider != null ? collider.sharedMesh : filter != null ? filter.sharedMesh : null;
		if (mesh == null) {
			return;
		}

		// Backs off along the ray: with the default 0.5, a hit at (0, 2, -0.5) on a ray along +z
		// gives (0, 2, -1).
		Vector3 position = hit.point - decalProjectorOffset * ray.direction.normalized;
		Quaternion rotation = Quaternion.LookRotation(Camera.main.transform.up, -Camera.main.transform.forward);
		rotation *= Quaternion.Euler(0f, UnityEngine.Random.Range(0f, 360f), 0f);

		Edelweiss.DecalSystem.DecalProjector decalProjector = new Edelweiss.DecalSystem.DecalProjector(position, rotation, decalScale, cullingAngle, meshOffset, 0, 0);
		m_DecalsMesh.AddProjector(decalProjector);
		m_DecalsMesh.Add(mesh, transform.worldToLocalMatrix, transform.localToWorldMatrix);
		m_DecalsMeshCutter.CutDecalsPlanes(m_DecalsMesh);
		m_DecalsMesh.OffsetActiveProjectorVertices();
		m_Decals.UpdateDecalsMeshes(m_DecalsMesh);
	}
}
