// A small working replacement for the Google Play Games plugin's saved games, not the real one:
// each saved game is a file named after it in Application.persistentDataPath/SavedGames.
// Callbacks run at once; without a signed-in local user every call answers AuthenticationError.
using System;
using System.IO;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus
    {
        Success = 1,
        AuthenticationError = -3,
        BadInputError = -4,
    }

    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime = 1,
    }

    public interface ISavedGameMetadata
    {
        bool IsOpen { get; }
        string Filename { get; }
    }

    public struct SavedGameMetadataUpdate
    {
        public struct Builder
        {
            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate();
            }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        void ReadBinaryData(ISavedGameMetadata metadata,
            Action<SavedGameRequestStatus, byte[]> completedCallback);

        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata,
            byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }

    internal class FileSavedGameClient : ISavedGameClient
    {
        private class Metadata : ISavedGameMetadata
        {
            public bool IsOpen { get { return true; } }
            public string Filename { get; set; }
        }

        private static string Folder
        {
            get { return Path.Combine(Application.persistentDataPath, "SavedGames"); }
        }

        private static SavedGameRequestStatus Check(string filename)
        {
            if (!Social.localUser.authenticated)
                return SavedGameRequestStatus.AuthenticationError;
            return string.IsNullOrEmpty(filename) ? SavedGameRequestStatus.BadInputError : SavedGameRequestStatus.Success;
        }

        /// <summary>
        /// Source and strategy are ignored here, since one local file per name leaves nothing to
        /// resolve, unlike the plugin, which resolves conflicting cloud versions by the strategy.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            SavedGameRequestStatus status = Check(filename);
            if (status == SavedGameRequestStatus.Success)
                Directory.CreateDirectory(Folder);
            callback(status, status == SavedGameRequestStatus.Success ? new Metadata { Filename = filename } : null);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata,
            Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            SavedGameRequestStatus status = Check(metadata == null || !metadata.IsOpen ? null : metadata.Filename);
            if (status != SavedGameRequestStatus.Success) {
                completedCallback(status, null);
                return;
            }
            string path = Path.Combine(Folder, metadata.Filename);
            completedCallback(status, File.Exists(path) ? File.ReadAllBytes(path) : new byte[0]);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata,
            byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            SavedGameRequestStatus status = Check(metadata == null || !metadata.IsOpen ? null : metadata.Filename);
            if (status == SavedGameRequestStatus.Success)
                File.WriteAllBytes(Path.Combine(Folder, metadata.Filename), updatedBinaryData);
            callback(status, status == SavedGameRequestStatus.Success ? metadata : null);
        }
    }
}
