/*
 * Runs Android in-app purchases through one shared instance that links the native PurchasePlugin
 * with the server calls in PaymentMobile. Each public entry stores one success and one error
 * callback, then starts a step whose asynchronous answer starts the next one. A purchase goes
 * through a server reserve, the native buy, a server report of the receipt and signature, and a
 * native consume, and only then reports success. CheckPurchase runs the same report-and-consume
 * tail for a pending store purchase and ends by firing the recovery callback with "RESTART".
 * Callbacks and the selected item live in fields, so starting a new flow replaces whatever an
 * unfinished one was waiting for.
 */
using PfNativePlugins;
using Prirerex;
using System;
using System.Collections.Generic;
using UnityEngine;

public class AndroidPurchase {

    private const string RESPONSE_SUCCESS = "SUCCESS";
    private const string RESPONSE_ERROR = "ERROR";
    /// <summary>
    /// Global switch read by ItemConsume: when false, no consume request is sent, so this class
    /// raises neither success nor recovery after the server report.
    /// </summary>
    public static bool consumeFlg = true;

    /// <summary>
    /// Guards Initialize so the five native events are subscribed once; subscribing again would run
    /// every handler twice per event.
    /// </summary>
    private bool isInitialize = false;

    /// <summary>
    /// Shared by every flow: each public entry overwrites this pair, and every native or server
    /// answer reports to whichever pair was set last.
    /// </summary>
    private System.Action<string> successAction = null;
    private System.Action<string, int, string> errorAction = null;

    /// <summary>
    /// Invoked with "RESTART" only when a consume succeeds in check mode; set through
    /// SetPurcahseRecoveryCallback, or directly since it is public.
    /// </summary>
    public System.Action<string> purchaseRecoveryAction = null;

    /// <summary>
    /// Item and product ID of the purchase in progress; OnBuyItemCallback reads them after the
    /// native buy answers, so they must be set before BuyItem runs.
    /// </summary>
    private WebAPIData.MasterArticleList select_item { get; set; }
    private string select_product_id { get; set; }

    /// <summary>
    /// Decides what a successful consume means: true (set by InitPurchase and CheckPurchase) leads
    /// to the recovery callback, and false (set by StartPurchase) leads to successAction. It also
    /// gates OnCheckPurchaseCallback, which takes the error branch when it is false.
    /// </summary>
    private bool _checkPurchaseMode = false;

    private AndroidPurchase()
    {
    }

    static  AndroidPurchase()
    {
        m_Instance = new AndroidPurchase();
    }

    //初期化処理
    private void Initialize()
    {
        if (isInitialize)
        {
            return;
        }

        isInitialize = true;

        //コールバック設定
        PurchasePlugin.Get().onInitCallback += OnInitCallback;
        // Each native completion is routed to one handler below, and this class never removes
        // these subscriptions.
        PurchasePlugin.Get().onSetItemListCallback += OnSetItemListCallback;
        PurchasePlugin.Get().onCheckPurchaseCallback += OnCheckPurchaseCallback;
        PurchasePlugin.Get().onBuyItemCallback += OnBuyItemCallback;
        PurchasePlugin.Get().onConsumeCallback += OnConsumeCallback;
    }

    private void Uninitialize()
    {
        PfNativePlugins.PurchasePlugin.Get().uninit();
    }

    //購入の可否
    public bool CanPurchase()
    {
        return PurchasePlugin.Get().canPurchase();
    }

    //アプリの再起動が必要な購入を再確認した時のコールバック設定
    public void SetPurcahseRecoveryCallback(System.Action<string> recoveryAct)
    {
        purchaseRecoveryAction = recoveryAct;
    }

    //初期化開始
    public void InitPurchase(System.Action<string> successAct, System.Action<string, int, string> errorAct)
    {
        // Must run before init() so that OnInitCallback is subscribed by the time the plugin
        // answers.
        Initialize();

        successAction = successAct;
        errorAction = errorAct;

        _checkPurchaseMode = true;

        PfNativePlugins.PurchasePlugin.Get().init();
    }

