/*
 * Groups a vertex count, vertex, UV and color arrays, and their generator into one value passed to
 * MeshGeneratorDelegate.
 */
using UnityEngine;

namespace Spine.Unity {
	public struct MeshGeneratorBuffers {
		public int vertexCount;
		public Vector3[] vertexBuffer;
		public Vector2[] uvBuffer;
		public Color32[] colorBuffer;

		public MeshGenerator meshGenerator;
	}

	public delegate void MeshGeneratorDelegate(MeshGeneratorBuffers buffers);
}
