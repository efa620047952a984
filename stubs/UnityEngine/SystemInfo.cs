// Stands in for the Unity engine: SystemInfo (a stable device id derived from this machine), DeviceType.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	public sealed class SystemInfo
	{
		static string s_Id;

		public static string deviceUniqueIdentifier
		{
			get
			{
				if (s_Id == null)
				{
					string seed = Environment.MachineName + "/" + Environment.UserName;
					if (File.Exists("/etc/machine-id")) seed = File.ReadAllText("/etc/machine-id").Trim() + "/" + Environment.UserName;
					using (SHA1 sha = SHA1.Create())
						s_Id = BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(seed))).Replace("-", "").ToLowerInvariant();
				}
				return s_Id;
			}
		}

		public static string deviceModel { get { return "Mono " + Environment.OSVersion.Platform; } }
		public static string deviceName { get { return Environment.MachineName; } }
		/// <summary>
		/// Always Handheld, whatever the machine; Unity reports the actual kind of device.
		/// </summary>
		public static DeviceType deviceType { get { return DeviceType.Handheld; } }
	}
}
