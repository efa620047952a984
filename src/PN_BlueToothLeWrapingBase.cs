/*
 * Wraps the BluetoothLEHardwareInterface plugin to find nearby peripherals that advertise one
 * service and to read an integer from one characteristic on each of them. vf_FindFriendByBlueTooth
 * starts the ScanProcessing coroutine on mBaseInst. The scan callback vf_OnScanFinish connects to
 * each reported device, and vf_OnCharacteristicAction reads from it. vf_AddCharacteristicData
 * stores each decoded number once in mPeripheralData. ScanProcessing stops when the wait interval
 * runs out, when vf_IsScanCansel returns true, or when IsAllStack finds no reads still pending.
 * The search returns false while mBaseInst is null, and the scan callback does nothing while
 * mBluetoothDeviceScript is null.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ブルートゥースによるフレンド検索
/// 
/// 使い方
/// インスタンスを生成しInitializeを呼び出す
/// 使用するMonoクラスを引数で渡す
/// 準備が完了したら、vf_OnInitializeScanSuccessfulが呼ばれる
/// vf_FindFriendByBlueTooth()で、検索できる
/// 検索結果は、PeripheralDataで返す。
/// 
/// 制限
/// 同時に複数使用しないこと。
/// 
/// </summary>
public class PN_BlueToothLeWrapingBase
{

    public delegate void OnFinishDelegate();

    /// <summary>
    /// Used both as the scan filter and as the service that is read. CHARACTERISTIC_UUID below is
    /// the characteristic read on every connected device.
    /// </summary>
    protected const string SERVICE_UUID = "1851";
    protected const string CHARACTERISTIC_UUID = "2AFA";
    protected const string PERIPHERAL_NAME = "device";

    protected bool mScanInitialSuccessful = false;
    protected bool mScanFailed = false;
    protected bool mIsScanning = false;
    protected bool mCancelScan = false;
    /// <summary>
    /// Number of devices whose read is still pending. Each scan callback raises it and each
    /// finished read lowers it through IsAllStack; reaching zero ends the scan early.
    /// </summary>
    protected int mFindDeviceCount = 0;

    /// <summary>
    /// In seconds, compared with the sum of Time.deltaTime in ScanProcessing.
    /// </summary>
    protected float mFindWaitInterval;

    /// <summary>
    /// The PeripheralData property hands out this same list, so the clears in ScanProcessing,
    /// EndFind and DeInitialize also empty any list a caller is holding.
    /// </summary>
    protected List<string> mPeripheralData = new List<string>();

    protected BluetoothDeviceScript mBluetoothDeviceScript;
    /// <summary>
    /// MonoBehaviour that hosts the scan coroutine.
    /// </summary>
    protected MonoBehaviour mBaseInst;

    protected OnFinishDelegate up;

    /// <summary>
    /// 検索できた機器を破棄する
    /// </summary>
    public void EndFind()
    {
        // Resets the search state like DeInitialize, but keeps mBaseInst and
        // mBluetoothDeviceScript, so a new search can start without setting them again.
        mScanInitialSuccessful = false;
        mScanFailed = false;
        mIsScanning = false;
        mCancelScan = false;
        mFindDeviceCount = 0;
        mPeripheralData.Clear();
        BluetoothLEHardwareInterface.StopScan();
    }


    //
    // Properties
    //

    /// <summary>
    /// スキャンの準備が成功していれば、true
    /// </summary>
    public bool ScanInitialSuccessful
    {
        get { return mScanInitialSuccessful; }
    }

    /// <summary>
    /// スキャンの準備に失敗していれば、true
    /// </summary>
    public bool ScanFailed
    {
        get { return mScanFailed; }
    }

    /// <summary>
    /// スキャン中であれば、true
    /// </summary>
    public bool IsScanning
    {
        get { return mIsScanning; }
    }

    /// <summary>
    /// ペリフェラルから読み込んだデータが入っているリスト
    /// </summary>
    public List<string> PeripheralData
    {
        get { return mPeripheralData; }
    }


    // コールバック関数を書いておくので呼ばれたいタイミングで呼ばれるようにしてください
    /// <summary>
    /// 準備が完了すると、呼ばれます
    /// </summary>
    protected virtual bool vf_OnInitializeScanSuccessful()
    {
        mScanInitialSuccessful = true;
        return true;
    }

    protected virtual bool vf_OnInitializeScanFailed()
    {
        mScanFailed = true;
        return true;
    }

    protected virtual bool vf_BeginNotify()
    {
        return true;
    }

    protected virtual bool vf_EndNotify()
    {
        return true;
    }

    /// <summary>
    /// Polled once per frame by ScanProcessing and ScanMonitoring. This class only ever sets
    /// mCancelScan to false.
    /// </summary>
    protected virtual bool vf_IsScanCansel()
    {
        return mCancelScan;
    }

    public virtual void vf_SetUpPeripheral()
    {
    }

    /// <summary>
    /// スキャンと接続を終了する
    /// </summary>
    public bool Disconnect()
    {
        //スキャンを終了
        BluetoothLEHardwareInterface.StopScan();
        // Advertising is stopped with no completion callback, and then the local characteristics
        // and services are removed.
        BluetoothLEHardwareInterface.StopAdvertising(null);

        BluetoothLEHardwareInterface.RemoveCharacteristics();
        BluetoothLEHardwareInterface.RemoveServices();


        return true;
    }

    /// <summary>
    /// 初期化を初める入り口
    /// 初期がに失敗したら、vf_OnInitializeScanFailedが呼ばれる。
    /// vf_SetUpPeripheralが呼ばれたら、vf_OnInitializeScanSuccessfulが呼ばれる
    /// </summary>
    public virtual IEnumerator vf_OnInitialize()
    {
        yield return null;
    }



    /// <summary>
    /// スキャン完了時にキックされます。
    /// </summary>
    protected virtual bool vf_SuccessfulScanMainProcessing()
    {
        return true;
    }

    /// <summary>
    /// スキャン失敗時にキックされます
    /// </summary>
    protected virtual bool vf_FailedScanMainProcessing()
    {
        return true;
    }

    /// <summary>
    /// 検索を行うエントリポイント
    /// </summary>
    /// <returns></returns>
    public virtual bool vf_FindFriendByBlueTooth( float tWaitInterval )
    {
        // A second search is refused while one is running. vf_EndNotify is still called, so the
        // end handler runs even though vf_BeginNotify was not.
        if( mIsScanning == true )
        {
            vf_EndNotify();
            return false;
        }
        mFindWaitInterval = tWaitInterval;
        vf_BeginNotify();

		// null チェック
		if (mBaseInst == null) {
            vf_EndNotify();
            return false;
        }
		
        // The coroutine belongs to mBaseInst, so Unity stops it if that object is destroyed or
        // deactivated. In that case the StopScan and vf_EndNotify at the end of ScanProcessing are
        // never reached.
        mBaseInst.StartCoroutine(ScanProcessing());

        return true;
    }

    /// <summary>
    /// Like the loop in ScanProcessing, but with no timeout: it only turns a cancel into a stop,
    /// and otherwise waits until something else clears mIsScanning.
    /// </summary>
    protected IEnumerator ScanMonitoring()
    {
        while (mIsScanning == true)
        {
            yield return null;

            // 外部からのキャンセルの場合
            if (vf_IsScanCansel() == true)
            {
                mIsScanning = false;
            }
        }
    }

    /// <summary>
    /// 検索中に呼ばれるデフォルトコールバック関数
    /// </summary>
    /// 
    public virtual bool vf_BeginScan()
    {
        // 何も処理しません
        return true;
    }

    /// <summary>
    /// スキャンを行い、指定時間経過かキャンセルで終了する
    /// </summary>
    /// 

    public IEnumerator ScanProcessing()
    {
        // Reset before the plugin is asked to scan, so that results and pending reads belong to
        // this scan only.
        mPeripheralData.Clear();
        mFindDeviceCount = 0;
        mIsScanning = true;

        // スキャン中にキャンセルを押したときはもう一回このコールバックが帰ってくるから気をつけて
        BluetoothLEHardwareInterface.ScanForPeripheralsWithServices(new string[] { SERVICE_UUID }, vf_OnScanFinish);

        float time = 0;
        while (mIsScanning == true)
        {
            yield return null;
            if (vf_IsScanCansel() == true)
            {
                mIsScanning = false;
                break;
            }


            // Example: with an interval of 5 and a steady 60 frames per second, the loop ends
            // after about 300 frames unless the reads finish first.
            time += Time.deltaTime;

            if (time >= mFindWaitInterval)
            {
                mIsScanning = false;
                break;
            }
        }
        // Reached on every exit from the loop, whether by timeout, cancel or all reads done.
        BluetoothLEHardwareInterface.StopScan();
        vf_EndNotify();
    }

    //
    // Delegate
    //


    protected virtual void vf_OnScanFinish(string tId, string tName)
    {
        if (mBluetoothDeviceScript == null)
        {
            Debug.LogWarning("mBluetoothDeviceScript is null");
            return;
        }
        if (mBluetoothDeviceScript.DiscoveredDeviceList == null)
        {
            Debug.LogWarning("mBluetoothDeviceScript.DiscoveredDeviceList is null");
            return;
        }

        // The count grows by one on every callback, and only the device just found is
        // connected.
        mFindDeviceCount++;

        // Connects only to entries equal to tId; an id that appears twice gets two connection
        // requests. An id with no match has still raised mFindDeviceCount.
        foreach (var tDevice in mBluetoothDeviceScript.DiscoveredDeviceList)
        {
            if (tDevice != tId)
            {
                continue;
            }
            BluetoothLEHardwareInterface.ConnectToPeripheral(tDevice, vf_OnConnectAction, vf_OnServiceAction, vf_OnCharacteristicAction);
        }
    }

    protected virtual void vf_OnCharacteristicAction(string device, string serviceUUID, string characteristicUUID)
    {
        Debug.LogWarning(string.Format("vf_OnCharacteristicAction device:{0}, service:{1}, characteristic:{2}", device, serviceUUID, characteristicUUID));
        // The read uses the class constants rather than the UUIDs reported in this callback. The
        // lambda captures device, so the later disconnect targets the peripheral that answered.
        BluetoothLEHardwareInterface.ReadCharacteristic(device, SERVICE_UUID, CHARACTERISTIC_UUID, (byte[] data) =>
        {
            vf_AddCharacteristicData(data, device);
        });
    }

    protected bool IsAllStack()
    {
        // Decrement first, then test. Example: three devices found set the count to 3; successive
        // reads bring it to 2, then 1, then 0, and the third read returns true. Extra reads push
        // it below zero and still return true.
        mFindDeviceCount--;
        if (mFindDeviceCount > 0)
        {
            return false;
        }
        return true;
    }

    protected virtual void vf_AddCharacteristicData(byte[] tArdata, string tDevice)
    {
        // BitConverter.ToInt32 decodes the first four bytes in the machine's byte order and throws
        // if fewer than four arrived. On a little-endian device the bytes 1,0,0,0 become "1".
        Debug.LogWarning("ReadCharacteristic data = " + BitConverter.ToInt32(tArdata, 0).ToString());
        string readString = BitConverter.ToInt32(tArdata, 0).ToString();

        // A repeated value still counts as an answered device and the peripheral is still
        // disconnected; only the list stays unchanged.
        if (mPeripheralData.Contains(readString) == true)
        {
            if (IsAllStack() == true)
            {
                mIsScanning = false;
            }
            BluetoothLEHardwareInterface.DisconnectPeripheral(tDevice, null);
            return;
        }
        mPeripheralData.Add(readString);
        if (IsAllStack() == true)
        {
            mIsScanning = false;
        }
        BluetoothLEHardwareInterface.DisconnectPeripheral(tDevice, null);
    }

    protected virtual void vf_OnConnectAction(string device)
    {
        Debug.Log(string.Format("OnConnectAction device:{0}", device));
    }

    protected virtual void vf_OnServiceAction(string device, string serviceUUID)
    {
        Debug.Log(string.Format("OnServiceAction device:{0}, serviceUUID:{1}", device, serviceUUID));
    }

    /// <summary>
    /// Dropping mBaseInst makes vf_FindFriendByBlueTooth return false until it is set again. The
    /// plugin is shut down only after scanning and advertising are stopped and the services are
    /// removed.
    /// </summary>
    public void DeInitialize()
    {
        mScanInitialSuccessful = false;
        mScanFailed = false;
        mIsScanning = false;
        mCancelScan = false;
        mBaseInst = null;
        mBluetoothDeviceScript = null;
        mFindDeviceCount = 0;
        mPeripheralData.Clear();

        BluetoothLEHardwareInterface.StopScan();
        BluetoothLEHardwareInterface.StopAdvertising(null);

        BluetoothLEHardwareInterface.RemoveCharacteristics();
        BluetoothLEHardwareInterface.RemoveServices();

        BluetoothLEHardwareInterface.DeInitialize(null);
    }
}
