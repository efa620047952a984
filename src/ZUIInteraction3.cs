using UnityEngine;

/// <summary>
/// The interaction component ZUIButton requires on Unity 3.5 to 4.x (see its RequireComponent).
/// It behaves as ZUIInteraction; views find it as their interaction.
/// </summary>
[AddComponentMenu("Z/UI/Interaction")]
public class ZUIInteraction3 : ZUIInteraction
{
}
