namespace Lannolio.Data
{
    /// <summary>
    /// A synced row that has a file to download beside it.
    /// </summary>
    public interface SyncableDownloadFile
    {
        string GetDownloadUrl();
        /// <summary>
        /// The file's name under the sync folder.
        /// </summary>
        string GetName();
        bool IsTgzArchive();
        /// <summary>
        /// oldFilePath is the file already on the device, or null when there is none.
        /// </summary>
        bool NeedDownload(string oldFilePath, string newFilePath);
    }

    /// <summary>
    /// An object whose file is uploaded under a form field when it is posted.
    /// </summary>
    public interface SyncableUploadFile
    {
        string GetFilePath();
        string GetFieldName();
    }
}
