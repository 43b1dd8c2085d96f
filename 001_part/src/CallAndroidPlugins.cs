/*
 * Wraps calls into a native Android activity class through Unity's JNI bridge, covering payment
 * setup, purchase requests, price and history queries, consumption, alerts and shutting the app
 * down. Every public method first returns a fixed stub value when running in the Unity editor, so
 * the Java side is never touched there. Otherwise it lazily creates the AndroidJavaClass via
 * initialize, reads that class's static sInstance field again, and invokes a named Java method on
 * it, passing arguments and converting the return type. State lives only in static fields, so no
 * instance of this class is needed.
 */
using UnityEngine;
using System.Collections;

public class CallAndroidPlugins {
	/// <summary>
	/// Handle to the Java class; set only by initialize, and it must exist before any sInstance
	/// lookup.
	/// </summary>
	public static AndroidJavaClass nativeClass;
	/// <summary>
	/// Stays null until the first non-editor call, and that null is what makes the wrappers call
	/// initialize once.
	/// </summary>
	public static AndroidJavaObject nativeInstance = null;

	public static ArrayList reciepts;

	public enum eRequestResponseGP {
		WAITING		= -1,
		SUCSESS 	= 0,
		CANCELED	= 1,
		INVALID_SURVICES = 2,
		INVALID_PAYMENT = 3,
		INVALID_DEVELOPER = 4,
		ERROR = 5
	};  

	/// <summary>
	/// Editor runs skip this, so nativeClass stays null there; the other methods also return before
	/// they would use it.
	/// </summary>
	public static void initialize() {
		if (Application.isEditor) {
			return;
		}

		// create static member
		CallAndroidPlugins.nativeClass = new AndroidJavaClass("com.cytalor.onepiecedancebattle.activity.MainActivity");
	}

	public static void endApplication() {
		if (Application.isEditor) {
			return;
		}

		// create static member
		if(CallAndroidPlugins.nativeInstance == null) CallAndroidPlugins.initialize();
		// sInstance is read again on every call, so the wrapper follows whatever object the Java
		// side currently stores there rather than the one seen on the first call.
		CallAndroidPlugins.nativeInstance = CallAndroidPlugins.nativeClass.GetStatic<AndroidJavaObject>("sInstance");
		CallAndroidPlugins.nativeInstance.Call("endApplication");
	}

	public static void initPayment(string publickey) {
		if (UnityEngine.Application.isEditor) {
			return;
		}

		// create static member
		if(CallAndroidPlugins.nativeInstance == null) CallAndroidPlugins.initialize();
		CallAndroidPlugins.nativeInstance = CallAndroidPlugins.nativeClass.GetStatic<AndroidJavaObject>("sInstance");
		CallAndroidPlugins.nativeInstance.Call("initializePayment",publickey);
	}

	/// <summary>
	/// In the editor this returns 0, the same number as SUCSESS in eRequestResponseGP.
	/// </summary>
	public static int getRequestStatus() {
		if (UnityEngine.Application.isEditor) {
			return 0;
		}

		if(CallAndroidPlugins.nativeInstance == null) CallAndroidPlugins.initialize();
		CallAndroidPlugins.nativeInstance = CallAndroidPlugins.nativeClass.GetStatic<AndroidJavaObject>("sInstance");
		return CallAndroidPlugins.nativeInstance.Call<int>("getRequest");
	}

	public static int getErrorCode() {
			if (UnityEngine.Application.isEditor) {
			return 0;
		}

			if(CallAndroidPlugins.nativeInstance == null) CallAndroidPlugins.initialize();
			CallAndroidPlugins.nativeInstance = CallAndroidPlugins.nativeClass.GetStatic<AndroidJavaObject>("sInstance");
			return CallAndroidPlugins.nativeInstance.Call<int>("getResponseCode");
	}

	public static string getSigneture() {
		if (UnityEngine.Application.isEditor) {
			return string.Empty;
		}

		if(CallAndroidPlugins.nativeInstance == null) CallAndroidPlugins.initialize();
		CallAndroidPlugins.nativeInstance = CallAndroidPlugins.nativeClass.GetStatic<AndroidJavaObject>("sInstance");
		return CallAndroidPlugins.nativeInstance.Call<string>("getSignedData");
	}

	public static string getReceipt() {
		if (UnityEngine.Application.isEditor) {
			return string.Empty;
		}

		if(CallAndroidPlugins.nativeInstance == null) CallAndroidPlugins.initialize();
		CallAndroidPlugins.nativeInstance = CallAndroidPlugins.nativeClass.GetStatic<AndroidJavaObject>("sInstance");
		return CallAndroidPlugins.nativeInstance.Call<string>("getReceipt");
	}

	private enum eRequestStatueGP {
		NONE = 0,
		BUY,
	};

	/// <summary>
	/// Set to BUY by requestPayment, getPrice, showAlertView and requestProduct before their native
	/// call.
	/// </summary>
	private static eRequestStatueGP request_statue;

