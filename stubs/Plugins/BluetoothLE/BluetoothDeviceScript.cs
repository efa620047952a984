// Stands in for the Bluetooth LE plug-in's BluetoothDeviceScript: the receiver object that hands
// the native side's answers to the game, one frame after they were asked for.
using System;
using System.Collections.Generic;
using UnityEngine;

public class BluetoothDeviceScript : MonoBehaviour
{
	public List<string> DiscoveredDeviceList;

	readonly List<Action> mPending = new List<Action>();

	internal void Post(Action action)
	{
		mPending.Add(action);
	}

	void Update()
	{
		if (mPending.Count == 0)
		{
			return;
		}
		Action[] ready = mPending.ToArray();
		mPending.Clear();
		foreach (Action action in ready)
		{
			action();
		}
	}
}
