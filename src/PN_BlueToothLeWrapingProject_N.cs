/*
 * Runs a Bluetooth LE exchange on top of the base class. vf_OnInitialize starts the hardware
 * interface and waits up to about 1.5 seconds for a success or failure callback. On success it
 * advertises the player and begins scanning; otherwise it tears down and calls the finish
 * callback. Scanning first shows a confirmation dialog and, unless that dialog is closed by tap,
 * searches with a 20-second limit. While notifying, a cancel dialog and loading icon stay up;
 * closing the dialog sets mCancelScan, which vf_IsScanCansel reports. SetUpData must run first,
 * since mRoot hosts the coroutines and mCallBack is invoked at the end.
 */
using System.Collections;
using UnityEngine;

public class PN_BlueToothLeWrapingProject_N : PN_BlueToothLeWrapingBase
{
    public void SetUpData(MonoBehaviour tBase, ZUIView tRoot, OnFinishDelegate tCallBack)
    {
        mBaseInst = tBase;
        mRoot     = tRoot;
        mCallBack = tCallBack;
    }

    /// <summary>
    /// デリゲート群
    /// </summary>
    public delegate void OnFinishDelegate();

    /// <summary>
    /// Hosts every coroutine of this flow; vf_BeginScan returns false while it is null, and
    /// vf_BeginNotify needs it set.
    /// </summary>
    private ZUIView mRoot;
    private PN_UI_ErrorWindow mCancelDlg;
    protected OnFinishDelegate mCallBack;
    /// <summary>
    /// Set by vf_EndNotify and read by IE_OpenCancelWindow each frame while its dialog is open.
    /// </summary>
    private bool mCancelWindlowDestroy = false;

    /// <summary>
    /// Beginsコール
    /// </summary>
    /// <returns></returns>
    public virtual bool vf_BeginScan()
    {
        // Restores input that vf_OnInitialize blocked and clears a cancel left from an earlier
        // notify.
        ZUIInputManager.abort = false;

        mCancelScan = false;

        if (mRoot == null) { return false; }

        mRoot.StartCoroutine(IE_OpenFindCheckWindow());

        return true;
    }

    /// <summary>
    /// フレンド検索ダイアログの表示
    /// </summary>
    private IEnumerator IE_OpenFindCheckWindow()
    {
        //検索ダイアログを表示
        PN_UI_ErrorWindow tErrorWindow = PN_SceneManager.GetPlayScreen().AddView<PN_UI_ErrorWindow>("ErrorWindow");
        tErrorWindow.Initialize(-1138, string.Empty);
        // Waits one frame at a time until the dialog is destroyed, since a destroyed Unity object
        // compares equal to null.
        while (tErrorWindow != null) { yield return null; }

        //タップ閉じされた場合は終了
        if (PN_Network.errorActionType == eErrorActionType.Other2) { yield break; }

        //20秒タイムアウト
        float tLimit = 20.0f;
        // Reached only when the dialog was not closed by tap, as reported through
        // PN_Network.errorActionType.
        vf_FindFriendByBlueTooth( tLimit );

    }

    /// <summary>
    /// 初期化成功時処理
    /// </summary>
    /// <returns></returns>
    protected override bool vf_SuccessfulScanMainProcessing()
    {
        // Advertising is set up before scanning so the other device can read this player's id.
        vf_SetUpPeripheral();
        vf_BeginScan();

        return true;
    }

    /// <summary>
    /// 初期化失敗時処理
    /// </summary>
    /// <returns></returns>
    protected override bool vf_FailedScanMainProcessing()
    {
        DeInitialize();
        // The finish callback runs on failure as well, so the caller is released either way.
        mCallBack();

        return true;
    }

    /// <summary>
    /// 渡す
    /// </summary>
    /// <returns></returns>
    protected override bool vf_BeginNotify()
    {
        // The dialog and loading icon stay up until vf_EndNotify removes them or the user closes
        // the dialog.
        mRoot.StartCoroutine(  IE_OpenCancelWindow() );
        PN_UI_NetworkLoadingIcon.Show();
        return true;
    }

