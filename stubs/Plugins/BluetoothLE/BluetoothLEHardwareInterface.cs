// Stands in for the Bluetooth LE plug-in's BluetoothLEHardwareInterface: a radio with no peer in
// range. It initialises, advertises and scans, finds nobody, and answers on a later frame through
// the BluetoothDeviceScript it creates, as the native side would.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class BluetoothLEHardwareInterface
{
	public enum CBCharacteristicProperties
	{
		CBCharacteristicPropertyRead = 0x02,
	}

	public enum CBAttributePermissions
	{
		CBAttributePermissionsReadable = 0x01,
	}

	const string ReceiverName = "BluetoothLEReceiver";

	static BluetoothDeviceScript sScript;
	static string sPeripheralName;
	static readonly Dictionary<string, byte[]> sCharacteristics = new Dictionary<string, byte[]>();
	static readonly List<string> sServices = new List<string>();

	static void Post(Action action)
	{
		if (action != null && sScript != null)
		{
			sScript.Post(action);
		}
	}

	public static BluetoothDeviceScript Initialize(bool asCentral, bool asPeripheral, Action action, Action<string> errorAction)
	{
		GameObject receiver = new GameObject(ReceiverName);
		sScript = receiver.AddComponent<BluetoothDeviceScript>();
		sScript.DiscoveredDeviceList = new List<string>();
		Post(action);
		return sScript;
	}

	public static void DeInitialize(Action action)
	{
		Post(action);
	}

	public static void FinishDeInitialize()
	{
		GameObject receiver = GameObject.Find(ReceiverName);
		if (receiver != null)
		{
			UnityEngine.Object.Destroy(receiver);
		}
	}

	// Nobody is in range: the scan runs until stopped and reports no device.
	public static void ScanForPeripheralsWithServices(string[] serviceUUIDs, Action<string, string> action)
	{
		Debug.Log("BluetoothLE: scanning for " + string.Join(",", serviceUUIDs) + ", no peer in range");
	}

	public static void StopScan()
	{
	}

	// Only discovered devices can be connected to, and none ever is.
	public static void ConnectToPeripheral(string name, Action<string> connectAction, Action<string, string> serviceAction, Action<string, string, string> characteristicAction)
	{
		Debug.LogWarning("BluetoothLE: no peripheral " + name);
	}

	public static void DisconnectPeripheral(string name, Action<string> action)
	{
		if (action != null)
		{
			Post(() => action(name));
		}
	}

	public static void ReadCharacteristic(string name, string service, string characteristic, Action<byte[]> action)
	{
		Debug.LogWarning("BluetoothLE: no peripheral " + name);
	}

	public static void PeripheralName(string newName)
	{
		sPeripheralName = newName;
	}

	public static void CreateCharacteristic(string uuid, CBCharacteristicProperties properties, CBAttributePermissions permissions, byte[] data, int length)
	{
		byte[] value = new byte[length];
		Array.Copy(data, value, length);
		sCharacteristics[uuid] = value;
	}

	public static void RemoveCharacteristics()
	{
		sCharacteristics.Clear();
	}

	public static void CreateService(string uuid, bool primary, Action<string> action)
	{
		sServices.Add(uuid);
		if (action != null)
		{
			Post(() => action(uuid));
		}
	}

	public static void RemoveServices()
	{
		sServices.Clear();
	}

	public static void StartAdvertising(Action action)
	{
		Debug.Log("BluetoothLE: advertising as " + sPeripheralName + " with " + sServices.Count + " service(s)");
		Post(action);
	}

	public static void StopAdvertising(Action action)
	{
		Post(action);
	}
}
