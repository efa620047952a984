/*
 * Forwards inherit-code creation and password updates to native iOS functions linked into the app,
 * passing the arguments as a JSON string array. Results come back asynchronously through
 * InheritCodeHandler's static events. The caller's handlers are attached to those events before
 * each native call. On any other runtime platform both methods do nothing and neither handler is
 * called.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

namespace Sollevik
{
    public class InheritCodeIosService : IInheritCodeService
    {
        /// <summary>
        /// __Internal binds to symbols statically linked into the iOS player, so these calls
        /// resolve only in device builds.
        /// </summary>
        [DllImport("__Internal")]
        private static extern void SY_InheritCode_CreateWithPassword(string json);

        [DllImport("__Internal")]
        private static extern void SY_InheritCode_UpdatePassword(string json);

        public InheritCodeIosService()
        {
        }

        /// <summary>
        /// InheritCodeを作成する
        /// </summary>
        /// <param name="password">Password.</param>
        /// <param name="onSuccess">成功時に呼ばれるハンドラ</param>
        /// <param name="onError">失敗時に呼ばれるハンドラ</param>
        public void CreateWithPassword(string password, Action<InheritCode> onSuccess, Action<Error> onError)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // Subscribing before the native call means a result raised during that call still
                // reaches the handlers.
                InheritCodeHandler.didCreateWithPasswordEvent += onSuccess;
                InheritCodeHandler.didFailEvent += onError;

                // Serialized as a one-element JSON array, e.g. ["secret"].
                string pwCryptText = JsonFx.JsonWriter.Serialize(new string[] { password });

                SY_InheritCode_CreateWithPassword(pwCryptText);
            }
        }

        /// <summary>
        /// パスワードを更新する
        /// </summary>
        /// <param name="password">Password.</param>
        /// <param name="onSuccess">成功時に呼ばれるハンドラ</param>
        /// <param name="onError">失敗時に呼ばれるハンドラ</param>
        public void UpdatePassword(string inhertCode, string password, Action<InheritCode> onSuccess, Action<Error> onError)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                InheritCodeHandler.didResetPasswordEvent += onSuccess;
                InheritCodeHandler.didFailEvent += onError;

                // Element order is code then password, e.g. ["CODE","pw"].
                string pwCryptText = JsonFx.JsonWriter.Serialize(new string[] { inhertCode, password });

                SY_InheritCode_UpdatePassword(pwCryptText);
            }
        }
    }
}
