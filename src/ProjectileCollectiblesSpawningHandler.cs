/*
 * Samples a ballistic path into TrejectoryPoints, then a coroutine spawns diamonds or coins at
 * spaced points along it, 0.1 s apart, and a floating board at its last point on a Perfect shot.
 * Every item is parented under this object's transform, so ClearSpawnedObjects removes them all,
 * both before a new path is plotted and on GameOver. When the coroutine ends it starts
 * RandomPowerupSpawningHandler.SpawnAfterTrejectory, which reads the same public point list to
 * place powerups past the path's end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProjectileCollectiblesSpawningHandler : Singleton<ProjectileCollectiblesSpawningHandler>
{
    [Header("Item Prefabs")]
    public GameObject CoinPrefab;
    public GameObject DiamomdPrefab;
    public GameObject FloatingBoard;


    [Header("Spawning Properties")]
    public int CoinsCount;
    public int DiamondCount;
    [Header("Ratio of Gems Out Of 100")]
    public int DiamondRatio;

    public List<Vector3> TrejectoryPoints;

    void OnEnable()
    {
        TeltaNex.GameEvents.OnStateChanged += GameEvents_StateChanged;
    }
    void OnDisable()
    {
        TeltaNex.GameEvents.OnStateChanged -= GameEvents_StateChanged;
    }
    void GameEvents_StateChanged()
    {
        // Every state change is checked, but only GameOver has an effect here.
        TeltaNex.GameState state = Singleton<TeltaNex.Data>.Instance.sessionData.CurrentState();
        switch (state)
        {
            case TeltaNex.GameState.GameOver:
                ClearSpawnedObjects();
                break;
        }
    }
  
    /// <summary>
    /// Points are taken at t = timestep, 2·timestep and so on, and the loop ends once t passes
    /// maxTime; start itself is not stored. Example: timestep 0.5 and maxTime 2 give points at t =
    /// 0.5, 1, 1.5 and 2, and t = 2.5 breaks.
    /// </summary>
    public void PlotTrajectory(Vector3 start, Vector3 startVelocity, float timestep, float maxTime)
    {
        Debug.Log("Plotting Trajectory");
        // Clearing first keeps items from the previous shot from staying on screen with the new
        // ones.
        ClearSpawnedObjects();
        TrejectoryPoints = new List<Vector3>();
        TrejectoryPoints.Clear();
        Vector3 prev = start;
        for (int i = 1; ; i++)
        {
            float t = timestep * i;
            if (t > maxTime) break;
            Vector3 pos = PlotTrajectoryAtTime(start, startVelocity, t);

            TrejectoryPoints.Add(pos);
            prev = pos;

        }
        StartCoroutine(SpawnCollectibles());
    }

    /// <summary>
    /// Constant-acceleration position p = start + v·t + ½·g·t². Example: start at the origin, v =
    /// (0, 10, 0), g = (0, -9.81, 0) and t = 1 give y = 10 - 4.905 = 5.095.
    /// </summary>
    public Vector3 PlotTrajectoryAtTime(Vector3 start ,Vector3 startVelocity , float time )
    {

        return start +
        startVelocity * time +
        Physics.gravity * time * time * 0.5f;
    }


    IEnumerator SpawnCollectibles()
    {
        float Power = Singleton<TeltaNex.Data>.Instance.sessionData.GetUpgradeValue(TeltaNex.Upgrade.Power);
        float Speed = Singleton<TeltaNex.Data>.Instance.sessionData.GetUpgradeValue(TeltaNex.Upgrade.Speed);
        
        // CoinsCount is zeroed, so TotalCount equals DiamondCount, and every item still goes
        // through the roll in SpawnItem. The integer Random.Range excludes its upper bound, so
        // player level 3 gives 0 to 5 items.
        CoinsCount = 0;
        DiamondCount = UnityEngine.Random.Range(0, (Singleton<TeltaNex.Data>.Instance.sessionData.GetPlayerLevel()*2));

        int TotalCount = CoinsCount + DiamondCount;

        if (TotalCount > 0)
        {
            if (TrejectoryPoints.Count > 0)
            {
                // Items go on the point one fifth of the way along, then on every fifth point
                // after it. Example: 50 points and 5 items use indexes 10, 15, 20, 25 and 30. An
                // index past the end throws, the catch logs it, and the loop goes on to the next
                // wait.
                int SpawnIndex = TrejectoryPoints.Count / 5;
                for (int i = 0; i < TotalCount; i++)
                {
                    try
                    {
                        SpawnItem(UnityEngine.Random.Range(0, 101), TrejectoryPoints[(SpawnIndex) + i * 5]);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.Log(ex.Message);

                    }
                    // Unscaled real time, so the 0.1 s spacing holds even when Time.timeScale
                    // changes.
                    yield return new WaitForSecondsRealtime(0.1f);

                }
                try
                {
                    SpawnBoard(TrejectoryPoints[TrejectoryPoints.Count - 1]);
                }
                catch (System.Exception ex)
                {
                    Debug.Log(ex.Message);
                }
            }
        }

        // Runs even when no item was spawned, so powerups still follow every plotted shot.
        StartCoroutine(Singleton<RandomPowerupSpawningHandler>.Instance.SpawnAfterTrejectory());
    }
    public void SpawnCoin(Vector3 SpawnPosition)
    {
        try
        {
            Debug.Log("Coin Spawned");
            Instantiate(CoinPrefab, SpawnPosition, Quaternion.identity, transform);
        }
        catch (System.Exception Ex)
        {
            Debug.Log(Ex.Message);
        }
    }
    public void SpawnDiamond(Vector3 SpawnPosition)
    {
        try
        {
            Instantiate(DiamomdPrefab, SpawnPosition, Quaternion.identity, transform);
            Debug.Log("Gem Spawned");
        }
        catch (System.Exception Ex)
        {
            Debug.Log(Ex.Message);
        }

    }
    public void SpawnItem(int Roll,Vector3 SpawnPosition)
    {
        // Roll runs from 0 to 100, so the chance of a gem is (DiamondRatio + 1) / 101. Example:
        // a ratio of 20 gives 21 out of 101.
        if (Roll <= DiamondRatio) {

            SpawnDiamond(SpawnPosition);
        }
        else
        {
            SpawnCoin(SpawnPosition);
        }


    }
    /// <summary>
    /// Destroy is deferred to the end of the frame, so childCount stays the same during the loop
    /// and every child is reached.
    /// </summary>
    public void ClearSpawnedObjects()
    {
        for (int i = 0; i < this.transform.childCount; i++)
        {
            Destroy(this.transform.GetChild(i).gameObject);
        }
    }
    public void SpawnBoard(Vector3 SpawnPosition)
    {
        // The board appears only when the ball's current shot type is Perfect.
        if (Singleton<TeltaNex.BallScript>.Instance.currentShotType == TeltaNex.Shot.Perfect)
        {
            try
            {
                Instantiate(FloatingBoard, SpawnPosition, Quaternion.identity, transform);
                Debug.Log("Board Spawned");
            }
            catch (System.Exception Ex)
            {
                Debug.Log(Ex.Message);
            }
        }
    }
}
