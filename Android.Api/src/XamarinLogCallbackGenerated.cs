/*
 * Binds the Java log callback handleCallback(level, message) in both directions. C# subclasses of
 * XamarinLogCallback receive log lines from Java through the exported method, and
 * XamarinLogCallbackInvoker forwards calls from C# to a Java implementation. Here the level
 * travels as a string, not as a LogLevel.
 */
using Android.Runtime;
using Java.Interop;
using System;

[global::Android.Runtime.Register ("com.torbevex.xamarin.XamarinLogCallback")]
public abstract class XamarinLogCallback : global::Java.Lang.Object {

	[global::Java.Interop.Export ("handleCallback")]
	public abstract void HandleCallback (string level, string message);

	public XamarinLogCallback ()
	{
	}

	public XamarinLogCallback (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
	{
	}

}

internal class XamarinLogCallbackInvoker : XamarinLogCallback {
	IntPtr class_ref;
	IntPtr id_handleCallback_Ljava_lang_String_Ljava_lang_String_;

	protected override IntPtr ThresholdClass {
		get { return class_ref; }
	}

	protected override global::System.Type ThresholdType {
		get { return typeof (XamarinLogCallbackInvoker); }
	}

	/// <summary>
	/// Pins the object's Java class with a global reference so later method-ID lookups can use it
	/// after this frame ends.
	/// </summary>
	public XamarinLogCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
	{
		IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
		class_ref = JNIEnv.NewGlobalRef (local_ref);
		JNIEnv.DeleteLocalRef (local_ref);
	}

	public override void HandleCallback (string level, string message)
	{
		// The signature is (String, String) with a void return; the ID is resolved on first use
		// and cached.
		if (id_handleCallback_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
			id_handleCallback_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "handleCallback", "(Ljava/lang/String;Ljava/lang/String;)V");
		JNIEnv.CallVoidMethod (Handle, id_handleCallback_Ljava_lang_String_Ljava_lang_String_, new JValue (new Java.Lang.String (level)), new JValue (new Java.Lang.String (message)));
	}

	protected override void Dispose (bool disposing)
	{
		if (class_ref != IntPtr.Zero)
			JNIEnv.DeleteGlobalRef (class_ref);
		// Cleared after deletion so that disposing again does not free the reference twice.
		class_ref = IntPtr.Zero;
		base.Dispose (disposing);
	}

}
