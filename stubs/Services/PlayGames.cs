// Stand-in for the Google Play Games plugin (service not available here): local sign-in, recorded reports, in-memory saved games.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        static PlayGamesPlatform instance;
        public static PlayGamesPlatform Instance => instance ??= new PlayGamesPlatform();
        public static PlayGamesPlatform Activate() { Social.Active = Instance; return Instance; }
        // For tests: drop the instance (and its sign-in, reports and saves); Social falls back to the local platform.
        public static void Reset() { if (Social.Active == instance) Social.Active = null; instance = null; }

        // What reports were sent: kind is "increment", "progress" or "score"; id is the achievement or board.
        public readonly List<(string kind, string id, double value)> Sent = new List<(string, string, double)>();
        bool signedIn;
        readonly LocalSavedGameClient saves;
        PlayGamesPlatform() { saves = new LocalSavedGameClient(this); }

        public ILocalUser localUser => this;
        public bool authenticated => signedIn;
        public string userName => signedIn ? "Player" : "";
        /// <summary>
        /// In this stub, sign-in always succeeds at once, with no UI and no way to fail; the
        /// plugin's authentication can report failure through the callback.
        /// </summary>
        public void Authenticate(Action<bool> callback) { signedIn = true; callback?.Invoke(true); }
        public void SignOut() => signedIn = false;
        public ISavedGameClient SavedGame => saves;

        /// <summary>
        /// Every report is kept in Sent even when signed out, and the callback gets only the
        /// sign-in state. The plugin's callback reports whether the service accepted the report.
        /// </summary>
        void Record(string kind, string id, double value, Action<bool> callback)
        {
            Sent.Add((kind, id, value));
            callback?.Invoke(signedIn);
        }
        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback) => Record("increment", achievementID, steps, callback);
        public void ReportProgress(string achievementID, double progress, Action<bool> callback) => Record("progress", achievementID, progress, callback);
        public void ReportScore(long score, string board, Action<bool> callback) => Record("score", board, score, callback);
        /// <summary>
        /// These UI calls do nothing in this stub, while the plugin opens the achievements or
        /// leaderboard screens.
        /// </summary>
        public void ShowAchievementsUI() { }
        public void ShowLeaderboardUI() { }
        public void ShowLeaderboardUI(string leaderboardId) { }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork, ReadNetworkOnly }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum ConflictResolutionStrategy { UseLongestPlaytime, UseOriginal, UseUnmerged }
    public enum SavedGameRequestStatus { Success, AuthenticationError, BadInputError }
    public enum SelectUIStatus { SavedGameSelected, UserClosedUI, AuthenticationError }

    public interface ISavedGameMetadata { string Filename { get; } }

    public struct SavedGameMetadataUpdate
    {
        public string UpdatedDescription { get; private set; }
        public byte[] UpdatedPngCoverImage { get; private set; }
        public struct Builder
        {
            string description; byte[] cover;
            public Builder WithUpdatedDescription(string description) { this.description = description; return this; }
            public Builder WithUpdatedPngCoverImage(byte[] newPngCoverImage) { cover = newPngCoverImage; return this; }
            public SavedGameMetadataUpdate Build() => new SavedGameMetadataUpdate { UpdatedDescription = description, UpdatedPngCoverImage = cover };
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, GooglePlayGames.BasicApi.DataSource source,
            ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback);
    }

    // One stored save (its metadata and bytes); public so a test can look at it.
    public class LocalSave : ISavedGameMetadata
    {
        public string Filename { get; internal set; }
        public string Description { get; internal set; }
        public byte[] CoverImage { get; internal set; }
        public byte[] Data { get; internal set; } = new byte[0];
        internal long written; // write order, newest highest
    }

    public class LocalSavedGameClient : ISavedGameClient
    {
        readonly GooglePlayGames.PlayGamesPlatform platform;
        long writes;
        public readonly Dictionary<string, LocalSave> Saves = new Dictionary<string, LocalSave>();
        internal LocalSavedGameClient(GooglePlayGames.PlayGamesPlatform platform) { this.platform = platform; }

        /// <summary>
        /// source and resolutionStrategy are ignored. Saves live only in memory, there is never a
        /// conflict to resolve, and an unknown filename creates an empty save.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, GooglePlayGames.BasicApi.DataSource source,
            ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!platform.authenticated) { callback(SavedGameRequestStatus.AuthenticationError, null); return; }
            if (string.IsNullOrEmpty(filename)) { callback(SavedGameRequestStatus.BadInputError, null); return; }
            if (!Saves.TryGetValue(filename, out var save)) Saves[filename] = save = new LocalSave { Filename = filename };
            callback(SavedGameRequestStatus.Success, save);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!platform.authenticated) { callback(SavedGameRequestStatus.AuthenticationError, null); return; }
            if (!(metadata is LocalSave save) || !Saves.ContainsKey(save.Filename)) { callback(SavedGameRequestStatus.BadInputError, null); return; }
            save.Data = (byte[])(updatedBinaryData ?? new byte[0]).Clone();
            if (updateForMetadata.UpdatedDescription != null) save.Description = updateForMetadata.UpdatedDescription;
            if (updateForMetadata.UpdatedPngCoverImage != null) save.CoverImage = updateForMetadata.UpdatedPngCoverImage;
            save.written = ++writes;
            callback(SavedGameRequestStatus.Success, save);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            if (!platform.authenticated) { completedCallback(SavedGameRequestStatus.AuthenticationError, null); return; }
            if (!(metadata is LocalSave save)) { completedCallback(SavedGameRequestStatus.BadInputError, null); return; }
            completedCallback(SavedGameRequestStatus.Success, (byte[])save.Data.Clone());
        }

        // No UI: the player picks the most recently written save, or closes the list when there is none.
        public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback)
        {
            if (!platform.authenticated) { callback(SelectUIStatus.AuthenticationError, null); return; }
            var newest = Saves.Values.Where(s => s.written > 0).OrderByDescending(s => s.written).FirstOrDefault();
            callback(newest != null ? SelectUIStatus.SavedGameSelected : SelectUIStatus.UserClosedUI, newest);
        }
    }
}
