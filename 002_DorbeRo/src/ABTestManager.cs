/*
 * Runs the A/B test check. CheckABTest asks the server which test the player is in, stores the
 * first returned test, or null, in the player's progress, and hands off to an ABDataSynchronizer
 * that downloads that test's data. The component also hosts the synchronizer's coroutines, and it
 * survives scene loads.
 */
using System.IO;
using System;
using CustomDebugLogger;
using UnityEngine;

public class ABTestManager : MonoBehaviour
{
    private static ABTestManager _instance;
    private ABDataSynchronizer dataSynchronizer = new ABDataSynchronizer();

    public static ABTestManager Instance
    {
        get
        {
            // The first read creates a new GameObject carrying the component; later reads return
            // the same instance.
            if (_instance == null)
            {
                _instance = new GameObject("ABTestManager").AddComponent<ABTestManager>();
            }
            return _instance;
        }
    }

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void CheckABTest(Action onCheckDoneCallback = null)
    {
        ServerManager.Instance.ABTestCheckMe(rawData =>
        {
            OnCheckComplete(rawData);
            // The callback runs after OnCheckComplete has stored the test and started syncing, and
            // also when the response was empty.
            onCheckDoneCallback?.Invoke();
        });
    }

    private void OnCheckComplete(string rawData)
    {
        DebugLogger.D("[ABTest] Raw Data : "+rawData);
        if ( !string.IsNullOrEmpty(rawData))
        {
            ServerJsonModels.ABCheckResponse tests = LocalDataManager.Deserialize<ServerJsonModels.ABCheckResponse>(rawData);
            if (tests != null && tests.tests != null && tests.tests.Count > 0)
            {
                // Only the first test in the response is used.
                PlayerProgressManager.Instance.progress.abTest = tests.tests[0];
            }
            else
            {
                PlayerProgressManager.Instance.progress.abTest = null;
            }
            dataSynchronizer.TryToUpdate();
        }
        else
        {
            // An empty response leaves the stored test unchanged and starts no sync; it only
            // ensures the ABTests folder exists.
            Directory.CreateDirectory(Path.Combine(ConstPath.APPLICATION, "ABTests" ));
        }
    }
}
