// Stand-in for Firebase.Extensions (Firebase for Unity): runs a task's continuation on the main loop.
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        public static Task ContinueWithOnMainThread(this Task task, Action<Task> continuation)
        {
            var done = new TaskCompletionSource();
            // The stand-in's tasks complete on the loop thread, so this hands the continuation to the loop's next frame.
            task.ContinueWith(t => Host.Later(() =>
            {
                continuation(t);
                done.SetResult();
            }), TaskContinuationOptions.ExecuteSynchronously);
            return done.Task;
        }
    }
}
