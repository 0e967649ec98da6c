using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Callback invoked to resolve the saved game conflict after a Multi Snapshot conflict.
    /// </summary>
    /// <param name="resolver">Interface to resolve the conflict.</param>
    /// <param name="original">Conflicting metadata on the server.</param>
    /// <param name="originalData">Conflicting data on the server.</param>
    /// <param name="unmerged">The local version of the metadata.</param>
    /// <param name="unmergedData">The local version of the data.</param>
    public delegate void ConflictCallback(IConflictResolver resolver, ISavedGameMetadata original,
                                          byte[] originalData, ISavedGameMetadata unmerged,
                                          byte[] unmergedData);

    /// <summary>
    /// How the data and metadata are provided when creating, reading, writing, and deleting snapshots.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Read from the local cache if available otherwise read from the network.
        /// </summary>
        ReadCacheOrNetwork,

        /// <summary>
        /// Always read from the network, fail if there is no connection.
        /// </summary>
        ReadNetworkOnly
    }

    /// <summary>
    /// Strategy to use when resolving conflicts between snapshots.
    /// </summary>
    public enum ConflictResolutionStrategy
    {
        /// <summary>
        /// An automatic strategy that will take the snapshot with the longest playtime.
        /// </summary>
        UseLongestPlaytime,

        /// <summary>
        /// Use the conflicting snapshot from the server.
        /// </summary>
        UseOriginal,

        /// <summary>
        /// Use the local copy and replace the server conflicting snapshot.
        /// </summary>
        UseUnmerged
    }

    /// <summary>
    /// Interface passed to the conflict callback to resolve the snapshot conflict.
    /// </summary>
    public interface IConflictResolver
    {
        /// <summary>
        /// Choose the metadata to use when resolving the conflicting save.
        /// </summary>
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);
    }

    /// <summary>
    /// Immutable game snapshot metadata object.
    /// </summary>
    public interface ISavedGameMetadata
    {
        /// <summary>
        /// Determines if this metadata represents a snapshot that is currently opened.
        /// </summary>
        /// <value><c>true</c> if this instance is open; otherwise, <c>false</c>.</value>
        bool IsOpen { get; }

        /// <summary>
        /// Gets the associated file name
        /// </summary>
        string Filename { get; }

        /// <summary>
        /// Gets the description of this game.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Gets the cover image URL.
        /// </summary>
        string CoverImageURL { get; }

        /// <summary>
        /// Gets the total time played for this snapshot.
        /// </summary>
        TimeSpan TotalTimePlayed { get; }

        /// <summary>
        /// Gets the last modified timestamp.
        /// </summary>
        DateTime LastModifiedTimestamp { get; }
    }

    /// <summary>
    /// Status codes for a saved game request.
    /// </summary>
    public enum SavedGameRequestStatus {
        /// <summary>
        /// Success.
        /// </summary>
        Success = 1,

        /// <summary>
        /// A error indicating the operation timed out. The user can be prompted to retry if desired since
        /// all metadata operations etc. can be retried.
        /// </summary>
        TimeoutError = -1,

        /// <summary>
        /// An internal error indicating the operation failed. Generic code for internal errors. The
        /// user likely can retry.
        /// </summary>
        InternalError = -2,

        /// <summary>
        /// An authentication error indication that the user is not properly authenicated to use saved
        ///     games.
        /// </summary>
        AuthenticationError = -3,

        /// <summary>
        /// An error indicating the request failed because it was not valid. Perhaps the file name has
        /// incorrect characters or the metadata update was invalid.
        /// </summary>
        BadInputError = -4
    }

    /// <summary>
    /// Status codes for select snapshot UI.
    /// </summary>
    public enum SelectUIStatus
    {
        /// <summary>
        /// A snapshot was selected. These values are not exhaustive.
        /// </summary>
        SavedGameSelected = 1,

        /// <summary>
        /// The UI was closed by the user.
        /// </summary>
        UserClosedUI =  2,

        /// <summary>
        ///  An internal error indicating the operation failed. Generic code for internal errors. The
        /// user likely can retry
        /// </summary>
        InternalError = -1,

        /// <summary>
        /// A error indicating the operation timed out. The user can be prompted to retry if desired
        /// since all metadata operations etc. can be retried.
        /// </summary>
        TimeoutError = -2,

        /// <summary>
        /// A authentication error indication that the user is not properly authenicated to use
        /// saved games.
        /// </summary>
        AuthenticationError = -3,

        /// <summary>
        /// An error indicating the request failed because it was not valid. Perhaps the file name has
        /// incorrect characters or the metadata update was invalid.
        /// </summary>
        BadInputError = -4
    }
}
