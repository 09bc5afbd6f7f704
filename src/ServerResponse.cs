/// <summary>
/// The JSON part of the server's answer (before the first '|'; what follows is the saved game):
/// the transaction type echoed, the status ("1" done; for a status check "2" not subscribed,
/// "3" subscribed, "4" low load; or "Multiple login", "Invalid code"), "1" when a save is stored,
/// and the daily gems.
/// </summary>
public class ServerResponse
{
	public string transType;
	public string subsResStat;
	public string saveResStat;
	public string gemReward;
}
