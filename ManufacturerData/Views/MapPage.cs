/*
 * Page holding one map. SetLocationData adds a pin labelled with the name and address, then
 * centres the view on that position with a one-kilometre radius. Each call adds another pin to the
 * same map.
 */
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace ManufacturerData.Views
{
    class MapPage : ContentPage
    {
        private Map m_map;

        public MapPage()
        {
            Title = Resources.AppResx.map_heading;

            m_map = new Map();
            Content = m_map;
        }

        public void SetLocationData(string name, string address, Position position)
        {
            m_map.Pins.Add(new Pin { Position = position, Label = name, Address = address });
            m_map.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromKilometers(1)));
        }
    }
}
