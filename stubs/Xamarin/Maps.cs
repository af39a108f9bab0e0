// Stand-in for Xamarin.Forms.Maps: a map holds its pins and region and draws nothing; the geocoder looks addresses up in places.txt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms.Maps;

public record struct Position(double Latitude, double Longitude);

public record struct Distance(double Meters)
{
    public static Distance FromKilometers(double kilometers) => new(kilometers * 1000);
}

public record MapSpan(Position Center, Distance Radius)
{
    public static MapSpan FromCenterAndRadius(Position center, Distance radius) => new(center, radius);
}

public class Pin
{
    public Position Position { get; set; }
    public string Label { get; set; }
    public string Address { get; set; }
}

public class Map : View
{
    public IList<Pin> Pins { get; } = new List<Pin>();
    public MapSpan VisibleRegion { get; private set; }
    public void MoveToRegion(MapSpan mapSpan) => VisibleRegion = mapSpan;
}

public class Geocoder
{
    internal static List<string[]> Places;   // name;latitude;longitude, set by FormsMaps.Init

    // The places named in the address.
    public Task<IEnumerable<Position>> GetPositionsForAddressAsync(string address)
        => Task.FromResult(Places.Where(p => address.Contains(p[0], StringComparison.OrdinalIgnoreCase))
            .Select(p => new Position(double.Parse(p[1], CultureInfo.InvariantCulture), double.Parse(p[2], CultureInfo.InvariantCulture))));
}
