// Stand-in for Firebase Storage for Unity: serves the files of a local bucket folder (setting FIREBASE_STORAGE_DIR, default the repository's stubs/storage).
using System;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Storage
{
    public class FirebaseStorage
    {
        public static FirebaseStorage DefaultInstance { get; } = new FirebaseStorage();

        public StorageReference RootReference { get { return new StorageReference(""); } }
    }

    public class StorageReference
    {
        readonly string path;

        internal StorageReference(string path) { this.path = path; }

        public StorageReference Child(string pathString)
        {
            return new StorageReference(path == "" ? pathString : path + "/" + pathString);
        }

        // Copies the bucket file to destinationFilePath in four parts, one a frame, reporting each; a missing file faults the task.
        public Task GetFileAsync(string destinationFilePath, IProgress<DownloadState> progressHandler = null)
        {
            var done = new TaskCompletionSource();
            Host.Later(() =>
            {
                try
                {
                    // This reads from a local folder instead of a cloud bucket, so a missing file
                    // faults the task with a file-system exception rather than the real SDK's
                    // StorageException.
                    byte[] data = File.ReadAllBytes(Path.Combine(BucketDirectory(), path));
                    Transfer(data, 0, destinationFilePath, progressHandler, done);
                }
                catch (Exception e) { done.SetException(e); }
            });
            return done.Task;
        }

        static void Transfer(byte[] data, long sent, string destination, IProgress<DownloadState> progress, TaskCompletionSource done)
        {
            try
            {
                // Progress comes in fixed quarter steps, unlike the real SDK's network-driven
                // reports: a 10-byte file reports 3, 6, 9, then 10.
                sent = Math.Min(data.Length, sent + Math.Max(1, (data.Length + 3) / 4));
                progress?.Report(new DownloadState(sent, data.Length));
                if (sent < data.Length)
                {
                    Host.Later(() => Transfer(data, sent, destination, progress, done));
                    return;
                }
                File.WriteAllBytes(destination, data);
                done.SetResult();
            }
            catch (Exception e) { done.SetException(e); }
        }

        static string BucketDirectory()
        {
            string dir = Environment.GetEnvironmentVariable("FIREBASE_STORAGE_DIR");
            if (!string.IsNullOrEmpty(dir))
                return dir;
            for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "stubs", "storage")))
                    return Path.Combine(d.FullName, "stubs", "storage");
            throw new DirectoryNotFoundException("No stubs/storage above " + AppContext.BaseDirectory);
        }
    }

    public class DownloadState
    {
        public long BytesTransferred { get; }
        public long TotalByteCount { get; }

        internal DownloadState(long bytesTransferred, long totalByteCount)
        {
            BytesTransferred = bytesTransferred;
            TotalByteCount = totalByteCount;
        }
    }

    public class StorageProgress<T> : IProgress<T>
    {
        readonly Action<T> handler;

        public StorageProgress(Action<T> handler) { this.handler = handler; }

        public void Report(T value) { handler(value); }
    }
}
