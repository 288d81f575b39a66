/*
 * Keeps the player's three currency balances in step with a remote inventory service through a
 * queue of pending transactions. Callers add purchases or consumptions with ItemPurchased or
 * ItemConsumed. Update sends only the front entry, and only while m_r2Inventory is not busy.
 * UpdateBalances removes that entry when the reply succeeds, then reconciles the local balance
 * held by PlayerData15 with the server figure. The queue is saved to and rebuilt from the profile,
 * and a front entry that was already sent before saving is checked again through
 * ValidateTransactionQueue after loading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

internal class PlayerInventory : MonoBehaviour
{
	/// <summary>
	/// Item keys sent to the server and used to index the balance table in replies; TOKEN_GOLD is
	/// paired with the Zomberries balance in PlayerData15.
	/// </summary>
	public const string TOKEN_GOLD		= "Gold";
	public const string TOKEN_CREDITS	= "Credits";
	public const string TOKEN_RESEARCH	= "ResearchPoints";

	private R2Inventory m_r2Inventory = null;

	/// <summary>
	/// One queued change to a single item: isPurchase chooses Purchase or Consume when it is sent,
	/// and posted records that Update has already sent it.
	/// </summary>
	private class Transaction
	{
		public string item = string.Empty;
		public int amount;
		/// <summary>
		/// NUM_PRODUCTS means no store product, which makes Update send a price of 0.
		/// </summary>
		public Purchases.eProduct productID = Purchases.eProduct.NUM_PRODUCTS;
		public bool isPurchase;
		public bool posted;
	}

	/// <summary>
	/// First-in, first-out list of pending transactions; index 0 is the only one ever sent, and it
	/// stays at the front until a successful reply or a validation removes it.
	/// </summary>
	private List<Transaction> m_tranactionQueue = new List<Transaction>( 4 );

	// Static singleton property
	private static PlayerInventory g_instance = null;

	void Awake()
	{
		g_instance = this;

		// Update and the callbacks all use this component, so nothing else here may run before
		// Awake.
		m_r2Inventory = gameObject.AddComponent<R2Inventory>() as R2Inventory;
	}

	/// <summary>
	/// Queues a zero-amount purchase for each currency; the replies carry the server balances, so
	/// UpdateBalances can compare them with the local ones.
	/// </summary>
	public void ReadFromServer()
	{	
		// ensure local values are equal to server values
		// this guards against tampering
		ItemPurchased( TOKEN_GOLD, 0, Purchases.eProduct.NUM_PRODUCTS );
		ItemPurchased( TOKEN_CREDITS, 0, Purchases.eProduct.NUM_PRODUCTS );
		ItemPurchased( TOKEN_RESEARCH, 0, Purchases.eProduct.NUM_PRODUCTS );
	}

	public void ItemPurchased( string item, int amount, Purchases.eProduct productID = Purchases.eProduct.NUM_PRODUCTS )
	{
		// Only appends; the transaction goes out from Update once it reaches the front of the
		// queue.
		Transaction transaction = new Transaction();
		transaction.item		= item;
		transaction.amount		= amount;
		transaction.productID	= productID;
		transaction.isPurchase	= true;
		m_tranactionQueue.Add( transaction );
	}

	public void ItemConsumed( string item, int amount )
	{
		Transaction transaction = new Transaction();
		transaction.item		= item;
		transaction.amount		= amount;
		transaction.isPurchase	= false;
		m_tranactionQueue.Add( transaction );
	}

	/// <summary>
	/// Sends at most one transaction per frame, always the front one; the entry is removed later in
	/// UpdateBalances, not here.
	/// </summary>
	void Update()
	{
		if( !m_r2Inventory.IsBusy() )
		{
			if( m_tranactionQueue.Count > 0 )
			{
				Transaction transaction = m_tranactionQueue[0];

				// send item request to server
				// a further transaction cannot be committed until all instances of the current item have been updated with the server
				if( transaction.isPurchase )
				{
					string curr = Purchases.Instance().GetCurrencyCode();
					float price = transaction.productID != Purchases.eProduct.NUM_PRODUCTS ? Purchases.Instance().GetProductPrice( transaction.productID ) : 0.0f;
					m_r2Inventory.Purchase( transaction.item, transaction.amount, curr, price, true, UpdateBalances );
				}
				else
				{
					m_r2Inventory.Consume( transaction.item, transaction.amount, UpdateBalances );
				}
				// Lets a save taken before the reply tell OnLoadProfile that this entry needs
				// checking.
				transaction.posted = true;
			}
		}
	}

	/// <summary>
	/// On failure or a null table nothing changes, so the front entry stays queued. Each balance
	/// entry must be a boxed double for the cast to succeed, and Convert.ToInt32 rounds it to the
	/// nearest integer.
	/// </summary>
	void UpdateBalances( bool success, Hashtable balances )
	{
		if( success && balances != null )
		{
			Transaction transaction = m_tranactionQueue[0];
			// Removed before UpdateItem runs, so GetItemsInQueue counts only the transactions
			// still waiting. Items other than the three tokens leave the queue with no balance
			// check.
			m_tranactionQueue.RemoveAt( 0 );

			if( transaction.item == TOKEN_GOLD )
			{
				int amountToAdjust = UpdateItem( TOKEN_GOLD, Convert.ToInt32( (double)balances[TOKEN_GOLD] ) );
				PlayerData15.Instance().AdjustZomberries( amountToAdjust );
			}
			else if( transaction.item == TOKEN_CREDITS )
			{
				int amountToAdjust = UpdateItem( TOKEN_CREDITS, Convert.ToInt32( (double)balances[TOKEN_CREDITS] ) );
				PlayerData15.Instance().AdjustCredits( amountToAdjust );
			}
			else if( transaction.item == TOKEN_RESEARCH )
			{
				int amountToAdjust = UpdateItem( TOKEN_RESEARCH, Convert.ToInt32( (double)balances[TOKEN_RESEARCH] ) );
				PlayerData15.Instance().AdjustResearchPoints( amountToAdjust );
			}
		}
	}
	
	/// <summary>
	/// Returns the change to apply to the local balance, which is 0 unless client-side correction
	/// is chosen. The check runs only when no further transaction for the item is queued, so
	/// pending changes are not taken for a mismatch. Example: client 120 and server 100 give a
	/// delta of 20. EnforceLocalValues queues a purchase of 20 for the server, and
	/// EnforceServerValues returns -20. If neither setting holds, the mismatch is only logged.
	/// </summary>
	private int UpdateItem( string item, int serverBalance )
	{
		int amountToAdjust = 0;

		int itemsInQueue = GetItemsInQueue( item );
		if( itemsInQueue == 0 )
		{
			int clientBalance = GetClientBalance( item );
			int delta = Mathf.Abs( clientBalance - serverBalance );
			if( delta != 0 )
			{
				Debug.LogWarning( "Inventory mismatch: " + item + " on server = " + serverBalance + " / " + item + " on client = " + clientBalance );

				FlurryBinding.logEvent( "INVENTORY MISMATCH " + item, false );
				Dictionary<string, string> parameters = AnalyticsTracker.Instance().GetParamsDictionary();

				// When both settings hold, local values take precedence.
				if( InventoryParams.Instance().EnforceLocalValues() )
				{
					Debug.LogWarning( "Correcting inventory on server" );
					if( clientBalance > serverBalance )
					{
						// Queued behind any other pending entries, so the server is corrected on a
						// later Update.
						ItemPurchased( item, delta );
						parameters.Add( "Adding" + item + "ToServer", delta.ToString() );
					}
					else
					{
						ItemConsumed( item, delta );
						parameters.Add( "Removing" + item + "FromServer", delta.ToString() );
					}

					AnalyticsTracker.Instance().LogEvent( "InventoryMismatch", parameters );
				}
				else if( InventoryParams.Instance().EnforceServerValues() )
				{
					Debug.LogWarning( "Correcting inventory on client" );
					if( clientBalance > serverBalance )
					{
						amountToAdjust = -delta;
						parameters.Add( "Removing" + item + "FromClient", delta.ToString() );
					}
					else
					{
						amountToAdjust = delta;
						parameters.Add( "Adding" + item + "ToClient", delta.ToString() );
					}

					AnalyticsTracker.Instance().LogEvent( "InventoryMismatch", parameters );
				}
			}
		}

		return amountToAdjust;
	}

	private int GetClientBalance( string item )
	{
		if( item == TOKEN_GOLD )
		{
			return PlayerData15.Instance().GetNumZomberries();
		}
		else if( item == TOKEN_CREDITS )
		{
			return PlayerData15.Instance().GetNumCredits();
		}
		else if( item == TOKEN_RESEARCH )
		{
			return PlayerData15.Instance().GetNumResearchPoints();
		}
		else
		{
			// Unknown items report 0.
			return 0;
		}
	}
		
	// Save/Load Functions
	private void OnResetProfile()
	{
		// Drops every pending transaction, whether sent or not.
		m_tranactionQueue.Clear();
	}
	
	/// <summary>
	/// Writes the count first, then each transaction under indexed keys such as item0 and amount0;
	/// OnLoadProfile reads the same keys under the same Inventory path, so both must change
	/// together.
	/// </summary>
	private void OnSaveProfile( SaveProfileUtil profile )
	{
		profile.PushPath( "Inventory" );

		int queueCount = m_tranactionQueue.Count;
		profile.SerialiseValue( "queueCount", ref queueCount );
		for( int transactionIndex = 0; transactionIndex < queueCount; transactionIndex++ )
		{
			Transaction transaction = m_tranactionQueue[transactionIndex];
			profile.SerialiseValue( "item" + transactionIndex, ref transaction.item );
			profile.SerialiseValue( "amount" + transactionIndex, ref transaction.amount );
			profile.SerialiseValue( "productID" + transactionIndex, ref transaction.productID );
			profile.SerialiseValue( "isPurchase" + transactionIndex, ref transaction.isPurchase );
			profile.SerialiseValue( "posted" + transactionIndex, ref transaction.posted );
		}

		profile.PopPath();
	}

	private void OnLoadProfile( LoadProfileUtil profile )
	{
		profile.PushPath( "Inventory" );
		
		int queueCount = 0;
		profile.SerialiseValue( "queueCount", ref queueCount );

		// Clearing first means a load replaces the queue instead of adding to it.
		m_tranactionQueue.Clear();
		for( int transactionIndex = 0; transactionIndex < queueCount; transactionIndex++ )
		{
			Transaction transaction = new Transaction();
			profile.SerialiseValue( "item" + transactionIndex, ref transaction.item );
			profile.SerialiseValue( "amount" + transactionIndex, ref transaction.amount );
			profile.SerialiseValue( "productID" + transactionIndex, ref transaction.productID );
			profile.SerialiseValue( "isPurchase" + transactionIndex, ref transaction.isPurchase );
			profile.SerialiseValue( "posted" + transactionIndex, ref transaction.posted );
			m_tranactionQueue.Add( transaction );
		}

		profile.PopPath();

		if( queueCount > 0 )
		{
			if( m_tranactionQueue[0].posted )
			{
				// first transaction was posted but its callback had not arrived when the saved data was stored
				// send a null inquiry to get the balance on the server for this transaction
				// if null inquiry fails, we'll catch it in Update next time round
				Transaction transaction = m_tranactionQueue[0];
				m_r2Inventory.Purchase( transaction.item, 0, Purchases.Instance().GetCurrencyCode(), 0.0f, false, ValidateTransactionQueue );
			}
		}
	}

	// validate the transaction queue for the first item
	// if everything is in order then we pop this transaction from the queue
	private void ValidateTransactionQueue( bool success, Hashtable balances )
	{
		// Requires a non-empty queue; it always judges the front entry.
		Transaction transaction = m_tranactionQueue[0];

		if( !success || balances == null )
		{
			// A failed inquiry is sent again with the same callback, so it repeats until one
			// succeeds.
			m_r2Inventory.Purchase( transaction.item, 0, Purchases.Instance().GetCurrencyCode(), 0.0f, false, ValidateTransactionQueue );
		}
		else
		{
			// Signed total of every queued transaction for this item, the front one included:
			// purchases add and consumptions subtract.
			int itemDelta = 0;
			foreach( Transaction t in m_tranactionQueue )
			{
				if( t.item == transaction.item )
				{
					itemDelta += t.isPurchase ? t.amount : -t.amount;
				}
			}

			int serverBalance = Convert.ToInt32( (double)balances[transaction.item] );
			int clientBalance = GetClientBalance( transaction.item );
			int balanceDelta = serverBalance - clientBalance;

			// if balance delta equals queue delta then everything is sent in the right order
			// so we can pop this transaction off the front of the queue
			int delta = Mathf.Abs( balanceDelta ) - Mathf.Abs( itemDelta );
			// Example: the only queued entry is a purchase of 10, so itemDelta is 10. If server
			// and client balances match, balanceDelta is 0 and delta is -10, whose size equals the
			// amount, so the entry is popped. If the server is 10 above the client, delta is 0 and
			// the entry stays.
			if( Mathf.Abs( delta ) == Mathf.Abs( transaction.amount ) )
			{
				m_tranactionQueue.RemoveAt( 0 );
			}
		}
	}

	/// <summary>
	/// Counts entries for the item, not their amounts.
	/// </summary>
	private int GetItemsInQueue( string item )
	{
		int itemsInQueue = 0;
		foreach( Transaction t in m_tranactionQueue )
		{
			if( t.item == item )
			{
				++itemsInQueue;
			}
		}
		return itemsInQueue;
	}

	// static funcs
	public static PlayerInventory Instance()
	{
		// Null until an instance's Awake has run; if there are several, the last Awake wins.
		return g_instance;
	}
}
