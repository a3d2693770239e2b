namespace Market
{
	/// <summary>
	/// Pays Price of a currency for Quantity of a product. It fails when the stock does not cover
	/// the price, or when BuyOnce is set and the product is already bought.
	/// </summary>
	public class TransactionVirtual : ITransaction
	{
		private float		m_price		= 0f;
		private float		m_quantity	= 0f;
		private Product		m_product	= null;
		private Currency	m_currency	= null;
		private bool		m_buyOnce	= false;

		public TransactionVirtual(float price, int quantity, Product product, Currency currency, bool buyOnce)
		{
			m_price		= price;
			m_quantity	= quantity;
			m_product	= product;
			m_currency	= currency;
			m_buyOnce	= buyOnce;
		}

		public event TransactionHandler Success;
		public event TransactionHandler Fail;

		/// <summary>
		/// Exchange is the currency paid with. From, To and Give belong to currency exchanges and
		/// are fixed stubs here.
		/// </summary>
		public Currency Exchange	{ get {return m_currency;} set {m_currency=value;} }
		public float Quantity		{ get {return m_quantity;} set {m_quantity=value;} }
		public float Price			{ get {return m_price;} set {m_price=value;} }
		public float Give			{ get {return 0f;} set {} }
		public Product Product		{ get {return m_product;} set {m_product=value;} }
		public Currency From		{ get {return null;} set {} }
		public Currency To			{ get {return null;} set {} }
		public bool BuyOnce			{ get {return m_buyOnce;} set {m_buyOnce=value;} }

		/// <summary>
		/// Takes the price from the current store's stock, then adds the quantity to the product.
		/// </summary>
		public void Excecute()
		{
			bool done = false;

			if(!(m_buyOnce && m_product.IsBought()))
				if(Store.Current.Take(m_currency, m_price))
				{
					m_product.Quantity += m_quantity;
					done = true;
				}

			if(done)
			{
				if(Success != null)
					Success(this);
			}
			else if(Fail != null)
				Fail(this);
		}
	}
}
