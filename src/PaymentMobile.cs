using System;
using System.Collections.Generic;
using Gene;
using Prirerex;
using UnityEngine;
using PfNativePlugins;

using sys_cp_gr8 = WebAPIData.MasterArticleList;

//課金処理
public class PaymentMobile
{
    private PaymentMobile() { }

    //シングルトンでアクセス
    static PaymentMobile()
    {
        m_Instance = new PaymentMobile();
    }

    //ポップアップ表示時にコールバック設定
    //再起動時に使用される
    public void SetPurcahseRecoveryCallback(System.Action<string> recovery_cb = null)
    {
#if UNITY_IOS
        IosPurchase.GetInstance().SetPurcahseRecoveryCallback(recovery_cb);
#else
        AndroidPurchase.GetInstance().SetPurcahseRecoveryCallback(recovery_cb);
#endif

    }

    //課金履歴からチャージ済みポイントを取得 3:アイテムを購入した人
    public void PaymentHistory(System.Action<int> success_cb, System.Action<int> error_cb = null)
    {
        //タイプ[3:アイテムを購入した人]で検索、購入済みの履歴を取得
        var type = 3;

        var obj = new WebAPI();
        //ページ数0、件数10000で取得し
        obj.PaymentHistory(type, 0, 0, 10000);

        //エラーの場合
        obj.SetErrorFunction((int code) =>
        {
            if (error_cb != null)
            {
                error_cb(code);
            }

            return false;
        });


        obj.RequestAllEnd(() =>
        {
            int total_portal_point = 0;

            //ポイントの計上
            if (WebAPI._PaymentHistoryData.count > 0)
            {
            foreach (var item in WebAPI._PaymentHistoryData.payment_list)
            {
                total_portal_point += item.portal_point;
            }
            }

            if (success_cb != null)
            {
                success_cb(total_portal_point);
            }
        });
    }

    public void PaymentReserve(string product_id, System.Action<string> success_cb, System.Action<int> error_cb = null)
    {
        var obj = new WebAPI();

        obj.PaymentAndroidReserve(product_id, 1);

        obj.SetErrorFunction((int code) =>
        {
            if (error_cb != null)
            {
                error_cb(code);
            }

            return false;
        });

        obj.RequestAllEnd(() =>
        {
            if (success_cb != null)
            {
                success_cb(WebAPI._PaymentAndroidReserveData.sku_id);
            }
        });
    }

    //課金報告
    public void PaymentExecute(string charge_article_item_id, string receipt, string trans_or_sig, int portal_point, System.Action success_cb, System.Action<int> error_cb = null, bool isCancel = false)
    {
        var obj = new WebAPI();
        obj.PaymentAndroidExecute(isCancel? 1:0, charge_article_item_id, receipt, trans_or_sig, portal_point);

        obj.SetErrorFunction((int code) =>
        {
            if (error_cb != null)
            {
                error_cb(code);
            }

            return false;
        });

        obj.RequestAllEnd(() =>
        {
            if (success_cb != null)
            {
                success_cb();
            }
        });
    }

    public void InitPurchase(System.Action<string> successAct, System.Action<string, int, string> errorAct)
    {
#if UNITY_IOS
        IosPurchase.GetInstance().InitPurchase(successAct,errorAct);
#else
        AndroidPurchase.GetInstance().InitPurchase(successAct, errorAct);
#endif
    }

    //商品一覧を取得する
    public void SetItemList(List<sys_cp_gr8> list, System.Action<string> successAct, System.Action<string, int, string> errorAct)
    {
#if UNITY_IOS
        IosPurchase.GetInstance().SetItemList(list, successAct, errorAct);
#else
        AndroidPurchase.GetInstance().SetItemList(list, successAct, errorAct);
#endif
    }

    //商品データをローカルから取り出す
    public MobileItemList GetItemList()
    {
#if UNITY_IOS
        return IosPurchase.GetInstance().GetItemList();
#else
        return AndroidPurchase.GetInstance().GetItemList();
#endif
    }

    public void CheckPurchase(System.Action<string> successAct, System.Action<string, int, string> errorAct)
    {

#if UNITY_IOS
        IosPurchase.GetInstance().CheckPurchase(successAct, errorAct);
#else
        AndroidPurchase.GetInstance().CheckPurchase(successAct, errorAct);
#endif
    }

    public bool CanPurchase()
    {
#if UNITY_IOS
        return IosPurchase.GetInstance().CanPurchase();
#else
        return AndroidPurchase.GetInstance().CanPurchase();
#endif
    }

    //アイテム購入
    public void StartPurchase(sys_cp_gr8 item, System.Action<string> successAct, System.Action<string, int, string> errorAct)
    {
#if UNITY_IOS
        IosPurchase.GetInstance().StartPurchase(item, successAct, errorAct);
#else
        AndroidPurchase.GetInstance().StartPurchase(item, successAct, errorAct);
#endif
    }

    //キャンセル報告
    public void CancelPurchase(sys_cp_gr8 item, System.Action successAct, System.Action errorAct = null)
    {
        PaymentExecute(item.charge_article_item_id, string.Empty, string.Empty, 0,
            () =>
            {
                if (successAct != null)
                {
                    successAct();
                }
            },
            (int error) =>
            {
                if (errorAct != null)
                {
                    errorAct();
                }
            }, true);
    }

    //Storeとの通信を終了する
    public void EndPurchase()
    {
        PfNativePlugins.PurchasePlugin.Get().uninit();
    }

    //ログインキャンセルかどうか
    public bool IsCancel(int error_code)
    {
        if (error_code == -1005)
        {//iOSユーザーキャンセルエラー
          return true;
        }

        return false;
    }

    //エラーが通信販売エラーかどうか
    public bool IsErrorCancel(int error_code)
    {
        if (error_code == 3)
        {
          return true;
        }

        return false;
    }

    //エラーコードからエラーメッセージを生成し返す
    public string MakeErrorMessage(int error_code, string result)
    {
        string message = string.Empty;

        return message;
    }

    public static PaymentMobile GetInstance()
    {
        if (m_Instance == null)
        {
            m_Instance = new PaymentMobile();
        }

        return m_Instance;
    }

    //シングルトン管理
    private static PaymentMobile m_Instance;
}
