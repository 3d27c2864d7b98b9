/*
 * Binds a Java class that has one success(String) callback. Managed code subclasses the abstract
 * class, and Java can call its exported Success. The internal invoker wraps an existing Java
 * instance and forwards Success to that Java method over JNI.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Android.Api {

	[global::Android.Runtime.Register ("com.torbevex.xamarin.XamarinApiResponse")]
	public abstract class XamarinApiResponse : global::Java.Lang.Object {

		[global::Java.Interop.Export ("success")]
		public abstract void Success (string result);

		public XamarinApiResponse ()
		{
		}

		/// <summary>
		/// Used by the runtime to wrap an existing Java object; transfer says who owns the JNI
		/// handle.
		/// </summary>
		public XamarinApiResponse (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
		}

	}

	internal class XamarinApiResponseInvoker : global::Android.Api.XamarinApiResponse {
		IntPtr class_ref;
		IntPtr id_success_Ljava_lang_String_;

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (XamarinApiResponseInvoker); }
		}

		public XamarinApiResponseInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer)
		{
			// The class local reference only lasts for the current JNI frame, so a global
			// reference is kept and the local one is deleted at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		public override void Success (string result)
		{
			// The method ID is looked up on the first call and reused after that.
			if (id_success_Ljava_lang_String_ == IntPtr.Zero)
				id_success_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "success", "(Ljava/lang/String;)V");
			JNIEnv.CallVoidMethod (Handle, id_success_Ljava_lang_String_, new JValue (new Java.Lang.String (result)));
		}

		protected override void Dispose (bool disposing)
		{
			// Zeroing the field after deleting the reference makes a second Dispose skip the
			// delete.
			if (class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (class_ref);
			class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

	}
}
