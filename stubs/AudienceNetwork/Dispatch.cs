// Stand-in for the Audience Network SDK (AudienceNetwork): how its callbacks reach the game. Each
// ad hands its callbacks over through the game object it was registered with, so they are lost
// once that object is destroyed; every callback runs on a later frame, and each step prints one
// line "[AudienceNetwork] placement: event". The shared switch key is "AudienceNetwork".
using System;
using UnityEngine;
using UnityStandIn;

namespace AudienceNetwork
{
    internal static class Dispatch
    {
        internal const string NoFillError = "No fill";

        internal static bool Fills
        {
            get { return AdStandIns.Fills(AdStandIns.AudienceNetwork); }
        }

        // A callback reaches the game while the registered object lives (or if none was registered).
        internal static bool Reaches(GameObject handler)
        {
            return ReferenceEquals(handler, null) || handler;
        }

        internal static void Later(Action callback, int frames = 1)
        {
            Engine.Later(callback, frames);
        }

        internal static void Print(string placementId, string ev)
        {
            AdStandIns.Print(AdStandIns.AudienceNetwork, placementId, ev);
        }
    }
}
