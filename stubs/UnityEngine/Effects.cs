// Stands in for the Unity engine: Light, LightType, ParticleSystem, Animation (state kept; nothing lit, emitted or played).
namespace UnityEngine
{
	public enum LightType { Spot, Directional, Point }

	public sealed class Light : Behaviour
	{
		public LightType type { get; set; }
		public Color color { get; set; }
		public float intensity { get; set; }
		public float range { get; set; }
		public float spotAngle { get; set; }
		public int cullingMask { get; set; }
	}

	public sealed class ParticleSystem : Component
	{
		public float startSize { get; set; }
		public float startSpeed { get; set; }

		public void Stop() { }
	}

	public sealed class Animation : Behaviour
	{
		public void Stop() { }
	}
}
