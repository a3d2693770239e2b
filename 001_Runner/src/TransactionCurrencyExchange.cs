/*
 * Trades one currency for another through the current Store: From pays Price and To receives Give,
 * reported through Success or Fail.
 */
using UnityEngine;
using Market;


public class TransactionCurrencyExchange : ITransaction{
	//---- Attributes ------------------
	private float     m_quantity	= 0f;
	private float     m_price	= 0f;
	private float     m_give	= 0f;
	private Currency  m_from	= null;
	private Currency  m_to		= null;


	public TransactionCurrencyExchange(float price, Currency from, Currency to, float give){
		m_price	= price;
		m_from	= from;
		m_to	= to;
		m_give	= give;
	}
	//----------------------------------

	public event TransactionHandler Success;
	public event TransactionHandler Fail;

	/// <summary>
	/// Exchange and Product always read null and discard sets, and BuyOnce always reads false.
	/// </summary>
	public Currency Exchange 	{ get  {return null;} set  {} } //not need
	public float Quantity 		{get {return m_quantity;} set {m_quantity=value;}}
	public float Price			{get {return m_price;} set {m_price=value;}}
	public float Give 			{get {return m_give;} set {m_give=value;}}
	public Product Product 		{ get {return null;} set {} }
	public Currency From		{get {return m_from;} set {m_from=value;}}
	public Currency To			{get {return m_to;} set {m_to=value;}}
	public bool BuyOnce			{get {return false;} set {}}

	/// <summary>
	/// Store.Current must be set first. Give runs before Take, so when Take returns false, Fail
	/// fires after Give has already run; Success fires only when Enough, Give and Take all return
	/// true.
	/// </summary>
	public void Excecute()
	{
		bool done = false;
			
		if(Store.Current.Enough (From, Price))
			if(Store.Current.Give(To, Give))
				if(Store.Current.Take (From, Price))
				{
					if(Success != null)
						Success(this);
					done = true;
				}
			
		if(!done && Fail != null)
			Fail(this);
	}

}
