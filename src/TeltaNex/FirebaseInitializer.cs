/*
 * Checks Firebase dependencies when the object wakes and starts push messaging only when they are
 * available. Awake stores the component in the static Instance and starts the asynchronous check
 * and fix. The continuation records the resulting status and either calls the FirebasePushHandler
 * singleton or logs an error. Until the check finishes, dependencyStatus keeps its starting value
 * of UnavailableOther.
 */
using UnityEngine;
using Firebase;

namespace TeltaNex {
    public class FirebaseInitializer : MonoBehaviour
    {

        public static FirebaseInitializer Instance;
        /// <summary>
        /// Overwritten by the continuation in Awake, so code reading it earlier sees
        /// UnavailableOther.
        /// </summary>
        public Firebase.DependencyStatus dependencyStatus = Firebase.DependencyStatus.UnavailableOther;
        void Awake()
        {
            Instance = this;
            // Push setup happens inside this continuation, after the check completes, not during
            // Awake itself.
            FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task => {
                dependencyStatus = task.Result;
                if (dependencyStatus == Firebase.DependencyStatus.Available)
                {
                    InitializeFirebase();
                }
                else
                {
                    Debug.LogError(
                      "Could not resolve all Firebase dependencies: " + dependencyStatus);
                }
            });
        }

        void InitializeFirebase()
        {
            Singleton<FirebasePushHandler>.Instance.InitializePush();
        }
    } 
}
