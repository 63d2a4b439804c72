// Stand-in for Google Mobile Ads' value types: AdRequest (+Builder), AdSize, AdPosition, Reward and
// the failure event args, as AdmobManager uses them.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        public int Width { get; private set; }
        public int Height { get; private set; }

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public override string ToString() { return Width + "x" + Height; }
    }

    public enum AdPosition
    {
        Top,
        Bottom,
    }

    public class Reward : EventArgs
    {
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }
}
