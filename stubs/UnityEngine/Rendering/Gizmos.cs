// Engine stand-in: Gizmos. Colour and matrix are held; every draw is a no-op.
namespace UnityEngine
{
	public static class Gizmos
	{
		public static Color color = new Color(1f, 1f, 1f, 1f);
		public static Matrix4x4 matrix = Matrix4x4.identity;

		/// <summary>
		/// Unity draws these in the editor; colour and matrix go unused.
		/// </summary>
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawRay(Ray r) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawIcon(Vector3 center, string name) { }
	}
}
