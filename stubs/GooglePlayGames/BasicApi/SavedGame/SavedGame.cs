// Stand-in for Google Play Games' saved games (GooglePlayGames.BasicApi.SavedGame): the client, its
// metadata and update, the status and strategy enums. A saved game is kept as three files under
// Application.persistentDataPath/cloud/: NAME.data, NAME.description and NAME.time (UTC, round-trip
// format). A saved game that does not exist yet opens empty. Callbacks are answered at once.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Only two of Play Games' request statuses exist here, so no timeout, internal or bad-input
    /// error can be reported.
    /// </summary>
    public enum SavedGameRequestStatus
    {
        Success = 1,
        AuthenticationError = -3,
    }

    public enum SelectUIStatus
    {
        SavedGameSelected = 1,
        UserClosedUI = 2,
    }

    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime = 1,
    }

    public interface ISavedGameMetadata
    {
        string Description { get; }
        DateTime LastModifiedTimestamp { get; }
    }

    public struct SavedGameMetadataUpdate
    {
        public bool IsDescriptionUpdated { get; private set; }
        public string UpdatedDescription { get; private set; }

        public struct Builder
        {
            private string description;

            public Builder WithUpdatedDescription(string description)
            {
                this.description = description;
                return this;
            }

            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate { IsDescriptionUpdated = description != null, UpdatedDescription = description };
            }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI,
            bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback);
    }

    internal class SavedGameMetadata : ISavedGameMetadata
    {
        public string Filename;
        public string Description { get; set; }
        public DateTime LastModifiedTimestamp { get; set; }

        public override string ToString() { return Filename + " (" + Description + ")"; }
    }

    internal class SavedGameClient : ISavedGameClient
    {
        private PlayGamesPlatform platform;

        public SavedGameClient(PlayGamesPlatform platform)
        {
            this.platform = platform;
        }

        private static string PathOf(string filename, string part)
        {
            return Path.Combine(Application.persistentDataPath, "cloud", filename + "." + part);
        }

        private static SavedGameMetadata Read(string filename)
        {
            SavedGameMetadata game = new SavedGameMetadata { Filename = filename, Description = string.Empty, LastModifiedTimestamp = DateTime.UnixEpoch };
            if (File.Exists(PathOf(filename, "description")))
                game.Description = File.ReadAllText(PathOf(filename, "description"));
            if (File.Exists(PathOf(filename, "time")))
                game.LastModifiedTimestamp = DateTime.Parse(File.ReadAllText(PathOf(filename, "time")), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            return game;
        }

        /// <summary>
        /// The data source and the conflict strategy are ignored, and the files on disk are read at
        /// once, whereas Play Games opens the saved game from its service and resolves conflicts
        /// with the given strategy.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!platform.localUser.authenticated)
            {
                Console.WriteLine("[GPGS] Open saved game " + filename + ": not signed in");
                callback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            SavedGameMetadata game = Read(filename);
            Console.WriteLine("[GPGS] Open saved game " + filename + ": description \"" + game.Description + "\", time " + game.LastModifiedTimestamp.ToString("o"));
            callback(SavedGameRequestStatus.Success, game);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            string path = PathOf(((SavedGameMetadata)metadata).Filename, "data");
            byte[] data = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
            Console.WriteLine("[GPGS] ReadBinaryData " + ((SavedGameMetadata)metadata).Filename + ": " + data.Length + " bytes");
            completedCallback(SavedGameRequestStatus.Success, data);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            string filename = ((SavedGameMetadata)metadata).Filename;
            Directory.CreateDirectory(Path.GetDirectoryName(PathOf(filename, "data")));
            File.WriteAllBytes(PathOf(filename, "data"), updatedBinaryData);
            if (updateForMetadata.IsDescriptionUpdated)
                File.WriteAllText(PathOf(filename, "description"), updateForMetadata.UpdatedDescription);
            File.WriteAllText(PathOf(filename, "time"), DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture));
            SavedGameMetadata game = Read(filename);
            Console.WriteLine("[GPGS] CommitUpdate " + filename + ": " + updatedBinaryData.Length + " bytes, description \"" + game.Description + "\"");
            callback(SavedGameRequestStatus.Success, game);
        }

        public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI,
            bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback)
        {
            Console.WriteLine("[GPGS] ShowSelectSavedGameUI " + uiTitle + ": closed");
            // Always answers UserClosedUI without showing anything, whereas Play Games shows a
            // saved game picker and reports the player's choice.
            callback(SelectUIStatus.UserClosedUI, null);
        }
    }
}
