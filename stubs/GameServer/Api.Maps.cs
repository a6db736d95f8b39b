// Part of the game-server stand-in: GET maps/geo, the map service's reverse lookup of a place (LocationUtil), from the seed's places.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GameServer
{
	public partial class Seed
	{
		public List<PlaceSeed> Places;         // the map service's places: the nearest one answers a lookup
	}

	public class PlaceSeed
	{
		public string Country;
		public string CountryCode;
		public string Area;
		public string City;
		public double Lat;
		public double Lng;
	}

	public partial class Account
	{
		public string Location;                // "Country,Area,City" the last sign-in carried (the login parameter "location")
	}

	public partial class Api
	{
		/// <summary>output=json, key, q=lat,lng → the nearest place, as GoogleLocationResult (Placemark[0].AddressDetails.Country...).</summary>
		[Route("maps/geo", Public = true)]
		object Geo(Request r)
		{
			string[] q = (r.Str("q") ?? "").Split(',');
			double lat, lng;
			if (q.Length != 2 || !double.TryParse(q[0], NumberStyles.Float, CultureInfo.InvariantCulture, out lat)
				|| !double.TryParse(q[1], NumberStyles.Float, CultureInfo.InvariantCulture, out lng)) {
				return new { name = r.Str("q"), Status = new { code = 400, request = "geocode" } };
			}
			PlaceSeed p = r.State.Seed.Places.OrderBy(s => (s.Lat - lat) * (s.Lat - lat) + (s.Lng - lng) * (s.Lng - lng)).First();
			return new {
				name = r.Str("q"),
				Status = new { code = 200, request = "geocode" },
				Placemark = new[] { new { AddressDetails = new { Country = new { CountryName = p.Country, CountryNameCode = p.CountryCode,
					AdministrativeArea = new { AdministrativeAreaName = p.Area, Locality = new { LocalityName = p.City } } } } } }
			};
		}
	}
}
