/*
 * Wraps a Xamarin.Forms.Maps Geocoder to turn an address into one map position, which is the first
 * one the geocoder yields, or null when it yields none.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms.Maps;

namespace ManufacturerData.Services.Geocoding
{
    class GeocodingService
    {
        private Geocoder m_geocoder;

        public GeocodingService()
        {
            m_geocoder = new Geocoder();
        }

        public async Task<Position?> GetPositionsForAddressAsync(string address)
        {
            foreach (var pos in await m_geocoder.GetPositionsForAddressAsync(address))
            {
                return pos;
            }

            return null;
        }
    }
}