    //初期化完了
    private void OnInitCallback(string response_str)
    {
        BasicPurchaseResponse response;
        response = JsonUtil.ToObject<BasicPurchaseResponse>(response_str);

        // Only the exact string "SUCCESS" counts; any other result, including a missing one, goes
        // to errorAction with the code and the raw JSON.
        if (response.result == RESPONSE_SUCCESS)
        {
            if(successAction != null)
            {
                successAction(RESPONSE_SUCCESS);
            }
        }
        else
        {
            if(errorAction != null)
            {
                errorAction(RESPONSE_ERROR, response.code, response_str);
            }
        }
    }

    //商品一覧取得
    public void SetItemList(List<WebAPIData.MasterArticleList> list ,System.Action<string> successAct, System.Action<string, int, string> errorAct)
    {
        successAction = successAct;
        errorAction = errorAct;

        string join_is = string.Empty;

        int i = 0;

        foreach (WebAPIData.MasterArticleList item in list)
        {
            // i++ yields 0 on the first item, so only later IDs get a comma prefix. IDs 101, 102
            // and 103 become "101,102,103", and an empty list sends an empty string.
            if (i++>= 1)
            {
                join_is += ",";
            }

            join_is += string.Empty + item.charge_article_item_id;
        }

        //リストの取得
        PfNativePlugins.PurchasePlugin.Get().setItemList(join_is);
    }

    //商品一覧受信
    private void OnSetItemListCallback(string response_str)
    {
        BasicPurchaseResponse response;
        response = JsonUtil.ToObject<BasicPurchaseResponse>(response_str);

        if (response.result == RESPONSE_SUCCESS)
        {
            if (successAction != null)
            {
                successAction(RESPONSE_SUCCESS);
            }
        }
        else
        {
            if (errorAction != null)
            {
                errorAction(RESPONSE_ERROR, response.code, response_str);
            }
        }
    }

    //商品データ取得
    public MobileItemList GetItemList()
    {
        // Reads straight from the plugin, with no native request and no change to this class's
        // state.
        return PfNativePlugins.PurchasePlugin.Get().getItemList();
    }


    //課金を確認し、消費(再起動)を行う
    public void CheckPurchase(System.Action<string> successAct, System.Action<string, int, string> errorAct)
    {
        Initialize();

        successAction = successAct;
        errorAction = errorAct;

        _checkPurchaseMode = true;

        Log.Info("############## CheckPurchase ################");

        PfNativePlugins.PurchasePlugin.Get().checkPurchase();
    }

    private void OnCheckPurchaseCallback(string response_str)
    {
        Log.Info("############## OnCheckPurchaseCallback ################");
        Log.Info("responce_str:{0}", response_str);
        BuyPurchaseResponse response;
        response = JsonUtil.ToObject<BuyPurchaseResponse>(response_str);

        //復元商品を受け取った
        if (response.result == RESPONSE_SUCCESS && !string.IsNullOrEmpty(response.response) && _checkPurchaseMode)
        {
            //受け取るのはチャージポイント計算に影響しない課金額の少ないもの
            string[] split = response.response.Split(',');
            // Only the first comma-separated product is restored per check, so "p1,p2" reports and
            // consumes "p1".
            string product_id = split[0];
            select_product_id = product_id;

            // A bare item is built from the ID alone, so the portal_point passed below is whatever
            // the MasterArticleList constructor leaves.
            var item = new WebAPIData.MasterArticleList();
            item.charge_article_item_id = product_id;
            select_item = item;

            // Enters the shared report-and-consume tail; with check mode on, a successful consume
            // ends in purchaseRecoveryAction rather than successAction.
            PaymentExecute(product_id, response.receipt, response.signature, item.portal_point);

        }
        //復元商品がない
        else if (response.result == RESPONSE_SUCCESS && string.IsNullOrEmpty(response.response) && _checkPurchaseMode)
        {
            // Nothing pending: the check ends here with success and no consume.
            successAction(RESPONSE_SUCCESS);
        }
        else
        {
            // Also reached whenever check mode is off, so a check answer arriving during a
            // StartPurchase flow goes to that flow's errorAction.
            if (errorAction != null)
            {
                errorAction(RESPONSE_ERROR, response.code, response_str);
            }
        }
    }

