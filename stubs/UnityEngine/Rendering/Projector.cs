// Engine stand-in: Projector holds its projection settings and material; nothing is projected.
namespace UnityEngine
{
	public class Projector : Behaviour
	{
		public float farClipPlane = 100f;
		public float orthographicSize = 10f;
		public Material material;
	}
}
