/// <summary>
/// Holds the app-terms agreement flag copied from the terms service reply.
/// </summary>
public class PN_SollevikTermsData
{
	public bool app;	//!< アプリ規約への同意状態
}
