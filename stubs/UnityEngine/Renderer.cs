// Stands in for the Unity engine: Renderer, MeshRenderer, ParticleSystemRenderer, MeshFilter (state kept, nothing drawn).
namespace UnityEngine
{
	public class Renderer : Component
	{
		bool m_Enabled = true;
		bool m_Instanced;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Material sharedMaterial { get; set; }
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }

		// First use makes the renderer's own copy of the shared material, as in Unity.
		public Material material
		{
			get
			{
				if (!m_Instanced && sharedMaterial != null)
				{
					sharedMaterial = (Material)Instantiate(sharedMaterial);
					m_Instanced = true;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; m_Instanced = true; }
		}

		public Material[] materials
		{
			get { return sharedMaterial == null ? new Material[0] : new Material[] { material }; }
		}
	}

	public sealed class MeshRenderer : Renderer { }

	public sealed class ParticleSystemRenderer : Renderer { }

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
	}
}
