/// <summary>
/// Holds whether an RMS operation succeeded; the flag is false until set.
/// </summary>
public class PN_SollevikRmsResultData
{
	public bool result	= false;	//!< RMSの操作結果
}