    private IEnumerator IE_OpenCancelWindow()
    {
        //検索ダイアログを表示
        PN_UI_ErrorWindow tErrorWindow = PN_SceneManager.GetPlayScreen().AddView<PN_UI_ErrorWindow>("ErrorWindow");
        tErrorWindow.Initialize(-1139, string.Empty);
        // Kept so vf_EndNotify can remove this dialog immediately.
        mCancelDlg = tErrorWindow;
        mCancelWindlowDestroy = false;

        while (tErrorWindow != null)
        {
            if(mCancelWindlowDestroy)
            {
                if (tErrorWindow != null)
                {
                    tErrorWindow.Destroy();
                }
                yield break;
            }

            yield return null;
        }

        // Reached when the dialog disappeared without the flag being seen inside the loop, which
        // is treated as a user cancel.
        mCancelScan = true;
        PN_UI_NetworkLoadingIcon.Hide();
    }

    /// <summary>
    /// 渡し終え
    /// </summary>
    /// <returns></returns>
    protected override bool vf_EndNotify()
    {
        // When the user has already cancelled, the coroutine has hidden the icon and the dialog is
        // gone, so only the callback remains.
        if (!mCancelScan)
        {
            mCancelWindlowDestroy = true;
            mCancelDlg.DestroyImmediate();
            PN_UI_NetworkLoadingIcon.Hide();
        }

        // Called whether the exchange finished or was cancelled.
        mCallBack();

        return true;
    }

    /// <summary>
    /// dllCallback
    /// </summary>
    /// <returns></returns>
    protected override bool vf_IsScanCansel()
    {
        return mCancelScan;
    }

    /// <summary>
    /// BlueTooth機能初期化
    /// </summary>
    public override IEnumerator vf_OnInitialize()
    {
        // Blocks UI input during hardware start-up; it is released again at the end of this
        // coroutine.
        ZUIInputManager.abort = true;

        mScanInitialSuccessful = false;
        mScanFailed            = false;
        mPeripheralData.Clear();


        BluetoothLEHardwareInterface.FinishDeInitialize();
        // The device script is created once and reused on later runs; the loop below waits for
        // mScanInitialSuccessful or mScanFailed to turn true.
        if (mBluetoothDeviceScript == null)
        {
            mBluetoothDeviceScript =
                BluetoothLEHardwareInterface.Initialize( true, true,
                () => { vf_OnInitializeScanSuccessful(); },
                (error) => { vf_OnInitializeScanFailed(); } );
        }

        // Polls once per physics step and gives up after 1.5 seconds of summed delta; at a 0.02 s
        // fixed step that is 75 steps.
        float tTime = 0.0f;
        while (!mScanFailed && !mScanInitialSuccessful)
        {
            yield return new WaitForFixedUpdate();

            tTime += Time.deltaTime;
            if (tTime >= 1.5f) { break; }
        }

        if (mScanInitialSuccessful)
        {
            vf_SuccessfulScanMainProcessing();
        }
        else if (mScanFailed)
        {
            // A reported failure and a timeout with neither flag set both take the failure path.
            vf_FailedScanMainProcessing();
        }
        else
        {
            //検出できなかった
            vf_FailedScanMainProcessing();
        }

        ZUIInputManager.abort = false;

        yield return null;
    }

    /// <summary>
    /// BlueTooth機能初期化
    /// </summary>
    public override void vf_SetUpPeripheral()
    {
        //自分をセットアップ

        //名前
        BluetoothLEHardwareInterface.PeripheralName(PERIPHERAL_NAME);

        //アドバタイザ
        byte[] tAdvertisingData = System.BitConverter.GetBytes( PN_Player.playerId );

        BluetoothLEHardwareInterface.CreateCharacteristic(CHARACTERISTIC_UUID, BluetoothLEHardwareInterface.CBCharacteristicProperties.CBCharacteristicPropertyRead, BluetoothLEHardwareInterface.CBAttributePermissions.CBAttributePermissionsReadable, tAdvertisingData, tAdvertisingData.Length);
        // Advertising starts only once the service-creation callback fires.
        BluetoothLEHardwareInterface.CreateService(SERVICE_UUID, true, (string val) =>
        {
            BluetoothLEHardwareInterface.StartAdvertising(null);
        });

    }
}
