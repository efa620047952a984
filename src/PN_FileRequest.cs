/// <summary>
/// ファイル取得のリクエスト(実験シーンが持つだけで、まだ中身はない)
/// </summary>
public class PN_FileRequest
{
}
