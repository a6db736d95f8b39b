/*
 * Mirrors a nested location lookup response: a Status plus a list of placemarks. Each placemark
 * reaches a locality name through AddressDetails, Country and AdministrativeArea, and every nested
 * reference is null until it is assigned.
 */
using System;
using System.Collections.Generic;

public class GoogleLocationResult
{
	public String name;
	public GoogleLocationResult.StatusType Status;
	public List<GoogleLocationResult.PlacemarkType> Placemark;

	public class LocalityType
	{
		public String LocalityName;
	}

	public class AdministrativeAreaType
	{
		public String AdministrativeAreaName;
		public GoogleLocationResult.LocalityType Locality;
	}

	public class CountryType
	{
		public String CountryName;

		public String CountryNameCode;
		public GoogleLocationResult.AdministrativeAreaType AdministrativeArea;
	}

	public class AddressDetailsType
	{
		public GoogleLocationResult.CountryType Country;
	}

	public class PlacemarkType
	{
		public GoogleLocationResult.AddressDetailsType AddressDetails;
	}

	public class StatusType
	{
		/// <summary>
		/// Stays -1 until something assigns a code.
		/// </summary>
		public int code = -1;
		public string request;
	}
}
