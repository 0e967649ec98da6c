/*
 * Internal delegate for reporting a double progress value for an id, with a callback that receives
 * a bool.
 */
using System;

namespace GooglePlayGames
{
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
