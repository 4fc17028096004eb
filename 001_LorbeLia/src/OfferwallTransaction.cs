/**
 * This contains data about completed offers that have been rewarded.
 */
public class OfferwallTransaction
{
	public string GoldAwarded;
	public string TransactionId;
	
	/// <summary>
	/// Both values are kept as given; the gold amount is not parsed.
	/// </summary>
	public void SetOfferwallTransaction(string goldAwarded, string transactionId)
	{
		GoldAwarded   = goldAwarded;
		TransactionId = transactionId;
	}
}
