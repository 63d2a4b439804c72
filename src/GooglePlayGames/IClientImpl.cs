/*
 * Internal contract for a platform client: it builds platform configuration and token clients,
 * fetches player stats, and sets popup gravity through raw IntPtr API handles.
 */
using System;
using UnityEngine;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
    internal interface IClientImpl {
        Native.PInvoke.PlatformConfiguration CreatePlatformConfiguration(
            PlayGamesClientConfiguration clientConfig);

        TokenClient CreateTokenClient(bool reset);
        void GetPlayerStats(IntPtr apiClientPtr,
            Action<CommonStatusCodes, PlayerStats> callback);
        void SetGravityForPopups(IntPtr apiClient, Gravity gravity);
    }
}
