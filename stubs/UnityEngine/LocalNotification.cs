// Stand-in for Unity's LocalNotification (iOS local notifications): what to show and when.
using System;
using System.Collections;

namespace UnityEngine
{
	public sealed class LocalNotification
	{
		public DateTime fireDate = DateTime.Now;
		public string alertBody;
		public string alertAction;
		public IDictionary userInfo = new Hashtable();
	}
}
