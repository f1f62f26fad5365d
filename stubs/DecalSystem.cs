// Stand-in for the Decal System asset: it keeps the projectors and meshes it is given, so that a run
// can see which marks exist, and draws nothing.
using System.Collections.Generic;
using UnityEngine;

public class DS_Decals : MonoBehaviour
{
	public Rect[] uvRectangles;
	public Edelweiss.DecalSystem.DecalsMesh decalsMesh;
	public Transform CachedTransform => transform;
	public void UpdateDecalsMeshes(Edelweiss.DecalSystem.DecalsMesh mesh) => decalsMesh = mesh;
}

namespace Edelweiss.DecalSystem
{
	public class DecalProjector
	{
		public Vector3 position, scale;
		public Quaternion rotation;
		public float cullingAngle, meshOffset;
		public int uvRectangleIndex, uv2RectangleIndex;
		public object target;
		public DecalProjector(Vector3 position, Quaternion rotation, Vector3 scale, float cullingAngle, float meshOffset, int uvRectangleIndex, int uv2RectangleIndex)
		{
			(this.position, this.rotation, this.scale, this.cullingAngle, this.meshOffset) = (position, rotation, scale, cullingAngle, meshOffset);
			(this.uvRectangleIndex, this.uv2RectangleIndex) = (uvRectangleIndex, uv2RectangleIndex);
		}
	}

	// The last projector added is the active one; the meshes added next are what it is cast on.
	public class DecalsMesh
	{
		public readonly List<DecalProjector> projectors = new();
		public DecalsMesh(DS_Decals decals) { }
		public void AddProjector(DecalProjector projector) => projectors.Add(projector);
		public void RemoveProjector(DecalProjector projector) => projectors.Remove(projector);
		public void Add(Terrain terrain, Matrix4x4 terrainToDecalsMatrix) => projectors[^1].target = terrain;
		public void Add(Mesh mesh, Matrix4x4 worldToMeshMatrix, Matrix4x4 meshToWorldMatrix) => projectors[^1].target = mesh;
		public void OffsetActiveProjectorVertices() { }
	}

	public class DecalsMeshCutter
	{
		public void CutDecalsPlanes(DecalsMesh mesh) { }
	}
}
