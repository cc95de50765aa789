/*
 * Requests the platform advertising identifier asynchronously and stores whatever identifier the
 * callback delivers in AdvertisingId.
 */
using UnityEngine;

public class DeviceStatus  {


	// 廣告ID

	public string AdvertisingId = string.Empty; 



	public void Status()
	{
		bool tracking = Application.RequestAdvertisingIdentifierAsync (
			delegate (string advertisingId, bool trackingEnabled, string error) {
				AdvertisingId = advertisingId;
			});

		
	}



}