    public void StartPurchase(WebAPIData.MasterArticleList item, System.Action<string> successAct, System.Action<string, int, string> errorAct)
    {
        //初期化が成功している必要がある
        //リストがすでにあることが必要
        Initialize();

        successAction = successAct;
        errorAction = errorAct;

        // Turning check mode off makes the final consume report success instead of asking for a
        // restart.
        _checkPurchaseMode = false;

        // Stored before the reservation so that OnBuyItemCallback can report this item's ID and
        // portal_point.
        select_item = item;
        select_product_id = item.charge_article_item_id;

        //購入開始処理
        PaymentReserve(select_product_id);
    }

    private void PaymentReserve(string product_id)
    {
        // The server reservation comes first, and only its success starts the native buy. A server
        // error code goes to errorAction with an empty response string.
        PaymentMobile.GetInstance().PaymentReserve(product_id,
            (string sku_id) =>
            {
                BuyItem(product_id);
            },
            (int error) =>
            {
                if (errorAction != null)
                {
                    errorAction(RESPONSE_ERROR, error,string.Empty);
                }
            }
        );
    }

    private void BuyItem(string product_id)
    {
        PfNativePlugins.PurchasePlugin.Get().buyItem(product_id);
    }

    private void OnBuyItemCallback(string response_str)
    {
        BuyPurchaseResponse response;
        response = JsonUtil.ToObject<BuyPurchaseResponse>(response_str);

        if (response.result == RESPONSE_SUCCESS)
        {
            // Reports the stored product with the store's receipt and signature, passing the
            // item's portal_point as the price.
            PaymentExecute(select_product_id, response.receipt, response.signature, select_item.portal_point);
        }
        else
        {
            if (errorAction != null)
            {
                errorAction(RESPONSE_ERROR, response.code, response_str);
            }
        }
    }

    //課金報告
    private void PaymentExecute(string product_id, string receipt, string signature, int price)
    {
        // Rewrites the Base64 signature into the URL-safe form that GeneBase64.SafeBase64Encode
        // produces: "ab+/cd==" becomes "ab-_cd".
        signature = signature.Replace("+", "-").Replace("/", "_");
        signature = signature.Replace("=", string.Empty);

        PaymentMobile.GetInstance().PaymentExecute(product_id, receipt, signature, price,
            () =>
            {
                //消耗処理
                ItemConsume();
            },
            (int error) =>
            {
                if (error == 851) //851：報告済みが返ってきたときは消費処理を行う
                {
                    // Treated like success, so a receipt the server has already recorded is still
                    // consumed and the flow can finish.
                    ItemConsume();
                }
                else
                {
                    if (errorAction != null)
                    {
                        errorAction(RESPONSE_ERROR, error, string.Empty);
                    }
                }
            }
        );
    }

    private void ItemConsume()
    {
        if(consumeFlg)
        {
            // Consumes with an empty ID; the Android path never passes a product or transaction ID
            // here.
            PfNativePlugins.PurchasePlugin.Get().consumeItem(string.Empty);
        }
    }

    private void OnConsumeCallback(string response_str)
    {
        BasicPurchaseResponse response;
        response = JsonUtil.ToObject<BasicPurchaseResponse>(response_str);

        if (response.result == RESPONSE_SUCCESS)
        {
            //チェックモードの時は消費に成功するとアプリ再起動を行う
            if (_checkPurchaseMode)
            {
                if(purchaseRecoveryAction != null)
                {
                    purchaseRecoveryAction("RESTART");
                }
            }
            else
            {
                PaymentResult();
            }
        }
        else
        {
            if (errorAction != null)
            {
                errorAction(RESPONSE_ERROR, response.code, string.Empty + response_str);
            }
        }

    }

    private void PaymentResult()
    {
        // Called without a null check, so StartPurchase must be given a non-null success callback.
        successAction(RESPONSE_SUCCESS);
    }

    //シングルトン管理
    private static AndroidPurchase m_Instance;
    /// <summary>
    /// Every caller shares this one instance, so callbacks, check mode and the selected item are
    /// shared across all users of the class.
    /// </summary>
    public static AndroidPurchase GetInstance()
    {
        if (m_Instance == null)
        {
            m_Instance = new AndroidPurchase();
        }

        return m_Instance;
    }

}