	/// <summary>
	/// Returns the bool reported by the Java buy method; in the editor it returns false and makes
	/// no request.
	/// </summary>
	public static bool requestPayment(string productID,string payload) {
		if (UnityEngine.Application.isEditor) {
			return false;
		}

		CallAndroidPlugins.request_statue = eRequestStatueGP.BUY;

		if(CallAndroidPlugins.nativeInstance == null) CallAndroidPlugins.initialize();
		nativeInstance = CallAndroidPlugins.nativeClass.GetStatic<AndroidJavaObject>("sInstance");
		return CallAndroidPlugins.nativeInstance.Call<bool>("buy",productID,payload);
	}

	public static int getPurchaseHistoryCount() {
		if (UnityEngine.Application.isEditor) {
			return 0;
		}

		if(CallAndroidPlugins.nativeInstance == null) CallAndroidPlugins.initialize();
		nativeInstance = CallAndroidPlugins.nativeClass.GetStatic<AndroidJavaObject>("sInstance");
		return CallAndroidPlugins.nativeInstance.Call<int>("getRestoreCount");
	}

	/// <summary>
	/// index is forwarded unchanged to getRestoreProductId, with no range check on this side.
	/// </summary>
	public static string getPurchaseHistoruy(int index) {
		if (UnityEngine.Application.isEditor) {
			return string.Empty;
		}

		if(CallAndroidPlugins.nativeInstance == null) CallAndroidPlugins.initialize();
		nativeInstance = CallAndroidPlugins.nativeClass.GetStatic<AndroidJavaObject>("sInstance");
		return CallAndroidPlugins.nativeInstance.Call<string>("getRestoreProductId",index);
	}

	/// <summary>
	/// Returns true in both branches: the Java createPriceList call yields no value, so its outcome
	/// is not reported here.
	/// </summary>
	public static bool createPriceList(string[] productIDs) {
		if (UnityEngine.Application.isEditor) {
			return true;
		}

		if(CallAndroidPlugins.nativeInstance == null) CallAndroidPlugins.initialize();
		nativeInstance = CallAndroidPlugins.nativeClass.GetStatic<AndroidJavaObject>("sInstance");
		// Call takes params object[], and a string[] passed alone would be spread into separate
		// string arguments; wrapping it keeps the whole array as one Java argument.
		CallAndroidPlugins.nativeInstance.Call("createPriceList",new object[] { productIDs });
		return true;
	}

	public static string getPrice(string productID) {
		if (UnityEngine.Application.isEditor) {
			return string.Empty;
		}

		CallAndroidPlugins.request_statue = eRequestStatueGP.BUY;

		if(CallAndroidPlugins.nativeInstance == null) CallAndroidPlugins.initialize();
		nativeInstance = CallAndroidPlugins.nativeClass.GetStatic<AndroidJavaObject>("sInstance");
		return CallAndroidPlugins.nativeInstance.Call<string>("getValue",productID);
	}

	public static void showAlertView(string message,string title) {
		if (UnityEngine.Application.isEditor) {
			return;
		}

		CallAndroidPlugins.request_statue = eRequestStatueGP.BUY;

		if(CallAndroidPlugins.nativeInstance == null) CallAndroidPlugins.initialize();
		nativeInstance = CallAndroidPlugins.nativeClass.GetStatic<AndroidJavaObject>("sInstance");
		CallAndroidPlugins.nativeInstance.Call("alert",message,title);
	}


	public static bool requestProduct(string[] productIDs,int count) {
		if (UnityEngine.Application.isEditor) {
				return false;
		}

		CallAndroidPlugins.request_statue = eRequestStatueGP.BUY;

		if(CallAndroidPlugins.nativeInstance == null) CallAndroidPlugins.initialize();
		nativeInstance = CallAndroidPlugins.nativeClass.GetStatic<AndroidJavaObject>("sInstance");
		// With a second argument the params array becomes { productIDs, count }, so productIDs
		// already reaches Java as a single array argument.
		return CallAndroidPlugins.nativeInstance.Call<bool>("product",productIDs,count);
	}

	public static void consumeAll() {
		if (Application.isEditor) {
			return;
		}

		if(CallAndroidPlugins.nativeInstance == null) CallAndroidPlugins.initialize();
		nativeInstance = CallAndroidPlugins.nativeClass.GetStatic<AndroidJavaObject>("sInstance");
		CallAndroidPlugins.nativeInstance.Call("consumeAll");
	}

	/// <summary>
	/// Passes through the Java int from isFinishedConsume; in the editor it returns 0.
	/// </summary>
	public static int hasFinishConsume() {
		if (UnityEngine.Application.isEditor) {
			return 0;
		}

		if(CallAndroidPlugins.nativeInstance == null) CallAndroidPlugins.initialize();
		nativeInstance = CallAndroidPlugins.nativeClass.GetStatic<AndroidJavaObject>("sInstance");
		return CallAndroidPlugins.nativeInstance.Call<int>("isFinishedConsume");
	}

	public static void copyClipboard(string message) {
		if (UnityEngine.Application.isEditor) {
			return;
		}
	}
}
