namespace TeltaNex
{
    /// <summary>
    /// Holds the main scene's data assets and loads the saved progress when it wakes.
    /// </summary>
    public class Data : Singleton<Data>
    {
        public SessionData sessionData;
        public RemoteData remoteData;
        public ChallengeData challengeData;

        public override void Awake()
        {
            base.Awake();
            sessionData.Init();
        }
    }
}
