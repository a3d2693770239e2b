namespace Market
{
	/// <summary>
	/// Called with the transaction that succeeded or failed.
	/// </summary>
	public delegate void TransactionHandler(ITransaction transaction);

	/// <summary>
	/// A purchase the store runs through Excecute, which raises Success or Fail.
	/// </summary>
	public interface ITransaction
	{
		event TransactionHandler Success;
		event TransactionHandler Fail;

		Currency Exchange	{ get; set; }
		float Quantity		{ get; set; }
		float Price			{ get; set; }
		float Give			{ get; set; }
		Product Product		{ get; set; }
		Currency From		{ get; set; }
		Currency To			{ get; set; }
		bool BuyOnce		{ get; set; }

		void Excecute();
	}
}
