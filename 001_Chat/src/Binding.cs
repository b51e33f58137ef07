using UnityEngine;
using System.Runtime.InteropServices;

public class Binding
{
		#if UNITY_IPHONE
	    [DllImport("__Internal")]
	    private static extern void SetClipBoard_(string str);
		
		[DllImport("__Internal")]
    	private static extern void sendConversionWithStartPage(string url);
	
		[DllImport("__Internal")]
		private static extern void artLtvInit();

		[DllImport("__Internal")]
		private static extern void sendLtv(int cvpointId);
		
		[DllImport("__Internal")]
		private static extern void setPrice(string argv);
		#endif

		#if UNITY_IPHONE
		public static void SetClipBoard(string str){
			if(Application.platform != RuntimePlatform.OSXEditor) {
				SetClipBoard_(str);
			}
		}
		#endif

	#if	UNITY_IPHONE
		public static void SendConversionWithStartPage (string url)
		{
			if (Application.platform != RuntimePlatform.OSXEditor) {
				sendConversionWithStartPage (url);
			}
		}
	#endif

		public static void ArtLtvInit ()
		{
			#if UNITY_IPHONE			
			if (Application.platform != RuntimePlatform.OSXEditor) {
				artLtvInit ();
			}
			#endif
		}

		public static void SendLtv (int cvpointId)
		{
			#if UNITY_IPHONE
			if (Application.platform != RuntimePlatform.OSXEditor) {
				sendLtv (cvpointId);
			}
			#endif
		}


		public static void SendLtvWithPrice (int cvpointId, int price)
		{
			#if UNITY_IPHONE
			if (Application.platform != RuntimePlatform.OSXEditor) {
				setPrice (price.ToString ());
				sendLtv (cvpointId);
			}
			#endif
		}
}
