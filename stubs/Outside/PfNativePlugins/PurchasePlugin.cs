// Stand-in for the native store plug-in (PfNativePlugins.PurchasePlugin): a billing stand-in so the game's scripts run outside Unity.
// It answers unpaid: no purchase can be made and no purchase is found, unless a test's own call sets paymentAllowed.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PfNativePlugins
{
	public class PurchasePlugin
	{
		const string SUCCESS = "SUCCESS";
		const string ERROR = "ERROR";
		// Error code of a purchase the store did not make.
		const int NOT_PAID = -1;

		static PurchasePlugin instance;

		public static PurchasePlugin Get()
		{
			if (instance == null)
				instance = new PurchasePlugin();
			return instance;
		}

		/// <summary>
		/// False by default: the store makes no purchase. Only a test's own call sets it.
		/// </summary>
		public bool paymentAllowed { get; set; }

		// Answers are JSON strings, as the native side sends them.
		public event Action<string> onInitCallback;
		public event Action<string> onSetItemListCallback;
		public event Action<string> onCheckPurchaseCallback;
		public event Action<string> onBuyItemCallback;
		public event Action<string> onConsumeCallback;

		bool initialized;
		MobileItemList itemList = new MobileItemList();
		// Bought and not yet consumed: product ids and their transaction ids.
		List<string> unconsumed = new List<string>();
		List<string> unconsumedTransactions = new List<string>();
		int transactionCount;

		public void init()
		{
			initialized = true;
			Answer(onInitCallback, new BasicPurchaseResponse { result = SUCCESS });
		}

		public void uninit()
		{
			initialized = false;
		}

		public bool canPurchase()
		{
			return initialized && paymentAllowed;
		}

		/// <summary>
		/// The stand-in store sells nothing, so the item list it keeps stays empty (no store prices).
		/// </summary>
		public void setItemList(string productIds)
		{
			itemList = new MobileItemList();
			Answer(onSetItemListCallback, new BasicPurchaseResponse { result = SUCCESS });
		}

		public MobileItemList getItemList()
		{
			return itemList;
		}

		/// <summary>
		/// Reports a purchase bought and not consumed (none unless a test allowed payment).
		/// </summary>
		public void checkPurchase()
		{
			var res = new BuyPurchaseResponse { result = SUCCESS, response = string.Join(",", unconsumed) };
			if (unconsumed.Count > 0)
			{
				res.receipt = "stand-in-receipt-" + unconsumedTransactions[0];
				res.signature = unconsumedTransactions[0];
			}
			Answer(onCheckPurchaseCallback, res);
		}

		public void buyItem(string productId)
		{
			if (!canPurchase())
			{
				Answer(onBuyItemCallback, new BuyPurchaseResponse { result = ERROR, code = NOT_PAID });
				return;
			}
			transactionCount++;
			string transaction = transactionCount.ToString();
			unconsumed.Add(productId);
			unconsumedTransactions.Add(transaction);
			// The signature field carries the transaction id (what consumeItem takes).
			Answer(onBuyItemCallback, new BuyPurchaseResponse
			{
				result = SUCCESS,
				response = productId,
				receipt = "stand-in-receipt-" + transaction,
				signature = transaction,
			});
		}

		/// <summary>
		/// Consumes the purchase of the given transaction id, or the first one when the id is empty.
		/// </summary>
		public void consumeItem(string id)
		{
			int index = string.IsNullOrEmpty(id) ? (unconsumed.Count > 0 ? 0 : -1) : unconsumedTransactions.IndexOf(id);
			if (index < 0)
			{
				Answer(onConsumeCallback, new BasicPurchaseResponse { result = ERROR, code = NOT_PAID });
				return;
			}
			unconsumed.RemoveAt(index);
			unconsumedTransactions.RemoveAt(index);
			Answer(onConsumeCallback, new BasicPurchaseResponse { result = SUCCESS });
		}

		void Answer(Action<string> callback, BasicPurchaseResponse response)
		{
			if (callback != null)
				callback(JsonConvert.SerializeObject(response));
		}
	}
}
