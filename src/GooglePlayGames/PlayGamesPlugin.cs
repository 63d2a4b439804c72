/*
 * Delegate taking an id and a double progress, which reports success through a bool callback.
 */
using GooglePlayGames.BasicApi;
using System;
using UnityEngine;

namespace GooglePlayGames
{
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
