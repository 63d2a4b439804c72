using System;
using System.Collections.Generic;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // Internal interface for custom native templates client.
    public interface ICustomNativeTemplateClient
    {
        // Gets template ID of this ad.
        string GetTemplateId();

        // Gets the byte array for an image asset.
        byte[] GetImageByteArray(string key);

        // Gets the available asset names.
        List<string> GetAvailableAssetNames();

        // Gets String for given key.
        string GetText(string key);

        // Performs a click for asset.
        void PerformClick(string assetName);

        // Records impression.
        void RecordImpression();
    }
}
