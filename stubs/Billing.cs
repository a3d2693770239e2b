// Stand-in for the billing (app store) service that MyStore asks for real-money products (a
// non-empty IAP id). It answers every purchase unpaid (refused); only a test setting Paid itself
// makes it answer paid. Nothing else sets or resets Paid.
public static class Billing
{
	public static bool Paid = false;

	/// <summary>
	/// Asks for the purchase of the product with this IAP id; true means paid.
	/// </summary>
	public static bool Buy(string iapId)
	{
		return Paid;
	}
}
