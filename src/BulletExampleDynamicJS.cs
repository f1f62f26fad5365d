/*
 * When Fire1 is pressed, this casts a ray from the centre of the main camera's view. A hit on
 * geometry without a rigidbody gets a new decal projector, which is added with the hit terrain or
 * mesh to one shared decals mesh. That mesh is then cut, offset and pushed to the DS_Decals
 * instance created in Start. Update relies on the fields Start sets. Projectors are kept oldest
 * first, capped at 50, and each new one takes the current UV rectangle index, which then advances
 * cyclically.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class BulletExampleDynamicJS : MonoBehaviour {

	public GameObject decalsPrefab;

	private DS_Decals m_Decals;
	/// <summary>
	/// Captured once in Start, so later movement of the decals object is not reflected here.
	/// </summary>
	private Matrix4x4 m_WorldToDecalsMatrix;
	/// <summary>
	/// Ordered oldest first, so index 0 is always the next to be evicted.
	/// </summary>
	private List<Edelweiss.DecalSystem.DecalProjector> m_DecalProjectors;
	private Edelweiss.DecalSystem.DecalsMesh m_DecalsMesh;
	private Edelweiss.DecalSystem.DecalsMeshCutter m_DecalsMeshCutter;

	public float decalProjectorOffset;
	public Vector3 decalScale;
	public float cullingAngle;
	public float meshOffset;

	/// <summary>
	/// Passed as both UV indices of each new projector.
	/// </summary>
	private int m_UVRectangleIndex;

	public BulletExampleDynamicJS() {
		m_DecalProjectors = new List<Edelweiss.DecalSystem.DecalProjector>();
		decalProjectorOffset = 0.5f;
		decalScale = new Vector3(0.2f, 2.0f, 0.2f);
		cullingAngle = 90.0f;
		meshOffset = 0.001f;
	}

	private void NextUVRectangleIndex() {
		m_UVRectangleIndex += 1;
		// Wraps to zero, e.g. with 4 rectangles the index goes 3 to 4 and resets to 0.
		if (m_UVRectangleIndex >= m_Decals.uvRectangles.Length) m_UVRectangleIndex = 0;
	}

	public virtual void Start() {
		GameObject instance = (GameObject)Instantiate(decalsPrefab);
		m_Decals = instance.GetComponentInChildren<DS_Decals>();
		if (m_Decals == null) {
			Debug.LogError("The \'decalsPrefab\' does not contain a \'DS_Decals\' instance!");
			return;
		}

		m_DecalsMesh = new Edelweiss.DecalSystem.DecalsMesh(m_Decals);
		m_DecalsMeshCutter = new Edelweiss.DecalSystem.DecalsMeshCutter();
		m_WorldToDecalsMatrix = m_Decals.CachedTransform.worldToLocalMatrix;
	}

	public virtual void Update() {
		if (Input.GetButtonDown("Fire1")) {
			// Viewport point (0.5, 0.5) is the screen centre.
			Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
			RaycastHit hit = new RaycastHit();
			if (Physics.Raycast(ray, out hit, float.PositiveInfinity)) {

				// Only hits without a rigidbody are handled by this shared mesh.
				if (hit.rigidbody == null) {
					// add a new decal projector
					if (m_DecalProjectors.Count >= 50) {
						// On the 51st projector the oldest is dropped from both the list and the
						// mesh, keeping them in step.
						Edelweiss.DecalSystem.DecalProjector deleteDecalProjector = m_DecalProjectors[0];
						m_DecalProjectors.RemoveAt(0);
						m_DecalsMesh.RemoveProjector(deleteDecalProjector);
					}

					// Backs the projector off toward the camera, e.g. 0.5 units before the hit
					// point.
					Vector3 position = hit.point - decalProjectorOffset * ray.direction.normalized;
					Vector3 up = Camera.main.transform.up;
					Vector3 forward = -Camera.main.transform.forward;
					// The projector's up axis points back toward the camera, so the Euler Y spin
					// below turns it about the viewing direction.
					Quaternion rotation = Quaternion.LookRotation(up, forward);
					// turn it around a bit
					Quaternion randomRotation = Quaternion.Euler(0f, UnityEngine.Random.Range(0f, 360f), 0f);
					rotation *= randomRotation;

					TerrainCollider terrainCollider = hit.collider as TerrainCollider;
					if (terrainCollider != null) {
						Terrain terrain = terrainCollider.GetComponent<Terrain>();
						if (terrain != null) {
							// create a new decal projector
							Edelweiss.DecalSystem.DecalProjector decalProjector = new Edelweiss.DecalSystem.DecalProjector(position, rotation, decalScale, cullingAngle, meshOffset, m_UVRectangleIndex, m_UVRectangleIndex);
							m_DecalProjectors.Add(decalProjector);
							m_DecalsMesh.AddProjector(decalProjector);

							// add the mesh to which the decal is projected to the decals mesh
							Matrix4x4 sceneMeshMatrix = m_WorldToDecalsMatrix * Matrix4x4.TRS(terrain.transform.position, Quaternion.identity, Vector3.one);

							m_DecalsMesh.Add(terrain, sceneMeshMatrix);

							// cut the decal projector planes
							m_DecalsMeshCutter.CutDecalsPlanes(m_DecalsMesh);
							m_DecalsMesh.OffsetActiveProjectorVertices();
							m_Decals.UpdateDecalsMeshes(m_DecalsMesh);

							// Advanced only after a decal was actually added.
							NextUVRectangleIndex();
						} else {
							Debug.Log("Terrain is null!");
						}
					} else {
						// A MeshCollider's mesh takes precedence over the MeshFilter's.
						MeshCollider collider = hit.collider.GetComponent<MeshCollider>();
						MeshFilter filter = hit.collider.GetComponent<MeshFilter>();

						if (collider != null || filter != null) {
							Mesh mesh = null;
							if (collider != null) {
								mesh = collider.sharedMesh;
							} else if (filter != null) {
								mesh = filter.sharedMesh;
							}
							if (mesh != null) {
								// create a new decal projector
								Edelweiss.DecalSystem.DecalProjector decalProjector = new Edelweiss.DecalSystem.DecalProjector(position, rotation, decalScale, cullingAngle, meshOffset, m_UVRectangleIndex, m_UVRectangleIndex);
								m_DecalProjectors.Add(decalProjector);
								m_DecalsMesh.AddProjector(decalProjector);

								// add the mesh to which the decal is projected to the decals mesh
								Matrix4x4 sceneMeshMatrix = hit.collider.transform.worldToLocalMatrix;
								Matrix4x4 sceneMeshWorldMatrix = hit.collider.transform.localToWorldMatrix;
								m_DecalsMesh.Add(mesh, sceneMeshMatrix, sceneMeshWorldMatrix);

								// cut the decal projector planes
								m_DecalsMeshCutter.CutDecalsPlanes(m_DecalsMesh);
								m_DecalsMesh.OffsetActiveProjectorVertices();
								m_Decals.UpdateDecalsMeshes(m_DecalsMesh);

								NextUVRectangleIndex();
							}
						}
					}
				} else {
					// Objects with a rigidbody add the decal themselves.
					BulletExampleDynamicObjectJS obj = hit.collider.GetComponent<BulletExampleDynamicObjectJS>();
					if (obj != null) obj.AddDecalProjector(ray, hit);
				}
			}
		}
	}
}
