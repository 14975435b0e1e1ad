// Stand-in for the Unity engine (UnityEngine.Advertisements): Demo and VehicleSelection import the
// namespace but call nothing in it; this marker class only lets the import resolve.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
    }
}
