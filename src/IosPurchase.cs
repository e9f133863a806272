/*
 * Runs iOS in-app purchases through one shared instance, in the same shape as the Android flow:
 * stored callbacks, a server reservation, the native buy, a server report and a native consume.
 * InitPurchase clears the selected product ID, so a purchase answered without StartPurchase takes
 * its ID from the store response. The value the store returns in its signature field goes
 * unchanged to both the server report and the consume. A completed purchase ends with success and
 * an uninit of the native plugin, while a consume in check mode fires the recovery callback with
 * "RESTART".
 */
using PfNativePlugins;
using Prirerex;
using System;
using System.Collections.Generic;
using UnityEngine;

public class IosPurchase {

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
    /// Set only through SetPurcahseRecoveryCallback and invoked with "RESTART" when a consume
    /// succeeds in check mode.
    /// </summary>
    private System.Action<string> purchaseRecoveryAction = null;

    private WebAPIData.MasterArticleList select_item { get; set; }
    private string select_product_id { get; set; }

    /// <summary>
    /// True (set by InitPurchase) sends a successful consume to the recovery callback, and false
    /// (set by StartPurchase) sends it to successAction; OnCheckPurchaseCallback takes the error
    /// branch when it is false.
    /// </summary>
    private bool _checkPurchaseMode = false;

    private IosPurchase()
    {
    }

    static  IosPurchase()
    {
        m_Instance = new IosPurchase();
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

        //iOSでは消費廻りをPFで処理するので、IDは空で送ってもらう
        select_product_id = string.Empty;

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

        // Only the exact string "SUCCESS" counts; any other result goes to errorAction with the
        // code and the raw JSON.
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

    //商品一覧取得
    public void SetItemList(List<WebAPIData.MasterArticleList> list, System.Action<string> successAct, System.Action<string, int, string> errorAct)
    {
        successAction = successAct;
        errorAction = errorAct;

        string join_is = string.Empty;

        int i = 0;

        foreach (WebAPIData.MasterArticleList item in list)
        {
            // i++ yields 0 on the first item, so only later IDs get a comma prefix. IDs 101 and
            // 102 become "101,102", and an empty list sends an empty string.
            if (i++ >= 1)
            {
                join_is += ",";
            }

            join_is += string.Empty + item.charge_article_item_id;
        }

        PurchasePlugin.Get().setItemList(join_is);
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
        return PurchasePlugin.Get().getItemList();
    }

    //課金を確認し、消費(再起動)を行う
    public void CheckPurchase(System.Action<string> successAct, System.Action<string, int, string> errorAct)
    {
        // Does not call Initialize or change check mode, so the answer reaches this class only if
        // an earlier InitPurchase or StartPurchase subscribed the handlers, and that call's mode
        // decides the branch taken.
        successAction = successAct;
        errorAction = errorAct;

        PurchasePlugin.Get().checkPurchase();
    }

    //復元される商品は課金時点のチャージ額よりも500円低いものを受け取ってくる
    private void OnCheckPurchaseCallback(string response_str)
    {
        BuyPurchaseResponse response;
        response = JsonUtil.ToObject<BuyPurchaseResponse>(response_str);

        //復元商品を受け取った
        if (response.result == RESPONSE_SUCCESS && !string.IsNullOrEmpty(response.response) && _checkPurchaseMode)
        {


        }
        //復元商品がない
        else if (response.result == RESPONSE_SUCCESS && string.IsNullOrEmpty(response.response)  && _checkPurchaseMode)
        {
            // Nothing pending in check mode: succeeds at once without a consume.
            successAction(RESPONSE_SUCCESS);
        }
        else
        {
            // Also reached whenever check mode is off, as it is after StartPurchase.
            if (errorAction != null)
            {
                errorAction(RESPONSE_ERROR, response.code, response_str);
            }
        }
    }

    public void StartPurchase(WebAPIData.MasterArticleList item, System.Action<string> successAct, System.Action<string, int, string> errorAct)
    {
        Initialize();

        successAction = successAct;
        errorAction = errorAct;

        //これはチェックに使用しない
        _checkPurchaseMode = false;

        // Stored before the reservation; a non-empty ID here makes OnBuyItemCallback report this
        // item rather than the store's product ID.
        select_item = item;
        select_product_id = item.charge_article_item_id;

        PaymentReserve(select_product_id);
    }


    /// <summary>
    /// The parameter hides the select_product_id property, and the lambda captures the parameter,
    /// so the buy uses the ID passed in even if the property changes before the server answers.
    /// </summary>
    private void PaymentReserve(string select_product_id)
    {
        PaymentMobile.GetInstance().PaymentReserve(select_product_id,
            (string sku_id) =>
            {
                BuyItem(select_product_id);
            }, (int error) =>
            {
                if (errorAction != null)
                {
                    errorAction(RESPONSE_ERROR, error, string.Empty);
                }
            }
        );

    }

    private void BuyItem(string select_product_id)
    {
        PurchasePlugin.Get().buyItem(select_product_id);
    }

    private void OnBuyItemCallback(string response_str)
    {
        BuyPurchaseResponse response;
        response = JsonUtil.ToObject<BuyPurchaseResponse>(response_str);

        //iOSでは消費ポイントをPFで処理する
        if (response.result == RESPONSE_SUCCESS)
        {
            // Empty means InitPurchase cleared it and StartPurchase has not run since. The product
            // ID is then taken from response.response, and a placeholder item with portal_point 0
            // gives PaymentExecute its price.
            if (string.IsNullOrEmpty(select_product_id))
            {
                select_product_id = response.response;

                select_item = new WebAPIData.MasterArticleList();
                select_item.charge_article_item_id = select_product_id;
                select_item.portal_point = 0;
            }

            // response.signature goes in as the transaction argument unchanged, with no URL-safe
            // rewrite.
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

    private void PaymentExecute(string product_id, string receipt, string transction_id, int portal_point)
    {
        // The same value goes to the server as trans_or_sig and then to consumeItem, so the
        // consume names the transaction just reported.
        PaymentMobile.GetInstance().PaymentExecute(product_id, receipt, transction_id, portal_point,
            () =>
            {
                //消耗処理
                ItemConsume(transction_id);
            },
            (int error) =>
            {
                if (error == 851) //851：報告済みが返ってきたときは消費処理を行う
                {
                    // Treated like success, so a transaction the server already recorded is still
                    // consumed.
                    ItemConsume(transction_id);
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


    private void ItemConsume(string transaction_id = "")
    {
        // When the switch is off, nothing is sent and no consume answer follows.
        if (consumeFlg)
        {
            PurchasePlugin.Get().consumeItem(transaction_id);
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
                if (purchaseRecoveryAction != null)
                {
                    purchaseRecoveryAction("RESTART");
                }
            }
            else
            {
                // Purchase mode ends here with success and the end of the native session.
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
        // Called without a null check, so StartPurchase needs a non-null success callback; uninit
        // runs only after it returns.
        successAction(RESPONSE_SUCCESS);

        Uninitialize();
    }


    //シングルトン管理
    private static IosPurchase m_Instance;
    /// <summary>
    /// Every caller shares this one instance, so callbacks, check mode and the selected item are
    /// shared across all users of the class.
    /// </summary>
    public static IosPurchase GetInstance()
    {
        if (m_Instance == null)
        {
            m_Instance = new IosPurchase();
        }

        return m_Instance;
    }

}
