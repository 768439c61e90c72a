// Stand-in for Unity's SystemInfo: a device id that stays the same for this machine and user from run to run.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class SystemInfo
	{
		private static string deviceId;

		// Nothing is drawn here, so there is no graphics device to name.
		public static string graphicsDeviceName { get { return "None"; } }
		public static string deviceModel { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }

		// 40 hex digits made from the machine and user names, in the shape the engine reports on a phone.
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (deviceId == null)
				{
					byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
					deviceId = Convert.ToHexString(hash).ToLowerInvariant();
				}
				return deviceId;
			}
		}
	}
}
