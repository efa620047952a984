/*
 * Wallet operations for the logged-in user: reading the balance, granting free currency for an
 * item and spending currency. Each method first requires a session from the platform and builds a
 * user-scoped path from its Guid. It then hands off to WebService's GET or POST helper, which runs
 * the request as a coroutine and delivers the JSON-decoded result to the callbacks.
 */
using System;
using System.Collections.Generic;

namespace Sollevik
{
    public class WalletWebService : WebService, IWalletService
    {
        public WalletWebService()
        {
        }

        /// <summary>
        /// 残高を取得する
        /// </summary>
        /// <param name="onSuccess">成功時に呼ばれるハンドラ</param>
        /// <param name="onError">失敗時に呼ばれるハンドラ</param>
        public void Balance(Action<Balance> onSuccess, Action<Error> onError)
        {
            // Prerequisites
            Session session = this.platform.GetSession();
            // Without a session, onError runs synchronously and no request is sent; the same check
            // opens Deposit and Withdraw.
            if (session == null)
            {
                onError(new Error(ErrorType.NotAuthenticated, "Please login first"));
                return;
            }

            // Conditions
            string path = "/v1/users/" + this.platform.GetSession().Guid + "/balance";

            // Action
            this._Get<Balance>(path, null, onSuccess, onError);
        }

        /// <summary>
        /// ウォレットから無料通貨を付与する
        /// </summary>
        /// <param name="itemId">アイテムID</param>
        /// <param name="onSuccess">成功時に呼ばれるハンドラ</param>
        /// <param name="onError">失敗時に呼ばれるハンドラ</param>
        public void Deposit(string itemId, Action<CurrencyInfo> onSuccess, Action<Error> onError)
        {
            // Prerequisites
            Session session = this.platform.GetSession();
            if (session == null)
            {
                onError(new Error(ErrorType.NotAuthenticated, "Please login first"));
                return;
            }

            // Conditions
            string path = "/v1/users/" + session.Guid + "/payment/deposit/free";
            // Sent form-encoded in the POST body together with platform, app_id, sdkrev and
            // format, which the base class adds; e.g. item_id=42&….
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("item_id", itemId);

            // Action
            this._Post<CurrencyInfo>(path, parameters, model =>
            {
                onSuccess(model);
            }, onError);
        }

        /// <summary>
        /// ウォレットから通貨を減らす
        /// </summary>
        /// <param name="amount">減らす量</param>
        /// <param name="productName">商品名</param>
        /// <param name="orderId">注文ID</param>
        /// <param name="onSuccess">成功時に呼ばれるハンドラ</param>
        /// <param name="onError">失敗時に呼ばれるハンドラ</param>
        public void Withdraw(int amount, string productName, string orderId, Action<CurrencyInfo> onSuccess, Action<Error> onError)
        {
            // Prerequisites
            Session session = this.platform.GetSession();
            if (session == null)
            {
                onError(new Error(ErrorType.NotAuthenticated, "Please login first"));
                return;
            }

            // Conditions
            string path = "/v1/users/" + session.Guid + "/payment/withdrawal/currency";
            // These keys must not include platform, app_id, sdkrev or format, because the base
            // class adds those with Dictionary.Add and a duplicate key throws.
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            // amount is converted to text with Convert.ToString, so 100 is sent as "100".
            parameters.Add("amount", amount);
            parameters.Add("product_name", productName);
            parameters.Add("order_id", orderId);

            // Action
            this._Post<CurrencyInfo>(path, parameters, model =>
            {
                onSuccess(model);
            }, onError);
        }
    }
}
