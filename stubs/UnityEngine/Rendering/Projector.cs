// Engine stand-in: Projector holds its projection settings and material; nothing is projected.
namespace UnityEngine
{
	public class Projector : Behaviour
	{
		public float nearClipPlane = 0.1f;
		public float farClipPlane = 100f;
		public float fieldOfView = 60f;
		public float aspectRatio = 1f;
		public bool orthographic;
		public float orthographicSize = 10f;
		public int ignoreLayers;
		public Material material;
	}
}
