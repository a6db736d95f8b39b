/*
 * Periodically reads the device position from Platform.Geo, asks the reverse-geocoding service at
 * GEO_URL for a JSON description, and saves the place name through SettingMgr. The static
 * hasSuccessed flag is shared by all instances and changes when the first update runs.
 */
using UnityEngine;

using System;
using System.Text;

public class LocationUtil : MonoBehaviour {
	public delegate void OnComplete(string text);

	private static bool hasSuccessed = false;

	// 地图反查地址（设置）
	public static string GEO_URL = "http://ditu.google.cn/maps/geo?";

	public string buildGoogleGeoUrl(string format, string key, double latitude, double longitude) {
		StringBuilder sb = new StringBuilder();
		sb.Append(GEO_URL).Append(string.Join("&",
			new string[] {
				"output=" + format,
				"key=" + key,
				"q=" + latitude + "," + longitude
			}
		));
		return sb.ToString();
	}

	private static HttpUtil.OnComplete acl;

	void Start() {
		// Before any success the first update runs at once, otherwise after
		// LOCATION_REPEAT_INTERVAL; it then repeats every LOCATION_REPEAT_CYCLE seconds.
		InvokeRepeating("UpdateLocation", hasSuccessed ? Constants.LOCATION_REPEAT_INTERVAL : 0, Constants.LOCATION_REPEAT_CYCLE);
	}

	public static bool isValidLocation(double latitude, double longitude) {
		// Rejects a reading only when longitude is 0 and latitude is 0 or 90, so (0,0) and (90,0)
		// are skipped but (90,10) passes.
		return (latitude != 90.0 && latitude != 0.0) || longitude != 0.0;
	}

	void UpdateLocation() {
		double latitude = Platform.Geo.getLatitude();
		double longitude = Platform.Geo.getLongitude();
		if (!isValidLocation(latitude, longitude)) {
			return;
		}

		string url = buildGoogleGeoUrl("json", "abcdef", latitude, longitude);
		HttpUtil.get(this, url, delegate(string text, string error) {
			try {
				text = text != null ? text.Trim() : null;
				if (text == null || text.Length <= 0) {
					return;
				}

				GoogleLocationResult result = JsonUtil.DeserializeObject<GoogleLocationResult>(text);
				// Every level is null-checked, and only the first placemark is used.
				if (result != null && result.Placemark != null && result.Placemark.Count > 0 && result.Placemark[0].AddressDetails != null
					&& result.Placemark[0].AddressDetails.Country != null) {
					GoogleLocationResult.CountryType ct = result.Placemark[0].AddressDetails.Country;
					if (ct.CountryName != null) {
						// Builds "country,area,locality", omitting any part with a null name;
						// storing and hasSuccessed require a country name.
						string location = ct.CountryName;
						if (ct.AdministrativeArea != null) {
							if (ct.AdministrativeArea.AdministrativeAreaName != null) {
								location = location + "," + ct.AdministrativeArea.AdministrativeAreaName;
							}
							if (ct.AdministrativeArea.Locality != null && ct.AdministrativeArea.Locality.LocalityName != null) {
								location = location + "," + ct.AdministrativeArea.Locality.LocalityName;
							}
						}
						
						Debug.Log("Location:" + location);
						
						SettingMgr.setString("setting_mgr.location", location);
						
						hasSuccessed = true;
					}
				}
			} catch (Exception) {
				// ignore the location update exception.
			}
		});
	}
}
