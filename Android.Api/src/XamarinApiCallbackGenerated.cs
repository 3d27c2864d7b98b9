/*
 * Binds the Java callback handleCallback(api, method, request), declared here in the global
 * namespace. Managed subclasses implement HandleCallback, which is exported so Java can call it.
 * The internal invoker does the reverse: it calls that method on an existing Java instance through
 * JNI.
 */
using Android.Runtime;
using Java.Interop;
using System;

[global::Android.Runtime.Register ("com.torbevex.xamarin.XamarinApiCallback")]
public abstract class XamarinApiCallback : global::Java.Lang.Object {

	[global::Java.Interop.Export ("handleCallback")]
	public abstract void HandleCallback (string api, string method, string request);

	public XamarinApiCallback ()
	{
	}

	public XamarinApiCallback (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
	{
	}

}

internal class XamarinApiCallbackInvoker : XamarinApiCallback {
	IntPtr class_ref;
	IntPtr id_handleCallback_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_;

	/// <summary>
	/// ThresholdClass and ThresholdType tell the binding runtime which Java class and managed type
	/// this wrapper dispatches through.
	/// </summary>
	protected override IntPtr ThresholdClass {
		get { return class_ref; }
	}

	protected override global::System.Type ThresholdType {
		get { return typeof (XamarinApiCallbackInvoker); }
	}

	public XamarinApiCallbackInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
	{
		IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
		class_ref = JNIEnv.NewGlobalRef (local_ref);
		JNIEnv.DeleteLocalRef (local_ref);
	}

	public override void HandleCallback (string api, string method, string request)
	{
		// The signature has three String parameters and a void return; it must match the Java
		// declaration or the lookup fails.
		if (id_handleCallback_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ == IntPtr.Zero)
			id_handleCallback_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "handleCallback", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V");
		// Each argument becomes a new Java string, passed in declaration order: api, method,
		// request.
		JNIEnv.CallVoidMethod (Handle, id_handleCallback_Ljava_lang_String_Ljava_lang_String_Ljava_lang_String_, new JValue (new Java.Lang.String (api)), new JValue (new Java.Lang.String (method)), new JValue (new Java.Lang.String (request)));
	}

	protected override void Dispose (bool disposing)
	{
		// The global class reference is deleted only once, because it is zeroed afterwards.
		if (class_ref != IntPtr.Zero)
			JNIEnv.DeleteGlobalRef (class_ref);
		class_ref = IntPtr.Zero;
		base.Dispose (disposing);
	}

}
