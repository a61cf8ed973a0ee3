// Stand-in for Firebase App (Firebase.FirebaseApp, Firebase.DependencyStatus): every dependency is
// present here, so the check answers Available. As with the real SDK, the answer is a Task that
// completes later (at the end of the next frame), and a ContinueWith on it runs on a thread-pool
// thread, not on the main loop.
using System.Threading.Tasks;
using StandIns;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableOther
    }

    public sealed class FirebaseApp
    {
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            TaskCompletionSource<DependencyStatus> check = new TaskCompletionSource<DependencyStatus>();
            SdkCallbacks.Later(() =>
            {
                Debug.Log("Firebase: dependencies checked: " + DependencyStatus.Available);
                check.SetResult(DependencyStatus.Available);
            });
            return check.Task;
        }
    }
}
