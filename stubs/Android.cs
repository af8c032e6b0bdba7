// Stand-ins for the Android side, which does not run here: the Unity player's Java class, the ad SDK and
// the billing SDK, each a class whose full name is the Java class's. They print what the SDK would show.
using System;
using UnityEngine;

namespace com.unity3d.player
{
	public class UnityPlayer
	{
		public static Activity currentActivity = new Activity ();

		public static void UnitySendMessage (string objectName, string methodName, string message)
		{
			Engine.SendMessage (objectName, methodName, message);
		}
	}

	public class Activity
	{
		public object getWindow ()
		{
			return new object ();
		}
	}
}

namespace com.sdkUnity
{
	// the ad SDK
	public class UnityApiAddition
	{
		public static string handleName;
		static int[] icon;

		public static void init (object activity)
		{
		}

		public static void setHandleName (object activity, string name)
		{
			handleName = name;
		}

		public static void shareFb (object activity)
		{
			Console.WriteLine ("[ad SDK] share to Facebook");
		}

		public static void showFullAd (object activity, string type)
		{
			Console.WriteLine ("[ad SDK] full ad, type " + type);
		}

		// the video plays to its end
		public static void showVideo (object activity, string type)
		{
			Console.WriteLine ("[ad SDK] video, type " + type + ", played to its end");
			com.unity3d.player.UnityPlayer.UnitySendMessage (handleName, "handleResult", "1");
		}

		public static void showExitDialog (object activity, string message)
		{
			Console.WriteLine ("[ad SDK] exit dialog: " + message);
		}

		public static void toast (string message)
		{
			Console.WriteLine ("[ad SDK] toast: " + message);
		}

		public static void showAlertDialog (string message)
		{
			Console.WriteLine ("[ad SDK] alert: " + message);
		}

		public static void showVideoIcon (string imgName, string position, int x, int y, int w, int h, bool animation)
		{
			icon = new[] { x, y, w, h };
			Console.WriteLine ("[ad SDK] icon " + imgName + " at " + x + "," + y + " size " + w + "x" + h);
		}

		public static void hiddenVideoIcon ()
		{
			icon = null;
			Console.WriteLine ("[ad SDK] icon hidden");
		}

		public static bool checkVideoIconClick (float x, float y)
		{
			return icon != null && x >= icon [0] && x <= icon [0] + icon [2] && y >= icon [1] && y <= icon [1] + icon [3];
		}
	}
}

namespace pay.unity
{
	// the billing SDK: it answers unpaid; only a test's own call sets answerPaid
	public class UnityPayAddition
	{
		public static string handleName;
		public static bool answerPaid;

		public static void onCreate (object activity)
		{
		}

		public static void setHandleName (string name)
		{
			handleName = name;
		}

		public static void doCharge (int payid)
		{
			doCharge (payid, "");
		}

		public static void doCharge (int payid, string payStr)
		{
			Console.WriteLine ("[billing SDK] charge " + payid + (answerPaid ? ": paid" : ": unpaid"));
			com.unity3d.player.UnityPlayer.UnitySendMessage (handleName, "handleResult", (answerPaid ? "1," : "0,") + payid + "," + payStr);
		}
	}
}
