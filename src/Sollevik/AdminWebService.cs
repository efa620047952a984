/*
 * Deletes the current user through a debug endpoint and, on success, sets the web platform's
 * stored session to null before calling onSuccess.
 */
using System;

namespace Sollevik
{
    public class AdminWebService : WebService, IAdminService
    {
        public AdminWebService()
        {
        }

        /// <summary>
        /// ユーザーを削除する
        /// </summary>
        /// <param name="onSuccess">成功時に呼ばれるハンドラ</param>
        /// <param name="onError">失敗時に呼ばれるハンドラ</param>
        public void DeleteUser(Action onSuccess, Action<Error> onError)
        {
            Logger.Buzz();

            // Sent as a GET through the base class. The decoded response is ignored, and failures
            // reach onError unchanged.
            this._Get<Delete>("/v1/debugs/removeuser", null, d =>
            {
                PlatformWeb platform = this.platform as PlatformWeb;
                // Only a PlatformWeb has its session cleared; other platform types keep theirs.
                if (platform != null)
                {
                    platform.SetSession(null);
                }

                onSuccess();
            }, onError);
        }
    }
}
