/// <summary>
/// A scene controller subclass that declares no members of its own.
/// </summary>
public class PN_Scene_9200_Select : PN_SceneController
{
}
